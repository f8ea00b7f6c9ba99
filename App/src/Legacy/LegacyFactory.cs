/*
 * Supplies the legacy working mode. It pairs an ExchangeHandler with SecondaryTableSource,
 * ColumnRenamer for each record's export, TextFileImporter for chosen files and
 * DataTableImportTask for the catalog. It offers no export of all records, and UseStandardMode
 * answers false.
 */
using App.Exporting;
using App.Import;
using App.TableImport;
using Exchange;
using Export.Columns;
using Export.Core;
using Factories;
using FileExchange;
using Handling;
using Import.Core;
using Import.Text;
using LegacyHandlers;

namespace Legacy
{
    public class LegacyFactory : AppFactory
    {
        public override FileExchangeBase CreateExchange() => new ExchangeHandler();

        public override TableSourceBase CreateTableSource() => new SecondaryTableSource();

        public override ExportJobBase CreateExportJob(string type) => new ColumnRenamer(type);

        public override ImportJobBase CreateFileImportJob() => new TextFileImporter();

        /// <summary>
        /// Each call creates a new job rather than reusing one.
        /// </summary>
        public override ImportJob CreateImportJob() => new DataTableImportTask();

        /// <summary>
        /// This mode has no export of all records.
        /// </summary>
        public override ExportTask CreateExportTask() => null;

        /// <summary>
        /// Callers that branch on the mode treat this factory as the non-standard one.
        /// </summary>
        public override bool UseStandardMode() => false;
    }
}
