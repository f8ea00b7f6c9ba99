/*
 * Describes the catalog table from the columns of a DataTable. The constructor walks the columns
 * in order and fills two parallel lists with each column's field description and a SQL type picked
 * from its .NET type. BuildCreateSql and BuildInsertSql both read those lists in the same order,
 * so the insert's positional parameters line up with the created columns. WriteEntries stores one
 * descriptive row per column through the store.
 */
using System;
using System.Collections.Generic;
using System.Data;
using App.Models;
using App.Storage;
using Resources2;

namespace App.TableSchemas
{
    /// <summary>
    /// The catalog table laid out as the columns of an imported table, in their order.
    /// </summary>
    public class TableSchema
    {
        /// <summary>
        /// ImportJob.OnBeforeLoad drops a table of this same name before a new load.
        /// </summary>
        public const string TableName = "catalog";

        /// <summary>
        /// fields and types are parallel lists, and index i of each describes the same column.
        /// BuildCreateSql pairs them by that index.
        /// </summary>
        private readonly List<FieldSpec> fields = new List<FieldSpec>();
        private readonly List<string> types = new List<string>();

        public TableSchema(DataTable table)
        {
            foreach (DataColumn column in table.Columns)
            {
                fields.Add(new FieldSpec(column.ColumnName, column.Caption));
                types.Add(GetSqlType(column.DataType));
            }
        }

        /// <summary>
        /// The CREATE TABLE text.
        /// </summary>
        public string BuildCreateSql()
        {
            List<string> columns = new List<string>();
            for (int i = 0; i < fields.Count; i++)
            {
                // For example, DefaultSchema's column FIELD5 of type string gives "FIELD5" TEXT,
                // and FLAG of type int gives "FLAG" INTEGER.
                columns.Add(Quote(fields[i].Name) + " " + types[i]);
            }
            return "CREATE TABLE " + TableName + " (" + string.Join(", ", columns) + ")";
        }

        /// <summary>
        /// The INSERT text: one parameter a column, in column order.
        /// </summary>
        public string BuildInsertSql()
        {
            List<string> names = new List<string>();
            foreach (FieldSpec field in fields)
            {
                names.Add(Quote(field.Name));
            }
            // There is one "?" per column. With DefaultSchema's six columns this gives six
            // placeholders, so callers must bind values in column order.
            return "INSERT INTO " + TableName + " (" + string.Join(", ", names) + ") VALUES ("
                + string.Join(", ", names.ConvertAll(name => "?")) + ")";
        }

        /// <summary>
        /// Records one entry a column through the store.
        /// </summary>
        public void WriteEntries()
        {
            DataTable entries = new DataTable();
            entries.Columns.Add(PayloadLoader.DecodePayloadText(2806), typeof(string));
            entries.Columns.Add(PayloadLoader.DecodePayloadText(2820), typeof(string));
            entries.Columns.Add(PayloadLoader.DecodePayloadText(2836), typeof(string));
            entries.Columns.Add(PayloadLoader.DecodePayloadText(2848), typeof(bool));
            // Each field adds one row in column order, and its four values fill the four columns
            // added above by position.
            foreach (FieldSpec field in fields)
            {
                entries.Rows.Add(field.Name, field.Title, field.Format, field.IsHidden);
            }
            PageStore.Instance().SaveRows(entries);
        }

        private static string Quote(string name)
        {
            // Embedded double quotes are doubled, so a"b becomes "a""b" and the name cannot close
            // the quoted identifier early.
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        private static string GetSqlType(Type type)
        {
            // bool is stored as INTEGER, and any type not listed here, such as string or DateTime,
            // falls through to TEXT.
            if (type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(bool))
                return "INTEGER";
            if (type == typeof(decimal) || type == typeof(double) || type == typeof(float))
                return "REAL";
            return "TEXT";
        }
    }
}
