/*
 * A text box that filters keystrokes to digits, control keys and an optional decimal separator,
 * and keeps a parsed nullable double alongside its text. The stored value changes only through
 * SetNumericValue or CommitNumericText, which runs on focus loss, so it can lag behind what the
 * user has typed.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace NumericInput
{
    public class DecimalTextBox : TextBox
    {
        private char[] allowedDecimalSeperators = { '.', ',' };
        private bool allowDecimals;

        public bool GetAllowsDecimals()
        {
            return allowDecimals;
        }

        public void SetAllowsDecimals(bool value)
        {
            allowDecimals = value;
        }

        private double? m_value;

        public double? GetNumericValue()
        {
            return m_value;
        }

        public void SetNumericValue(double? value)
        {
            m_value = value;
            if (m_value.HasValue)
                Text = m_value.Value.ToString();
            else
                Text = "";
        }


        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            char decimalSeperator = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator[0];

            bool hasNoSeparator = (this.Text.IndexOf(decimalSeperator) == -1);

            bool isDecimalInput = allowDecimals && allowedDecimalSeperators.Contains(e.KeyChar) && hasNoSeparator;


            // Enter counts as a control key but is still suppressed here. '.' and ',' are
            // suppressed as well, so only the culture separator inserted below reaches the text.
            if (!(Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar)) || e.KeyChar == '\r')
                e.Handled = true;

            // Either '.' or ',' inserts the culture's separator over the selection, but only after
            // SetAllowsDecimals(true) and while Text has no separator yet.
            if (isDecimalInput)
                SelectedText = decimalSeperator.ToString();

            base.OnKeyPress(e);
        }

        public void CommitNumericText()
        {
            try
            {
                // Parsing failure, including empty text, stores null and clears Text. Success
                // rewrites Text in culture format: under a comma culture, "1,50" parses to 1.5 and
                // is shown as "1,5".
                SetNumericValue(double.Parse(Text, System.Globalization.CultureInfo.CurrentCulture));
            }
            catch (Exception)
            {
                SetNumericValue(null);
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            CommitNumericText();
            base.OnLostFocus(e);
        }
    }
}
