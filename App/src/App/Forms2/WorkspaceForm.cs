/*
 * Shows a menu of four actions (view, add, edit and delete) on top of ItemListForm, and opens a
 * search window in the matching mode for the chosen row. InitItems registers each row under one of
 * the index constants, and ItemActivate maps those same constants back to an EditMode. Changing a
 * constant in one override without the other breaks the link between a row and its action. The
 * page name passed to the constructor goes unchanged to every search window, whatever the mode.
 */
using App.Ui;
using Lookup;
using Resources2;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;

namespace App.Forms2
{
    public class WorkspaceForm : ItemListForm
    {
        /// <summary>
        /// Row identifiers shared by InitItems and ItemActivate. ItemActivate's default case
        /// ignores any index not listed here.
        /// </summary>
        private const int ViewIndex = 0;
        private const int AddIndex = 1;
        private const int EditIndex = 2;
        private const int DeleteIndex = 3;
        private string pageName;
        private System.ComponentModel.IContainer components;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WorkspaceForm(string pageName)
        {
            this.pageName = pageName;
            InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void InitItems()
        {
            AddItemRow(PayloadLoader.DecodePayloadText(13676), ViewIndex);
            AddItemRow(PayloadLoader.DecodePayloadText(13694), AddIndex);
            AddItemRow(PayloadLoader.DecodePayloadText(13720), EditIndex);
            AddItemRow(PayloadLoader.DecodePayloadText(13750), DeleteIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void ItemActivate(int index)
        {
            switch (index)
            {
                case ViewIndex:
                    OpenSearch(EditMode.View);
                    break;
                case AddIndex:
                    OpenSearch(EditMode.Add);
                    break;
                case EditIndex:
                    OpenSearch(EditMode.Edit);
                    break;
                case DeleteIndex:
                    OpenSearch(EditMode.Delete);
                    break;
                default:
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenSearch(EditMode mode)
        {
            // ShowDialog blocks until the search window closes. Every mode shares the same
            // pageName.
            SearchForm searchForm = new SearchForm(mode, pageName);
            searchForm.ShowDialog();
            // A form shown with ShowDialog is hidden, not disposed, when it closes, so it is
            // released here once the modal loop returns.
            searchForm.Dispose();

            // Brings this menu form back to the foreground after the search window has closed.
            Activate();
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }



        // NOTE: The following procedure is required by the Windows Form Designer


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // WorkspaceForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            AutoScaleMode = AutoScaleMode.Dpi;
            AutoScroll = true;
            ClientSize = new System.Drawing.Size(238, 295);
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = PayloadLoader.DecodePayloadText(13778);
            Text = PayloadLoader.DecodePayloadText(13816);
            ResumeLayout(false);
        }
    }
}
