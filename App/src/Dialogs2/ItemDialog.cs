/*
 * A menu form that lists four actions and, when one is activated, opens the matching editor,
 * confirms settings or resets the database. InitItems registers each label with an integer code,
 * and ItemActivate receives that code and switches on it. Editor forms are shown modally,
 * disposed, and then focus is handed back to this form.
 */
namespace Dialogs2
{
    using System.Drawing;
    using System.Windows.Forms;

    public class ItemDialog : App.Ui.ItemListForm
    {
        /// <summary>
        /// These codes go to AddItemRow and come back as the index in ItemActivate, so each must be
        /// distinct.
        /// </summary>
        private const int ItemEditCatalog = 0;
        private const int ItemEditTags = 1;
        private const int ItemEditSections = 2;
        private const int ItemDbMaintenance = 3;

        private System.ComponentModel.IContainer components;

        public ItemDialog()
        {
            this.InitializeComponent();
        }

        protected override void InitItems()
        {
            this.AddItemRow("🏷️ Edit things", ItemDialog.ItemEditCatalog);
            this.AddItemRow("📦 Edit catalog", ItemDialog.ItemEditTags);
            this.AddItemRow("🍞 Edit sections", ItemDialog.ItemEditSections);
            this.AddItemRow("🔧 Database maintenance", ItemDialog.ItemDbMaintenance);
        }

        protected override void ItemActivate(int index)
        {
            switch (index)
            {
                case ItemDialog.ItemEditCatalog:
                    {
                        // ShowDialog does not dispose the form on close, hence the explicit
                        // Dispose before reactivating this form.
                        var form = new Lookup.SearchForm(Lookup.EditMode.Unknown, string.Empty);
                        form.ShowDialog();
                        form.Dispose();
                        this.Activate();
                        break;
                    }

                case ItemDialog.ItemEditTags:
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        try
                        {
                            // DoEvents lets the wait cursor show before the browser form is built;
                            // the finally restores the cursor even if construction throws.
                            Application.DoEvents();
                            var form = new DataBrowser.TableBrowserForm();
                            form.ShowDialog();
                            form.Dispose();
                            this.Activate();
                        }
                        finally
                        {
                            Cursor.Current = Cursors.Default;
                        }

                        break;
                    }

                case ItemDialog.ItemEditSections:
                    {
                        SettingsUi.SettingsForm.ConfirmSettings();
                        this.Activate();
                        break;
                    }

                case ItemDialog.ItemDbMaintenance:
                    {
                        // The reset runs only when the user answers yes.
                        if (DeviceTools.DeviceHelper.ConfirmYesNo(
                            Resources2.PayloadLoader.DecodePayloadText(7810),
                            Resources2.PayloadLoader.DecodePayloadText(7954)))
                        {
                            App.Storage.PageStore.Instance().Database().Reset();
                        }

                        break;
                    }

                // Unknown codes are ignored.
                default:
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it can be null here.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// KeyPreview lets this form see key presses before its child controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(238, 295);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = Resources2.PayloadLoader.DecodePayloadText(7996);
            this.Text = Resources2.PayloadLoader.DecodePayloadText(8032);
            this.ResumeLayout(false);
        }
    }
}
