/*
 * A checkbox beside a date picker lets the user choose between no date and a date. Unchecking
 * disables the picker and yields null, and checking enables it again. Any checkbox or picker
 * change raises DateChanged.
 */
using System;
using System.Windows.Forms;

namespace NullableDates
{
    public partial class NullableDatePicker : UserControl
    {
        private EventHandler valueChanged;

        #region Public


        public DateTime? GetSelectedDate()
        { 
            // While unchecked, the picker keeps its last value, so checking again brings that date
            // back.
            return (checkBox.Checked) ? dateTimePicker.Value : (DateTime?)null;
        }

        public void SetSelectedDate(DateTime? value)
        {
            // Setting null leaves the picker's value untouched, and setting a date can raise
            // DateChanged twice: once for the checkbox and once for the picker.
            checkBox.Checked = value.HasValue;
            if (value.HasValue)
            dateTimePicker.Value = value.Value;
        }

        public event EventHandler DateChanged
        {
            add { valueChanged += value; }
            remove { valueChanged -= value; }
        }

        #endregion Public


    
        public NullableDatePicker()
        {
            InitializeComponent();
        }

        private void checkBox_CheckStateChanged(object sender, EventArgs e)
        {
            dateTimePicker.Enabled = checkBox.Checked;

            if (valueChanged != null)
                valueChanged(this, EventArgs.Empty);
        }


        private void dateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            if (valueChanged != null)
            valueChanged(this, EventArgs.Empty);
        }

    }
}
