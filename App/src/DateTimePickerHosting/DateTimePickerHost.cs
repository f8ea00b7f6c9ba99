/*
 * Hosts a DateTimePicker in a grid column with the short date format. It binds through the
 * picker's Text property, so the cell value is exchanged as formatted text rather than as a
 * DateTime.
 */
using System.Windows.Forms;
using GridHosting;

namespace DateTimePickerHosting
{
    public class DateTimePickerHost : GridBinder
    {
        // properties

        public virtual DateTimePicker DateTimePicker
        {
            get { return HostedControl as DateTimePicker; }
        }

        // constructor

        public DateTimePickerHost()
            : base() { }

        // overrides

        protected override string GetBoundPropertyName()
        {
            return "Text";
        }

        protected override System.Windows.Forms.Control CreateHostedControl()
        {
            DateTimePicker result = new DateTimePicker();
            result.Format = DateTimePickerFormat.Short;

            return result;
        }
    }
}
