/*
 * Catalog browser. Search asks the store for pages matching both text boxes and binds the
 * resulting table to the grid, both on load and on each Search click. Save sends only the rows
 * added in the grid since the last search or save, then accepts every change so the same rows are
 * not sent again.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using App.Storage;

namespace DataBrowser
{
    /// <summary>
    /// Shows the catalog filtered by name and description; rows added in the grid are saved to the
    /// store.
    /// </summary>
    public class TableBrowserForm : Form
    {
        private readonly TextBox nameTextBox;
        private readonly TextBox descriptionTextBox;
        private readonly DataGrid dataGrid;
        /// <summary>
        /// Each search replaces this table, and Save works on whichever table is currently bound.
        /// </summary>
        private DataTable table;

        public TableBrowserForm()
        {
            nameTextBox = new TextBox { Location = new Point(3, 3), Size = new Size(114, 23) };
            descriptionTextBox = new TextBox { Location = new Point(121, 3), Size = new Size(114, 23) };
            Button searchButton = new Button { Text = "Search", Location = new Point(3, 30), Size = new Size(114, 25) };
            Button saveButton = new Button { Text = "Save", Location = new Point(121, 30), Size = new Size(114, 25) };
            dataGrid = new DataGrid { Location = new Point(3, 60), Size = new Size(232, 232) };
            searchButton.Click += new EventHandler(SearchButton_Click);
            saveButton.Click += new EventHandler(SaveButton_Click);

            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(238, 295);
            MaximizeBox = false;
            MinimizeBox = false;
            Text = "Catalog";
            Controls.Add(dataGrid);
            Controls.Add(saveButton);
            Controls.Add(searchButton);
            Controls.Add(descriptionTextBox);
            Controls.Add(nameTextBox);
        }

        protected override void OnLoad(EventArgs e)
        {
            // The first search runs after the base load, using the boxes' initial empty text.
            base.OnLoad(e);
            Search();
        }

        private void Search()
        {
            table = PageStore.Instance().SearchPages(nameTextBox.Text, descriptionTextBox.Text);
            dataGrid.DataSource = table;
        }

        private void SearchButton_Click(object sender, EventArgs e)
        {
            Search();
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            // GetChanges returns null when no row was added, hence the check before saving.
            DataTable added = table.GetChanges(DataRowState.Added);
            if (added != null)
            {
                PageStore.Instance().SaveRows(added);
            }
            // Marks every row as unchanged. This runs even when nothing was added, and a second
            // click then finds no added rows.
            table.AcceptChanges();
        }
    }
}
