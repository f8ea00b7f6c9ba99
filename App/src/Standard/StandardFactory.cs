/*
 * Supplies the standard working mode. It pairs an ExchangeHandler with PrimaryTableSource,
 * CsvExporter for each record's export and CsvExportTask for exporting all records. RecordEnsurer
 * imports chosen files and ImportTask imports the catalog. UseStandardMode answers true.
 */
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

        public override TableSourceBase CreateTableSource() => new PrimaryTableSource();

        /// <summary>
        /// The record type key is handed to the exporter unchanged.
        /// </summary>
        public override ExportJobBase CreateExportJob(string type) => new CsvExporter(type);

        public override ImportJobBase CreateFileImportJob() => new RecordEnsurer();

        public override ImportJob CreateImportJob() => new ImportTask();

        /// <summary>
        /// Unlike the legacy mode, this returns a task, so callers get a non-null export of all
        /// records.
        /// </summary>
        public override ExportTask CreateExportTask() => new CsvExportTask();

        public override bool UseStandardMode() => true;
    }
}
