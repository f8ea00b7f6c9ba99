/*
 * Small modal dialog with a key box and a value box. ConfirmSettings shows it and, only when the
 * user confirms with OK or Enter, passes both texts to the store's UpdateEntry. Cancel or Escape
 * closes it without storing, and the using block disposes the form in either case.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using App.Storage;

namespace SettingsUi
{
    /// <summary>
    /// Asks for a setting's key and value; OK stores the value under the key.
    /// </summary>
    public class SettingsForm : Form
    {
        private readonly TextBox keyTextBox;
        private readonly TextBox valueTextBox;

        public SettingsForm()
        {
            keyTextBox = new TextBox { Location = new Point(3, 3), Size = new Size(232, 23) };
            valueTextBox = new TextBox { Location = new Point(3, 30), Size = new Size(232, 23) };
            // Giving each button a DialogResult closes the modal dialog with that result, with no
            // click handler needed.
            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(3, 60), Size = new Size(110, 29) };
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(125, 60), Size = new Size(110, 29) };

            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(238, 95);
            MaximizeBox = false;
            MinimizeBox = false;
            Text = "Settings";
            // Enter acts as OK and Escape acts as Cancel.
            AcceptButton = okButton;
            CancelButton = cancelButton;
            Controls.Add(cancelButton);
            Controls.Add(okButton);
            Controls.Add(valueTextBox);
            Controls.Add(keyTextBox);
        }

        public static void ConfirmSettings()
        {
            using (SettingsForm form = new SettingsForm())
            {
                // The boxes are read after ShowDialog returns. This works because a closed modal
                // form stays undisposed until the using block ends.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // The key and value are passed on exactly as typed, empty or not.
                    PageStore.Instance().UpdateEntry(form.keyTextBox.Text, form.valueTextBox.Text);
                }
            }
        }
    }
}
