/*
 * Base class for export jobs. The job key given at construction drives both the configuration
 * lookups and the single query parameter. Subclasses supply the table expression and the file
 * suffix, and their Execute combines LoadTable with BuildExportPath.
 */
using System;
using System.Data;
using App.Progress;
using App.Resources2;
using App.Storage;
using DeviceTools;

namespace Export.Core
{
    public abstract class ExportJobBase : ResourceHolder
    {
        protected string JobKey;
        public ExportJobBase(string type) => JobKey = type;

        public abstract void Execute(IProgressReporter bgtask);

        public string BuildExportPath()
        {
            // The sanitized folder and the suffix are joined directly, with no separator added
            // between them.
            return Handle.GetExportFilePath(LookupFolderPath() + GetFileSuffix());
        }

        protected string LookupFolderPath()
        {
            var val = PageStore.Instance().LookupValue("EXPORT_PATH", "D:", JobKey, "VALUE");
            if (val == null)
            {
                // This is thrown when the job key has no EXPORT_PATH entry, which happens before
                // any output file is opened.
                throw new Exception("Не вдається заванатажити конфігурацію !");
            }

            return DeviceHelper.SanitizeFileName(val.ToString());
        }

        protected DataTable LoadTable()
        {
            var model = PageStore.Instance().Database();
            var sql = $"SELECT * FROM {GetTableName()}";
            var dt = model.QueryTableWithParams(sql, new object[] { JobKey });
            return dt;
        }

        abstract protected string GetFileSuffix();
        abstract protected string GetTableName();
    }
}
