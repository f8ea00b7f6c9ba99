/*
 * Reads a list of jobs from a table in the page store's database and, once the user confirms, runs
 * an export job for each row. Every row's job runs inside a single database transaction. All rows
 * are committed together at the end, or the transaction is rolled back and the exception rethrown
 * if any step fails. A progress dialog advances by one per finished row, while each job reports to
 * a separate silent tracker. Each helper below wraps one call with casts from object, and every
 * database or factory access fetches the store again through GetStore.
 */
using System.Data;
using System.Runtime.CompilerServices;
using App.Data;
using App.Progress;
using App.Progress2;
using App.Resources2;
using App.Storage;
using DeviceTools;
using Export.Core;
using Factories;
using ProgressReporting;
using Resources2;
using PayloadLoader = Resources2.PayloadLoader;

namespace DataImport
{
    /// <summary>
    /// Runs the jobs listed in a stored table.
    /// </summary>
    internal partial class DataImporter
    {
        /// <summary>
        /// Runs a job for each row of the stored table inside one transaction, after the user confirms.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Import()
        {
            DataTable rows = (DataTable)QueryTable(GetDatabase(GetStore()), PayloadLoader.DecodePayloadText(23298));
            // This count is used only for the empty check, the prompt and the dialog's maximum;
            // the loop reads the count again on each pass.
            int count = GetRowCount(GetRows(rows));
            // With no rows the user gets an information message, and the method returns before any
            // progress dialog or transaction is started.
            if (count == 0)
            {
                ShowInfo(PayloadLoader.DecodePayloadText(23630), PayloadLoader.DecodePayloadText(23688));
                return;
            }
            // The row count is put into the prompt text. Declining returns with nothing changed.
            if (!ConfirmYesNo(FormatText(PayloadLoader.DecodePayloadText(23738), count), PayloadLoader.DecodePayloadText(23842)))
                return;

            // Jobs report to the silent tracker, so only this loop moves the visible dialog.
            IProgressReporter tracker = new SilentProgressTracker();
            IProgressReporter progress = new ProgressDialog();
            // The maximum equals the row count, so with 3 rows the dialog moves 1, 2, 3 and ends
            // at its maximum.
            StartProgress(progress, PayloadLoader.DecodePayloadText(23892), count);
            try
            {
                // The transaction begins inside the outer try, so the dialog is stopped even if
                // beginning the transaction throws.
                BeginTransaction(GetDatabase(GetStore()));
                try
                {
                    for (int i = 0; i < GetRowCount(GetRows(rows)); ++i)
                    {
                        DataRow row = (DataRow)GetRowAt(GetRows(rows), i);
                        // Each row supplies a tag that chooses the job and a script name shown in
                        // the dialog. A DBNull field becomes an empty string through ToString.
                        string tag = GetFieldValue(row, PayloadLoader.DecodePayloadText(23942)).ToString(), script = GetFieldValue(row, PayloadLoader.DecodePayloadText(23958)).ToString();

                        SetDescription(progress, FormatText(PayloadLoader.DecodePayloadText(23970), script));

                        // The factory builds the job from the row's tag, and the result must be an
                        // ExportJobBase or the cast throws.
                        ExportJobBase job = (ExportJobBase)CreateExportJob(GetFactory(GetStore()), tag);
                        try
                        {
                            ProcessRow(job, tracker);
                        }
                        finally
                        {
                            // The job is disposed even when Execute throws, before the exception
                            // reaches the rollback.
                            DisposeJob(job);
                        }
                        // Progress moves only after a row's job has finished without throwing.
                        SetProgress(progress, i + 1);
                    }
                    // The commit happens only after every row succeeds, so one failing row undoes
                    // the work of all earlier rows.
                    CommitTransaction(GetDatabase(GetStore()));
                }
                catch
                {
                    // The bare throw passes the original exception on after the rollback, so the
                    // completion message below is skipped.
                    RollbackTransaction(GetDatabase(GetStore()));
                    throw;
                }
            }
            finally
            {
                StopProgress(progress);
            }
            // The completion message is reached only after a commit.
            ShowInfo(PayloadLoader.DecodePayloadText(24026), PayloadLoader.DecodePayloadText(24062));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataImporter()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetStore() => PageStore.Instance();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDatabase(object store) => ((PageStore)store).Database();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object QueryTable(object database, object query) => ((SqliteDatabase)database).QueryTable((string)query);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRows(object table) => ((DataTable)table).Rows;

        /// <summary>
        /// A DataRowCollection derives from InternalDataCollectionBase, so this cast works for the
        /// Rows value passed in.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetRowCount(object collection) => ((InternalDataCollectionBase)collection).Count;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowInfo(object text, object caption) => DeviceHelper.ShowInfo(text, caption);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatText(object format, object value) => string.Format((string)format, value);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ConfirmYesNo(object text, object caption) => DeviceHelper.ConfirmYesNo(text, caption);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StartProgress(object progress, object title, long maximum) =>
            ((IProgressReporter)progress).Start((string)title, maximum);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BeginTransaction(object database) => ((SqliteDatabase)database).BeginTransaction();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRowAt(object rows, int index) => ((DataRowCollection)rows)[index];

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFieldValue(object row, object column) => ((DataRow)row)[(string)column];

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDescription(object progress, object text) =>
            ((IProgressReporter)progress).UpdateDescription((string)text);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFactory(object store) => ((PageStore)store).Factory();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateExportJob(object factory, object key) => ((AppFactory)factory).CreateExportJob((string)key);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ProcessRow(object job, object progress) => ((ExportJobBase)job).Execute((IProgressReporter)progress);

        /// <summary>
        /// Disposal goes through ResourceHolder, so every job the factory returns must be one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeJob(object job) => ((ResourceHolder)job).Dispose();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetProgress(object progress, long value) => ((IProgressReporter)progress).UpdateValue(value);

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CommitTransaction(object database) => ((SqliteDatabase)database).CommitTransaction();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RollbackTransaction(object database) => ((SqliteDatabase)database).RollbackTransaction();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StopProgress(object progress) => ((IProgressReporter)progress).Stop();
    }
}
