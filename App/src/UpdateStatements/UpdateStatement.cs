/*
 * Builds an update command: an assignment list made from the named parameters, then, when a
 * non-empty clause column is stored, the shared clause text. Values come from the base class in
 * add order.
 */
using System.Text;
using App.Models2;
using Clauses;

namespace UpdateStatements
{
    internal class UpdateStatement : NamedClause
    {
        static readonly string UpdateTemplate = Resources2.PayloadLoader.DecodePayloadText(22656);

        // ---------------------------------------------------------------
        // Constructor: Initialize the varible
        // ---------------------------------------------------------------
        public UpdateStatement(string name) : base(name)
        {
        }

        // ------------------------------------------------------------
        // Implementation of abstract method
        // ------------------------------------------------------------
        protected override string BuildSql()
        {
            StringBuilder stringBuilder = new StringBuilder();
            // Slot zero takes the table name and slot one the assignment list.
            stringBuilder.AppendFormat(UpdateStatement.UpdateTemplate, this.GetTableName(), this.GetAssignments());
            string sql = stringBuilder.ToString();
            // The column is checked only after the assignments are formatted, so the clause text
            // always ends up after them.
            if (this.GetClauseColumn() != "")
            {
                sql += string.Format(NamedClause.ClauseTemplate, this.GetClauseColumn());
            }
            return sql;
        }

        // ---------------------------------------------------------------
        // Build the field assignments of the update query
        // ---------------------------------------------------------------
        string GetAssignments()
        {
            string assignments = "";
            foreach (NamedValue parameter in this.Parameters)
            {
                // Parameters with an empty name get no assignment, but their values still go into
                // the argument array. For example, with "a", "b" and an unnamed parameter, two
                // assignments are built and three values are sent.
                if (parameter.Key != "")
                {
                    assignments += parameter.Key + Resources2.PayloadLoader.DecodePayloadText(22640);
                }
            }
            if (assignments != "")
            {
                // Removes the last two characters of the built text; an empty list stays empty.
                assignments = assignments.Substring(0, assignments.Length - 2);
            }
            return assignments;
        }
    }
}
