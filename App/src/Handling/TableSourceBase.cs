using System.Data;

namespace Handling
{
    public abstract partial class TableSourceBase
    {
        /// <summary>
        /// Subclasses return the result table for the given SQL text.
        /// </summary>
        public abstract DataTable QueryTable(string sql);

        /// <summary>
        /// The row's first column as text.
        /// </summary>
        public string GetRowText(DataRow row)
        {
            return row[0].ToString();
        }

        protected TableSourceBase()
        {
        }
    }
}
