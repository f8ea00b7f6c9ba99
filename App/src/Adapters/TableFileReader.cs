/*
 * Reads and writes tables in the dBASE layout: a 32-byte header, one 32-byte descriptor per
 * column, a 0x0D byte, then fixed-width records each led by a one-byte deletion flag. LoadTable
 * turns the header and descriptors into DataTable columns, then fills rows from the records and
 * skips those flagged deleted. WriteTable works the other way: it formats every cell to text
 * first, so each column's width and decimal count are known, then writes the header, descriptors
 * and space-padded records. ImportTable chains the two by loading a file, appending another
 * table's rows and rewriting the same file.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Resources2;

namespace Adapters
{
    public partial class TableFileReader
    {
        public TableFileReader()
        {
        }

        /// <summary>
        /// The path arrives as object and is cast to string, so a non-string argument throws
        /// InvalidCastException. The stream opens before any check, and each of the three header
        /// checks closes it before throwing InvalidDataException.
        /// </summary>
        public static DataTable LoadTable(object obj_file_path)
        {
            string str_FilePath = (string)obj_file_path;
            DataTable dt = new DataTable();
            FileStream fs_Table = new FileStream(str_FilePath, FileMode.Open);

            //取出头文件中，表示当前是多少条记录的字节
            byte[] pnw_GetHeader = new byte[4];
            fs_Table.Position = 4;
            fs_Table.Read(pnw_GetHeader, 0, pnw_GetHeader.Length);
            // Bytes 4–7 hold the record count, low byte first; e.g. bytes 10 01 00 00 give 16 +
            // 256 = 272.
            int pin_RowCount = pnw_GetHeader[0] + (pnw_GetHeader[1] * 256) + (pnw_GetHeader[2] * 65536) + (pnw_GetHeader[3] * 16777216);

            //读取头文件长度
            byte[] pnw_ByteHeader = new byte[2];
            fs_Table.Position = 8;
            fs_Table.Read(pnw_ByteHeader, 0, pnw_ByteHeader.Length);
            // Bytes 8–9 hold the header length H, which is 32 bytes plus 32 per column plus one
            // terminator byte, so columns = (H - 1) / 32 - 1; e.g. H = 129 gives 128 / 32 - 1 = 3.
            int pin_ColumnCount = (pnw_ByteHeader[0] + pnw_ByteHeader[1] * 256 - 1) / 32 - 1; //头文件长度/32 -1 
            if (pin_ColumnCount < 0)
            {
                fs_Table.Close();
                throw new InvalidDataException();
            }

            //读取每条记录的长度
            byte[] pnw_RecordLengthBytes = new byte[2];
            fs_Table.Position = 10;
            fs_Table.Read(pnw_RecordLengthBytes, 0, pnw_RecordLengthBytes.Length);
            // Bytes 10–11 give the record length, which counts the deletion-flag byte as well as
            // every field.
            int pin_RecordLength = pnw_RecordLengthBytes[0] + pnw_RecordLengthBytes[1] * 256;
            if (pin_RecordLength < 1)
            {
                fs_Table.Close();
                throw new InvalidDataException();
            }

            string[] pch_FieldName = new string[pin_ColumnCount];
            string[] pch_FieldType = new string[pin_ColumnCount];
            byte[] pnw_DataRecordLength = new byte[pin_ColumnCount];
            byte[] pnw_DecimalCount = new byte[pin_ColumnCount];
            byte[] pnw_DataRecord = new byte[32 * pin_ColumnCount];

            // All descriptors are read in one block from offset 32, at 32 bytes each.
            fs_Table.Position = 32;
            fs_Table.Read(pnw_DataRecord, 0, pnw_DataRecord.Length);

            //开始读取每个field的信息
            for (int i = 0; i < pin_ColumnCount; i++)
            {
                //取出每个字符，字段名称最多10个字符
                string pch_EveryChar = Encoding.Default.GetString(pnw_DataRecord, i * 32, 10);
                // The name fills the first 10 bytes and ends at the first NUL; a name of 10 bytes
                // has no NUL and is kept whole.
                int pin_EndPos = pch_EveryChar.IndexOf('\0');
                if (pin_EndPos > -1)
                    pch_EveryChar = pch_EveryChar.Substring(0, pin_EndPos);

                pch_FieldName[i] = pch_EveryChar;
                // Byte 11 is the type code, byte 16 the field width and byte 17 the decimal count.
                pch_FieldType[i] = ((char)pnw_DataRecord[i * 32 + 11]).ToString();
                //取出每个字段表示的长度
                pnw_DataRecordLength[i] = pnw_DataRecord[i * 32 + 16];
                pnw_DecimalCount[i] = pnw_DataRecord[i * 32 + 17];

                string pch_Type = pch_FieldType[i];
                // The type code is matched against decoded texts to pick the column's type, and a
                // code that matches none falls through to the last branch.
                if (pch_Type == PayloadLoader.DecodePayloadText(4040))
                    dt.Columns.Add(pch_FieldName[i], Type.GetType(PayloadLoader.DecodePayloadText(4064)));
                else if (pch_Type == PayloadLoader.DecodePayloadText(4046))
                    dt.Columns.Add(pch_FieldName[i], Type.GetType(PayloadLoader.DecodePayloadText(4096)));
                else if (pch_Type == PayloadLoader.DecodePayloadText(4052))
                {
                    // For this code the decimal count decides between two column types, and the
                    // row parsing below makes the same choice.
                    if (pnw_DecimalCount[i] != 0)
                        dt.Columns.Add(pch_FieldName[i], Type.GetType(PayloadLoader.DecodePayloadText(4158)));
                    else
                        dt.Columns.Add(pch_FieldName[i], Type.GetType(PayloadLoader.DecodePayloadText(4130)));
                }
                else if (pch_Type == PayloadLoader.DecodePayloadText(4058))
                    dt.Columns.Add(pch_FieldName[i], Type.GetType(PayloadLoader.DecodePayloadText(4190)));
                else
                    dt.Columns.Add(pch_FieldName[i], Type.GetType(PayloadLoader.DecodePayloadText(4220)));
            }

            int pin_FieldLengthSum = 0;
            for (int i = 0; i < pin_ColumnCount; i++)
                pin_FieldLengthSum += pnw_DataRecordLength[i];
            // The fields plus the one flag byte must fit in the record; e.g. widths 10, 8 and 1
            // need a record length of at least 20.
            if (pin_FieldLengthSum > pin_RecordLength - 1)
            {
                fs_Table.Close();
                throw new InvalidDataException();
            }

            //头文件结束标记
            fs_Table.ReadByte();

            // After the descriptors and the terminator byte, the stream sits at the first record.
            // The row count is clamped to the whole records left, so a header claiming 50 rows,
            // with 860 bytes after the header and 20-byte records, yields 43.
            long pln_AvailableRows = (fs_Table.Length - fs_Table.Position) / pin_RecordLength;
            if (pin_RowCount > pln_AvailableRows)
                pin_RowCount = (int)Math.Max(0L, pln_AvailableRows);

            //开始将数据添加到数据集中
            DateTimeFormatInfo dateInfo = new CultureInfo(PayloadLoader.DecodePayloadText(4250), false).DateTimeFormat;
            NumberFormatInfo numberInfo = new CultureInfo(PayloadLoader.DecodePayloadText(4264), false).NumberFormat;
            // The buffer holds one record minus its deletion flag, which is read on its own.
            byte[] pnw_RowData = new byte[pin_RecordLength - 1];

            // BeginLoadData suspends notifications, index upkeep and constraint checks until
            // EndLoadData, which speeds up adding many rows.
            dt.BeginLoadData();

            // The file is closed even when a field fails to parse.
            try
            {
                for (int j = 0; j < pin_RowCount; j++)
                {
                    //删除标志
                    int pin_DeletionFlag = fs_Table.ReadByte();
                    // The record is read before the flag is checked, so the stream stays aligned
                    // on the next record even when this one is skipped.
                    fs_Table.Read(pnw_RowData, 0, pnw_RowData.Length);
                    // A record marked deleted ('*') is read past and not loaded.
                    if (pin_DeletionFlag == '*')
                        continue;
                    DataRow ctrlRow = dt.NewRow();
                    int pin_Offset = 0;
                    for (int i = 0; i < pin_ColumnCount; i++)
                    {
                        // Each field is sliced at a running offset by its width, decoded with code
                        // page 866 and stripped of trailing NULs, then of trailing spaces. Leading
                        // spaces stay, and the default number styles of int.Parse, decimal.Parse
                        // and double.Parse accept them.
                        string dataValue = Encoding.GetEncoding(866).GetString(pnw_RowData, pin_Offset, pnw_DataRecordLength[i]).TrimEnd(new char[] { '\0' }).TrimEnd(new char[] { ' ' });
                        pin_Offset += pnw_DataRecordLength[i];

                        string pch_Type = pch_FieldType[i];
                        // A blank field becomes DBNull before any parsing, whatever its type.
                        if (dataValue == "")
                            ctrlRow[i] = DBNull.Value;
                        else if (pch_Type == PayloadLoader.DecodePayloadText(4278))
                            ctrlRow[i] = dataValue == PayloadLoader.DecodePayloadText(4302);
                        else if (pch_Type == PayloadLoader.DecodePayloadText(4284))
                            ctrlRow[i] = DateTime.ParseExact(dataValue, PayloadLoader.DecodePayloadText(4308), dateInfo);
                        else if (pch_Type == PayloadLoader.DecodePayloadText(4290))
                        {
                            // A malformed value throws FormatException, which ends the load, and
                            // the finally block still closes the file.
                            if (pnw_DecimalCount[i] != 0)
                                ctrlRow[i] = decimal.Parse(dataValue, numberInfo);
                            else
                                ctrlRow[i] = int.Parse(dataValue, numberInfo);
                        }
                        else if (pch_Type == PayloadLoader.DecodePayloadText(4296))
                            ctrlRow[i] = double.Parse(dataValue, numberInfo);
                        else
                            ctrlRow[i] = dataValue;
                    }

                    dt.Rows.Add(ctrlRow);
                    // DoEvents lets the window message queue run after every row, so the UI keeps
                    // responding during a long load.
                    Application.DoEvents();
                }
                dt.EndLoadData();
            }
            finally
            {
                fs_Table.Close();
            }
            return dt;

        }

        /// <summary>
        /// Rows are added by position through ItemArray, so obj_table's columns must match the
        /// file's columns in count, order and compatible types. Records flagged deleted are never
        /// loaded, so they are gone from the rewritten file.
        /// </summary>
        public static void ImportTable(object obj_table, object obj_file_path)
        {
            DataTable dt = LoadTable(obj_file_path);
            dt.BeginLoadData();
            foreach (DataRow dr in ((DataTable)obj_table).Rows)
            {
                dt.Rows.Add(dr.ItemArray);
            }
            dt.EndLoadData();
            dt.TableName = Path.GetFileNameWithoutExtension((string)obj_file_path);
            WriteTable(dt, obj_file_path);
        }

        /// <summary>
        /// Writes the table as the dBASE file that LoadTable reads: the 32-byte header, a 32-byte
        /// descriptor a column, 0x0D, the records each behind a deletion flag, then 0x1A.
        /// </summary>
        public static void WriteTable(object obj_table, object obj_file_path)
        {
            DataTable dt = (DataTable)obj_table;
            int pin_ColumnCount = dt.Columns.Count;
            Encoding valueEncoding = Encoding.GetEncoding(866);
            char[] pch_FieldType = new char[pin_ColumnCount];
            byte[] pnw_DataRecordLength = new byte[pin_ColumnCount];
            byte[] pnw_DecimalCount = new byte[pin_ColumnCount];
            // Every cell is formatted to its stored text in a first pass, so the widths in the
            // header are known before anything is written.
            string[,] values = new string[dt.Rows.Count, pin_ColumnCount];

            for (int i = 0; i < pin_ColumnCount; i++)
            {
                // bool maps to 'L', DateTime to 'D', the integer and floating types to 'N', and
                // any other type to 'C', stored as its ToString text.
                Type type = dt.Columns[i].DataType;
                if (type == typeof(bool))
                    pch_FieldType[i] = 'L';
                else if (type == typeof(DateTime))
                    pch_FieldType[i] = 'D';
                else if (type == typeof(byte) || type == typeof(short) || type == typeof(int) || type == typeof(long)
                    || type == typeof(decimal) || type == typeof(double) || type == typeof(float))
                    pch_FieldType[i] = 'N';
                else
                    pch_FieldType[i] = 'C';

                // Numbers keep as many decimals as the longest fraction among the values.
                if (pch_FieldType[i] == 'N')
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        if (row.IsNull(i))
                            continue;
                        // Decimal places are counted from the invariant text; e.g. 12.345 gives
                        // "12.345" with the point at index 2, so 6 - 2 - 1 = 3 places. The count
                        // only grows, capped at 15.
                        string text = Convert.ToDecimal(row[i]).ToString(CultureInfo.InvariantCulture);
                        int point = text.IndexOf('.');
                        if (point > -1 && text.Length - point - 1 > pnw_DecimalCount[i])
                            pnw_DecimalCount[i] = (byte)Math.Min(15, text.Length - point - 1);
                    }
                }

                // The width starts at the type's minimum, 8 for a yyyyMMdd date and 1 otherwise,
                // and grows to fit the longest encoded value.
                int width = pch_FieldType[i] == 'L' ? 1 : pch_FieldType[i] == 'D' ? 8 : 1;
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    object value = dt.Rows[j][i];
                    string text;
                    if (value == DBNull.Value)
                        text = "";
                    else if (pch_FieldType[i] == 'L')
                        text = (bool)value ? "T" : "F";
                    else if (pch_FieldType[i] == 'D')
                        text = ((DateTime)value).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                    else if (pch_FieldType[i] == 'N')
                        text = Convert.ToDecimal(value).ToString("F" + pnw_DecimalCount[i], CultureInfo.InvariantCulture);
                    else
                        text = value.ToString();
                    values[j, i] = text;
                    // Width is measured in code page 866 bytes, the same encoding the records are
                    // written with.
                    width = Math.Max(width, valueEncoding.GetByteCount(text));
                }
                // A field width fits in one descriptor byte, so it is capped at 254, and longer
                // values are cut when the record is built.
                pnw_DataRecordLength[i] = (byte)Math.Min(254, width);
            }

            // The record length starts at 1 for the deletion-flag byte.
            int pin_RecordLength = 1;
            for (int i = 0; i < pin_ColumnCount; i++)
                pin_RecordLength += pnw_DataRecordLength[i];
            // E.g. 3 columns give 32 + 96 + 1 = 129, which LoadTable turns back into 3 columns.
            int pin_HeaderLength = 32 + 32 * pin_ColumnCount + 1;

            // FileMode.Create replaces any file already at the path.
            FileStream fs_Table = new FileStream((string)obj_file_path, FileMode.Create);
            try
            {
                DateTime today = DateTime.Today;
                byte[] header = new byte[32];
                header[0] = 0x03;
                // Byte 1 stores the current year as an offset from 1900, and bytes 2 and 3 store
                // the month and day.
                header[1] = (byte)(today.Year - 1900);
                header[2] = (byte)today.Month;
                header[3] = (byte)today.Day;
                BitConverter.GetBytes(dt.Rows.Count).CopyTo(header, 4);
                // Header and record lengths are stored low byte first, as LoadTable reads them;
                // e.g. a record length of 300 becomes 44 and 1.
                header[8] = (byte)(pin_HeaderLength % 256);
                header[9] = (byte)(pin_HeaderLength / 256);
                header[10] = (byte)(pin_RecordLength % 256);
                header[11] = (byte)(pin_RecordLength / 256);
                fs_Table.Write(header, 0, header.Length);

                for (int i = 0; i < pin_ColumnCount; i++)
                {
                    byte[] descriptor = new byte[32];
                    byte[] name = Encoding.Default.GetBytes(dt.Columns[i].ColumnName);
                    // Names are cut to 10 bytes. The rest of the descriptor stays zero, which
                    // gives LoadTable the NUL that ends a shorter name.
                    Array.Copy(name, descriptor, Math.Min(10, name.Length));
                    descriptor[11] = (byte)pch_FieldType[i];
                    descriptor[16] = pnw_DataRecordLength[i];
                    descriptor[17] = pnw_DecimalCount[i];
                    fs_Table.Write(descriptor, 0, descriptor.Length);
                }
                // This 0x0D is the byte LoadTable skips between the descriptors and the first
                // record.
                fs_Table.WriteByte(0x0D);

                byte[] record = new byte[pin_RecordLength];
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    // The buffer is reused for every row, so it is reset to spaces; byte 0 stays a
                    // space, meaning not deleted, and unfilled field bytes become padding that
                    // LoadTable trims.
                    for (int k = 0; k < record.Length; k++)
                        record[k] = (byte)' ';
                    int pin_Offset = 1;
                    for (int i = 0; i < pin_ColumnCount; i++)
                    {
                        byte[] value = valueEncoding.GetBytes(values[j, i]);
                        // Values longer than the field are cut to its width.
                        int length = Math.Min(value.Length, pnw_DataRecordLength[i]);
                        // Numbers are aligned right, everything else left.
                        int start = pch_FieldType[i] == 'N' ? pnw_DataRecordLength[i] - length : 0;
                        // E.g. "1.5" in a 6-byte numeric field has start 3 and fills the field's
                        // last three bytes.
                        Array.Copy(value, 0, record, pin_Offset + start, length);
                        pin_Offset += pnw_DataRecordLength[i];
                    }
                    fs_Table.Write(record, 0, record.Length);
                }
                // LoadTable counts only whole records, so this single closing byte is dropped from
                // its count.
                fs_Table.WriteByte(0x1A);
            }
            finally
            {
                // The file is closed even when a write fails.
                fs_Table.Close();
            }
        }
    }
}
