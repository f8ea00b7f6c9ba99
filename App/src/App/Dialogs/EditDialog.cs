/*
 * Presents a list of import and export actions and runs the one the user picks. InitItems adds the
 * rows, two of them only when PageStore reports the matching state, and ItemActivate maps a row id
 * back to its handler method. The handlers follow one pattern: get a job or importer, disable the
 * form while it runs, then re-enable and reactivate it, then show a success or error message.
 * IOException is reported apart from other exceptions. Jobs obtained from PageStore's factory are
 * disposed in an outer finally, so they are released on success, failure or early return.
 */
using App.Exporting;
using Dialogs;
using App.Import;
using App.Importing;
using App.Progress2;
using App.Storage;
using App.Text;
using App.Ui;
using DataImport;
using DeviceTools;
using Export.Core;
using Import.Core;
using Resources2;
using System;
using System.IO;
using System.Windows.Forms;

namespace App.Dialogs
{
    public class EditDialog : ItemListForm
    {
        /// <summary>
        /// These values are row ids passed to AddItemRow and matched in ItemActivate, not display
        /// positions. InitItems decides the order, so ItemImportFiles (4) appears third when its
        /// row is added, and ItemExportTask (3) appears last.
        /// </summary>
        private const int ItemRunImport = 0;
        private const int ItemImportFile = 1;
        private const int ItemExportRecord = 2;
        private const int ItemExportTask = 3;
        private const int ItemImportFiles = 4;
        private const int ItemImportData = 5;
        /// <summary>
        /// Nothing in this class assigns this container, and the null check in Dispose covers that
        /// case.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public EditDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Releases the component container only on explicit disposal, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Row text comes from PayloadLoader.DecodePayloadText. The file-import row is added only
        /// when the page store matches the file import folder, and the export-task row only when
        /// the factory reports standard mode, so ItemActivate can receive those two ids only when
        /// their rows exist.
        /// </summary>
        protected override void InitItems()
        {
            base.AddItemRow(PayloadLoader.DecodePayloadText(9984), ItemRunImport);
            base.AddItemRow(PayloadLoader.DecodePayloadText(10016), ItemImportFile);
            if (PageStore.Instance().MatchesFolder(EncodedStrings.FileImportFolder))
            {
                base.AddItemRow(PayloadLoader.DecodePayloadText(10052), ItemImportFiles);
            }
            base.AddItemRow(PayloadLoader.DecodePayloadText(10100), ItemExportRecord);
            base.AddItemRow(PayloadLoader.DecodePayloadText(10138), ItemImportData);
            if (PageStore.Instance().Factory().UseStandardMode())
            {
                base.AddItemRow(PayloadLoader.DecodePayloadText(10188), ItemExportTask);
            }
        }

        protected override void ItemActivate(int id)
        {
            // An id with no matching case does nothing.
            switch (id)
            {
                case ItemRunImport:
                    this.RunImportJob();
                    break;

                case ItemImportFile:
                    this.ImportFromSelectedFile();
                    break;

                case ItemExportRecord:
                    this.ExportSelectedRecord();
                    break;

                case ItemExportTask:
                    this.RunExportTask();
                    break;

                case ItemImportFiles:
                    this.RunFileImport();
                    break;

                case ItemImportData:
                    this.RunDataImport();
                    break;
            }
        }

        /// <summary>
        /// Reports an IOException with a fixed first argument and the given per-action text as the
        /// second.
        /// </summary>
        private void ShowIoError(string message)
        {
            DeviceHelper.ShowError(PayloadLoader.DecodePayloadText(10222), message);
        }

        /// <summary>
        /// Joins fixed text with the exception text for the first argument, so the error shown
        /// carries the exception's own message alongside the per-action text.
        /// </summary>
        private void ShowFailure(string message, string text)
        {
            DeviceHelper.ShowError(PayloadLoader.DecodePayloadText(10384) + text, message);
        }

        /// <summary>
        /// Asks for confirmation before the factory creates the job, so a declined prompt leaves
        /// nothing to dispose.
        /// </summary>
        private void RunImportJob()
        {
            if (!DeviceHelper.ConfirmYesNo(PayloadLoader.DecodePayloadText(10452), PayloadLoader.DecodePayloadText(10644)))
            {
                return;
            }
            ImportJob job = PageStore.Instance().Factory().CreateImportJob();
            try
            {
                // The inner try keeps both catch handlers inside the outer try, so the job is
                // disposed only after any error message has been shown.
                try
                {
                    this.Enabled = false;
                    try
                    {
                        job.RunImport(new ProgressDialog());
                    }
                    finally
                    {
                        // Re-enabling and activating in a finally runs before the success message
                        // or either catch, so every message appears over a usable form even when
                        // the import throws.
                        this.Enabled = true;
                        this.Activate();
                    }
                    DeviceHelper.ShowInfo(PayloadLoader.DecodePayloadText(10676), PayloadLoader.DecodePayloadText(10710));
                }
                catch (IOException)
                {
                    // IOException is handled ahead of the general handler; if this clause were
                    // removed, such failures would fall into the Exception case and be reported as
                    // generic failures.
                    this.ShowIoError(PayloadLoader.DecodePayloadText(10742));
                }
                catch (Exception exception)
                {
                    this.ShowFailure(PayloadLoader.DecodePayloadText(10774), exception.Message);
                }
            }
            finally
            {
                job.Dispose();
            }
        }

