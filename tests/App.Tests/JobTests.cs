/*
 * Exercises several parts of the application in isolation: the two factories and the job types
 * they build, the progress dialog, the SQL that schemas produce for the catalog table,
 * settings-file parsing, dBase file writing and an FTP client's failed connect. Each test builds
 * its own inputs, mostly temporary files that it deletes again, and checks results by type, text
 * or raw bytes. The factory test writes private fields of the PageStore object through reflection
 * and leaves them set afterwards.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Adapters;
using App.Ftp;
using App.Ini;
using App.Progress2;
using App.SchemaDefaults;
using App.Storage;
using App.TableSchemas;
using Factories;
using Legacy;
using Standard;
using Xunit;

namespace App.Tests
{
    public class JobTests
    {
        [Fact]
        public void FactoriesChooseTheJobsOfTheirMode()
        {
            // PageStore.Initialize stops at a hidden text before it sets these, so the test sets them.
            SetStore("iniFile", new IniFile(Path.GetTempFileName()));
            // The standard factory is read back through PageStore.Instance().Factory(), so the
            // assertions also show that the store hands out the field SetStore wrote.
            SetStore("factory", new StandardFactory());
            AppFactory standard = PageStore.Instance().Factory();
            Assert.True(standard.UseStandardMode());
            Assert.IsType<Handlers.PrimaryTableSource>(standard.CreateTableSource());
            Assert.IsType<FileExchange.ExchangeHandler>(standard.CreateExchange());
            Assert.IsType<Export.Csv.CsvExporter>(standard.CreateExportJob("A"));
            Assert.IsType<RecordSync.RecordEnsurer>(standard.CreateFileImportJob());
            Assert.IsType<App.FileImport.ImportTask>(standard.CreateImportJob());
            Assert.IsType<App.Exporting.Csv.CsvExportTask>(standard.CreateExportTask());

            AppFactory legacy = new LegacyFactory();
            SetStore("factory", legacy);
            Assert.False(legacy.UseStandardMode());
            Assert.IsType<LegacyHandlers.SecondaryTableSource>(legacy.CreateTableSource());
            Assert.IsType<Export.Columns.ColumnRenamer>(legacy.CreateExportJob("A"));
            Assert.IsType<global::Import.Text.TextFileImporter>(legacy.CreateFileImportJob());
            Assert.IsType<App.TableImport.DataTableImportTask>(legacy.CreateImportJob());
            Assert.Null(legacy.CreateExportTask());
        }

        private static void SetStore(string field, object value)
        {
            // Writes a non-public instance field, looked up by name, on the object
            // PageStore.Instance() returns; a misspelled name makes GetField return null, and
            // SetValue then throws NullReferenceException.
            typeof(PageStore).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(PageStore.Instance(), value);
        }

        [Fact]
        public void ProgressDialogStartsShowsProgressAndStops()
        {
            ProgressDialog dialog = new ProgressDialog();
            dialog.Start("Importing", 8);
            Assert.True(dialog.Visible);
            Assert.Equal("Importing", dialog.Text);

            ProgressBar bar = dialog.Controls.OfType<ProgressBar>().Single();
            dialog.UpdateDescription("row 3");
            // Start was given a total of 8, so a value of 3 becomes a share of a 0 to 100 bar: 3 *
            // 100 / 8 = 37.5, and the expected 37 means the fraction is dropped, not rounded.
            dialog.UpdateValue(3);
            Assert.Equal(37, bar.Value);
            Assert.Equal(100, bar.Maximum);
            Assert.Contains(dialog.Controls.OfType<Label>(), label => label.Text == "row 3");

            dialog.Stop();
            Assert.True(dialog.IsDisposed);
        }

        [Fact]
        public void SchemasCreateAndFillTheCatalogTable()
        {
            string path = Path.GetTempFileName();
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + path))
            {
                connection.Open();
                // ImportTask passes the fifth field first and the first field fifth, then a 0.
                Execute(connection, new DefaultSchema().BuildCreateSql());
                Execute(connection, new DefaultSchema().BuildInsertSql(), "e", "b", "c", "d", "a", 0);
                // The row reads back in the order the values were passed, so the insert binds p0
                // to p5 to the columns in table order.
                Assert.Equal("e|b|c|d|a|0", Read(connection));

                DataTable table = new DataTable();
                table.Columns.Add("CODE", typeof(string));
                table.Columns.Add("PRICE", typeof(decimal));
                table.Columns.Add("COUNT", typeof(int));
                TableSchema schema = new TableSchema(table);
                // Both schemas use TableSchema.TableName, as Read shows by finding the default row
                // under that name, so the first table is dropped before the second is created.
                Execute(connection, "DROP TABLE " + TableSchema.TableName);
                Execute(connection, schema.BuildCreateSql());
                Execute(connection, schema.BuildInsertSql(), "x", 2.5m, 3);
                Assert.Equal("x|2.5|3", Read(connection));
            }
            File.Delete(path);
        }

        private static void Execute(SQLiteConnection connection, string sql, params object[] values)
        {
            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("p" + i, values[i]);
                command.ExecuteNonQuery();
            }
        }

        private static string Read(SQLiteConnection connection)
        {
            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT * FROM " + TableSchema.TableName;
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    reader.Read();
                    object[] values = new object[reader.FieldCount];
                    reader.GetValues(values);
                    return string.Join("|", Array.ConvertAll(values, v => Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)));
                }
            }
        }

        [Fact]
        public void SettingsFileLoadsItsOwnRules()
        {
            string path = Path.GetTempFileName();
            // Each line probes one rule: text before any section, trailing text after a header, a
            // key with a trailing space and a second '=', an empty value, a line without '=', an
            // empty section name and a key after it.
            File.WriteAllLines(path, new[] { "early=dropped", "[Exchange] tail", "host =a=b", "port=", "x", "[]", "lost=1" });
            IniFile ini = new IniFile(path);
            ini.Load();
            // Deleting the file right after loading means the values below come from memory and
            // the second Load meets a missing file.
            File.Delete(path);
            // The key keeps its trailing space and the value splits at the first '=' only: "host
            // =a=b" gives key "host " and value "a=b".
            Assert.Equal("a=b", ini.GetValue("Exchange", "host "));
            Assert.Equal("21", ini.GetValueOrDefault("Exchange", "port", "21"));
            // Neither the key before any section nor the key after "[]" can be read under the
            // empty name, and a missing key reads as an empty string.
            Assert.Equal("", ini.GetValue("", "early"));
            Assert.Equal("", ini.GetValue("", "lost"));
            // A missing file leaves the values as they are.
            ini.Load();
            Assert.Equal("a=b", ini.GetValue("Exchange", "host "));
        }

        [Fact]
        public void WriteTableWritesADbaseFile()
        {
            DataTable table = new DataTable();
            table.Columns.Add("NAME", typeof(string));
            table.Columns.Add("KOLVO", typeof(decimal));
            table.Columns.Add("ID", typeof(int));
            table.Columns.Add("DAY", typeof(DateTime));
            table.Columns.Add("OK", typeof(bool));
            table.Rows.Add("Хлеб", 2.5m, 7, new DateTime(2024, 3, 9), true);
            table.Rows.Add("ab", 10m, DBNull.Value, DBNull.Value, false);
            string path = Path.GetTempFileName();
            TableFileReader.WriteTable(table, path);
            byte[] file = File.ReadAllBytes(path);
            File.Delete(path);

            // Header: 32 fixed bytes, a 32-byte descriptor per field and one 0x0D terminator, 32 +
            // 160 + 1 = 193; a record is a one-byte deletion flag plus the widths, 1 + 4 + 4 + 1 +
            // 8 + 1 = 19.
            int headerLength = 32 + 5 * 32 + 1;
            int recordLength = 1 + 4 + 4 + 1 + 8 + 1;
            // Byte 0 holds version 3, bytes 4 to 7 the record count, 8 and 9 the header length and
            // 10 and 11 the record length; one 0x1A byte follows the records.
            Assert.Equal(3, file[0]);
            Assert.Equal(2, BitConverter.ToInt32(file, 4));
            Assert.Equal(headerLength, BitConverter.ToInt16(file, 8));
            Assert.Equal(recordLength, BitConverter.ToInt16(file, 10));
            Assert.Equal(headerLength + 2 * recordLength + 1, file.Length);

            string[] names = { "NAME", "KOLVO", "ID", "DAY", "OK" };
            string types = "CNNDL";
            // Widths follow the data: NAME is 4 to fit "Хлеб" over "ab", KOLVO is 4 with one
            // decimal to fit "10.0", ID is 1 for "7", a date is 8 as yyyyMMdd and a logical is 1.
            byte[] widths = { 4, 4, 1, 8, 1 };
            byte[] decimals = { 0, 1, 0, 0, 0 };
            for (int i = 0; i < 5; i++)
            {
                int at = 32 + i * 32;
                Assert.Equal(names[i], System.Text.Encoding.ASCII.GetString(file, at, 10).TrimEnd('\0'));
                Assert.Equal(types[i], (char)file[at + 11]);
                Assert.Equal(widths[i], file[at + 16]);
                Assert.Equal(decimals[i], file[at + 17]);
            }
            Assert.Equal(0x0D, file[headerLength - 1]);
            System.Text.Encoding dos = System.Text.Encoding.GetEncoding(866);
            // Records are text in code page 866, one byte per Cyrillic letter; after the blank
            // flag come the name padded right, the number aligned right, then 7, 20240309 and T;
            // nulls become spaces.
            Assert.Equal(" Хлеб 2.5720240309T", dos.GetString(file, headerLength, recordLength));
            Assert.Equal(" ab  10.0         F", dos.GetString(file, headerLength + recordLength, recordLength));
            Assert.Equal(0x1A, file[file.Length - 1]);
        }

        [Fact]
        public void FtpClientThatFailedToConnectStaysDisconnected()
        {
            // Binding port 0 lets the system pick a free port, and the listener stops at once, so
            // the connect attempt normally finds nothing listening there.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            FtpClient client = new FtpClient();
            // ThrowsAny accepts any exception type, such as a socket error, while the
            // Assert.Throws below demands exactly System.Exception.
            Assert.ThrowsAny<Exception>(() => client.Connect(IPAddress.Loopback.ToString(), port, "secret"));
            // The client's own "not connected" error, not a call on a stream that never opened.
            Assert.Throws<Exception>(() => client.ListFiles(""));
        }
    }
}
