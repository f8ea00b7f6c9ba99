/*
 * A list form whose rows each pair display text with an integer id. Subclasses add rows through
 * AddItemRow inside InitItems and receive the chosen row's id in ItemActivate. Clicking the list
 * or releasing Enter on it passes the selected row's id to ItemActivate.
 */
using System;
using System.Windows.Forms;

namespace App.Ui
{
    /// <summary>
    /// A menu form: a list of rows, each carrying the id that ItemActivate gets when the row is
    /// tapped or chosen with Enter.
    /// </summary>
    public abstract class ItemListForm : Form
    {
        /// <summary>
        /// Docked to fill, so the list takes the whole client area.
        /// </summary>
        private readonly ListBox itemsListBox;

        protected ItemListForm()
        {
            itemsListBox = new ListBox();
            itemsListBox.Dock = DockStyle.Fill;
            itemsListBox.Click += new EventHandler(ItemsListBox_Click);
            itemsListBox.KeyUp += new KeyEventHandler(ItemsListBox_KeyUp);
            Controls.Add(itemsListBox);
        }

        /// <summary>
        /// Adds the rows; called once, when the form loads.
        /// </summary>
        protected abstract void InitItems();

        protected abstract void ItemActivate(int id);

        protected void AddItemRow(string text, int id)
        {
            itemsListBox.Items.Add(new ItemRow(text, id));
        }

        protected override void OnLoad(EventArgs e)
        {
            // Rows are added before base OnLoad raises the Load event, so Load handlers already
            // see the filled list.
            InitItems();
            base.OnLoad(e);
        }

        private void ActivateSelected()
        {
            // The cast gives null when nothing is selected, so nothing is activated then.
            ItemRow row = itemsListBox.SelectedItem as ItemRow;
            if (row != null)
            {
                ItemActivate(row.Id);
            }
        }

        private void ItemsListBox_Click(object sender, EventArgs e)
        {
            ActivateSelected();
        }

        private void ItemsListBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                ActivateSelected();
            }
        }

        private class ItemRow
        {
            public readonly string Text;
            public readonly int Id;

            public ItemRow(string text, int id)
            {
                Text = text;
                Id = id;
            }

            /// <summary>
            /// The list box shows each item through ToString, so this is the row's visible text.
            /// </summary>
            public override string ToString()
            {
                return Text;
            }
        }
    }
}
