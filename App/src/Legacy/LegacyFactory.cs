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

        public override TableSourceBase CreateHandler() => new SecondaryTableSource();

        public override ExportJobBase CreateJob(string type) => new ColumnRenamer(type);

        public override ImportJobBase CreateImportTask() => new TextFileImporter();

        public override ImportJob CreateImportJob() => new DataTableImportTask();

        /// <summary>
        /// This mode has no export of all records.
        /// </summary>
        public override ExportTask CreateValidator() => null;

        public override bool UseStandardMode() => false;
    }
}
