/*
 * Shows a modal list of strings and reports which one the user picked. ShowPicker casts its
 * arguments to a string array and a title string, builds the dialog, shows it modally and returns
 * the list box's selected index, or -1 when the dialog ends with Cancel. The Select button sets an
 * OK result only while an item is selected. The Cancel button sets the Cancel result directly.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;

namespace App.Dialogs
{
    /// <summary>
    /// Скрывает механизм показа диалогового окна со списком пунктов.
    /// </summary>
    public partial class ListPickerDialog : Form
    {
        /// <summary>
        /// Пункты
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ListPickerDialog(string[] options)
        {
            InitializeComponent();
            // Each option gets its own BeginUpdate/EndUpdate pair, and the finally block runs
            // EndUpdate even if Add throws, so drawing is not left suspended. A null options array
            // throws in the foreach.
            foreach (string option in options)
            {
                optionsListBox.BeginUpdate();
                try
                {
                    optionsListBox.Items.Add(option);
                }
                finally
                {
                    optionsListBox.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Показывает диалоговое окно со списком указанных пунктов
        /// и возвращает индекс выбранного пункта или -1, если выбор отменён
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ShowPicker(object options, object header)
        {
            // The casts throw InvalidCastException when options is not a string array or header is
            // not a string. The using block disposes the dialog only after the selected index has
            // been read.
            using (ListPickerDialog dialog = new ListPickerDialog((string[])options))
            {
                // The caller's header is the dialog's title.
                dialog.Text = (string)header;
                // Closing the window with its close box also gives Cancel, so that path returns -1
                // as well.
                if (dialog.ShowDialog() == DialogResult.Cancel)
                {
                    return -1;
                }

                return dialog.optionsListBox.SelectedIndex;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CancelDialog(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectButton_Click(object sender, EventArgs e)
        {
            // Если ничего не выбрано, диалог не закрывается
            if (optionsListBox.SelectedIndex == -1) return;

            DialogResult = DialogResult.OK;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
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
    }
}
