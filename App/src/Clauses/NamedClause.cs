/*
 * Extends the SQL statement base with an optional clause column and a shared format template,
 * which subclasses fill with that column and append after their own SQL text.
 */
using DataRecords;

namespace Clauses
{
    internal abstract class NamedClause : SqlStatement
    {
        protected static readonly string ClauseTemplate = Resources2.PayloadLoader.DecodePayloadText(22616);
        /// <summary>
        /// Stays null until SetClauseColumn is called.
        /// </summary>
        string clauseColumn;

        public string GetClauseColumn() => clauseColumn;
        public void SetClauseColumn(string column) => clauseColumn = column;

        // ---------------------------------------------------------------
        // Constructor
        // ---------------------------------------------------------------
        public NamedClause(string name) : base(name)
        {
        }
    }
}
