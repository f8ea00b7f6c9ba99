/*
 * Holds the strings FtpClient sends and checks: command words, the login user name, the reply code
 * that means success and the format that joins a command and its argument into one request line.
 */
using Resources2;

namespace App.Ftp.Commands
{
    internal class FtpCommands
    {
        public static readonly string DefaultUserName;
        public static readonly string ListCommand;
        public static readonly string RetrieveCommand;
        public static readonly string StoreCommand;
        public static readonly string UserCommand;
        public static readonly string PasswordCommand;
        public static readonly string OkReplyCode;
        public static readonly string PassiveCommand;
        public static readonly string CommandFormat;

        /// <summary>
        /// Each value is decoded once, on first use of the class. FtpClient sends a command and
        /// then requires the reply's first token to equal that same string.
        /// </summary>
        static FtpCommands()
        {
            DefaultUserName = PayloadLoader.DecodePayloadText(24818);
            ListCommand = PayloadLoader.DecodePayloadText(24828);
            RetrieveCommand = PayloadLoader.DecodePayloadText(24840);
            StoreCommand = PayloadLoader.DecodePayloadText(24850);
            UserCommand = PayloadLoader.DecodePayloadText(24860);
            PasswordCommand = PayloadLoader.DecodePayloadText(24878);
            OkReplyCode = PayloadLoader.DecodePayloadText(24890);
            PassiveCommand = PayloadLoader.DecodePayloadText(24898);
            CommandFormat = PayloadLoader.DecodePayloadText(24910);
        }
    }
}
