#pragma warning disable CS0108

namespace Reports
{
    using System;
    using System.Data;
    using System.Windows.Forms;
    using System.Drawing;

    public partial class ReportForm : Form
    {
        /// <summary>
        /// Set once in the constructor and read only by Form_Click, so changing it later takes
        /// effect on the next click.
        /// </summary>
        private bool closeOnClick;

        /// <summary>
        /// Dispose releases this container only when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// pageName does two jobs: it is the key value for the label5 lookup and the argument of
        /// the table query. Any exception from the lookup, the load, the casts or the summing
        /// leaves the constructor, so the caller gets no form.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ReportForm(string pageName, bool closeOnClick)
        {
            // This must run first because it creates every control. Without it, label5 is still
            // null, and the SetText call below throws NullReferenceException after the cast.
            this.InitializeComponent();
            // The parameter decides whether a click closes the window. Escape closes it every
            // time, through Form_KeyUp.
            this.closeOnClick = closeOnClick;

            // This lookup runs before the wait cursor is set and outside the try block. If it
            // throws, the constructor fails and no cursor reset is needed.
            object noOfRecords = LookupValue(GetStore(), Resources2.PayloadLoader.DecodePayloadText(14706), Resources2.PayloadLoader.DecodePayloadText(14728), pageName, Resources2.PayloadLoader.DecodePayloadText(14736));

            // A null result leaves label5 empty, because InitializeComponent gives it no text of
            // its own.
            if (noOfRecords != null)
                {
                // The value is shown through ToString, so a stored 42 appears as "42". For a
                // string value the text is the value itself.
                SetText(label5, noOfRecords.ToString());
                }

            // The wait cursor covers the table load and the totals. The finally block puts back
            // the default cursor even if loading, casting or summing throws.
            SetCursor(GetWaitCursor());

            // The try block starts only after the wait cursor is set, so the finally block resets
            // a cursor that was actually changed.
            try
                {
                // The same store instance is asked again here, this time for its factory, which
                // makes the table source that builds the table.
                object tableSource = GetTableSource(GetFactory(GetStore()));

                // A result that is not a DataTable throws InvalidCastException here. A null result
                // binds an empty grid and then throws NullReferenceException at the first row
                // count.
                System.Data.DataTable dtInventory = (System.Data.DataTable)LoadTable(tableSource, pageName);

                // The grid is bound before the totals are computed. If the sum then fails, the
                // rows stay visible while both count labels keep their design-time text.
                dataGrid1.DataSource = dtInventory;

                // The sum adds cells in row index order, starting at zero.
                double sum = 0;

                // The row count is read again on each pass. The table is not changed inside the
                // loop, so the bound stays fixed.
                for (int i = 0; i < GetRowCount(GetRows(dtInventory)); i++)
                    {
                    // Field<double> unboxes the cell as it is. A DBNull value, or a column stored
                    // as decimal, int or float, throws InvalidCastException instead of being
                    // converted. For example, quantities 2.5, 1 and 3 give a sum of 6.5.
                    sum = sum + ((System.Data.DataRow)GetRow(GetRows(dtInventory), i)).Field<double>(Resources2.PayloadLoader.DecodePayloadText(14748));
                    }

                // An empty table shows 0 here and 0 for the sum, since the loop never runs.
                SetText(label3, GetRowCount(GetRows(dtInventory)).ToString());

                // This uses the current culture's decimal separator, so 6.5 may show as "6,5".
                SetText(label4, sum.ToString());
                }
            finally
                {
                // This runs on both success and failure, so the cursor never stays as the wait
                // cursor after the constructor leaves.
                SetCursor(GetDefaultCursor());
                }
        }

        /// <summary>
        /// Fires on key release, so holding Escape closes the form only when the key comes up.
        /// KeyCode leaves out the modifier flags, so Shift+Escape or Ctrl+Escape also match.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Form_KeyUp(object sender, KeyEventArgs e)
        {
            // KeyPreview is set in InitializeComponent, so Escape reaches the form even when the
            // grid has focus.
            if (GetKeyCode(e) == Keys.Escape)
                {
                // Close raises the form's closing events. A form shown with Show is then disposed,
                // which reaches Dispose(true).
                CloseForm(this);
                }
        }