        private void ImportFromSelectedFile()
        {
            // The job must exist before the file picker opens, because the picker is reached
            // through the job's handle and uses the job's format name and file extension.
            ImportJobBase job = PageStore.Instance().Factory().CreateFileImportJob();
            try
            {
                try
                {
                    string path = job.GetHandle().ShowImportFileSelectUI(job.GetFormatName(), job.GetFileExtension());
                    // An empty path is treated as a cancelled selection. Returning here still runs
                    // the outer finally, so the job is disposed without importing anything.
                    if (path == "")
                    {
                        return;
                    }
                    this.Enabled = false;
                    try
                    {
                        job.Import(path, new ProgressDialog());
                    }
                    finally
                    {
                        this.Enabled = true;
                        this.Activate();
                    }
                    DeviceHelper.ShowInfo(PayloadLoader.DecodePayloadText(10806), PayloadLoader.DecodePayloadText(10840));
                }
                catch (IOException)
                {
                    this.ShowIoError(PayloadLoader.DecodePayloadText(10876));
                }
                catch (Exception exception)
                {
                    this.ShowFailure(PayloadLoader.DecodePayloadText(10912), exception.Message);
                }
            }
            finally
            {
                job.Dispose();
            }
        }

        private void ExportSelectedRecord()
        {
            FileSelectDialog browser = new FileSelectDialog();
            // A cancelled browse returns before any export job is created, so only the browser is
            // disposed.
            if (browser.ShowDialog() == DialogResult.Cancel)
            {
                browser.Dispose();
                return;
            }
            // The text entered in the browser is read before the browser is disposed on the next
            // line.
            ExportJobBase job = PageStore.Instance().Factory().CreateExportJob(browser.EnteredText());
            browser.Dispose();
            try
            {
                try
                {
                    // An existing target file triggers an overwrite prompt. Declining returns
                    // through the outer finally, which disposes the job. If the file does not
                    // exist, no prompt is shown and the export proceeds.
                    if (File.Exists(job.BuildExportPath()) && !DeviceHelper.ConfirmYesNo(PayloadLoader.DecodePayloadText(10948), PayloadLoader.DecodePayloadText(11038)))
                    {
                        return;
                    }
                    this.Enabled = false;
                    try
                    {
                        // Execute runs with a new ProgressDialog while the form is disabled. The
                        // finally below restores the form before any outcome message.
                        job.Execute(new ProgressDialog());
                    }
                    finally
                    {
                        this.Enabled = true;
                        this.Activate();
                    }
                    DeviceHelper.ShowInfo(PayloadLoader.DecodePayloadText(11076), PayloadLoader.DecodePayloadText(11112));
                }
                catch (IOException)
                {
                    this.ShowIoError(PayloadLoader.DecodePayloadText(11150));
                }
                catch (Exception exception)
                {
                    this.ShowFailure(PayloadLoader.DecodePayloadText(11188), exception.Message);
                }
            }
            finally
            {
                job.Dispose();
            }
        }

        private void RunExportTask()
        {
            ExportTask task = PageStore.Instance().Factory().CreateExportTask();
            // A null task means there is nothing to export. Returning before the try keeps Dispose
            // from being called on null.
            if (task == null)
            {
                return;
            }
            try
            {
                try
                {
                    this.Enabled = false;
                    try
                    {
                        task.Execute(new ProgressDialog());
                    }
                    finally
                    {
                        this.Enabled = true;
                        this.Activate();
                    }
                    // The success message is reached only if Execute returned without throwing.
                    DeviceHelper.ShowInfo(PayloadLoader.DecodePayloadText(11226), PayloadLoader.DecodePayloadText(11262));
                }
                catch (IOException)
                {
                    this.ShowIoError(PayloadLoader.DecodePayloadText(11294));
                }
                catch (Exception exception)
                {
                    this.ShowFailure(PayloadLoader.DecodePayloadText(11328), exception.Message);
                }
            }
            finally
            {
                task.Dispose();
            }
        }

        private void RunFileImport()
        {
            // The importer is created directly rather than through the factory. Only failures are
            // reported here, so no confirmation or success message is shown.
            FileImporter importer = new FileImporter();
            try
            {
                this.Enabled = false;
                try
                {
                    // The form stays disabled for the whole ImportFiles call and is restored in
                    // the finally below, whether or not the call throws.
                    importer.ImportFiles();
                }
                finally
                {
                    this.Enabled = true;
                    this.Activate();
                }
            }
            catch (IOException)
            {
                this.ShowIoError(PayloadLoader.DecodePayloadText(11362));
            }
            catch (Exception exception)
            {
                this.ShowFailure(PayloadLoader.DecodePayloadText(11410), exception.Message);
            }
        }

        private void RunDataImport()
        {
            // Follows the same flow as RunFileImport but with a DataImporter. There is no
            // confirmation, the form is disabled during Import, and only an IOException or other
            // failure produces a message.
            DataImporter importer = new DataImporter();
            try
            {
                this.Enabled = false;
                try
                {
                    importer.Import();
                }
                finally
                {
                    this.Enabled = true;
                    this.Activate();
                }
            }
            catch (IOException)
            {
                this.ShowIoError(PayloadLoader.DecodePayloadText(11458));
            }
            catch (Exception exception)
            {
                this.ShowFailure(PayloadLoader.DecodePayloadText(11508), exception.Message);
            }
        }

        /// <summary>
        /// Scaling is given at 96 DPI in Dpi mode, so the 238 x 295 client size is scaled
        /// at other DPI settings. AutoScroll lets the rows scroll when they overflow that height.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(238, 295);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = PayloadLoader.DecodePayloadText(11558);
            this.Text = PayloadLoader.DecodePayloadText(11594);
            this.ResumeLayout(false);
        }
    }
}
