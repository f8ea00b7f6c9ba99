/*
 * Loads a tab-separated text file, read with Windows code page 1251, into a SQLite table whose
 * create and insert statements come from a DefaultSchema. ApplyImport runs the steps in order: it
 * starts progress, opens a transaction, runs OnBeforeLoad's statements, creates the table, inserts
 * rows in committed batches, and finally runs OnAfterLoad's statements. Progress is counted in
 * file bytes.
 */
using System.IO;
using System.Text;
using App.Data;
using App.Import;
using App.Progress;
using App.SchemaDefaults;
using App.Storage;
using Checks;
using Resources2;

namespace App.FileImport
{
	internal class ImportTask : ImportJob
	{
		const char DELIMITER = '\t';
		/// <summary>
		/// Lines with fewer fields are skipped, and fields after the fifth are ignored.
		/// </summary>
		const int COLUMNS_IN_FILE = 5;

		protected override string GetImportFile()
		{
			return PayloadLoader.DecodePayloadText(20622);
		}

		protected override void OnAfterLoad()
		{
			// The base step runs first here, while OnBeforeLoad calls its base last.
			base.OnAfterLoad();
			SqliteDatabase database = PageStore.Instance().Database();
			database.Execute(PayloadLoader.DecodePayloadText(20658), null);
			database.Execute(PayloadLoader.DecodePayloadText(20750), null);
			database.Execute(PayloadLoader.DecodePayloadText(20854), null);
		}

		protected override void OnBeforeLoad()
		{
			SqliteDatabase database = PageStore.Instance().Database();
			database.Execute(PayloadLoader.DecodePayloadText(20966), null);
			database.Execute(PayloadLoader.DecodePayloadText(21044), null);
			database.Execute(PayloadLoader.DecodePayloadText(21128), null);
			base.OnBeforeLoad();
		}

		protected override void ApplyImport(IProgressReporter progress, string fileName)
		{
			var fileReader = new StreamReader(fileName, System.Text.Encoding.GetEncoding(1251));
			var fileInfo = new FileInfo(fileName);
			progress.Start(PayloadLoader.DecodePayloadText(21216), fileInfo.Length);
			try
			{
				SqliteDatabase database = PageStore.Instance().Database();
				database.BeginTransaction();
				try
				{
					progress.UpdateDescription(PayloadLoader.DecodePayloadText(21248));
					var schema = new DefaultSchema();
					OnBeforeLoad();
					database.Execute(schema.BuildCreateSql(), null);
					schema.WriteEntries();
					string insertText = schema.BuildInsertSql();
					progress.UpdateDescription(PayloadLoader.DecodePayloadText(21306));

					int i = 0;
					// -1 means no cap; when the signature check fails, at most 10 rows are
					// inserted.
					int limit = SignatureVerifier.VerifyFileSignature() ? -1 : 10;
					string text;
					string[] colValues;

					while (!fileReader.EndOfStream)
					{
						text = fileReader.ReadLine();

						colValues = text.Split(DELIMITER);

						// Skipped lines do not add to i, so they count toward neither a batch nor
						// the cap.
						if (colValues.Length < COLUMNS_IN_FILE)
							continue;

						string value0 = EmptyToNull(colValues[0]);
						string value1 = EmptyToNull(colValues[1]);
						string value2 = EmptyToNull(colValues[2]);
						string value3 = EmptyToNull(colValues[3]);
						string value4 = EmptyToNull(colValues[4]);

						// Parameters follow the schema's insert order: the fifth field, then
						// fields two to four, then the first field, then a constant 0.
						database.Execute(insertText, new object[] { value4, value1, value2, value3, value0, 0 });
						progress.UpdateValue(fileReader.BaseStream.Position);
						i++;

						// Committing every RowsPerCommit rows means a failure rolls back only
						// the open batch, while earlier batches stay stored.
						if (i % RowsPerCommit == 0)
						{
							database.CommitTransaction();
							database.BeginTransaction();
						}

						// With the cap, the tenth inserted row makes i 10 and the loop stops.
						if (limit != -1 && i >= limit)
							break;
					}
					database.CommitTransaction();
				}
				catch
				{
					// Undoes only the batch opened since the last commit, then rethrows; the
					// finally block still stops progress and closes the reader.
					database.RollbackTransaction();
					throw;
				}
				progress.UpdateDescription(PayloadLoader.DecodePayloadText(21360));
				// OnAfterLoad runs again only after a successful load.
				OnAfterLoad();
			}
			finally
			{
				progress.Stop();
				fileReader.Close();
			}
		}

		/// <summary>
		/// Passes null to the insert in place of an empty field.
		/// </summary>
		private string EmptyToNull(string value)
		{
			if (value.Length == 0)
				return null;
			return value;
		}
	}
}
