using System.Data;

namespace Handling
{
    public abstract partial class TableSourceBase
    {
        /// <summary>
        /// Subclasses return the result table for the given SQL text.
        /// </summary>
        public abstract DataTable QueryTable(string sql);

        protected TableSourceBase()
        {
            InitializeInstance(this);
        }
    }
}
