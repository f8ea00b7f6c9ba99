/*
 * Base class for file imports. Import prepares the exchange, lets the handle adjust the chosen
 * path and derives a page name from the file name. If CanImport accepts that name, it passes the
 * path, the name and the progress reporter to the subclass's ProcessImportFile.
 */
using System.IO;
using App.Progress;
using App.Resources2;

namespace Import.Core
{
    public abstract class ImportJobBase : ResourceHolder
    {
        protected ImportJobBase()
        {
        }

        protected abstract void ProcessImportFile(string path, string name, IProgressReporter task);

        public abstract string GetFormatName();

        public abstract string GetFileExtension();

        public void Import(string path, IProgressReporter task)
        {
            Handle.BeforeExchange();
            path = Handle.PrepareImportFile(path);
            string name = GetNameWithoutExtension(path);
            if (CanImport(name))
            {
                ProcessImportFile(path, name, task);
            }
        }

        /// <summary>
        /// Every name is accepted by default. An override that returns false makes Import return
        /// without processing the file and without an error.
        /// </summary>
        protected virtual bool CanImport(string name) => true;

        private string GetNameWithoutExtension(string path)
        {
            // A pattern such as "*.txt" becomes ".txt".
            string extension = GetFileExtension().TrimStart('*');
            string name = Path.GetFileName(path);
            // The extension is stripped only on an exact, case-sensitive suffix match. With
            // "*.dat", "C:\in\scan.dat" gives "scan".
            if (path.EndsWith(extension))
            {
                name = name.Substring(0, name.Length - extension.Length);
            }
            return name;
        }
    }
}
