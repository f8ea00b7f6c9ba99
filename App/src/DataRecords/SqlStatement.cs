using System.Collections.Generic;
using System.Data;
using App.Data;
using App.Models2;

namespace DataRecords
{
    // ===================================================================
    // SQL - Base class for all SQLs
    // ===================================================================
    internal abstract partial class SqlStatement
    {
        /// <summary>
        /// Values in the order they were first added; this order sets both the generated SQL text
        /// and the value array.
        /// </summary>
        protected List<NamedValue> Parameters;
        protected abstract string BuildSql();
        /// <summary>
        /// Holds named entries only; each points at the same object held in Parameters.
        /// </summary>
        protected Dictionary<string, NamedValue> ParameterByName;
        string tableName;
        public string GetTableName() => tableName;
        public void SetTableName(string name) => tableName = name;

        public SqlStatement(string name)
        {
            ParameterByName = new Dictionary<string, NamedValue>();
            this.SetTableName(name);
            this.Parameters = new List<NamedValue>();
        }

        // ---------------------------------------------------------------
        // Execute this query against the database
        // ---------------------------------------------------------------
        public void Execute(SqliteDatabase database)
        {
            // The SQL is rebuilt on every call, so values set after an earlier Execute are picked
            // up.
            database.Execute(this.BuildSql(), this.GetParameterValues());
        }

        // ---------------------------------------------------------------
        // Add a named parameter value to the query
        // ---------------------------------------------------------------
        public void AddParameter(string name, object value)
        {
            NamedValue parameter = new NamedValue(name, value);
            this.Parameters.Add(parameter);
            // Unnamed values go only into the list, so several may exist. A repeated name makes
            // Dictionary.Add throw after the value is already in the list.
            if (name != "")
            {
                this.ParameterByName.Add(name, parameter);
            }
        }

        // ---------------------------------------------------------------
        // Set the value of a database table field for an SQL query
        // ---------------------------------------------------------------
        public void SetParameter(string name, object value)
        {
            // Changing the value in place keeps the entry at its first position. An empty name is
            // never in the lookup, so it always adds a new entry.
            if (this.ParameterByName.ContainsKey(name))
            {
                this.ParameterByName[name].Value = value;
                return;
            }
            this.AddParameter(name, value);
        }

        // ---------------------------------------------------------------
        // Set the value of a table field from a data row for an SQL 
        // query
        // ---------------------------------------------------------------
        public void SetParameterFromRow(string name, DataRow row)
        {
            // The indexer throws if the row has no such column; a DBNull field value is stored
            // unchanged.
            this.SetParameter(name, row[name]);
        }

        // ---------------------------------------------------------------
        // Collect the values of all parameters defined in this query
        // ---------------------------------------------------------------
        protected object[] GetParameterValues()
        {
            // One value per entry, in list order, matching the field and placeholder order the
            // subclasses build.
            object[] values = new object[this.Parameters.Count];
            for (int index = 0; index < this.Parameters.Count; index++)
            {
                values[index] = this.Parameters[index].Value;
            }
            return values;
        }
    }
}
