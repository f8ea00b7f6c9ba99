using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace GridHosting
{
    /// <summary>
    /// Grid column that edits its cells through a hosted control, moving the value in and out
    /// through one property of that control.
    /// </summary>
    public abstract class GridBinder : DataGridColumnStyle
    {
        // member variables

        private Control hostedControl;
        private bool editing;

        // properties

        /// <summary>
        /// Control value that stands for an empty cell: DBNull and null cells show it, and a
        /// committed value equal to it is stored as DBNull.
        /// </summary>
        public virtual object NullValue { get; set; }

        /// <summary>
        /// The editing control, created on first use.
        /// </summary>
        protected Control HostedControl
        {
            get
            {
                if (hostedControl == null)
                    hostedControl = CreateHostedControl();
                return hostedControl;
            }
        }

        /// <summary>
        /// The grid that shows this column's table style.
        /// </summary>
        protected DataGrid DataGrid
        {
            get { return DataGridTableStyle.DataGrid; }
        }

        private PropertyInfo BoundProperty
        {
            get { return HostedControl.GetType().GetProperty(GetBoundPropertyName()); }
        }

        // abstract members

        /// <summary>
        /// Name of the hosted control's property that holds the cell value.
        /// </summary>
        protected abstract string GetBoundPropertyName();

        /// <summary>
        /// Creates the editing control; called once.
        /// </summary>
        protected abstract Control CreateHostedControl();

        // editing

        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible)
        {
            Control control = HostedControl;
            if (control.Parent != DataGrid)
                DataGrid.Controls.Add(control);

            PropertyInfo property = BoundProperty;
            object value = GetColumnValueAtRow(source, rowNum);
            if (value == null || value == DBNull.Value)
                value = NullValue;
            else if (!property.PropertyType.IsInstanceOfType(value))
            {
                // Cells need not share the property's type: a bool cell feeds CheckState, an
                // int cell feeds a decimal Value.
                if (property.PropertyType.IsEnum)
                    value = Enum.ToObject(property.PropertyType, value);
                else
                    value = Convert.ChangeType(value, property.PropertyType);
            }
            property.SetValue(control, value, null);

            control.Bounds = bounds;
            control.Visible = true;
            control.BringToFront();
            control.Focus();
            editing = true;
        }

        protected override bool Commit(CurrencyManager dataSource, int rowNum)
        {
            if (!editing)
                return true;

            object value = BoundProperty.GetValue(HostedControl, null);
            if (Equals(value, NullValue))
                value = DBNull.Value;

            try
            {
                SetColumnValueAtRow(dataSource, rowNum, value);
            }
            catch (Exception)
            {
                // The row refused the value, for instance text in a number column; the editor
                // stays open so it can be corrected.
                return false;
            }

            HideHostedControl();
            return true;
        }

        protected override void Abort(int rowNum)
        {
            if (editing)
                HideHostedControl();
        }

        private void HideHostedControl()
        {
            // Focus goes back to the grid first, so hiding the editor does not send it to the
            // next control on the form.
            if (HostedControl.ContainsFocus)
                DataGrid.Focus();
            HostedControl.Visible = false;
            editing = false;
        }

        // sizing

        protected override int GetMinimumHeight()
        {
            return HostedControl.PreferredSize.Height;
        }

        protected override int GetPreferredHeight(Graphics g, object value)
        {
            return GetPreferredSize(g, value).Height;
        }

        protected override Size GetPreferredSize(Graphics g, object value)
        {
            Size size = Size.Ceiling(g.MeasureString(FormatText(value), DataGrid.Font));
            return new Size(size.Width, Math.Max(size.Height, GetMinimumHeight()));
        }

        // drawing

        /// <summary>
        /// Text a cell shows when it is not being edited.
        /// </summary>
        protected virtual string FormatText(object value)
        {
            if (value == null || value == DBNull.Value)
                return NullText;
            return value.ToString();
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
        {
            Paint(g, bounds, source, rowNum, false);
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
        {
            Brush backBrush = new SolidBrush(DataGridTableStyle.BackColor);
            Brush foreBrush = new SolidBrush(DataGridTableStyle.ForeColor);
            try { Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight); }
            finally
            {
                backBrush.Dispose();
                foreBrush.Dispose();
            }
        }

        // Mono's grid paints cells only through this overload, whose base draws nothing.
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
            g.FillRectangle(backBrush, bounds);

            StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
            try
            {
                if (alignToRight)
                    format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
                if (Alignment == HorizontalAlignment.Center)
                    format.Alignment = StringAlignment.Center;
                else if (Alignment == HorizontalAlignment.Right)
                    format.Alignment = StringAlignment.Far;
                g.DrawString(FormatText(GetColumnValueAtRow(source, rowNum)), DataGrid.Font, foreBrush, bounds, format);
            }
            finally { format.Dispose(); }
        }
    }
}
