/*
 * Imports a windows-1251 text file of quoted codes and counts into import_staffs under a newly
 * inserted page, all inside one database transaction. Each usable line gives one row, and progress
 * follows the byte position in the file. When SignatureVerifier.VerifyFileSignature returns false,
 * the import stops after ten rows.
 */
using App.Data;
using App.Progress;
using App.Storage;
using Checks;
using Import.Core;
using System;
using System.IO;
using System.Text;

namespace Import.Text
{
    class TextFileImporter : ImportJobBase
    {
        private static readonly string START_SYMBOL = "\"";
        private static readonly string SPLIT_SYMBOL = ";";
        private static readonly string ENCODE_FORMAT = "windows-1251";
        public override string GetFormatName() => "Excel Automation Files (*.txt)|*.txt|All files (*.*)|*.*";

        public override string GetFileExtension() => "*.txt";

        protected override void ProcessImportFile(string path, string name, IProgressReporter task)
        {
            int idCounter, count, limit;
            String row;

            SqliteDatabase db = PageStore.Instance().Database();
            db.BeginTransaction();
            try
            {
                StreamReader sr = new StreamReader(path, Encoding.GetEncoding(ENCODE_FORMAT));
                FileInfo fi = new FileInfo(path);
                task.Start("Обробка...", fi.Length);
                try
                {
                    task.UpdateDescription("Підготовка...");
                    idCounter = PageStore.Instance().InsertPage(name, true);
                    task.UpdateDescription("Читання ТСД...");
                    count = 0;
                    // A limit of -1 means there is no limit.
                    limit = SignatureVerifier.VerifyFileSignature() ? -1 : 10;
                    while (!sr.EndOfStream)
                    {
                        row = sr.ReadLine();
                        int startOf = row.IndexOf(START_SYMBOL);
                        int indexOf = row.IndexOf(SPLIT_SYMBOL);
                        // Lines with no quote or no semicolon are skipped, and they do not count
                        // toward the limit.
                        if (startOf == -1 || indexOf == -1)
                        {
                            continue;
                        }
                        int codeStart = startOf + START_SYMBOL.Length;
                        // The code runs from just after the first quote to one character before
                        // the first semicolon, which drops the closing quote. For "ABC";5,
                        // codeStart is 1 and indexOf is 5, so the length of 3 gives ABC and
                        // countText is 5. countText is stored as text without being parsed.
                        string code = row.Substring(codeStart, indexOf - codeStart - 1);
                        string countText = row.Substring(indexOf + SPLIT_SYMBOL.Length);
                        db.Execute("INSERT INTO import_staffs (IMPORT_ID,NAME,COUNTVALUE) VALUES(?,?,?)",
                            new object[]
                            {
                                idCounter,
                                code,
                                countText
                            }
                        );

                        // BaseStream.Position counts the bytes the reader has already buffered, so
                        // the progress bar can run ahead of the lines actually processed.
                        task.UpdateValue(sr.BaseStream.Position);
                        count++;
                        if (limit != -1 && count >= limit)
                        {
                            break;
                        }
                    }
                }
                finally
                {
                    task.Stop();
                    sr.Close();
                }
                // The commit happens only after the reader is closed. Any exception from reading,
                // parsing or inserting rolls back the transaction and is rethrown.
                db.CommitTransaction();
            }
            catch
            {
                db.RollbackTransaction();
                throw;
            }

        }
    }
}
