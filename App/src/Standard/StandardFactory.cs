using App.Exporting;
using App.Exporting.Csv;
using App.FileImport;
using App.Import;
using Exchange;
using Export.Core;
using Export.Csv;
using Factories;
using FileExchange;
using Handlers;
using Handling;
using Import.Core;
using RecordSync;

namespace Standard
{
    public class StandardFactory : AppFactory
    {
        public override FileExchangeBase CreateExchange() => new ExchangeHandler();

        public override TableSourceBase CreateHandler() => new PrimaryTableSource();

        public override ExportJobBase CreateJob(string type) => new CsvExporter(type);

        public override ImportJobBase CreateImportTask() => new RecordEnsurer();

        public override ImportJob CreateImportJob() => new ImportTask();

        public override ExportTask CreateValidator() => new CsvExportTask();

        public override bool UseStandardMode() => true;
    }
}
