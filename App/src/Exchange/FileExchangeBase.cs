using System;

namespace Exchange
{
    /// <summary>
    /// The file exchange with the server that import and export jobs go through.
    /// </summary>
    public abstract class FileExchangeBase : IDisposable
    {
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Called before each import or export, so the exchange can open what it needs.
        /// </summary>
        public virtual void BeforeExchange()
        {
        }

        public abstract string[] ListImportFiles(string additionCondition);

        /// <summary>
        /// Brings the named file where it can be read and returns that local path.
        /// </summary>
        public abstract string PrepareImportFile(string filePath);

        public abstract string GetExportFilePath(string backupFileName);

        /// <summary>
        /// Hands a written export file on to the server.
        /// </summary>
        public abstract void AfterExport(string filePath);

        /// <summary>
        /// Lets the user pick one import file; an empty string means none was picked.
        /// </summary>
        public abstract string ShowImportFileSelectUI(string text, string additionCondition);

        public abstract void DeleteFile(string filePath);
    }
}
