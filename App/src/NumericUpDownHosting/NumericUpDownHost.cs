/*
 * Hosts a NumericUpDown in a grid column, bound to its Value. An empty cell is represented by a
 * decimal null marker, -1 by default, and the control's Minimum is lowered to -1 so that this
 * marker fits in the control's range.
 */
using System;
using System.Windows.Forms;
using GridHosting;

namespace NumericUpDownHosting
{
    public class NumericUpDownHost : GridBinder
    {
        // member variables
        private decimal nullValue = -1;

        // properties
        public override object NullValue
        {
            get { return nullValue; }
            set
            {
                // Only a boxed decimal is accepted: assigning the int 5 fails this test and
                // throws, while 5m is stored.
                if (value is decimal)
                {
                    if (nullValue != ((decimal)value))
                    {
                        nullValue = (decimal)value;
                        // The whole grid is invalidated, not just this column, so cells repaint
                        // with the new marker.
                        DataGrid.Invalidate();
                    }
                }
                else
                    throw new ArgumentException("Value must be of type decimal");
            }
        }

        public virtual NumericUpDown NumericUpDown
        {
            get { return HostedControl as NumericUpDown; }
        }

        // constructor

        public NumericUpDownHost()
            : base() { }

        // overrides

        protected override string GetBoundPropertyName()
        {
            return "Value";
        }

        protected override Control CreateHostedControl()
        {
            NumericUpDown result = new NumericUpDown();
            result.Minimum = -1;

            return result;
        }
    }
}
