/*
 * Shows a startup screen where a click or key release opens the main window as a modal dialog, and
 * the splash hides itself once that window activates. If the file signature check fails, the
 * notice label shows an MD5 hex string from the device helper; otherwise the notice and license
 * labels are hidden.
 */
namespace App.Splash {
  public class SplashForm : System.Windows.Forms.Form {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label titleLabel;
    private System.Windows.Forms.PictureBox logoPictureBox;
    private System.Windows.Forms.Label infoLabel;
    private System.Windows.Forms.Label noticeLabel;
    private System.Windows.Forms.Label licenseLabel;

    public SplashForm() : base() {
      this.InitializeComponent();
      // Each child control gets the handler, because a click on a child does not raise the form's
      // own Click event.
      for (int i = 0; i < this.Controls.Count; i++) {
        this.Controls[i].Click += new System.EventHandler(this.OnControlClick);
      }
      if (!Checks.SignatureVerifier.VerifyFileSignature()) {
        this.noticeLabel.Text = DeviceTools.DeviceHelper.ComputeMd5Hex();
      } else {
        this.noticeLabel.Visible = false;
        this.licenseLabel.Visible = false;
      }
    }

    private void OpenMainForm() {
      AppUi.MainForm mainForm = new AppUi.MainForm();
      mainForm.Activated += new System.EventHandler(this.OnMainFormActivated);
      mainForm.ShowDialog();
      mainForm.Dispose();
    }

    private void OnControlClick(object sender, System.EventArgs e) {
      this.OpenMainForm();
    }

    private void OnMainFormActivated(object sender, System.EventArgs e) {
      this.Hide();
    }

    private void OnFormKeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
      // KeyPreview lets the form see key releases over any child control; the Visible check stops
      // a key release from opening another main form once the splash has hidden.
      if (this.Visible) {
        this.OpenMainForm();
      }
    }

    protected override void Dispose(bool disposing) {
      if (disposing && this.components != null) {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashForm));
      this.titleLabel = new System.Windows.Forms.Label();
      this.logoPictureBox = new System.Windows.Forms.PictureBox();
      this.infoLabel = new System.Windows.Forms.Label();
      this.noticeLabel = new System.Windows.Forms.Label();
      this.licenseLabel = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // titleLabel
      // 
      this.titleLabel.Font = new System.Drawing.Font(Resources2.PayloadLoader.DecodePayloadText(18410), 20F, System.Drawing.FontStyle.Regular);
      this.titleLabel.Location = new System.Drawing.Point(2, 96);
      this.titleLabel.Name = Resources2.PayloadLoader.DecodePayloadText(18426);
      this.titleLabel.Size = new System.Drawing.Size(235, 32);
      this.titleLabel.Text = Resources2.PayloadLoader.DecodePayloadText(18458);
      this.titleLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // logoPictureBox
      // 
      this.logoPictureBox.Image = (System.Drawing.Image)resources.GetObject(Resources2.PayloadLoader.DecodePayloadText(18490));
      this.logoPictureBox.Location = new System.Drawing.Point(27, 18);
      this.logoPictureBox.Name = Resources2.PayloadLoader.DecodePayloadText(18518);
      this.logoPictureBox.Size = new System.Drawing.Size(184, 68);
      // 
      // infoLabel
      // 
      this.infoLabel.Location = new System.Drawing.Point(90, 203);
      this.infoLabel.Name = Resources2.PayloadLoader.DecodePayloadText(18534);
      this.infoLabel.Size = new System.Drawing.Size(145, 56);
      this.infoLabel.Text = Resources2.PayloadLoader.DecodePayloadText(18560);
      // 
      // noticeLabel
      // 
      this.noticeLabel.Location = new System.Drawing.Point(3, 157);
      this.noticeLabel.Name = Resources2.PayloadLoader.DecodePayloadText(18684);
      this.noticeLabel.Size = new System.Drawing.Size(232, 37);
      this.noticeLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // licenseLabel
      // 
      this.licenseLabel.Location = new System.Drawing.Point(27, 134);
      this.licenseLabel.Name = Resources2.PayloadLoader.DecodePayloadText(18714);
      this.licenseLabel.Size = new System.Drawing.Size(184, 18);
      this.licenseLabel.Text = Resources2.PayloadLoader.DecodePayloadText(18740);
      this.licenseLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // SplashForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.AutoScroll = true;
      this.ClientSize = new System.Drawing.Size(238, 295);
      this.ControlBox = false;
      this.Controls.Add(this.licenseLabel);
      this.Controls.Add(this.noticeLabel);
      this.Controls.Add(this.infoLabel);
      this.Controls.Add(this.logoPictureBox);
      this.Controls.Add(this.titleLabel);
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = Resources2.PayloadLoader.DecodePayloadText(18788);
      this.Text = Resources2.PayloadLoader.DecodePayloadText(18812);
      this.Click += new System.EventHandler(this.OnControlClick);
      this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnFormKeyUp);
      this.ResumeLayout(false);
    }
  }
}
