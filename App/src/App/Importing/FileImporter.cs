/*
 * Imports each file that the exchange lists for one location into the local database inside one
 * transaction, then deletes those files from the exchange. The user is told when nothing is
 * waiting and must confirm the file count before anything changes. Files are deleted only after
 * the commit, so a failed import leaves every file in place. The progress dialog is always stopped
 * and the RecordEnsurer is always disposed, even when an exception escapes.
 */
using System.IO;
using App.Progress;
using App.Progress2;
using App.Storage;
using DeviceTools;
using Exchange;
using ProgressReporting;
using RecordSync;
using Resources2;

namespace App.Importing
{
    internal class FileImporter
    {
        public void ImportFiles()
        {
            var job = new RecordEnsurer();

            try
            {
                FileExchangeBase exchange = job.GetHandle();
                // BeforeExchange runs before any listing or import on this handle.
                exchange.BeforeExchange();

                string[] files = exchange.ListImportFiles(PayloadLoader.DecodePayloadText(24312));

                if (files.Length == 0)
                {
                    DeviceHelper.ShowInfo(PayloadLoader.DecodePayloadText(24332), PayloadLoader.DecodePayloadText(24380));
                    return;
                }

                if (!DeviceHelper.ConfirmYesNo(
                    string.Format(PayloadLoader.DecodePayloadText(24428), files.Length),
                    PayloadLoader.DecodePayloadText(24538)))
                {
                    return;
                }

                IProgressReporter progress = new ProgressDialog();
                progress.Start(PayloadLoader.DecodePayloadText(24586), files.Length);

                try
                {
                    PageStore.Instance().Database().BeginTransaction();

                    try
                    {
                        for (int i = 0; i < files.Length; i++)
                        {
                            progress.UpdateDescription(string.Format(PayloadLoader.DecodePayloadText(24634), Path.GetFileName(files[i])));
                            // The per-file tracker is silent; the dialog counts whole files
                            // instead, reaching files.Length after the last one.
                            job.Import(files[i], new SilentProgressTracker());
                            progress.UpdateValue(i + 1);
                        }

                        PageStore.Instance().Database().CommitTransaction();
                    }
                    catch
                    {
                        // Any failing file undoes every import in the batch, and the exception
                        // still reaches the caller.
                        PageStore.Instance().Database().RollbackTransaction();
                        throw;
                    }

                    progress.UpdateDescription(PayloadLoader.DecodePayloadText(24680));

                    for (int i = 0; i < files.Length; i++)
                    {
                        exchange.DeleteFile(files[i]);
                    }
                }
                finally
                {
                    // Closes the dialog before the success message or before an exception leaves
                    // this method.
                    progress.Stop();
                }

                DeviceHelper.ShowInfo(PayloadLoader.DecodePayloadText(24736), PayloadLoader.DecodePayloadText(24770));
            }
            finally
            {
                job.Dispose();
            }
        }
    }
}
