/*
 * Writes a borrower's stock to a windows-1251 text file, one "name;quantity" line per row, and
 * reports progress row by row. The table expression joins stock, borrower, unit and goods and
 * filters on the borrower's LNAME, which LoadTable binds to the job key. The output path is the
 * configured folder plus store.txt.
 */
using App.Progress;
using Export.Core;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace Export.Csv
{
    class CsvExporter : ExportJobBase
    {
        static readonly string ENCODE_FORMAT = "windows-1251";
        private static readonly string STORE_NAME = "store.txt";
        public CsvExporter(string type) : base(type)
        {
        }

        public override void Execute(IProgressReporter bgtask)
        {
            string path;
            DataTable dt;
            StreamWriter sw;

            Handle.BeforeExchange();
            dt = LoadTable();
            path = BuildExportPath();
            sw = new StreamWriter(path, false, Encoding.GetEncoding(ENCODE_FORMAT));
            try
            {
                // An empty result never starts the progress task, but it still leaves an empty
                // file that the finally block hands on.
                if (dt.Rows.Count > 0)
                {
                    int i = 0;
                    bgtask.Start("Вигрузка", dt.Rows.Count);
                    while (true)
                    {
                        if (i >= dt.Rows.Count)
                        {
                            break;
                        }
                        DataRow row = dt.Rows[i];
                        // KOLVO is read as a double, so a row holding another type throws. Stop,
                        // Close and AfterExport still run in that case, so the partly written file
                        // is passed on.
                        sw.WriteLine("{0};{1}", row["V_TXT"].ToString(), row.Field<double>("KOLVO"));
                        bgtask.UpdateValue(i + 1);
                        i++;
                    }
                }

            }
            finally
            {
                bgtask.Stop();
                sw.Close();
                Handle.AfterExport(path);
            }
        }

        protected override string GetFileSuffix() => STORE_NAME;

        protected override string GetTableName()
            => "(SELECT tovar.Name as V_TXT,bs.Kolvo as KOLVO FROM borrower_store bs " +
            "join borrower bo on bo.ID=bs.BORROWER_ID join unit u on u.ID=bo.UNIT_ID, tovar " +
            "on tovar.ID=bs.TOVAR_ID" +
            " WHERE bo.LNAME = ?) t";
    }
}
