/*
 * Implements a small modal input dialog with one text box and two buttons. The first button, or
 * the Enter key, closes it with OK, but only when the text is not blank. The second button, or
 * Escape, always closes it with Cancel. Callers read the typed value afterwards through
 * EnteredText. All controls are built in code by InitializeComponents, which the constructor calls
 * once.
 */
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Drawing;
using Resources2;

namespace Dialogs
{
    public partial class FileSelectDialog : Form
    {
        /// <summary>
        /// Holds components that need disposal; InitializeComponents does not assign it, so the
        /// null check in Dispose is what keeps that call from failing.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button backButton;
        private System.Windows.Forms.Button menuButton;
        private System.Windows.Forms.TextBox selectedFileTextBox;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FileSelectDialog()
        {
            InitializeComponents();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string EnteredText()
        {
            // Returns the raw text, with no trimming; only the OK check trims.
            return selectedFileTextBox.Text;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BackButton()
        {
            // Empty or whitespace-only input leaves DialogResult unset, so the modal form stays
            // open. For example, "  " trims to "" and Enter does nothing.
            if (EnteredText().Trim() != "")
            {
                // Assigning DialogResult on a modal WinForms form closes it and returns this value
                // from ShowDialog.
                DialogResult = DialogResult.OK;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MenuButton()
        {
            // Cancel closes the dialog whatever the text box holds.
            DialogResult = DialogResult.Cancel;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void backButton_Click(object sender, EventArgs e)
        {
            BackButton();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void menuButton_Click(object sender, EventArgs e)
        {
            MenuButton();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FileSelectDialog_KeyUp(object sender, KeyEventArgs e)
        {
            // This only fires while the text box has focus because KeyPreview is set in
            // InitializeComponents. Keys other than Enter and Escape are ignored.
            switch (e.KeyCode)
            {
            case Keys.Enter:
                BackButton();
                break;
            case Keys.Escape:
                MenuButton();
                break;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponents()
        {
            this.backButton = new System.Windows.Forms.Button();
            this.menuButton = new System.Windows.Forms.Button();
            this.selectedFileTextBox = new System.Windows.Forms.TextBox();
            // Layout stays suspended until ResumeLayout(false) at the end, so the controls are
            // placed in one pass.
            this.SuspendLayout();
            // 
            // backButton
            // 
            this.backButton.Location = new System.Drawing.Point(3, 46);
            this.backButton.Name = PayloadLoader.DecodePayloadText(7418);
            this.backButton.Size = new System.Drawing.Size(94, 29);
            // Tab order runs from the text box (0) to this button (1) to the menu button (2).
            this.backButton.TabIndex = 1;
            this.backButton.Text = PayloadLoader.DecodePayloadText(7432);
            this.backButton.Click += new System.EventHandler(this.backButton_Click);
            //
            // menuButton
            //
            this.menuButton.Location = new System.Drawing.Point(141, 46);
            this.menuButton.Name = PayloadLoader.DecodePayloadText(7440);
            this.menuButton.Size = new System.Drawing.Size(94, 29);
            this.menuButton.TabIndex = 2;
            this.menuButton.Text = PayloadLoader.DecodePayloadText(7462);
            this.menuButton.Click += new System.EventHandler(this.menuButton_Click);
            //
            // selectedFileTextBox
            //
            this.selectedFileTextBox.Location = new System.Drawing.Point(3, 13);
            this.selectedFileTextBox.Name = PayloadLoader.DecodePayloadText(7478);
            this.selectedFileTextBox.Size = new System.Drawing.Size(232, 23);
            this.selectedFileTextBox.TabIndex = 0;
            //
            // FileSelectDialog
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(238, 85);
            // With no control box there is no title-bar close, so the buttons and the Enter and
            // Escape keys are the only ways out.
            this.ControlBox = false;
            this.Controls.Add(this.selectedFileTextBox);
            this.Controls.Add(this.menuButton);
            this.Controls.Add(this.backButton);
            // Lets the form receive KeyUp before the focused text box, which the Enter and Escape
            // handling depends on.
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 70);
            this.MaximizeBox = false;
            this.Name = PayloadLoader.DecodePayloadText(7500);
            this.Text = PayloadLoader.DecodePayloadText(7534);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FileSelectDialog_KeyUp);
            this.ResumeLayout(false);
        }
    }
}
