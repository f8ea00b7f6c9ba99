/*
 * Shows a small top-most window with a description label, a progress bar and a percent label, and
 * implements IProgressReporter so another thread can drive it. Each public method hands its
 * arguments to Invoke with a delegate built once in the constructor. The private On* method then
 * runs on the window's thread, and the caller waits until it returns. The calls go Start, then any
 * number of updates, then Stop. The bar always spans 0 to 100, and raw values are scaled against
 * the maximum that Start stores.
 */
namespace App.Progress2 {
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing;
    using App.Progress;
    using Resources2;

    public partial class ProgressDialog : Form, IProgressReporter {
        private ProgressBar progressBar;
        private Label lab_Percent;
        private Label lab_Description;
        private ProgressStartHandler startHandler;
        private StopHandler stopHandler;
        private UpdateValueHandler updateValueHandler;
        private UpdateDescriptionHandler updateDescriptionHandler;
        /// <summary>
        /// Raw maximum from Start; CalculatePercent divides by it, so Start must pass a positive
        /// value.
        /// </summary>
        private long maxValue;
        private IContainer components;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ProgressDialog() {
            this.InitializeComponent();
            this.startHandler = new ProgressStartHandler(this.OnStart);
            this.stopHandler = new StopHandler(this.OnStop);
            this.updateValueHandler = new UpdateValueHandler(this.OnUpdateValue);
            this.updateDescriptionHandler = new UpdateDescriptionHandler(this.OnUpdateDescription);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Start(string description, long maxValue) {
            // Invoke runs the handler on the window's thread and blocks the worker until it
            // returns. It needs the window handle, which a new dialog gets here.
            if (!this.IsHandleCreated) this.CreateHandle();
            this.Invoke(this.startHandler, description, maxValue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateValue(long value) {
            // Needs the window handle that Start creates, so this must not be called before Start.
            this.Invoke(this.updateValueHandler, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateDescription(string text) {
            this.Invoke(this.updateDescriptionHandler, text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Stop() {
            this.Invoke(this.stopHandler);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnStart(string description, long max) {
            // The description goes to the window title, not to lab_Description.
            this.Text = description;
            this.progressBar.Minimum = 0;
            this.maxValue = max;
            // The bar always runs 0 to 100 because it shows a percent, and an int Maximum could
            // not hold every long max.
            this.progressBar.Maximum = 100;
            this.progressBar.Value = 0;
            this.Show();
            this.Invalidate();
            // Pumps pending messages so the window shows and paints before the waiting caller
            // resumes.
            Application.DoEvents();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnUpdateValue(long value) {
            int percent = this.CalculatePercent(value);
            // With max 1000, values 10 to 19 all give 1, so only the first of them repaints. A
            // value above max gives more than 100, which the bar rejects with an exception.
            if (percent != this.progressBar.Value) {
                this.progressBar.Value = percent;
                this.lab_Percent.Text = string.Format(PayloadLoader.DecodePayloadText(22732), percent);
                this.Invalidate();
                Application.DoEvents();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnUpdateDescription(string text) {
            this.lab_Description.Text = text;
            this.Invalidate();
            Application.DoEvents();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnStop() {
            // Closing a form shown with Show disposes it, so each run needs a new dialog.
            this.Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int CalculatePercent(long value) {
            // Truncates toward zero: 250 of 1000 gives 25, and 999 of 1000 gives 99.
            return (int)((double)value / (double)this.maxValue * 100.0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing) {
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Fixed 238 by 61 layout with the description on top, the bar below it and the percent
        /// under that. There is no control box, so the user cannot close it; it is TopMost at a
        /// fixed position.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent() {
            this.progressBar = new ProgressBar();
            this.lab_Percent = new Label();
            this.lab_Description = new Label();
            this.SuspendLayout();
            this.progressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.progressBar.Location = new Point(3, 19);
            this.progressBar.Name = PayloadLoader.DecodePayloadText(22744);
            this.progressBar.Size = new Size(232, 22);
            this.lab_Percent.Location = new Point(81, 44);
            this.lab_Percent.Name = PayloadLoader.DecodePayloadText(22768);
            this.lab_Percent.Size = new Size(77, 16);
            this.lab_Percent.Text = PayloadLoader.DecodePayloadText(22792);
            this.lab_Percent.TextAlign = ContentAlignment.TopCenter;
            this.lab_Description.Location = new Point(3, 1);
            this.lab_Description.Name = PayloadLoader.DecodePayloadText(22800);
            this.lab_Description.Size = new Size(232, 17);
            this.lab_Description.Text = PayloadLoader.DecodePayloadText(22832);
            this.lab_Description.TextAlign = ContentAlignment.TopCenter;
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(238, 61);
            this.ControlBox = false;
            this.Controls.Add(this.lab_Description);
            this.Controls.Add(this.lab_Percent);
            this.Controls.Add(this.progressBar);
            this.ForeColor = Color.Black;
            this.Location = new Point(0, 120);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = PayloadLoader.DecodePayloadText(22884);
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        #region Nested type: ProgressStartHandler

        /// <summary>
        /// Each delegate matches one On* method's signature so Invoke can pass its arguments
        /// through.
        /// </summary>
        private delegate void ProgressStartHandler(string description, long maxValue);

        #endregion

        #region Nested type: StopHandler

        private delegate void StopHandler();

        #endregion

        #region Nested type: UpdateValueHandler

        private delegate void UpdateValueHandler(long value);

        #endregion

        #region Nested type: UpdateDescriptionHandler

        private delegate void UpdateDescriptionHandler(string text);

        #endregion
    }
}
