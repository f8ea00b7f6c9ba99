/*
 * Writes one line per stored summary row to an export file, filling a shared format string with
 * two columns of the row and reporting progress as it goes. Execute calls Handle.BeforeExchange
 * first, and the finally block stops progress, closes the writer and passes the path to
 * Handle.AfterExport even when reading or writing rows throws.
 */
namespace App.Exporting.Csv {
  internal class CsvExportTask : App.Exporting.ExportTask {
    private static readonly string LineFormat = Resources2.PayloadLoader.DecodePayloadText(18912);
    private static readonly string ExportFileName = Resources2.PayloadLoader.DecodePayloadText(18960);

    public override void Execute(App.Progress.IProgressReporter progress) {
      this.Handle.BeforeExchange();
      string path = this.Handle.GetExportFilePath(ExportFileName);
      // Passing false overwrites any existing file instead of appending, and text is encoded with
      // code page 1251.
      System.IO.StreamWriter writer = new System.IO.StreamWriter(path, false, System.Text.Encoding.GetEncoding(1251));
      try {
        System.Data.DataTable table = App.Storage.PageStore.Instance().ReadSummaries();
        progress.Start(Resources2.PayloadLoader.DecodePayloadText(18844), table.Rows.Count);
        for (int i = 0; i < table.Rows.Count; i++) {
          System.Data.DataRow row = table.Rows[i];
          writer.WriteLine(
            LineFormat,
            row[Resources2.PayloadLoader.DecodePayloadText(18878)].ToString(),
            row[Resources2.PayloadLoader.DecodePayloadText(18896)].ToString());
          // Reports the zero-based index, so the last value sent is Count minus one.
          progress.UpdateValue(i);
        }
      } finally {
        progress.Stop();
        writer.Close();
        this.Handle.AfterExport(path);
      }
    }
  }
}
