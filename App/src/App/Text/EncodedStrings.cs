using Resources2;

namespace App.Text
{
    internal partial class EncodedStrings
    {
        public static readonly string HeaderText;
        public static readonly string FooterText;
        public static readonly string PrefixText;
        public static readonly string SuffixText;
        public static readonly string LabelText;
        public static readonly string CaptionText;
        public static readonly string NoticeText;
        public static readonly string MessageText;

        public EncodedStrings()
        {
        }

        /// <summary>
        /// Runs once, before the first use of any of these fields. An exception here leaves the
        /// type unusable for the rest of the process. Each argument selects which loaded text a
        /// field receives.
        /// </summary>
        static EncodedStrings()
        {
            HeaderText = PayloadLoader.DecodePayloadText(136);
            FooterText = PayloadLoader.DecodePayloadText(162);
            PrefixText = PayloadLoader.DecodePayloadText(194);
            SuffixText = PayloadLoader.DecodePayloadText(226);
            LabelText = PayloadLoader.DecodePayloadText(236);
            CaptionText = PayloadLoader.DecodePayloadText(266);
            NoticeText = PayloadLoader.DecodePayloadText(294);
            MessageText = PayloadLoader.DecodePayloadText(306);
        }
    }
}
