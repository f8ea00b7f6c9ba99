using App.Exporting;
using App.Import;
using Exchange;
using Export.Core;
using Handling;
using Import.Core;

namespace Factories
{
    /// <summary>
    /// Makes the exchange, table source and jobs of one working mode; PageStore picks the mode.
    /// </summary>
    public abstract class AppFactory
    {
        public abstract FileExchangeBase CreateExchange();

        public abstract TableSourceBase CreateTableSource();

        /// <summary>
        /// The export job of one record; the key selects its folder and rows.
        /// </summary>
        public abstract ExportJobBase CreateExportJob(string type);

        /// <summary>
        /// The job that imports a chosen file.
        /// </summary>
        public abstract ImportJobBase CreateFileImportJob();

        /// <summary>
        /// The job that imports the catalog.
        /// </summary>
        public abstract ImportJob CreateImportJob();

        /// <summary>
        /// The export of all records, or null where the mode has none.
        /// </summary>
        public abstract ExportTask CreateExportTask();

        public abstract bool UseStandardMode();
    }
}
