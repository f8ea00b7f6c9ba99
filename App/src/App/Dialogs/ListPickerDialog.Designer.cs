using Resources2;

namespace App.Dialogs
{
    partial class ListPickerDialog
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListBox optionsListBox;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button selectButton;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            optionsListBox = new System.Windows.Forms.ListBox();
            cancelButton = new System.Windows.Forms.Button();
            selectButton = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // optionsListBox
            // 
            optionsListBox.Location = new System.Drawing.Point(3, 9);
            optionsListBox.Name = PayloadLoader.DecodePayloadText(13876);
            optionsListBox.Size = new System.Drawing.Size(232, 210);
            optionsListBox.TabIndex = 0;
            //
            // cancelButton
            // 
            cancelButton.Location = new System.Drawing.Point(125, 225);
            cancelButton.Name = PayloadLoader.DecodePayloadText(13894);
            cancelButton.Size = new System.Drawing.Size(110, 29);
            cancelButton.TabIndex = 8;
            cancelButton.Text = PayloadLoader.DecodePayloadText(13916);
            cancelButton.Click += new System.EventHandler(CancelButton_Click);
            //
            // selectButton
            // 
            selectButton.Location = new System.Drawing.Point(3, 225);
            selectButton.Name = PayloadLoader.DecodePayloadText(13932);
            selectButton.Size = new System.Drawing.Size(110, 29);
            selectButton.TabIndex = 7;
            selectButton.Text = PayloadLoader.DecodePayloadText(13946);
            selectButton.Click += new System.EventHandler(SelectButton_Click);
            // 
            // ListPickerDialog
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            AutoScroll = true;
            ClientSize = new System.Drawing.Size(238, 295);
            Controls.Add(cancelButton);
            Controls.Add(selectButton);
            Controls.Add(optionsListBox);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = PayloadLoader.DecodePayloadText(13954);
            Text = PayloadLoader.DecodePayloadText(13984);
            ResumeLayout(false);
        }
    }
}
