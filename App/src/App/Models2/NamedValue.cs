/*
 * Pairs a string key with a value of any type; both stay settable after construction.
 */
namespace App.Models2
{
    internal class NamedValue
    {
        private string _key;
        private object _value;

        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Stores both arguments unchecked, so a null key or null value is kept as given.
        /// </summary>
        public NamedValue(string key, object value)
        {
            Key = key;
            Value = value;
        }
    }
}
