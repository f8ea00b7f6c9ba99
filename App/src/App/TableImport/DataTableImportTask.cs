/*
 * Copies the rows of a table read by TableFileReader into a SQLite table that a TableSchema builds
 * from that table's own columns. Two column names are read from settings, with default values.
 * Their values are placed first in each row's parameters, ahead of every other column. Progress is
 * counted in rows.
 */
using System;
using System.Data;
using Adapters;
using App.Data;
using App.Import;
using App.Progress;
using App.Storage;
using App.TableSchemas;
using Checks;
using Resources2;

namespace App.TableImport
{
	internal class DataTableImportTask : ImportJob
	{
		private static readonly string secondColumnName;
		private static readonly string firstColumnName;

		/// <summary>
		/// This runs once, before the class is first used, so later changes to those settings are
		/// not seen here.
		/// </summary>
		static DataTableImportTask()
		{
			secondColumnName = PageStore.Instance().Settings().GetValueOrDefault(PayloadLoader.DecodePayloadText(21554), PayloadLoader.DecodePayloadText(21576), PayloadLoader.DecodePayloadText(21612));
			firstColumnName = PageStore.Instance().Settings().GetValueOrDefault(PayloadLoader.DecodePayloadText(21624), PayloadLoader.DecodePayloadText(21646), PayloadLoader.DecodePayloadText(21676));
		}

		protected override string GetImportFile()
		{
			return PayloadLoader.DecodePayloadText(21404);
		}

		protected override void ApplyImport(IProgressReporter progress, string fileName)
		{
			DataTable data = TableFileReader.LoadTable(fileName);
			progress.Start(PayloadLoader.DecodePayloadText(21424), data.Rows.Count);
			try
			{
				SqliteDatabase database = PageStore.Instance().Database();
				database.BeginTransaction();
				try
				{
					var schema = new TableSchema(data);
					OnBeforeLoad();
					database.Execute(schema.BuildCreateSql(), null);
					schema.WriteEntries();
					string insertText = schema.BuildInsertSql();
					progress.UpdateDescription(PayloadLoader.DecodePayloadText(21456));

					// When the signature check fails, only the first ten rows are inserted, or
					// fewer if the table is shorter.
					int count = SignatureVerifier.VerifyFileSignature() ?
						data.Rows.Count :
						Math.Min(10, data.Rows.Count);

					for (int index = 0; index < count; index++)
					{
						DataRow row = data.Rows[index];
						database.Execute(insertText, GetRowValues(row));
						// The reported value is the zero-based index, so the last value is one
						// less than the row count.
						progress.UpdateValue(index);

						// Because index starts at 0, the first commit follows the very first
						// row, and after that one follows every RowsPerCommit rows.
						if (index % RowsPerCommit == 0)
						{
							database.CommitTransaction();
							database.BeginTransaction();
						}
					}
					database.CommitTransaction();
				}
				catch
				{
					database.RollbackTransaction();
					throw;
				}
				progress.UpdateDescription(PayloadLoader.DecodePayloadText(21510));
				OnAfterLoad();
			}
			finally
			{
				progress.Stop();
			}
		}

		/// <summary>
		/// Columns A, F, B and S, where F is the first named column and S the second, give the
		/// values F, S, A, B. A name that is missing from the table makes the indexer throw.
		/// </summary>
		private object[] GetRowValues(DataRow row)
		{
			var values = new object[row.Table.Columns.Count];
			values[0] = row[firstColumnName];
			values[1] = row[secondColumnName];
			int index = 2;
			for (int i = 0; i < row.Table.Columns.Count; i++)
			{
				DataColumn column = row.Table.Columns[i];
				if (column.ColumnName == secondColumnName || column.ColumnName == firstColumnName)
					continue;
				values[index] = row[column.ColumnName];
				index++;
			}
			return values;
		}
	}
}
