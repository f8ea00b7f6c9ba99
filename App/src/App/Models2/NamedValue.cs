using System.Data.SQLite;
using System.Windows.Forms;

namespace App.Models2
{
    /// <summary>
    /// Plain holder pairing a key with any value. Both may be null and can be replaced after
    /// construction.
    /// </summary>
    internal class NamedValue
    {
        private string _queryString;
        private object _controlValue;

        public string Key
        {
            get { return _queryString; }
            set { _queryString = value; }
        }

        public object Value
        {
            get { return _controlValue; }
            set { _controlValue = value; }
        }

        public NamedValue(string key, object value)
        {
            Key = key;
            Value = value;
        }
    }
}
