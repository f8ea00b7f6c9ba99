/*
 * Exports the job's store table to a file, with the columns NAME and KOLVO renamed to COD_TMC and
 * KOLVO_PER. The base class supplies the table through GetTableName and the output path through
 * BuildExportPath. Execute prepares the exchange, loads the table, renames the columns, writes it
 * and passes the path on.
 */
using Adapters;
using App.Progress;
using App.Storage;
using Export.Core;
using System.Data;

namespace Export.Columns
{
    class ColumnRenamer : ExportJobBase
    {
        private static readonly string XML_NAME = "O.xml";


        public ColumnRenamer(string type) : base(type)
        {
        }

        public override void Execute(IProgressReporter bgtask)
        {
            DataTable dt;
            Handle.BeforeExchange();
            dt = LoadTable();
            dt.Columns["NAME"].ColumnName = "COD_TMC";
            dt.Columns["KOLVO"].ColumnName = "KOLVO_PER";
            string path = BuildExportPath();
            TableFileReader.WriteTable(dt, path);
            // Hands the written file on, as the other exports do.
            Handle.AfterExport(path);
        }

        protected override string GetFileSuffix() => XML_NAME;

        protected override string GetTableName()
        {
            var flag = PageStore.Instance().LookupValue("EXPORT_SERIALIZED", "D:", JobKey, "VALUE");
            // A missing flag selects serializable_stores. A value that is present must be a boxed
            // bool, or the cast throws.
            bool serialized = flag != null && (bool)flag;
            return serialized ? "serializable_stores_full" : "serializable_stores";
        }
    }
}
