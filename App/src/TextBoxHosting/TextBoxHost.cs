/*
 * Hosts a TextBox in a grid column, bound to its Text. The box is borderless so that it sits flush
 * inside the cell, and it takes the column's Alignment at the moment it is created.
 */
using System.Windows.Forms;
using GridHosting;

namespace TextBoxHosting
{
    public class TextBoxHost : GridBinder
    {
        // properties

        public virtual TextBox TextBox
        {
            get { return HostedControl as TextBox; }
        }

        // constructor

        public TextBoxHost()
            : base() { }

        // overrides

        protected override string GetBoundPropertyName()
        {
            return "Text";
        }

        protected override Control CreateHostedControl()
        {
            TextBox result = new TextBox();
            result.BorderStyle = BorderStyle.None;
            result.TextAlign = this.Alignment;
            return result;
        }
    }
}
