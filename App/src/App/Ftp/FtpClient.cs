/*
 * Runs a line-based request and reply protocol over one TCP connection. Each request is one
 * encoded line made from a command and an argument. Each reply is one line of space-separated
 * tokens: an echo of the command, a status code, then values such as a count or a byte size.
 * Connect opens the socket and logs in, after which ListFiles, DownloadFile and UploadFileToServer
 * share the single stream one call at a time. List entries and file bodies travel on that same
 * stream next to the reply lines, so each call must consume exactly its own bytes before the next
 * request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using App.Ftp.Commands;
using Resources2;

namespace App.Ftp
{
    internal class FtpClient
    {
        /// <summary>
        /// Windows code page 1251, used both to encode request lines and to decode reply lines.
        /// </summary>
        private static readonly System.Text.Encoding encoding;
        /// <summary>
        /// Chunk size for CopyBytes: 51200 bytes per read at most.
        /// </summary>
        private static readonly int ioBufSize;
        /// <summary>
        /// Starting size of the ReadLine buffer, which doubles whenever a line fills it.
        /// </summary>
        private static readonly int lineBufSize;
        
        /// <summary>
        /// Null means disconnected; IsConnected tests only this field, not the socket's state.
        /// </summary>
        private TcpClient client;
        private NetworkStream stream;

        /// <summary>
        /// Does nothing if already connected. If the string is not an IP literal, or connecting to
        /// it fails, the same string is tried again as a host name. Login runs before returning and
        /// throws if it is refused; a failed connect or login leaves the client disconnected.
        /// </summary>
        public void Connect(string ip, int port, string password)
        {
            if (IsConnected)
            {
                return;
            }

            client = new TcpClient();

            try
            {
                try
                {
                    // IPAddress.Parse throws for a host name, so the catch below also takes that
                    // case, not only a failed connect.
                    System.Net.IPAddress ipAddress = System.Net.IPAddress.Parse(ip);
                    client.Connect(ipAddress, port);
                }
                catch (Exception)
                {
                    client.Connect(ip, port);
                }

                stream = client.GetStream();

                // Login needs the stream, so it must come after GetStream.
                Login(password);
            }
            catch (Exception)
            {
                Disconnect();
                throw;
            }
        }
        
        /// <summary>
        /// Closes the socket if one exists and clears client; calling it while disconnected just
        /// leaves client null.
        /// </summary>
        public void Disconnect()
        {
            if (IsConnected)
            {
                client.Close();
            }

            client = null;
        }

        /// <summary>
        /// Expects a reply whose values are the OK code and an entry count, then reads exactly that
        /// many extra lines, one entry per line. For example, values "OK 3" lead to three more
        /// ReadLine calls.
        /// </summary>
        public string[] ListFiles(string argument)
        {
            string line;
            List<string> result;
            int count;

            if (!IsConnected)
            {
                throw new Exception(PayloadLoader.DecodePayloadText(24930));
            }

            SendLine(FtpCommands.ListCommand, argument);

            line = ReadResponse();
            string[] separatedForCodeResp = SeparateForCodeResp(line, FtpCommands.ListCommand);

            if (separatedForCodeResp[0] != FtpCommands.OkReplyCode)
            {
                throw new Exception(PayloadLoader.DecodePayloadText(24962));
            }
            if (separatedForCodeResp.Length < 2)
            {
                throw new Exception(PayloadLoader.DecodePayloadText(25004));
            }

            // int.Parse throws if the count is not a plain integer, so such a reply ends the call
            // with an exception.
            count = int.Parse(separatedForCodeResp[1]);

            if (count < 0)
            {
                throw new Exception(PayloadLoader.DecodePayloadText(25060));
            }

            result = new List<string>();

            for (int i = 0; i < count; i++)
            {
                result.Add(ReadLine());
            }

            return result.ToArray();
        }

        /// <summary>
        /// The reply carries the OK code and a byte size, and exactly that many raw bytes follow it
        /// on the stream.
        /// </summary>
        public void DownloadFile(string fileName, string filePath)
        {
            string line;
            string[] fileSizeData;
            int fileSize;

            if (!IsConnected)
            {
                throw new Exception(PayloadLoader.DecodePayloadText(25150));
            }

            SendLine(FtpCommands.RetrieveCommand, fileName);

            line = ReadResponse();
            fileSizeData = SeparateForCodeResp(line, FtpCommands.RetrieveCommand);

            if (fileSizeData[0] != FtpCommands.OkReplyCode)
            {
                throw new Exception(PayloadLoader.DecodePayloadText(25182));
            }
            if (fileSizeData.Length < 2)
            {
                throw new Exception(PayloadLoader.DecodePayloadText(25222));
            }

            fileSize = int.Parse(fileSizeData[1]);

            if (fileSize < 0)
            {
                throw new Exception(PayloadLoader.DecodePayloadText(25276));
            }

            // FileMode.Create replaces any existing file at filePath.
            var fileStream = new FileStream(filePath, FileMode.Create);
            try
            {
                // If the connection ends before fileSize bytes arrive, CopyBytes returns quietly
                // and the file holds only what was received.
                CopyBytes(stream, fileStream, fileSize);
            }
            finally
            {
                fileStream.Close();
            }
        }

        /// <summary>
        /// Sends the name and byte length in one argument, streams the whole body at once, and only
        /// then reads the reply, which must echo the length the server received.
        /// </summary>
        public void UploadFileToServer(string filePath, string fileName)
        {
            FileStream fileStream;
            string line;
            string[] responseValues;

            if (!IsConnected)
            {
                throw new Exception(PayloadLoader.DecodePayloadText(25360));
            }

            fileStream = new FileStream(filePath, FileMode.Open);
            try
            {
                SendLine(FtpCommands.StoreCommand, fileName + PayloadLoader.DecodePayloadText(25392) + fileStream.Length.ToString());
                CopyBytes(fileStream, stream, (int)fileStream.Length);

                line = ReadResponse();
                responseValues = SeparateForCodeResp(line, FtpCommands.StoreCommand);

                if (responseValues[0] != FtpCommands.OkReplyCode)
                {
                    throw new Exception(PayloadLoader.DecodePayloadText(25398));
                }
                if (responseValues.Length < 2)
                {
                    throw new Exception(PayloadLoader.DecodePayloadText(25438));
                }
                // A count that differs from the local length means the server did not take the
                // whole file.
                if (int.Parse(responseValues[1]) != fileStream.Length)
                {
                    throw new Exception(PayloadLoader.DecodePayloadText(25492));
                }
            }
            finally
            {
                fileStream.Close();
            }
        }

        /// <summary>
        /// Two exchanges in order, the fixed user name and then the password, and each reply must
        /// carry the OK code.
        /// </summary>
        private void Login(string password)
        {
            SendLine(FtpCommands.UserCommand, FtpCommands.DefaultUserName);

            var line = ReadResponse();
            var responseValues = SeparateForCodeResp(line, FtpCommands.UserCommand);

            if (responseValues[0] != FtpCommands.OkReplyCode)
            {
                throw new Exception(PayloadLoader.DecodePayloadText(25678));
            }

            SendLine(FtpCommands.PasswordCommand, password);

            line = ReadResponse();
            responseValues = SeparateForCodeResp(line, FtpCommands.PasswordCommand);
            
            if (responseValues[0] != FtpCommands.OkReplyCode)
            {
                throw new Exception(PayloadLoader.DecodePayloadText(25756));
            }
        }
        
        private void SendLine(string command, string argument)
        {
            // Writes the whole formatted line in one call and reads nothing back; the caller reads
            // the reply.
            byte[] bytesMessage = encoding.GetBytes(string.Format(FtpCommands.CommandFormat, command, argument));
            stream.Write(bytesMessage, 0, bytesMessage.Length);
        }

        /// <summary>
        /// Reads one byte per call so it never takes bytes past the newline, which matters because
        /// list lines and file bodies follow reply lines on the same stream. The newline is dropped
        /// from the result. At end of stream it returns whatever was read so far. The buffer grows
        /// 200, 400, 800 as needed.
        /// </summary>
        private string ReadLine()
        {
            byte[] bytesLine = new byte[lineBufSize];
            int index = 0;
            int read = 0;

            while (true)
            {
                read = stream.Read(bytesLine, index, 1);

                // When a read returns no byte, this slot keeps its earlier value, so the
                // end-of-stream check below ends the loop.
                if (bytesLine[index] == '\n')
                {
                    break;
                }

                if (read == 0)
                {
                    break;
                }

                index++;

                if (index >= bytesLine.Length)
                {
                    Array.Resize(ref bytesLine, bytesLine.Length * 2);
                }
            }

            return encoding.GetString(bytesLine, 0, index);
        }

        /// <summary>
        /// Every reply is exactly one line.
        /// </summary>
        private string ReadResponse()
        {
            return ReadLine();
        }

        /// <summary>
        /// Splits on single spaces, requires at least two tokens with the first equal to the sent
        /// command, and returns the rest. For example, "A B 5" with code "A" gives ["B", "5"]. Two
        /// spaces in a row yield an empty token.
        /// </summary>
        private string[] SeparateForCodeResp(string line, string code)
        {
            string[] splitedStr = line.Split(' ');
        
            if (splitedStr.Length < 2)
            {
                throw new Exception(PayloadLoader.DecodePayloadText(25566));
            }

            if (splitedStr[0] != code)
            {
                throw new Exception(PayloadLoader.DecodePayloadText(25622));
            }

            var result = new string[splitedStr.Length - 1];

            Array.Copy(splitedStr, 1, result, 0, result.Length);
            
            return result;
        }

        /// <summary>
        /// Copies count bytes in chunks no larger than ioBufSize. For example, 120000 bytes take
        /// reads of at most 51200, 51200 and 17600. It stops early if the source reports end of
        /// data.
        /// </summary>
        private void CopyBytes(Stream srcStream, Stream dstStream, int count)
        {
            byte[] buffer = new byte[ioBufSize];
            int readCount = 0;

            while (count > 0)
            {
                readCount = srcStream.Read(buffer, 0, Math.Min(ioBufSize, count));

                if (readCount == 0)
                {
                    return;
                }

                count -= readCount;
                dstStream.Write(buffer, 0, readCount);
            }
        }

        private bool IsConnected
        {
            get
            {
                return !(null == client);
            }
        }

        static FtpClient()
        {
            encoding = System.Text.Encoding.GetEncoding(1251);
            ioBufSize = 51200;
            lineBufSize = 200;
        }
    }
}
