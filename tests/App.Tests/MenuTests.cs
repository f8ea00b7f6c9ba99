/*
 * Checks an ItemListForm subclass through its ListBox: rows appear in the order AddItemRow adds
 * them, and activating a row reports the id given with that row, not its index. Menu records each
 * activated id, and Raise calls the protected On* handlers by reflection to simulate input.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using App.Ui;
using Xunit;

namespace App.Tests
{
    public class MenuTests
    {
        private class Menu : ItemListForm
        {
            public readonly List<int> Chosen = new List<int>();

            protected override void InitItems()
            {
                // Out of order, as EditDialog adds them.
                AddItemRow("zero", 0);
                AddItemRow("four", 4);
                AddItemRow("two", 2);
            }

            protected override void ItemActivate(int id)
            {
                Chosen.Add(id);
            }
        }

        private static void Raise(Control control, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }

        [Fact]
        public void RowsShowInOrderAddedAndPassTheirOwnId()
        {
            using (Menu menu = new Menu())
            {
                menu.Show();
                ListBox list = (ListBox)menu.Controls[0];
                Assert.Equal(new[] { "zero", "four", "two" }, new[] { list.Items[0].ToString(), list.Items[1].ToString(), list.Items[2].ToString() });

                // Index 1 holds id 4 and index 2 holds id 2; a click and the Enter key activate
                // while Down does not, so only 4 and 2 are recorded.
                list.SelectedIndex = 1;
                Raise(list, "OnClick", EventArgs.Empty);
                list.SelectedIndex = 2;
                Raise(list, "OnKeyUp", new KeyEventArgs(Keys.Enter));
                Raise(list, "OnKeyUp", new KeyEventArgs(Keys.Down));
                Assert.Equal(new[] { 4, 2 }, menu.Chosen);
            }
        }
    }
}
