using App.Progress;
using App.Storage;
using App.TableSchemas;

namespace App.Import
{
    /// <summary>
    /// Base of the catalog imports: fetches the import file through the exchange and loads it into
    /// the catalog table.
    /// </summary>
    public abstract class ImportJob : App.Resources2.ResourceHolder
    {
        /// <summary>
        /// Number of rows committed in one batch.
        /// </summary>
        protected const int RowsPerCommit = 500;

        public void RunImport(IProgressReporter progress)
        {
            Handle.BeforeExchange();
            string fileName = Handle.PrepareImportFile(GetImportFile());
            ApplyImport(progress, fileName);
        }

        /// <summary>
        /// Name of the file to fetch from the server.
        /// </summary>
        protected abstract string GetImportFile();

        protected abstract void ApplyImport(IProgressReporter progress, string fileName);

        /// <summary>
        /// Runs before the catalog table is created: drops the one a previous import made.
        /// </summary>
        protected virtual void OnBeforeLoad()
        {
            PageStore.Instance().Database().Execute("DROP TABLE IF EXISTS " + TableSchema.TableName, null);
        }

        /// <summary>
        /// Runs after a successful load.
        /// </summary>
        protected virtual void OnAfterLoad()
        {
        }
    }
}
