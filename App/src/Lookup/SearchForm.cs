/*
 * Runs a search-and-quantity entry form. Text typed into the search box and confirmed with Enter
 * or the OK button goes through ProcessInput. On the first pass, ProcessInput calls LoadItem,
 * which queries the table source and fills the detail labels built by BuildStatusLabels; outside
 * Lookup mode it also reads the page's stored quantities and position from the database. A second
 * pass, or an immediate one in Scan and Lookup modes, runs ApplyQuantity, which checks and signs
 * the entered quantity, passes it to PageStore.UpdatePage outside Lookup mode, and resets the form
 * through ClearForm. The itemLoaded flag picks which pass runs, while itemKey, itemCode and
 * recordKey carry what LoadItem found into ApplyQuantity.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Media;
using System.Windows.Forms;
using System.Drawing;
using App.Ini;
using App.Storage;
using App.Text;
using App.Views;
using Handling;
using DeviceTools;
using NumericInput;
using Reports;
using Resources2;
using TextMeasurement;

namespace Lookup
{
    public partial class SearchForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Quantity written into the quantity box after each load, and again when an over-long
        /// entry is rejected.
        /// </summary>
        private const double DefaultQuantity = 1;
        /// <summary>
        /// Longest entry, in characters, that ApplyQuantity accepts when the text has no decimal
        /// separator; for example "12345" (5 characters) is reset to 1 instead of being applied.
        /// </summary>
        private const int MaxQuantityDigits = 4;
        /// <summary>
        /// Decimal places the entered quantity is rounded to before the zero check; for example
        /// 2.34567 becomes 2.346.
        /// </summary>
        private const int QuantityDecimals = 3;
        private EditMode mode;
        private string pageName;
        /// <summary>
        /// Key column of the matched row, or empty when the search found nothing; ApplyQuantity
        /// checks it against requireKnownItem.
        /// </summary>
        private string itemKey;
        /// <summary>
        /// Text passed to UpdatePage: the row text from the table source on a match, otherwise the
        /// raw search text.
        /// </summary>
        private string itemCode;
        /// <summary>
        /// Key of the page record matching the search text, or empty when none exists;
        /// ApplyQuantity checks it against requireListedItem.
        /// </summary>
        private string recordKey;
        /// <summary>
        /// True between a successful LoadItem and the next ClearForm, so the next ProcessInput
        /// applies the quantity instead of searching again.
        /// </summary>
        private bool itemLoaded;
        private bool requireKnownItem;
        private bool requireListedItem;
        private bool playFoundSound;
        private bool playNotFoundSound;
        private SoundPlayer foundSound;
        private SoundPlayer notFoundSound;
        private TableSourceBase tableSource;
        /// <summary>
        /// One entry per displayed column, in page-row order, each tying a column name to the label
        /// that LoadItem fills.
        /// </summary>
        private List<StatusEntry> statusEntries;
        private IContainer components;
        private System.Windows.Forms.TextBox searchTextBox;
        private System.Windows.Forms.Label searchLabel;
        private System.Windows.Forms.Panel quantityPanel;
        private DecimalTextBox currentQuantityTextBox;
        private System.Windows.Forms.Label signLabel;
        private System.Windows.Forms.Label currentQuantityLabel;
        private DecimalTextBox quantityTextBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Panel detailsPanel;
        private System.Windows.Forms.Label positionLabel;
        private DecimalTextBox expectedQuantityTextBox;
        private System.Windows.Forms.Label expectedQuantityLabel;
        private System.Windows.Forms.Label notFoundLabel;

        /// <summary>
        /// Order matters here: InitializeComponent must run before BuildStatusLabels, which reads
        /// detailsPanel's width. SetMode must run after the controls exist, because it writes to
        /// signLabel, quantityTextBox and okButton.
        /// </summary>
        public SearchForm(EditMode mode, string pageName) : base()
        {
            IniFile settings;
            string appDirectory;

            // Keys start empty, not null, because ApplyQuantity compares them with "".
            this.itemKey = "";
            this.itemCode = "";
            this.recordKey = "";

            this.InitializeComponent();
            this.BuildStatusLabels();

            this.pageName = pageName;

            // The expected-quantity box and its label show only when the page store reports this
            // page as enabled.
            bool pageEnabled = PageStore.Instance().IsEnabled(this.pageName);
            this.expectedQuantityTextBox.Visible = pageEnabled;
            this.expectedQuantityLabel.Visible = pageEnabled;

            settings = PageStore.Instance().Settings();

            // Each flag is read from the page settings with a default and parsed with bool.Parse,
            // so a stored value other than true or false (in any case) throws FormatException and
            // the form is not built.
            this.requireKnownItem = bool.Parse(settings.GetValueOrDefault(PayloadLoader.DecodePayloadText(11664), PayloadLoader.DecodePayloadText(11680), PayloadLoader.DecodePayloadText(11712)));
            this.requireListedItem = bool.Parse(settings.GetValueOrDefault(PayloadLoader.DecodePayloadText(11726), PayloadLoader.DecodePayloadText(11742), PayloadLoader.DecodePayloadText(11774)));
            this.playFoundSound = bool.Parse(settings.GetValueOrDefault(PayloadLoader.DecodePayloadText(11788), PayloadLoader.DecodePayloadText(11802), PayloadLoader.DecodePayloadText(11822)));
            this.playNotFoundSound = bool.Parse(settings.GetValueOrDefault(PayloadLoader.DecodePayloadText(11836), PayloadLoader.DecodePayloadText(11850), PayloadLoader.DecodePayloadText(11868)));

            appDirectory = DeviceHelper.GetAppDirectory();

            // Each player is created only when its flag is set, and LoadItem checks the same flag
            // before calling Play.
            if (this.playFoundSound)
                this.foundSound = new System.Media.SoundPlayer(Path.Combine(appDirectory, EncodedStrings.FoundSoundFile));

            if (this.playNotFoundSound)
                this.notFoundSound = new System.Media.SoundPlayer(Path.Combine(appDirectory, EncodedStrings.NotFoundSoundFile));

            // Table source that LoadItem uses to run the search and to get the item code from a
            // matched row.
            this.tableSource = PageStore.Instance().Factory().CreateTableSource();

            // ClearForm empties the search box, hides the panels outside Scan and Lookup, and
            // clears itemLoaded.
            this.SetMode(mode);
            this.ClearForm();
        }

        /// <summary>
        /// Builds one caption/value pair per page row into detailsPanel, choosing a layout from an
        /// integer column. Layout 0 puts caption and value side by side in a row panel, 2 doubles
        /// the value label's height, 3 lets LoadItem resize the value to its text, and 4 skips the
        /// row. Any other value stacks the caption above the value.
        /// </summary>
        private void BuildStatusLabels()
        {
            DataTable pages = PageStore.Instance().ReadAllPages();
            int rowCount = pages.Rows.Count;

            this.statusEntries = new List<StatusEntry>();
            List<Control> controls = new List<Control>();

            for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
            {
                DataRow row = pages.Rows[rowIndex];

                // A null layout counts as 0, the side-by-side layout.
                int layout = row.IsNull(PayloadLoader.DecodePayloadText(11882)) ? 0 : row.Field<int>(PayloadLoader.DecodePayloadText(11898));
                if (layout == 4)
                    continue;

                string column = row[PayloadLoader.DecodePayloadText(11914)].ToString();
                string caption = row[PayloadLoader.DecodePayloadText(11926)].ToString();
                // An empty caption falls back to the column name.
                if (caption == "")
                    caption = column;

                StatusEntry entry = new StatusEntry();
                entry.ColumnName = column;

                Label captionLabel = new Label();
                captionLabel.Text = caption + PayloadLoader.DecodePayloadText(11940);
                captionLabel.Font = new System.Drawing.Font(PayloadLoader.DecodePayloadText(11946), 10F, FontStyle.Bold);
                captionLabel.Dock = DockStyle.Top;

                Label valueLabel = new Label();
                valueLabel.Width = this.detailsPanel.Width;
                valueLabel.Text = "";
                valueLabel.Dock = DockStyle.Top;

                entry.StatusLabel = valueLabel;
                entry.FitsText = false;

                switch (layout)
                {
                    case 0:
                        {
                            Panel rowPanel = new Panel();
                            rowPanel.Dock = DockStyle.Top;
                            captionLabel.Dock = DockStyle.Left;
                            valueLabel.Dock = DockStyle.Right;

                            // The caption is its measured text width plus 4 pixels, and the value
                            // gets the rest of the panel minus 5. For example, a 237-pixel panel
                            // and a 60-pixel measurement give a 64-pixel caption and a 168-pixel
                            // value.
                            System.Drawing.Size captionSize = TextMeasurer.MeasureControlText(captionLabel, captionLabel.Text, captionLabel.ClientRectangle);
                            captionLabel.Width = captionSize.Width + 4;
                            valueLabel.Width = this.detailsPanel.Width - captionLabel.Width - 5;
                            rowPanel.Height = captionLabel.Height;

                            rowPanel.Controls.Add(valueLabel);
                            rowPanel.Controls.Add(captionLabel);
                            controls.Add(rowPanel);
                            break;
                        }
                    case 2:
                        {
                            valueLabel.Height = valueLabel.Height * 2;
                            break;
                        }
                    case 3:
                        {
                            entry.FitsText = true;
                            break;
                        }
                }

                // Every layout except 0 adds the caption and value labels straight to the list,
                // caption first, each docked to the top.
                if (layout != 0)
                {
                    controls.Add(captionLabel);
                    controls.Add(valueLabel);
                }

                this.statusEntries.Add(entry);
            }

            // WinForms docks the last-added control first, so adding the list in reverse leaves
            // the first page row at the top of the panel.
            for (int index = controls.Count - 1; index >= 0; index--)
                this.detailsPanel.Controls.Add(controls[index]);
        }

        /// <summary>
        /// Stores the mode and applies it to the controls: only Add and Subtract leave the quantity
        /// box editable, and every mode except Scan shows the OK button.
        /// </summary>
        private void SetMode(EditMode mode)
        {
            this.mode = mode;
            this.UpdateTitle();

            // Only Subtract changes the sign label; the other modes keep the text set in
            // InitializeComponent.
            if (this.mode == EditMode.Subtract)
                this.signLabel.Text = PayloadLoader.DecodePayloadText(11962);

            this.quantityTextBox.ReadOnly = !this.IsQuantityMode();
            this.okButton.Visible = this.mode != EditMode.Scan;
        }

        /// <summary>
        /// Shared handler for Enter in either box and for the OK button. An empty search box does
        /// nothing, and a loaded item gets its quantity applied. Otherwise the item is loaded, the
        /// quantity box is reset to 1, and focus moves to where the next Enter should land. Any
        /// exception, including the check errors thrown by LoadItem and ApplyQuantity, is shown
        /// under the mode's title, and the form keeps whatever state it had reached.
        /// </summary>
        private void ProcessInput()
        {
            if (this.searchTextBox.Text == "")
                return;

            try
            {
                if (this.itemLoaded)
                {
                    this.ApplyQuantity();
                    return;
                }

                this.LoadItem();
                this.quantityTextBox.SetNumericValue(DefaultQuantity);

                if (this.IsQuantityMode())
                {
                    this.quantityTextBox.Focus();
                    this.quantityTextBox.SelectAll();
                }
                else
                {
                    this.okButton.Focus();
                }

                // Scan and Lookup apply at once, so one Enter both loads and finishes; in Lookup
                // that only clears the form.
                if (this.IsAutoApplyMode())
                    this.ApplyQuantity();
            }
            catch (Exception ex)
            {
                DeviceHelper.ShowError(ex.Message, this.GetModeTitle(this.mode));
            }
        }

        /// <summary>
        /// Runs the search under the wait cursor and fills the detail labels from the first
        /// matching row, or shows the not-found message. Outside Lookup mode it also loads the page
        /// record's quantities and its position within the page total. itemLoaded is set only after
        /// the whole body succeeds, so after an exception the next Enter searches again.
        /// </summary>
        private void LoadItem()
        {
            string searchText;

            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            try
            {
                searchText = this.searchTextBox.Text;

                DataTable items = this.tableSource.QueryTable(searchText);

                if (items.Rows.Count != 0)
                {
                    if (this.playFoundSound)
                        this.foundSound.Play();

                    // Only the first row is used when several match.
                    DataRow item = items.Rows[0];

                    for (int index = 0; index < this.statusEntries.Count; index++)
                    {
                        StatusEntry entry = this.statusEntries[index];
                        // Each entry's column must exist in the result, or the indexer throws and
                        // the load fails.
                        entry.StatusLabel.Text = item[entry.ColumnName].ToString();

                        if (entry.FitsText)
                        {
                            // Layout-3 labels are resized to the measured text height plus 5
                            // pixels.
                            System.Drawing.Size textSize = TextMeasurer.MeasureControlText(entry.StatusLabel, entry.StatusLabel.Text, entry.StatusLabel.ClientRectangle);
                            entry.StatusLabel.Height = textSize.Height + 5;
                        }
                    }

                    this.notFoundLabel.Visible = false;

                    string code = this.tableSource.GetRowText(item);
                    // A match whose code is empty raises an error before itemKey and itemCode are
                    // assigned, so such a row never reaches UpdatePage.
                    if (code.Length == 0)
                        throw new Exception(PayloadLoader.DecodePayloadText(12020) + searchText + PayloadLoader.DecodePayloadText(12052));

                    this.itemKey = item[PayloadLoader.DecodePayloadText(12310)].ToString();
                    this.itemCode = code;
                }
                else
                {
                    if (this.playNotFoundSound)
                        this.notFoundSound.Play();

                    this.notFoundLabel.Text = string.Format(PayloadLoader.DecodePayloadText(11968), searchText);
                    this.notFoundLabel.Visible = true;
                    this.itemKey = "";
                    // Without a match, the search text itself becomes the code and itemKey is
                    // emptied, which requireKnownItem can later reject.
                    this.itemCode = searchText;
                }

                this.detailsPanel.Visible = true;

                if (this.mode != EditMode.Lookup)
                {
                    // The page record is looked up by page name and the raw search text, not by
                    // the code taken from a match.
                    DataTable records = PageStore.Instance().Database().QueryTableWithParams(PayloadLoader.DecodePayloadText(12318), new object[] { this.pageName, searchText });
                    string position = PayloadLoader.DecodePayloadText(12470);

                    if (records.Rows.Count > 0)
                    {
                        DataRow record = records.Rows[0];

                        // Null quantities are shown as zero.
                        this.currentQuantityTextBox.SetNumericValue(record.IsNull(PayloadLoader.DecodePayloadText(12484)) ? 0d : record.Field<double>(PayloadLoader.DecodePayloadText(12504)));
                        this.expectedQuantityTextBox.SetNumericValue(record.IsNull(PayloadLoader.DecodePayloadText(12524)) ? 0d : record.Field<double>(PayloadLoader.DecodePayloadText(12542)));
                        this.recordKey = record[PayloadLoader.DecodePayloadText(12560)].ToString();

                        DataTable positions = PageStore.Instance().Database().QueryTableWithParams(PayloadLoader.DecodePayloadText(12568), new object[] { this.recordKey, this.pageName });
                        // The row number returned for the record key becomes the position text.
                        long rowNumber = positions.Rows[0].Field<long>(PayloadLoader.DecodePayloadText(12702));
                        position = rowNumber.ToString();
                    }
                    else
                    {
                        this.currentQuantityTextBox.SetNumericValue(0d);
                        this.expectedQuantityTextBox.SetNumericValue(0d);
                        // With no record, both quantities show 0 and recordKey is cleared, which
                        // requireListedItem can later reject.
                        this.recordKey = "";
                    }

                    DataTable totals = PageStore.Instance().Database().QueryTableWithParams(PayloadLoader.DecodePayloadText(12712), new object[] { this.pageName });
                    DataRow totalsRow = totals.Rows[0];
                    // A null total counts as 0.
                    long total = totalsRow.IsNull(PayloadLoader.DecodePayloadText(12838)) ? 0L : totalsRow.Field<long>(PayloadLoader.DecodePayloadText(12848));

                    // The position text combines the record's row number, or the default text when
                    // there is no record, with the page total.
                    this.positionLabel.Text = string.Format(PayloadLoader.DecodePayloadText(12820), position, total);
                    this.quantityPanel.Visible = true;
                }
            }
            finally
            {
                // The cursor is restored even when a query or the empty-code check throws.
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }

            this.itemLoaded = true;
        }

        /// <summary>
        /// Checks the quantity and writes it to the page; Lookup mode only resets the form. The
        /// checks run in this order: over-long text is reset, a missing or zero value throws, the
        /// sign is applied, and then the two setting-driven checks clear the form without writing.
        /// </summary>
        private void ApplyQuantity()
        {
            if (this.mode == EditMode.Lookup)
            {
                this.ClearForm();
                return;
            }

            // In Add and Subtract, text with no decimal separator and more than four characters is
            // reset to 1 and selected. itemLoaded stays true, so the next Enter applies the
            // corrected value.
            if (this.IsQuantityMode()
                && !this.quantityTextBox.Text.Contains(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
                && this.quantityTextBox.Text.Length > MaxQuantityDigits)
            {
                this.quantityTextBox.SetNumericValue(DefaultQuantity);
                this.quantityTextBox.SelectAll();
                return;
            }

            double? enteredValue = this.quantityTextBox.GetNumericValue();
            if (!enteredValue.HasValue)
                throw new Exception(PayloadLoader.DecodePayloadText(12858));

            double quantity = Math.Round(enteredValue.Value, QuantityDecimals);
            if (quantity == 0d)
                throw new Exception(PayloadLoader.DecodePayloadText(12902));

            // Subtract writes a negative amount; for example, an entry of 3 is stored as -3.
            if (this.mode == EditMode.Subtract)
                quantity = -quantity;

            // When the setting requires a matched item, a not-found entry is dropped with no write
            // and no error.
            if (this.requireKnownItem && this.itemKey == "")
            {
                this.ClearForm();
                return;
            }

            // When the setting requires an existing page record, an entry with no record is
            // dropped the same way.
            if (this.requireListedItem && this.recordKey == "")
            {
                this.ClearForm();
                return;
            }

            // Writes the signed quantity for the current item code under this page.
            PageStore.Instance().UpdatePage(this.pageName, this.itemCode, quantity);
            this.ClearForm();
        }

        /// <summary>
        /// Ends the current entry: empties and focuses the search box and clears itemLoaded. In
        /// Scan and Lookup the panels stay visible, so the last result remains on screen while the
        /// next search is typed.
        /// </summary>
        private void ClearForm()
        {
            this.searchTextBox.Text = "";
            this.searchTextBox.Focus();

            if (!this.IsAutoApplyMode())
            {
                this.detailsPanel.Visible = false;
                this.quantityPanel.Visible = false;
            }

            this.itemLoaded = false;
        }

        /// <summary>
        /// Modes in which a load is followed at once by ApplyQuantity.
        /// </summary>
        private bool IsAutoApplyMode()
        {
            return this.mode == EditMode.Scan || this.mode == EditMode.Lookup;
        }

        /// <summary>
        /// Modes in which the user types the quantity.
        /// </summary>
        private bool IsQuantityMode()
        {
            return this.mode == EditMode.Add || this.mode == EditMode.Subtract;
        }

        /// <summary>
        /// Any mode not listed gets an empty title.
        /// </summary>
        private string GetModeTitle(EditMode mode)
        {
            switch (mode)
            {
                case EditMode.Confirm:
                    return PayloadLoader.DecodePayloadText(12976);
                case EditMode.Add:
                    return PayloadLoader.DecodePayloadText(12994);
                case EditMode.Subtract:
                    return PayloadLoader.DecodePayloadText(13020);
                case EditMode.Scan:
                    return PayloadLoader.DecodePayloadText(13050);
                case EditMode.Lookup:
                    return PayloadLoader.DecodePayloadText(13084);
                default:
                    return "";
            }
        }

        /// <summary>
        /// The title is the mode title followed by a fixed text and the suffix.
        /// </summary>
        private void UpdateTitle()
        {
            this.Text = this.GetModeTitle(this.mode) + PayloadLoader.DecodePayloadText(13120) + EncodedStrings.TitleSuffix;
        }

        /// <summary>
        /// Opens the page report modally and disposes it once closed; an empty page name does
        /// nothing.
        /// </summary>
        private void ShowReport()
        {
            if (this.pageName == "")
                return;

            ReportForm report = new ReportForm(this.pageName, true);
            report.ShowDialog();
            report.Dispose();
        }

        private void SearchTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                this.ProcessInput();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            this.ProcessInput();
        }

        /// <summary>
        /// The box's text is committed before ProcessInput reads the value.
        /// </summary>
        private void QuantityTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter)
                return;

            this.quantityTextBox.CommitNumericText();
            this.ProcessInput();
        }

        /// <summary>
        /// KeyPreview is on, so Escape anywhere in the form arrives here. With an empty search box
        /// it closes the form; otherwise it abandons the current entry.
        /// </summary>
        private void SearchForm_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Escape)
                return;

            if (this.searchTextBox.Text == "")
                this.Close();
            else
                this.ClearForm();
        }

        private void ShowReport_Click(object sender, EventArgs e)
        {
            this.ShowReport();
        }

        /// <summary>
        /// Marks the carriage-return character as handled, so Enter does nothing beyond what the
        /// KeyDown handlers do.
        /// </summary>
        private void SuppressEnter_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
                e.Handled = true;
        }

        /// <summary>
        /// Disposes the designer component container when managed resources are being released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if((disposing) && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and positions the controls while layout is suspended. Clicking the form or
        /// either panel opens the report, and both panels start hidden until LoadItem shows them.
        /// </summary>
        private void InitializeComponent()
        {
            this.searchTextBox = new System.Windows.Forms.TextBox();
            this.searchLabel = new System.Windows.Forms.Label();
            this.quantityPanel = new System.Windows.Forms.Panel();
            this.expectedQuantityTextBox = new DecimalTextBox();
            this.expectedQuantityLabel = new System.Windows.Forms.Label();
            this.positionLabel = new System.Windows.Forms.Label();
            this.currentQuantityTextBox = new DecimalTextBox();
            this.signLabel = new System.Windows.Forms.Label();
            this.currentQuantityLabel = new System.Windows.Forms.Label();
            this.quantityTextBox = new DecimalTextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.detailsPanel = new System.Windows.Forms.Panel();
            this.notFoundLabel = new System.Windows.Forms.Label();
            this.quantityPanel.SuspendLayout();
            this.detailsPanel.SuspendLayout();
            this.SuspendLayout();

            // searchTextBox
            this.searchTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.searchTextBox.Font = new System.Drawing.Font(PayloadLoader.DecodePayloadText(13130), 12F, System.Drawing.FontStyle.Regular);
            this.searchTextBox.Location = new System.Drawing.Point(39, 3);
            this.searchTextBox.Name = PayloadLoader.DecodePayloadText(13146);
            this.searchTextBox.Size = new System.Drawing.Size(195, 26);
            this.searchTextBox.TabIndex = 0;
            this.searchTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SearchTextBox_KeyDown);
            this.searchTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SuppressEnter_KeyPress);

            // searchLabel
            this.searchLabel.Font = new System.Drawing.Font(PayloadLoader.DecodePayloadText(13168), 10F, System.Drawing.FontStyle.Bold);
            this.searchLabel.Location = new System.Drawing.Point(3, 6);
            this.searchLabel.Name = PayloadLoader.DecodePayloadText(13184);
            this.searchLabel.Size = new System.Drawing.Size(35, 18);
            this.searchLabel.Text = PayloadLoader.DecodePayloadText(13208);

            // quantityPanel
            this.quantityPanel.Controls.Add(this.expectedQuantityTextBox);
            this.quantityPanel.Controls.Add(this.expectedQuantityLabel);
            this.quantityPanel.Controls.Add(this.positionLabel);
            this.quantityPanel.Controls.Add(this.currentQuantityTextBox);
            this.quantityPanel.Controls.Add(this.signLabel);
            this.quantityPanel.Controls.Add(this.currentQuantityLabel);
            this.quantityPanel.Controls.Add(this.quantityTextBox);
            this.quantityPanel.Controls.Add(this.okButton);
            this.quantityPanel.Location = new System.Drawing.Point(0, 167);
            this.quantityPanel.Name = PayloadLoader.DecodePayloadText(13218);
            this.quantityPanel.Size = new System.Drawing.Size(238, 101);
            this.quantityPanel.Visible = false;
            this.quantityPanel.Click += new System.EventHandler(this.ShowReport_Click);

            // expectedQuantityTextBox
            this.expectedQuantityTextBox.SetAllowsDecimals(true);
            this.expectedQuantityTextBox.Font = new System.Drawing.Font(PayloadLoader.DecodePayloadText(13244), 16F, System.Drawing.FontStyle.Regular);
            this.expectedQuantityTextBox.Location = new System.Drawing.Point(71, 40);
            this.expectedQuantityTextBox.Name = PayloadLoader.DecodePayloadText(13260);
            this.expectedQuantityTextBox.ReadOnly = true;
            this.expectedQuantityTextBox.Size = new System.Drawing.Size(69, 32);
            this.expectedQuantityTextBox.TabIndex = 13;
            this.expectedQuantityTextBox.TabStop = false;
            this.expectedQuantityTextBox.SetNumericValue(null);

            // expectedQuantityLabel
            this.expectedQuantityLabel.Font = new System.Drawing.Font(PayloadLoader.DecodePayloadText(13282), 10F, System.Drawing.FontStyle.Bold);
            this.expectedQuantityLabel.Location = new System.Drawing.Point(3, 46);
            this.expectedQuantityLabel.Name = PayloadLoader.DecodePayloadText(13298);
            this.expectedQuantityLabel.Size = new System.Drawing.Size(62, 18);
            this.expectedQuantityLabel.Text = PayloadLoader.DecodePayloadText(13322);

            // positionLabel
            this.positionLabel.Location = new System.Drawing.Point(3, 74);
            this.positionLabel.Name = PayloadLoader.DecodePayloadText(13336);
            this.positionLabel.Size = new System.Drawing.Size(150, 23);

            // currentQuantityTextBox
            this.currentQuantityTextBox.SetAllowsDecimals(true);
            this.currentQuantityTextBox.Font = new System.Drawing.Font(PayloadLoader.DecodePayloadText(13356), 16F, System.Drawing.FontStyle.Regular);
            this.currentQuantityTextBox.Location = new System.Drawing.Point(71, 6);
            this.currentQuantityTextBox.Name = PayloadLoader.DecodePayloadText(13372);
            this.currentQuantityTextBox.ReadOnly = true;
            this.currentQuantityTextBox.Size = new System.Drawing.Size(69, 32);
            this.currentQuantityTextBox.TabIndex = 6;
            this.currentQuantityTextBox.TabStop = false;
            this.currentQuantityTextBox.SetNumericValue(null);

            // signLabel
            this.signLabel.Font = new System.Drawing.Font(PayloadLoader.DecodePayloadText(13400), 16F, System.Drawing.FontStyle.Bold);
            this.signLabel.Location = new System.Drawing.Point(146, 7);
            this.signLabel.Name = PayloadLoader.DecodePayloadText(13416);
            this.signLabel.Size = new System.Drawing.Size(24, 23);
            this.signLabel.Text = PayloadLoader.DecodePayloadText(13434);

            // currentQuantityLabel
            this.currentQuantityLabel.Font = new System.Drawing.Font(PayloadLoader.DecodePayloadText(13440), 10F, System.Drawing.FontStyle.Bold);
            this.currentQuantityLabel.Location = new System.Drawing.Point(3, 11);
            this.currentQuantityLabel.Name = PayloadLoader.DecodePayloadText(13456);
            this.currentQuantityLabel.Size = new System.Drawing.Size(62, 18);
            this.currentQuantityLabel.Text = PayloadLoader.DecodePayloadText(13472);

            // quantityTextBox
            this.quantityTextBox.SetAllowsDecimals(true);
            this.quantityTextBox.Font = new System.Drawing.Font(PayloadLoader.DecodePayloadText(13490), 16F, System.Drawing.FontStyle.Regular);
            this.quantityTextBox.Location = new System.Drawing.Point(173, 6);
            this.quantityTextBox.Name = PayloadLoader.DecodePayloadText(13506);
            this.quantityTextBox.Size = new System.Drawing.Size(61, 32);
            this.quantityTextBox.TabIndex = 7;
            this.quantityTextBox.SetNumericValue(null);
            this.quantityTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.QuantityTextBox_KeyDown);
            this.quantityTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SuppressEnter_KeyPress);

            // okButton
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Font = new System.Drawing.Font(PayloadLoader.DecodePayloadText(13520), 12F, System.Drawing.FontStyle.Regular);
            this.okButton.Location = new System.Drawing.Point(183, 74);
            this.okButton.Name = PayloadLoader.DecodePayloadText(13536);
            this.okButton.Size = new System.Drawing.Size(51, 23);
            this.okButton.TabIndex = 9;
            this.okButton.Text = PayloadLoader.DecodePayloadText(13550);
            this.okButton.Click += new System.EventHandler(this.OkButton_Click);

            // detailsPanel
            this.detailsPanel.Controls.Add(this.notFoundLabel);
            this.detailsPanel.Location = new System.Drawing.Point(0, 30);
            this.detailsPanel.Name = PayloadLoader.DecodePayloadText(13558);
            this.detailsPanel.Size = new System.Drawing.Size(237, 137);
            this.detailsPanel.Visible = false;
            this.detailsPanel.Click += new System.EventHandler(this.ShowReport_Click);

            // notFoundLabel
            this.notFoundLabel.Location = new System.Drawing.Point(0, 0);
            this.notFoundLabel.Name = PayloadLoader.DecodePayloadText(13584);
            this.notFoundLabel.Size = new System.Drawing.Size(235, 134);
            this.notFoundLabel.Visible = false;

            // SearchForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(238, 295);
            this.Controls.Add(this.detailsPanel);
            this.Controls.Add(this.quantityPanel);
            this.Controls.Add(this.searchLabel);
            this.Controls.Add(this.searchTextBox);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = PayloadLoader.DecodePayloadText(13614);
            this.Text = PayloadLoader.DecodePayloadText(13644);
            this.Click += new System.EventHandler(this.ShowReport_Click);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SearchForm_KeyUp);
            this.quantityPanel.ResumeLayout(false);
            this.detailsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
