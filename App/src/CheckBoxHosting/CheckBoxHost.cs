/*
 * Provides a grid column whose cells are edited with a three-state check box bound to its
 * CheckState. When a cell is not being edited, Paint draws it directly: it fills the background,
 * turns the cell value into a CheckState, and passes that state to DrawCheckMark, which draws a
 * box and, if the state is not Unchecked, a cross inside it. An empty cell is shown as
 * Indeterminate.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GridHosting;

namespace CheckBoxHosting
{
    public class CheckBoxHost : GridBinder
    {
        // member variables

        private object nullValue = CheckState.Indeterminate;

        // properties
        public override object NullValue
        {
            get { return nullValue; }
            set
            {
                if (value != nullValue)
                {
                    // The new value is stored before Invalidate so that the repaint uses it.
                    nullValue = value;
                    Invalidate();
                }
            }
        }

        public virtual CheckBox CheckBox
        {
            get { return HostedControl as CheckBox; }
        }

        // constructor

        public CheckBoxHost()
            : base() { }

        // overrides

        protected override string GetBoundPropertyName()
        {
            return "CheckState";
        }

        protected override Control CreateHostedControl()
        {
            CheckBox result = new CheckBox();
            // Three-state mode lets the control show Indeterminate, the default NullValue.
            result.ThreeState = true;

            return result;
        }

        // drawing

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
            g.FillRectangle(backBrush, bounds);

            // An empty cell shows as indeterminate; a bool, number or CheckState gives its state.
            object value = GetColumnValueAtRow(source, rowNum);
            CheckState state = CheckState.Indeterminate;
            // Numeric values map to CheckState by number: 0 gives Unchecked, 1 gives Checked and 2
            // gives Indeterminate.
            if (value != null && value != DBNull.Value)
                state = (CheckState)Enum.ToObject(typeof(CheckState), value);

            DrawCheckMark(g, bounds, state);
        }

        private void DrawCheckMark(Graphics g, Rectangle bounds, CheckState state)
        {
            int size;

            // Get the size to use for the check - maintain square.
            size = bounds.Height;
            // The box is the smaller of cell height and width, capped at a seventh of an inch: in
            // a 20x50 cell at 96 DPI the size is min(20, 96/7 = 13) = 13, and top is Y + 3.
            if (size >= bounds.Width)
                size = bounds.Size.Width;
            if (size > (int)g.DpiX / 7)
                size = (int)g.DpiX / 7;

            // Draw the check box.
            int left = bounds.X;
            int top = bounds.Y + (bounds.Height - size) / 2;
            Pen pen = new Pen(DataGrid.ForeColor);
            try { g.DrawRectangle(pen, left, top, size, size); }
            finally { pen.Dispose(); }

            // An Unchecked cell shows only the empty box.
            if (state == CheckState.Unchecked)
                return;

            // Draw the actual check mark.
            Color color;
            if (state == CheckState.Indeterminate)
                color = SystemColors.GrayText;
            else
                color = SystemColors.ControlText;

            Pen thickPen = new Pen(color);
            try
            {
                // The mark is two diagonals forming an X, drawn gray for Indeterminate.
                g.DrawLine(thickPen, left, top, left + size, top + size);
                g.DrawLine(thickPen, left, top + size, left + size, top);
            }
            finally { thickPen.Dispose(); }
        }
    }
}
