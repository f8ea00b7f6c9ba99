/*
 * Exposes a set of strings that are decoded once through PayloadLoader.DecodePayloadText and kept
 * in static readonly fields.
 */
using Resources2;

namespace App.Text
{
    internal partial class EncodedStrings
    {
        public static readonly string BaseFileName;
        public static readonly string TitleSuffix;
        public static readonly string PrefixText;
        public static readonly string TempFolderName;
        public static readonly string FoundSoundFile;
        public static readonly string NotFoundSoundFile;
        public static readonly string DefaultPort;
        public static readonly string FileImportFolder;

        public EncodedStrings()
        {
        }

        /// <summary>
        /// Runs once, before the type is first used, giving each field the text decoded for its own
        /// number; the fields cannot change afterwards. If a decode throws, the runtime wraps the
        /// error in TypeInitializationException and the type stays unusable.
        /// </summary>
        static EncodedStrings()
        {
            BaseFileName = PayloadLoader.DecodePayloadText(136);
            TitleSuffix = PayloadLoader.DecodePayloadText(162);
            PrefixText = PayloadLoader.DecodePayloadText(194);
            TempFolderName = PayloadLoader.DecodePayloadText(226);
            FoundSoundFile = PayloadLoader.DecodePayloadText(236);
            NotFoundSoundFile = PayloadLoader.DecodePayloadText(266);
            DefaultPort = PayloadLoader.DecodePayloadText(294);
            FileImportFolder = PayloadLoader.DecodePayloadText(306);
        }
    }
}
