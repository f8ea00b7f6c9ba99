/*
 * Builds a statement from a table-name template and, when a non-empty column is stored, appends
 * the shared clause template filled with that column.
 */
using Clauses;

namespace Conditions
{
    internal class ConditionClause : NamedClause
    {
        static readonly string ConditionTemplate = Resources2.PayloadLoader.DecodePayloadText(22696);

        // ---------------------------------------------------------------
        // Constructor: Initialize the varible
        // ---------------------------------------------------------------
        public ConditionClause(string name, string column) : base(name)
        {
            // The column must be stored before BuildSql runs, because BuildSql reads it back
            // through GetClauseColumn.
            this.SetClauseColumn(column);
        }

        // ------------------------------------------------------------
        // Implementation of abstract method
        // ------------------------------------------------------------
        protected override string BuildSql()
        {
            string sql = string.Format(ConditionClause.ConditionTemplate, this.GetTableName());
            // An empty column skips the appended clause, so the result is only the table-name
            // template.
            if (this.GetClauseColumn() != "")
            {
                sql += string.Format(NamedClause.ClauseTemplate, this.GetClauseColumn());
            }
            return sql;
        }
    }
}
