/*
 * Exchanges backup files with an FTP server through the FileExchangeBase hooks. BeforeExchange
 * opens one connection, using host, port and account from the settings ini, and reuses it
 * afterwards. Import lists remote files whose names start with either of two prefixes, lets the
 * user pick one, and downloads it into a local temp folder. Export writes into the same temp
 * folder, then AfterExport uploads the file under the configured remote prefix. Dispose
 * disconnects and removes the temp folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using Exchange;
using App.Dialogs;
using App.Ftp;
using App.Ini;
using App.Storage;
using App.Text;
using DeviceTools;
using Resources2;

namespace FileExchange
{
    internal class ExchangeHandler : FileExchangeBase
    {
        /// <summary>
        /// Stays null until BeforeExchange runs. PrepareImportFile and AfterExport use it without
        /// connecting, so BeforeExchange or ListImportFiles must run first.
        /// </summary>
        private FtpClient ftpClient;

        #region Dispose
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Dispose()
        {
            if (ftpClient != null)
            {
                // Clearing the field lets a later BeforeExchange open a new connection.
                ftpClient.Disconnect();
                ftpClient = null;
            }
            // Deletes the folder recursively. Any failure is ignored, such as when the folder was
            // never created.
            try { Directory.Delete(GetTempDir(), true); }
            catch {
            }
            base.Dispose();
        }
        #endregion Dispose
        #region 移行前
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void BeforeExchange()
        {
            // The base hook runs on every call, even when an existing connection is reused.
            base.BeforeExchange();
            if (ftpClient != null)
            {
                return;
            }
            IniFile ini = PageStore.Instance().Settings();
            string host = ini.GetValue(PayloadLoader.DecodePayloadText(7160), PayloadLoader.DecodePayloadText(7176));
            // int.Parse throws if the stored port is not numeric. A missing entry falls back to
            // EncodedStrings.DefaultPort.
            int port = int.Parse(ini.GetValueOrDefault(PayloadLoader.DecodePayloadText(7204), PayloadLoader.DecodePayloadText(7220), EncodedStrings.DefaultPort));
            string account = ini.GetValue(PayloadLoader.DecodePayloadText(7248), PayloadLoader.DecodePayloadText(7264));
            ftpClient = new FtpClient();
            ftpClient.Connect(host, port, account);
        }
        #endregion 移行前
        #region Import

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string[] ListImportFiles(string additionCondition)
        {
            BeforeExchange();
            List<string> backFiles = new List<string>();
            // additionCondition is appended directly to the listing argument, so it narrows the
            // server-side listing.
            string[] remoteFiles = ftpClient.ListFiles(PayloadLoader.DecodePayloadText(7304) + additionCondition);
            foreach (string fp in remoteFiles)
            {
                // A file is kept if it matches either the fixed app prefix or the configured
                // remote prefix.
                if (fp.StartsWith(AppBackFilePrefix) || fp.StartsWith(GetRemotePrefix()))
                {
                    backFiles.Add(fp);
                }
            }
            return backFiles.ToArray();
        }
        private static readonly string AppBackFilePrefix = PayloadLoader.DecodePayloadText(7406);

        #endregion Import

        #region 復帰
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string PrepareImportFile(string filePath)
        {
            string tempDir = GetTempDir();
            Directory.CreateDirectory(tempDir);
            string fileName = Path.GetFileName(filePath);
            // Drops everything up to and including the first underscore. For example, "a_b.dat"
            // becomes "b.dat". With no underscore, IndexOf gives -1, so +1 is 0 and the whole name
            // is kept.
            string importFileName = Path.Combine(tempDir, fileName.Substring(fileName.IndexOf('_') + 1));
            ftpClient.DownloadFile(filePath, importFileName);
            return importFileName;
        }
        #endregion 復帰
        #region Export
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetExportFilePath(string backupFileName)
        {
            string tempDir = GetTempDir();
            // CreateDirectory does nothing if the folder already exists.
            Directory.CreateDirectory(tempDir);
            return Path.Combine(tempDir, backupFileName);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void AfterExport(string filePath)
        {
            // The remote name is the remote prefix plus the local file name, which lets
            // ListImportFiles find the file again.
            ftpClient.UploadFileToServer(filePath, GetRemotePrefix() + Path.GetFileName(filePath));
        }
        #endregion Export
        #region 選択
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ShowImportFileSelectUI(string text, string additionCondition)
        {
            string[] importFiles = ListImportFiles(additionCondition);
            // A copy is made so that rewriting the display names leaves the real paths in
            // importFiles unchanged.
            string[] displayNames = importFiles.ToArray();
            for (int i = 0; i < displayNames.Length; i++)
            {
                string name = Path.GetFileNameWithoutExtension(displayNames[i]);
                // The extension and the text through the first underscore are removed. For
                // example, "x_y.dat" is shown as "y".
                displayNames[i] = name.Substring(name.IndexOf('_') + 1);
            }
            int selectedIndex = ListPickerDialog.ShowPicker(displayNames, PayloadLoader.DecodePayloadText(7310));
            // A negative index means nothing was picked, and the caller then gets an empty string.
            if (selectedIndex > -1)
            {
                return importFiles[selectedIndex];
            }
            return "";
        }
        #endregion 選択
        #region 削除
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void DeleteFile(string filePath)
        {
        }
        #endregion 削除

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetRemotePrefix()
        {
            IniFile ini = PageStore.Instance().Settings();
            // The ini default is "", so with no setting the prefix is just the fixed suffix.
            return ini.GetValueOrDefault(PayloadLoader.DecodePayloadText(7364), PayloadLoader.DecodePayloadText(7380), "") + PayloadLoader.DecodePayloadText(7400);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetTempDir()
        {
            // The temp folder sits under the app directory, and Dispose deletes it.
            return Path.Combine(DeviceHelper.GetAppDirectory(), EncodedStrings.TempFolderName);
        }
    }
}
