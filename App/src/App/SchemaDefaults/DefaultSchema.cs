using System.Data;
using App.TableSchemas;

namespace App.SchemaDefaults
{
    /// <summary>
    /// The fixed layout of the tab-separated catalog file: its fifth, second, third, fourth and
    /// first fields, then a flag, in the order ImportTask passes them.
    /// </summary>
    public class DefaultSchema : TableSchema
    {
        public DefaultSchema() : base(CreateLayout())
        {
        }

        private static DataTable CreateLayout()
        {
            DataTable layout = new DataTable();
            layout.Columns.Add("FIELD5", typeof(string));
            layout.Columns.Add("FIELD2", typeof(string));
            layout.Columns.Add("FIELD3", typeof(string));
            layout.Columns.Add("FIELD4", typeof(string));
            layout.Columns.Add("FIELD1", typeof(string));
            layout.Columns.Add("FLAG", typeof(int));
            return layout;
        }
    }
}
