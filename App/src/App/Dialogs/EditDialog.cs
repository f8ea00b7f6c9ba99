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
using Exchange;
using Export.Core;
using Factories;
using Import.Core;
using Resources2;
using System;
using System.IO;
using System.Windows.Forms;

namespace App.Dialogs
{
    public class EditDialog : ItemListForm
    {
        private const int ItemRunImport = 0;
        private const int ItemImportFile = 1;
        private const int ItemExportRecord = 2;
        private const int ItemExportTask = 3;
        private const int ItemImportFiles = 4;
        private const int ItemImportData = 5;
        private System.ComponentModel.IContainer components;

        public EditDialog()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void InitItems()
        {
            // Each row is added with the id that ItemActivate switches on, not its screen
            // position, so rows can be reordered or hidden without changing dispatch. Keep the ids
            // and the switch cases in step.
            base.AddItemRow(PayloadLoader.DecodePayloadText(9984), 0);
            base.AddItemRow(PayloadLoader.DecodePayloadText(10016), 1);
            // The file-import row (id 4) appears only when the store matches this folder, and the
            // export-all row (id 3) only in standard mode. Otherwise those actions can't be
            // reached from the menu.
            if (PageStore.Instance().MatchesFolder(EncodedStrings.FileImportFolder))
            {
                base.AddItemRow(PayloadLoader.DecodePayloadText(10052), 4);
            }
            base.AddItemRow(PayloadLoader.DecodePayloadText(10100), 2);
            base.AddItemRow(PayloadLoader.DecodePayloadText(10138), 5);
            if (((AppFactory) PageStore.Instance().Factory()).UseStandardMode())
            {
                base.AddItemRow(PayloadLoader.DecodePayloadText(10188), 3);
            }
        }

        protected override void ItemActivate(int index)
        {
            switch (index)
            {
                case 0:
                    this.RunImportJob();
                    break;

                case 1:
                    this.ImportFromSelectedFile();
                    break;

                case 2:
                    this.ExportSelectedRecord();
                    break;

                case 3:
                    this.RunExportTask();
                    break;

                case 4:
                    this.RunFileImport();
                    break;

                case 5:
                    this.RunDataImport();
                    break;
            }
        }

        private void ShowIoError(string message)
        {
            DeviceHelper.ShowError(PayloadLoader.DecodePayloadText(10222), message);
        }

        /// <summary>
        /// The exception text is appended to the fixed prefix, so the user sees the underlying
        /// cause.
        /// </summary>
        private void ShowFailure(string message, string text)
        {
            DeviceHelper.ShowError(PayloadLoader.DecodePayloadText(10384) + text, message);
        }

        private void RunImportJob()
        {
            // Ask first, so a declined run never creates the job.
            if (!DeviceHelper.ConfirmYesNo(PayloadLoader.DecodePayloadText(10452), PayloadLoader.DecodePayloadText(10644)))
            {
                return;
            }
            ImportJob ext = (ImportJob) ((AppFactory) PageStore.Instance().Factory()).CreateImportJob();
            // The outer finally disposes the job on every exit, including a thrown error.
            try
            {
                try
                {
                    // The window is locked while the job runs. The inner finally unlocks it and
                    // brings it to the front even when the job throws. The success message comes
                    // after the finally, so it shows only when no exception escaped.
                    this.Enabled = false;
                    try
                    {
                        ext.RunImport(new ProgressDialog());
                    }
                    finally
                    {
                        this.Enabled = true;
                        this.Activate();
                    }
                    DeviceHelper.ShowInfo(PayloadLoader.DecodePayloadText(10676), PayloadLoader.DecodePayloadText(10710));
                }
                catch (IOException)
                {
                    this.ShowIoError(PayloadLoader.DecodePayloadText(10742));
                }
                catch (Exception exception)
                {
                    this.ShowFailure(PayloadLoader.DecodePayloadText(10774), exception.Message);
                }
            }
            finally
            {
                ext.Dispose();
            }
        }

        private void ImportFromSelectedFile()
        {
            ImportJobBase rx = (ImportJobBase) ((AppFactory) PageStore.Instance().Factory()).CreateFileImportJob();
            try
            {
                try
                {
                    string str = ((FileExchangeBase) rx.GetHandle()).ShowImportFileSelectUI(rx.GetFormatName(), rx.GetFileExtension());
                    // An empty path means no file was chosen. The return still passes through the
                    // finally, so the task is disposed.
                    if (str == "")
                    {
                        return;
                    }
                    this.Enabled = false;
                    try
                    {
                        rx.Import(str, new ProgressDialog());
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
                rx.Dispose();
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
            ExportJobBase job = (ExportJobBase) ((AppFactory) PageStore.Instance().Factory()).CreateExportJob(browser.EnteredText());
            browser.Dispose();
            try
            {
                try
                {
                    // Ask before overwriting an existing export file. Declining returns through
                    // the finally, which disposes the job.
                    if (File.Exists(job.BuildExportPath()) && !DeviceHelper.ConfirmYesNo(PayloadLoader.DecodePayloadText(10948), PayloadLoader.DecodePayloadText(11038)))
                    {
                        return;
                    }
                    this.Enabled = false;
                    try
                    {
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
            ExportTask task = (ExportTask) ((AppFactory) PageStore.Instance().Factory()).CreateExportTask();
            // The null check sits outside the try so that Dispose is never called on a null task.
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

        /// <summary>
        /// This path shows only an error on failure. It does not show a success message and
        /// disposes nothing.
        /// </summary>
        private void RunFileImport()
        {
            FileImporter fm = new FileImporter();
            try
            {
                this.Enabled = false;
                try
                {
                    fm.ImportFiles();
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

        /// <summary>
        /// This path matches RunFileImport: it shows an error on failure, has no success message
        /// and has no dispose step.
        /// </summary>
        private void RunDataImport()
        {
            DataImporter fk = new DataImporter();
            try
            {
                this.Enabled = false;
                try
                {
                    fk.Import();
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
        /// Scaling is given at 96 DPI in Dpi mode, so the 238 x 295 (0x127) client size is scaled
        /// at other DPI settings. AutoScroll lets the rows scroll when they overflow that height.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(238, 0x127);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = PayloadLoader.DecodePayloadText(11558);
            this.Text = PayloadLoader.DecodePayloadText(11594);
            this.ResumeLayout(false);
        }
    }
}
