using System;
using System.Drawing;
using System.Windows.Forms;

namespace d
{
    // PLACEHOLDER: being written (issue 5).
    public abstract class GridBinder : DataGridColumnStyle
    {
        protected abstract string GetBoundPropertyName();
        protected abstract Control CreateHostedControl();
        public virtual object NullValue { get; set; }
        protected Control HostedControl { get { return null; } }
        protected new DataGrid DataGrid { get { return base.DataGridTableStyle?.DataGrid; } }
        protected virtual string FormatText(object value) { return value == null || value == DBNull.Value ? NullText : value.ToString(); }
        protected override void Abort(int rowNum) { }
        protected override bool Commit(CurrencyManager dataSource, int rowNum) { return true; }
        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible) { }
        protected override int GetMinimumHeight() { return 0; }
        protected override int GetPreferredHeight(Graphics g, object value) { return 0; }
        protected override Size GetPreferredSize(Graphics g, object value) { return Size.Empty; }
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum) { }
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight) { }
    }
}
