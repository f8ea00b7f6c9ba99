/*
 * Builds an insert command from the stored parameters. Each parameter, in the order it was added,
 * gives one column name and one value placeholder. The statement is filled with the table name,
 * the column list and the placeholder list. The base Execute sends the values in that same order,
 * so the columns and values line up by position.
 */
using System.Text;
using App.Models2;
using DataRecords;

namespace InsertStatements
{
    internal class InsertStatement : SqlStatement
    {
        static readonly string InsertTemplate = Resources2.PayloadLoader.DecodePayloadText(22544);

        // ---------------------------------------------------------------
        // Constructor: Initialize the varible
        // ---------------------------------------------------------------
        public InsertStatement(string name) : base(name)
        {
        }

        // ------------------------------------------------------------
        // Implementation of abstract method
        // ------------------------------------------------------------
        protected override string BuildSql()
        {
            StringBuilder stringBuilder = new StringBuilder();
            // Slot zero takes the table name, slot one the column list and slot two the
            // placeholder list.
            stringBuilder.AppendFormat(InsertStatement.InsertTemplate, this.GetTableName(), this.GetColumnList(), this.GetValuePlaceholders());
            return stringBuilder.ToString();
        }

        // ---------------------------------------------------------------
        // Build the list of field names of the insert query
        // ---------------------------------------------------------------
        string GetColumnList()
        {
            string columns = "";
            // Every parameter is listed, including ones added with an empty name, so the column
            // count matches the value count.
            foreach (NamedValue parameter in this.Parameters)
            {
                columns = columns + parameter.Key + Resources2.PayloadLoader.DecodePayloadText(22526);
            }
            if (columns != "")
            {
                // Removes the last two characters of the built text; with no parameters the empty
                // string is returned unchanged.
                columns = columns.Substring(0, columns.Length - 2);
            }
            return columns;
        }

        // ---------------------------------------------------------------
        // Build the list of value placeholders of the insert query
        // ---------------------------------------------------------------
        string GetValuePlaceholders()
        {
            string placeholders = "";
            // One placeholder per parameter, so with three parameters the decoded text is appended
            // three times before the trim.
            foreach (NamedValue parameter in this.Parameters)
            {
                placeholders += Resources2.PayloadLoader.DecodePayloadText(22534);
            }
            if (placeholders != "")
            {
                placeholders = placeholders.Substring(0, placeholders.Length - 2);
            }
            return placeholders;
        }
    }
}
