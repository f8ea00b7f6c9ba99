/*
 * Drives each GridBinder host through a real, shown form and a one-row table. GridFixture binds
 * the host to column C. EditCell then selects the cell so the grid calls Edit, lets the test
 * inspect and change the hosted control, and ends the edit so Commit or Abort runs, returning what
 * the row then holds. The tests cover value conversion between cell and control types, mapping
 * NullValue to DBNull, painting the check box, and aborted or rejected edits.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CheckBoxHosting;
using ComboBoxHosting;
using GridHosting;
using DateTimePickerHosting;
using NumericUpDownHosting;
using TextBoxHosting;
using Xunit;

namespace App.Tests
{
    public class GridBinderTests
    {
        /// <summary>
        /// A shown form whose grid edits one column, "C", of a one-row table through a host.
        /// </summary>
        private sealed class GridFixture : IDisposable
        {
            /// <summary>
            /// Every fixture builds its own form, grid and table, and disposing the form disposes
            /// the grid with it.
            /// </summary>
            public readonly Form Form = new Form();
            public readonly DataGrid Grid = new DataGrid();
            public readonly DataTable Table = new DataTable("T");
            public readonly GridBinder Host;

            public GridFixture(GridBinder host, Type type, object value)
            {
                Host = host;
                Table.Columns.Add("C", type);
                Table.Rows.Add(value);
                // The style's MappingName must equal the table name "T", and the host's must equal
                // column "C", or the grid uses a default column style instead of the host.
                DataGridTableStyle style = new DataGridTableStyle { MappingName = "T" };
                host.MappingName = "C";
                style.GridColumnStyles.Add(host);
                Grid.TableStyles.Add(style);
                Grid.Dock = DockStyle.Fill;
                Form.Controls.Add(Grid);
                Grid.DataSource = Table;
                // Showing the form and pumping messages lets the grid create its controls and lay
                // out rows before tests edit cells or read cell bounds.
                Form.Show();
                Application.DoEvents();
            }

            /// <summary>
            /// Starts editing the cell, lets change alter the hosted control, then ends the edit.
            /// </summary>
            public object EditCell(Action change, bool abort = false)
            {
                // Selecting the cell makes the grid call the host's Edit, which loads the cell
                // value into the hosted control and shows it.
                Grid.CurrentCell = new DataGridCell(0, 0);
                change();
                // With abort false the grid commits through the host's Commit; with true it calls
                // Abort.
                Grid.EndEdit(Host, 0, abort);
                // Returns the raw stored value, so an empty cell comes back as DBNull.Value.
                return Table.Rows[0]["C"];
            }

            public void Dispose()
            {
                Form.Dispose();
            }
        }

        /// <summary>
        /// Exposes the protected FormatText so the test can check a cell's display text.
        /// </summary>
        private sealed class ComboProbe : ComboBoxHost
        {
            public string Format(object value) { return FormatText(value); }
        }

        private sealed class CheckProbe : CheckBoxHost
        {
            /// <summary>
            /// Exposes the protected four-argument Paint for row 0 so the test can paint into its
            /// own bitmap.
            /// </summary>
            public void PaintCell(Graphics g, Rectangle bounds, CurrencyManager source) { Paint(g, bounds, source, 0); }
        }

        [Fact]
        public void TextBoxHost_CommitsText()
        {
            TextBoxHost host = new TextBoxHost();
            using (GridFixture f = new GridFixture(host, typeof(string), "old"))
            {
                Assert.Equal("new", f.EditCell(() =>
                {
                    // Inside the edit the text box shows the old value, is visible, is parented to
                    // the grid and sits at the cell's top-left corner, as Edit arranges.
                    Assert.Equal("old", host.TextBox.Text);
                    Assert.True(host.TextBox.Visible);
                    Assert.Same(f.Grid, host.TextBox.Parent);
                    Assert.Equal(f.Grid.GetCellBounds(0, 0).Location, host.TextBox.Location);
                    host.TextBox.Text = "new";
                }));
                // A successful commit hides the editor again.
                Assert.False(host.TextBox.Visible);
            }
        }

        [Fact]
        public void ComboBoxHost_EditsTheIndexOfTheCellsItem()
        {
            ComboProbe host = new ComboProbe();
            // Item 0 is "loose" and item 1 is "packed". The int cell stores an item's index, not
            // its text.
            host.GetComboBox().Items.AddRange(new object[] { "loose", "packed" });
            using (GridFixture f = new GridFixture(host, typeof(int), 0))
            {
                // Cell value 0 selects "loose", and committing without a change stores 0 again.
                Assert.Equal(0, f.EditCell(() => Assert.Equal("loose", host.GetComboBox().SelectedItem)));
                Assert.Equal(1, f.EditCell(() => host.GetComboBox().SelectedItem = "packed"));
            }
            Assert.Equal("packed", host.Format(1));
            // An empty cell shows NullText, as GridBinder.FormatText returns for DBNull.
            Assert.Equal(host.NullText, host.Format(DBNull.Value));
        }

        [Fact]
        public void NumericUpDownHost_CommitsValue()
        {
            NumericUpDownHost host = new NumericUpDownHost();
            // The int cell 5 reaches the decimal Value as 5m, and the decimal 7 committed back is
            // stored in the int column as 7.
            using (GridFixture f = new GridFixture(host, typeof(int), 5))
                Assert.Equal(7, f.EditCell(() =>
                {
                    Assert.Equal(5m, host.NumericUpDown.Value);
                    host.NumericUpDown.Value = 7;
                }));
        }

        [Fact]
        public void NumericUpDownHost_NullValueStandsForDBNull()
        {
            NumericUpDownHost host = new NumericUpDownHost();
            // An int -1 is refused here, yet the DBNull cell below opens at -1m, so the decimal -1
            // already stands for an empty cell.
            Assert.Throws<ArgumentException>(() => host.NullValue = -1);
            using (GridFixture f = new GridFixture(host, typeof(decimal), DBNull.Value))
            {
                Assert.Equal(3m, f.EditCell(() =>
                {
                    Assert.Equal(-1m, host.NumericUpDown.Value);
                    host.NumericUpDown.Value = 3;
                }));
                // Committing a value equal to NullValue stores DBNull rather than -1, through the
                // Equals check in Commit.
                Assert.Equal(DBNull.Value, f.EditCell(() => host.NumericUpDown.Value = -1));
            }
        }

        [Fact]
        public void CheckBoxHost_EmptyCellOpensIndeterminate_AndStoresCheckStateAsBool()
        {
            CheckBoxHost host = new CheckBoxHost();
            using (GridFixture f = new GridFixture(host, typeof(bool), DBNull.Value))
            {
                // An empty cell opens as Indeterminate, and committing it unchanged stores DBNull
                // again.
                Assert.Equal(DBNull.Value, f.EditCell(() => Assert.Equal(CheckState.Indeterminate, host.CheckBox.CheckState)));
                // After storing true, the next edit reopens the cell as Checked.
                Assert.Equal(true, f.EditCell(() => host.CheckBox.CheckState = CheckState.Checked));
                Assert.Equal(false, f.EditCell(() =>
                {
                    Assert.Equal(CheckState.Checked, host.CheckBox.CheckState);
                    host.CheckBox.CheckState = CheckState.Unchecked;
                }));
            }
        }

        [Fact]
        public void CheckBoxHost_PaintsCheckMarkForCellState()
        {
            CheckProbe host = new CheckProbe();
            using (GridFixture f = new GridFixture(host, typeof(bool), true))
            using (Bitmap bitmap = new Bitmap(40, 20))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // The form's binding context yields the currency manager for Table, which the
                // paint uses to read row 0.
                CurrencyManager source = (CurrencyManager)f.Form.BindingContext[f.Table];
                Func<object, Color> paint = value =>
                {
                    // Each call stores the value in the row and repaints the whole 40×20 cell. The
                    // pixel at (0, 9) lies on the square's left edge and must show the grid's fore
                    // colour whatever the value.
                    f.Table.Rows[0]["C"] = value;
                    host.PaintCell(g, new Rectangle(0, 0, 40, 20), source);
                    // The 13-pixel square starts at (0, 3); (6, 9) lies on its diagonal.
                    Assert.Equal(f.Grid.ForeColor.ToArgb(), bitmap.GetPixel(0, 9).ToArgb());
                    return bitmap.GetPixel(6, 9);
                };

                // true draws the mark in ControlText, DBNull draws it in GrayText, and false
                // leaves the table style's back colour showing.
                Assert.Equal(SystemColors.ControlText.ToArgb(), paint(true).ToArgb());
                Assert.Equal(SystemColors.GrayText.ToArgb(), paint(DBNull.Value).ToArgb());
                Assert.Equal(f.Grid.TableStyles[0].BackColor.ToArgb(), paint(false).ToArgb());
            }
        }

        [Fact]
        public void DateTimePickerHost_CommitsShortDateText()
        {
            DateTimePickerHost host = new DateTimePickerHost();
            // Short date text follows the current culture, so expected values are built the same
            // way instead of being fixed strings.
            string start = new DateTime(2024, 1, 2).ToShortDateString();
            using (GridFixture f = new GridFixture(host, typeof(string), start))
                Assert.Equal(new DateTime(2024, 3, 4).ToShortDateString(), f.EditCell(() =>
                {
                    // Only the date part is compared, because the picker's time of day may differ.
                    Assert.Equal(new DateTime(2024, 1, 2), host.DateTimePicker.Value.Date);
                    // The 15:30 time is set but dropped, since the cell receives short date text
                    // only.
                    host.DateTimePicker.Value = new DateTime(2024, 3, 4, 15, 30, 0);
                }));
        }

        [Fact]
        public void AbortAndRejectedCommit_LeaveRowUnchanged()
        {
            TextBoxHost host = new TextBoxHost();
            using (GridFixture f = new GridFixture(host, typeof(int), 1))
            {
                // Aborting leaves the stored 1 in place and hides the editor.
                Assert.Equal(1, f.EditCell(() => host.TextBox.Text = "2", abort: true));
                Assert.False(host.TextBox.Visible);

                // Text that is no number cannot be stored, so the editor stays open.
                Assert.Equal(1, f.EditCell(() => host.TextBox.Text = "x"));
                // Commit returned false before reaching HideHostedControl, so the text box is
                // still shown and the row still holds 1.
                Assert.True(host.TextBox.Visible);
            }
        }
    }
}
