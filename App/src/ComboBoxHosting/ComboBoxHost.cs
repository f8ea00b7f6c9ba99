/*
 * Hosts an editable drop-down combo box in a text-style grid column, binding its SelectedIndex.
 * FormatText turns a stored index back into that item's text for display, and shows NullText for
 * null or DBNull.
 */
using System;
using System.Windows.Forms;
using TextBoxHosting;


namespace ComboBoxHosting
{
    public class ComboBoxHost : TextBoxHosting.TextBoxHost
    {
        // properties
        public ComboBox GetComboBox()
        {
            return HostedControl as ComboBox;
        }

        // constructor

        public ComboBoxHost()
            : base() { }

        // overrides

        protected override Control CreateHostedControl()
        {
            ComboBox result = new ComboBox();
            result.DropDownStyle = ComboBoxStyle.DropDown;

            return result;
        }

        protected override string GetBoundPropertyName()
        {
            return "SelectedIndex";
        }

        protected override string FormatText(object value)
        {
            if (value != null && value != DBNull.Value)
            {
                // The cell holds an int index, and Items must already have an entry there: a value
                // of 2 displays Items[2].ToString().
                int index = (int)value;
                return GetComboBox().Items[index].ToString();
            }
            else
                return NullText;
        }
    }
}