        /// <summary>
        /// InitializeComponent attaches this handler once, so each qualifying click calls Close
        /// once.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Form_Click(object sender, EventArgs e)
        {
            // The form's Click is raised only for the parts of the client area not covered by a
            // child control. Clicks on the grid or the labels never close the window.
            if (closeOnClick)
                {
                // With closeOnClick false, the click is ignored and only Escape or the window
                // frame can close the form.
                CloseForm(this);
                }
        }

        /// <summary>
        /// Follows the standard disposing pattern. true means an explicit Dispose or Close, and
        /// false means a finalizer, where managed objects must not be touched.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // Contained components are released only on an explicit Dispose, not during
            // finalization.
            if (disposing)
                {
                // Nothing shown assigns components, so this check keeps Dispose from throwing on
                // null.
                if (this.components != null)
                    {
                    // The cast to IDisposable succeeds for any container, and its Dispose releases
                    // each component it holds.
                    DisposeObject(this.components);
                    }
                }

            // Always called last, so the base form releases its window handle and the child
            // controls added in InitializeComponent, whatever the disposing flag.
            base.Dispose(disposing);
        }

        /// <summary>
        /// The layout is stacked vertically in a 238 by 295 client area. label5 runs from y 3 to
        /// 23, and the grid from y 25 to 229. The count and sum rows start at 232 and 251, each 19
        /// high, so they end at 270. The column widths 85 + 80 + 30 + 30 = 225 fit inside the
        /// 232-wide grid. Only the grid stretches on all four sides, and label3 keeps to the right
        /// edge.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.dataGrid1 = new System.Windows.Forms.DataGrid();
            this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
            this.dataGridTextBoxColumn1 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumn2 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumn3 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumn4 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            SuspendControlLayout(this);
            SetAnchor(this.dataGrid1, ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right))));
            SetBackgroundColor(this.dataGrid1, MakeColor(128, 128, 128));
            SetLocation(this.dataGrid1, new System.Drawing.Point(3, 25));
            SetComponentName(this.dataGrid1, Resources2.PayloadLoader.DecodePayloadText(14768));
            SetRowHeadersVisible(this.dataGrid1, false);
            SetSize(this.dataGrid1, new System.Drawing.Size(232, 204));
            SetTabIndex(this.dataGrid1, 0);
            AddTableStyle(GetTableStyles(this.dataGrid1), this.dataGridTableStyle1);
            AddColumnStyle(GetColumnStyles(this.dataGridTableStyle1), this.dataGridTextBoxColumn1);
            AddColumnStyle(GetColumnStyles(this.dataGridTableStyle1), this.dataGridTextBoxColumn2);
            AddColumnStyle(GetColumnStyles(this.dataGridTableStyle1), this.dataGridTextBoxColumn3);
            AddColumnStyle(GetColumnStyles(this.dataGridTableStyle1), this.dataGridTextBoxColumn4);
            SetFormat(this.dataGridTextBoxColumn1, "");
            SetFormatInfo(this.dataGridTextBoxColumn1, null);
            SetHeaderText(this.dataGridTextBoxColumn1, Resources2.PayloadLoader.DecodePayloadText(14784));
            SetMappingName(this.dataGridTextBoxColumn1, Resources2.PayloadLoader.DecodePayloadText(14792));
            SetWidth(this.dataGridTextBoxColumn1, 85);
            SetFormat(this.dataGridTextBoxColumn2, "");
            SetFormatInfo(this.dataGridTextBoxColumn2, null);
            SetHeaderText(this.dataGridTextBoxColumn2, Resources2.PayloadLoader.DecodePayloadText(14810));
            SetMappingName(this.dataGridTextBoxColumn2, Resources2.PayloadLoader.DecodePayloadText(14844));
            SetNullText(this.dataGridTextBoxColumn2, Resources2.PayloadLoader.DecodePayloadText(14856));
            SetWidth(this.dataGridTextBoxColumn2, 80);
            SetFormat(this.dataGridTextBoxColumn3, "");
            SetFormatInfo(this.dataGridTextBoxColumn3, null);
            SetHeaderText(this.dataGridTextBoxColumn3, Resources2.PayloadLoader.DecodePayloadText(14870));
            SetMappingName(this.dataGridTextBoxColumn3, Resources2.PayloadLoader.DecodePayloadText(14882));
            SetNullText(this.dataGridTextBoxColumn3, "");
            SetWidth(this.dataGridTextBoxColumn3, 30);
            SetFormat(this.dataGridTextBoxColumn4, "");
            SetFormatInfo(this.dataGridTextBoxColumn4, null);
            SetHeaderText(this.dataGridTextBoxColumn4, Resources2.PayloadLoader.DecodePayloadText(14902));
            SetMappingName(this.dataGridTextBoxColumn4, Resources2.PayloadLoader.DecodePayloadText(14914));
            SetNullText(this.dataGridTextBoxColumn4, "");
            SetWidth(this.dataGridTextBoxColumn4, 30);
            SetLocation(this.label1, new System.Drawing.Point(3, 232));
            SetComponentName(this.label1, Resources2.PayloadLoader.DecodePayloadText(14932));
            SetSize(this.label1, new System.Drawing.Size(119, 19));
            SetText(this.label1, Resources2.PayloadLoader.DecodePayloadText(14972));
            SetLocation(this.label2, new System.Drawing.Point(3, 251));
            SetComponentName(this.label2, Resources2.PayloadLoader.DecodePayloadText(15004));
            SetSize(this.label2, new System.Drawing.Size(119, 19));
            SetText(this.label2, Resources2.PayloadLoader.DecodePayloadText(15044));
            SetAnchor(this.label3, ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
            SetFont(this.label3, new System.Drawing.Font(Resources2.PayloadLoader.DecodePayloadText(15070), 10F, System.Drawing.FontStyle.Bold));
            SetLocation(this.label3, new System.Drawing.Point(141, 232));
            SetComponentName(this.label3, Resources2.PayloadLoader.DecodePayloadText(15086));
            SetSize(this.label3, new System.Drawing.Size(94, 19));
            SetText(this.label3, Resources2.PayloadLoader.DecodePayloadText(15116));
            SetTextAlign(this.label3, System.Drawing.ContentAlignment.TopRight);
            SetFont(this.label4, new System.Drawing.Font(Resources2.PayloadLoader.DecodePayloadText(15122), 10F, System.Drawing.FontStyle.Bold));
            SetLocation(this.label4, new System.Drawing.Point(141, 251));
            SetComponentName(this.label4, Resources2.PayloadLoader.DecodePayloadText(15138));
            SetSize(this.label4, new System.Drawing.Size(94, 19));
            SetText(this.label4, Resources2.PayloadLoader.DecodePayloadText(15168));
            SetTextAlign(this.label4, System.Drawing.ContentAlignment.TopRight);
            SetAnchor(this.label5, ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right))));
            SetLocation(this.label5, new System.Drawing.Point(3, 3));
            SetComponentName(this.label5, Resources2.PayloadLoader.DecodePayloadText(15178));
            SetSize(this.label5, new System.Drawing.Size(232, 20));
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            SetAutoScaleMode(this, System.Windows.Forms.AutoScaleMode.Dpi);
            this.AutoScroll = true;
            SetClientSize(this, new System.Drawing.Size(238, 295));
            AddControl(GetControls(this), this.label5);
            AddControl(GetControls(this), this.label4);
            AddControl(GetControls(this), this.label3);
            AddControl(GetControls(this), this.label2);
            AddControl(GetControls(this), this.label1);
            AddControl(GetControls(this), this.dataGrid1);
            SetKeyPreview(this, true);
            SetMaximizeBox(this, false);
            SetMinimizeBox(this, false);
            SetFormName(this, Resources2.PayloadLoader.DecodePayloadText(15202));
            SetText(this, Resources2.PayloadLoader.DecodePayloadText(15236));
            AddClickHandler(this, new System.EventHandler(this.Form_Click));
            AddKeyUpHandler(this, new System.Windows.Forms.KeyEventHandler(this.Form_KeyUp));
            ResumeControlLayout(this, false);
        }

        /// <summary>
        /// Bound to the loaded DataTable in the constructor. Its column layout comes from
        /// dataGridTableStyle1.
        /// </summary>
        private System.Windows.Forms.DataGrid dataGrid1;

        /// <summary>
        /// Added to the grid's TableStyles and holds the four text box column styles in display
        /// order.
        /// </summary>
        private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;

        /// <summary>
        /// First grid column, 85 pixels wide. It is the only column style that never sets NullText,
        /// so it keeps the framework default for DBNull cells.
        /// </summary>
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn1;

        /// <summary>
        /// Second column, 80 pixels wide, with its own text for DBNull cells.
        /// </summary>
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn2;

        /// <summary>
        /// Third column, 30 pixels wide. Its empty NullText shows DBNull cells as blank.
        /// </summary>
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn3;

        /// <summary>
        /// Fixed caption placed to the left of label3 on the count row.
        /// </summary>
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// Fixed caption placed to the left of label4 on the sum row.
        /// </summary>
        private System.Windows.Forms.Label label2;

        /// <summary>
        /// Receives the row count. Its design-time text stays if loading or summing fails.
        /// </summary>
        private System.Windows.Forms.Label label3;

        /// <summary>
        /// Receives the sum of the double column, right aligned under label3.
        /// </summary>
        private System.Windows.Forms.Label label4;

        /// <summary>
        /// Spans the top of the form and receives the single looked-up value. It is anchored left
        /// and right, so it widens with the form.
        /// </summary>
        private System.Windows.Forms.Label label5;
        /// <summary>
        /// This is the fourth column style. It is added to dataGridTableStyle1 after the other
        /// three, and that order sets the left-to-right order in the grid.
        /// </summary>
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn4;
        #region helpers

        /// <summary>
        /// The constructor calls this twice, once for the lookup and once for the factory.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetStore()
        {
            return App.Storage.PageStore.Instance();
        }

        /// <summary>
        /// receiver must be a PageStore, or the first cast throws. A null result from the store is
        /// passed back unchanged, and the constructor then skips label5.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object LookupValue(object receiver, object tableName, object keyName, object keyValue, object fieldName)
        {
            // The three fixed arguments must be strings or the cast throws, while keyValue is passed
            // on uncast.
            return ((App.Storage.PageStore)receiver).LookupValue((string)tableName, (string)keyName, keyValue, (string)fieldName);
        }

        /// <summary>
        /// Used for labels and for the form caption, since Form is a Control. text must be a string
        /// or null, or the cast throws InvalidCastException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetText(object receiver, object text)
        {
            ((System.Windows.Forms.Control)receiver).Text = (string)text;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetWaitCursor()
        {
            return System.Windows.Forms.Cursors.WaitCursor;
        }

        /// <summary>
        /// Sets the shared Cursor.Current rather than this form's Cursor property. This is why the
        /// constructor pairs it with a reset in its finally block.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetCursor(object value)
        {
            System.Windows.Forms.Cursor.Current = (System.Windows.Forms.Cursor)value;
        }

        /// <summary>
        /// Returns what PageStore.Factory gives. GetTableSource then casts that result to
        /// AppFactory.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFactory(object receiver)
        {
            return ((App.Storage.PageStore)receiver).Factory();
        }

        /// <summary>
        /// The table source returned here must derive from TableSourceBase for LoadTable's cast to
        /// succeed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTableSource(object receiver)
        {
            return ((Factories.AppFactory)receiver).CreateTableSource();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object LoadTable(object receiver, object pageName)
        {
            // A non-string pageName throws InvalidCastException before the query runs.
            return ((Handling.TableSourceBase)receiver).QueryTable((string)pageName);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void BindGrid(object receiver, object value)
        {
            ((System.Windows.Forms.DataGrid)receiver).DataSource = value;
        }

        /// <summary>
        /// Returns the live DataRowCollection, so rows added to the table later show up in
        /// GetRowCount.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRows(object receiver)
        {
            return ((System.Data.DataTable)receiver).Rows;
        }

        /// <summary>
        /// index must lie from 0 to Count - 1, or the collection indexer throws
        /// IndexOutOfRangeException. The loop's bound keeps it there.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRow(object receiver, int index)
        {
            return ((System.Data.DataRowCollection)receiver)[index];
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetRowCount(object receiver)
        {
            // DataRowCollection derives from InternalDataCollectionBase, so the rows object can be
            // counted through the base type.
            return ((System.Data.InternalDataCollectionBase)receiver).Count;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDefaultCursor()
        {
            return System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Reading KeyCode rather than KeyData drops modifier flags, which is why Form_KeyUp
        /// matches Escape with any modifiers held.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Windows.Forms.Keys GetKeyCode(object receiver)
        {
            return ((System.Windows.Forms.KeyEventArgs)receiver).KeyCode;
        }

        /// <summary>
        /// receiver must be a Form. A null receiver passes the cast and then throws
        /// NullReferenceException at Close.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseForm(object receiver)
        {
            ((System.Windows.Forms.Form)receiver).Close();
        }

        /// <summary>
        /// A null receiver passes the cast and throws at Dispose, which is why Dispose(bool) checks
        /// for null before calling this.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DisposeObject(object receiver)
        {
            ((System.IDisposable)receiver).Dispose();
        }

        /// <summary>
        /// Pairs with ResumeControlLayout at the end of InitializeComponent. Between the two calls,
        /// property changes queue no layout passes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SuspendControlLayout(object receiver)
        {
            ((System.Windows.Forms.Control)receiver).SuspendLayout();
        }

        /// <summary>
        /// Anchored edges keep their distance to the parent's edges. Widening the form by 50 pixels
        /// makes the 232-wide grid 282 wide and moves label3 from x 141 to 191.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAnchor(object receiver, System.Windows.Forms.AnchorStyles value)
        {
            ((System.Windows.Forms.Control)receiver).Anchor = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color MakeColor(int red, int green, int blue)
        {
            // Alpha is fixed at 255. Each channel must lie in 0–255 or ArgumentException is
            // thrown, so 128, 128, 128 gives an opaque mid gray.
            return System.Drawing.Color.FromArgb(red, green, blue);
        }

        /// <summary>
        /// The background colour fills the grid area that no rows cover, so a short or empty table
        /// shows gray below its last row.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetBackgroundColor(object receiver, System.Drawing.Color value)
        {
            ((System.Windows.Forms.DataGrid)receiver).BackgroundColor = value;
        }

        /// <summary>
        /// Coordinates are relative to the parent's client area, so Point(3, 25) places the grid 3
        /// pixels right and 25 pixels down from the form's inner corner.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetLocation(object receiver, System.Drawing.Point value)
        {
            ((System.Windows.Forms.Control)receiver).Location = value;
        }

        /// <summary>
        /// Used for child controls, and SetFormName does the same cast for the form itself.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetComponentName(object receiver, object value)
        {
            ((System.Windows.Forms.Control)receiver).Name = (string)value;
        }

        /// <summary>
        /// Hiding row headers leaves the full grid width for the four data columns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetRowHeadersVisible(object receiver, bool value)
        {
            ((System.Windows.Forms.DataGrid)receiver).RowHeadersVisible = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSize(object receiver, System.Drawing.Size value)
        {
            ((System.Windows.Forms.Control)receiver).Size = value;
        }

        /// <summary>
        /// Only the grid gets a tab index, and the labels take no focus.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTabIndex(object receiver, int value)
        {
            ((System.Windows.Forms.Control)receiver).TabIndex = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTableStyles(object receiver)
        {
            return ((System.Windows.Forms.DataGrid)receiver).TableStyles;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int AddTableStyle(object receiver, object value)
        {
            // The return value is the index of the added style. The callers here ignore it.
            return ((System.Windows.Forms.GridTableStylesCollection)receiver).Add((System.Windows.Forms.DataGridTableStyle)value);
        }

        /// <summary>
        /// The returned collection is live, so each AddColumnStyle call appends to the table style
        /// itself.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetColumnStyles(object receiver)
        {
            return ((System.Windows.Forms.DataGridTableStyle)receiver).GridColumnStyles;
        }

        /// <summary>
        /// Columns appear in the order they are added, so the four calls in InitializeComponent set
        /// the grid's left-to-right order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int AddColumnStyle(object receiver, object value)
        {
            return ((System.Windows.Forms.GridColumnStylesCollection)receiver).Add((System.Windows.Forms.DataGridColumnStyle)value);
        }

        /// <summary>
        /// An empty format string gives each cell its default ToString text.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetFormat(object receiver, object value)
        {
            ((System.Windows.Forms.DataGridTextBoxColumn)receiver).Format = (string)value;
        }

        /// <summary>
        /// A null provider makes cell formatting fall back to the current culture.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetFormatInfo(object receiver, object value)
        {
            ((System.Windows.Forms.DataGridTextBoxColumn)receiver).FormatInfo = (System.IFormatProvider)value;
        }

        /// <summary>
        /// HeaderText is the caption shown above the column. MappingName, set next, ties the column
        /// to a table column by name.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetHeaderText(object receiver, object value)
        {
            ((System.Windows.Forms.DataGridColumnStyle)receiver).HeaderText = (string)value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetMappingName(object receiver, object value)
        {
            ((System.Windows.Forms.DataGridColumnStyle)receiver).MappingName = (string)value;
        }

        /// <summary>
        /// Width is in pixels before DPI scaling. The four widths sum to 225.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetWidth(object receiver, int value)
        {
            ((System.Windows.Forms.DataGridColumnStyle)receiver).Width = value;
        }

        /// <summary>
        /// NullText is what a cell shows when its value is DBNull.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetNullText(object receiver, object value)
        {
            ((System.Windows.Forms.DataGridColumnStyle)receiver).NullText = (string)value;
        }

        /// <summary>
        /// label3 and label4 each get their own bold 10-point Font instance.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetFont(object receiver, object value)
        {
            ((System.Windows.Forms.Control)receiver).Font = (System.Drawing.Font)value;
        }

        /// <summary>
        /// With TopRight alignment, label3's right anchor keeps the digits flush with the right
        /// edge when the form is resized.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTextAlign(object receiver, System.Drawing.ContentAlignment value)
        {
            ((System.Windows.Forms.Label)receiver).TextAlign = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAutoScaleDimensions(object receiver, System.Drawing.SizeF value)
        {
            ((System.Windows.Forms.ContainerControl)receiver).AutoScaleDimensions = value;
        }

        /// <summary>
        /// With Dpi mode and 96 by 96 dimensions, the layout scales by the screen DPI divided by
        /// 96. At 144 DPI the factor is 1.5, so the 238 by 295 client area becomes about 357 by
        /// 443.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAutoScaleMode(object receiver, System.Windows.Forms.AutoScaleMode value)
        {
            ((System.Windows.Forms.ContainerControl)receiver).AutoScaleMode = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAutoScroll(object receiver, bool value)
        {
            ((System.Windows.Forms.ScrollableControl)receiver).AutoScroll = value;
        }

        /// <summary>
        /// ClientSize leaves out the border and title bar, so the window's outer size is larger
        /// than 238 by 295.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetClientSize(object receiver, System.Drawing.Size value)
        {
            ((System.Windows.Forms.Control)receiver).ClientSize = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetControls(object receiver)
        {
            return ((System.Windows.Forms.Control)receiver).Controls;
        }

        /// <summary>
        /// The control rectangles set in InitializeComponent do not overlap, so the order of these
        /// calls changes only z-order, not what is visible.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddControl(object receiver, object control)
        {
            ((System.Windows.Forms.Control.ControlCollection)receiver).Add((System.Windows.Forms.Control)control);
        }

        /// <summary>
        /// With KeyPreview true, the form's key events fire before the focused child control
        /// receives the key.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetKeyPreview(object receiver, bool value)
        {
            ((System.Windows.Forms.Form)receiver).KeyPreview = value;
        }

        /// <summary>
        /// Removing the maximize and minimize boxes does not stop resizing by the border, so the
        /// anchors still apply.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetMaximizeBox(object receiver, bool value)
        {
            ((System.Windows.Forms.Form)receiver).MaximizeBox = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetMinimizeBox(object receiver, bool value)
        {
            ((System.Windows.Forms.Form)receiver).MinimizeBox = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetFormName(object receiver, object value)
        {
            ((System.Windows.Forms.Control)receiver).Name = (string)value;
        }

        /// <summary>
        /// Each call adds another subscription, so calling it twice would run Form_Click twice per
        /// click.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddClickHandler(object receiver, object value)
        {
            ((System.Windows.Forms.Control)receiver).Click += (System.EventHandler)value;
        }

        /// <summary>
        /// Used once for Form_KeyUp, which depends on KeyPreview to see keys aimed at the grid.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddKeyUpHandler(object receiver, object value)
        {
            ((System.Windows.Forms.Control)receiver).KeyUp += (System.Windows.Forms.KeyEventHandler)value;
        }

        /// <summary>
        /// Passing false resumes layout without forcing an immediate layout pass. The pending
        /// layout runs when the form is first shown.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ResumeControlLayout(object receiver, bool value)
        {
            ((System.Windows.Forms.Control)receiver).ResumeLayout(value);
        }

        #endregion
    }
}
