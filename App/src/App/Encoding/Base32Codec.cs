/*
 * Converts between bytes and base-32 text using a 32-character alphabet and a pad character chosen
 * at construction. Every constructor ends in the two-argument one, which stores both and fills a
 * reverse table from character code to 5-bit value; Encode reads the alphabet and Decode reads the
 * table. Encode turns each 5 bytes into 8 characters and pads a short last group out to 8. Decode
 * drops line breaks, tabs, spaces and hyphens, turns whole 8-character groups into 5 bytes each,
 * and hands the last 8 characters to EncodeBlock, which reads the padding to decide how many bytes
 * they yield.
 */
using System.Collections.Generic;
using System.Text;
using Resources2;

namespace App.Encoding
{
    public partial class Base32Codec
    {
        private const string BASE32_DIGITS = "abcdefghijklmnopqrstuvwxyz234567";
        private const char PAD_CHARACTER = '=';
        /// <summary>
        /// The character at index i stands for the 5-bit value i, so Encode needs at least 32
        /// characters here.
        /// </summary>
        private readonly string base32Digits;
        /// <summary>
        /// Fills a short last group out to 8 characters; in Decode's last group, where this
        /// character first appears sets the byte count.
        /// </summary>
        private readonly char padCharacter;
        /// <summary>
        /// Reverse of the alphabet, indexed by character code: only codes 0 to 127 fit, and any
        /// code not in the alphabet reads as 0.
        /// </summary>
        private readonly byte[] base32DigitValues;
        
        /// <summary>
        /// Takes its alphabet from the text PayloadLoader decodes for 0 and pads with '='.
        /// </summary>
        public Base32Codec() : this(PayloadLoader.DecodePayloadText(0), PAD_CHARACTER)
        {
        }

        /// <summary>
        /// Keeps the given pad character but takes its alphabet from PayloadLoader at 68, a
        /// different source from the parameterless constructor.
        /// </summary>
        public Base32Codec(char padCharacter) : this(PayloadLoader.DecodePayloadText(68), padCharacter)
        {
        }

        public Base32Codec(string base32Digits) : this(base32Digits, PAD_CHARACTER)
        {
        }

        public Base32Codec(string base32Digits, char padCharacter)
        {
            this.base32Digits = base32Digits;
            this.padCharacter = padCharacter;
            this.base32DigitValues = new byte[128];
            // Has to run after base32Digits is assigned, since BuildDecodeTable reads it.
            BuildDecodeTable();
        }

        /// <summary>
        /// Output length is 8 * ceil(n / 5) for n input bytes, so always a multiple of 8; an empty
        /// array gives an empty string.
        /// </summary>
        public virtual string Encode(byte[] base32Bytes)
        {
            StringBuilder returnString = new StringBuilder();

            // Stops at the largest multiple of 5 not above the length; 12 bytes run this loop at
            // offsets 0 and 5 and leave 2 bytes for the switch.
            for (int i = 0; i < (base32Bytes.Length - (base32Bytes.Length % 5)); i += 5) // for each full chunk
            {
                int digit0 = base32Bytes[i + 0] & 255;
                int digit1 = base32Bytes[i + 1] & 255;
                int digit2 = base32Bytes[i + 2] & 255;
                int digit3 = base32Bytes[i + 3] & 255;
                int digit4 = base32Bytes[i + 4] & 255;

                // The 40 bits of the group are cut into eight 5-bit values, high bits first; each
                // line moves the wanted bits into the low five and masks with 31, so the next line
                // takes the low 3 bits of the first byte and the top 2 of the second.
                returnString.Append(base32Digits[(digit0 >> 3) & 31]);
                returnString.Append(base32Digits[((digit0 << 2) | (digit1 >> 6)) & 31]);
                returnString.Append(base32Digits[(digit1 >> 1) & 31]);
                returnString.Append(base32Digits[((digit1 << 4) | (digit2 >> 4)) & 31]);
                returnString.Append(base32Digits[((digit2 << 1) | (digit3 >> 7)) & 31]);
                returnString.Append(base32Digits[(digit3 >> 2) & 31]);
                returnString.Append(base32Digits[((digit3 << 3) | (digit4 >> 5)) & 31]);
                returnString.Append(base32Digits[digit4 & 31]);
            }

            // r leftover bytes need ceil(8r / 5) digits: 1 gives 2, 2 gives 4, 3 gives 5, 4 gives
            // 7, and pads fill the group to 8.
            switch (base32Bytes.Length % 5) // (number of bytes in partial chunk)
            {
                case 0:
                    break; // nothing left to do
                case 1:
                    {
                        // one byte (8 bits) in partial chunk
                        int digit0 = base32Bytes[base32Bytes.Length - 1] & 255;
                        // Byte 0x66 (0110 0110) gives 0x66 >> 3 = 12 and (0x66 << 2) & 31 = 24, so
                        // the digits at indexes 12 and 24 followed by six pads; the low 2 bits of
                        // the second digit are zero fill.
                        returnString.Append(base32Digits[(digit0 >> 3) & 31]);
                        returnString.Append(base32Digits[(digit0 << 2) & 31]);
                        for (int i = 0; i < 6; i++) returnString.Append(padCharacter);
                        break;
                    }
                case 2:
                    {
                        // two bytes (16 bits) in partial chunk
                        int digit0 = base32Bytes[base32Bytes.Length - 2] & 255;
                        int digit1 = base32Bytes[base32Bytes.Length - 1] & 255;
                        returnString.Append(base32Digits[(digit0 >> 3) & 31]);
                        returnString.Append(base32Digits[((digit0 << 2) | (digit1 >> 6)) & 31]);
                        returnString.Append(base32Digits[(digit1 >> 1) & 31]);
                        // Only the lowest bit of the second byte is left; it becomes the top bit
                        // of this digit and the four bits below are zero.
                        returnString.Append(base32Digits[(digit1 << 4) & 31]);
                        for (int i = 0; i < 4; i++) returnString.Append(padCharacter);
                        break;
                    }
                case 3:
                    {
                        // three bytes (24 bits) in partial chunk
                        int digit0 = base32Bytes[base32Bytes.Length - 3] & 255;
                        int digit1 = base32Bytes[base32Bytes.Length - 2] & 255;
                        int digit2 = base32Bytes[base32Bytes.Length - 1] & 255;
                        returnString.Append(base32Digits[(digit0 >> 3) & 31]);
                        returnString.Append(base32Digits[((digit0 << 2) | (digit1 >> 6)) & 31]);
                        returnString.Append(base32Digits[(digit1 >> 1) & 31]);
                        returnString.Append(base32Digits[((digit1 << 4) | (digit2 >> 4)) & 31]);
                        // The low 4 bits of the third byte fill the top of this digit, with one
                        // zero bit under them.
                        returnString.Append(base32Digits[((digit2 << 1)) & 31]);
                        for (int i = 0; i < 3; i++) returnString.Append(padCharacter);
                        break;
                    }
                case 4:
                    {
                        // four bytes (32 bits) in partial chunk
                        int digit0 = base32Bytes[base32Bytes.Length - 4] & 255;
                        int digit1 = base32Bytes[base32Bytes.Length - 3] & 255;
                        int digit2 = base32Bytes[base32Bytes.Length - 2] & 255;
                        int digit3 = base32Bytes[base32Bytes.Length - 1] & 255;
                        returnString.Append(base32Digits[(digit0 >> 3) & 31]);
                        returnString.Append(base32Digits[((digit0 << 2) | (digit1 >> 6)) & 31]);
                        returnString.Append(base32Digits[(digit1 >> 1) & 31]);
                        returnString.Append(base32Digits[((digit1 << 4) | (digit2 >> 4)) & 31]);
                        returnString.Append(base32Digits[((digit2 << 1) | (digit3 >> 7)) & 31]);
                        returnString.Append(base32Digits[(digit3 >> 2) & 31]);
                        // The low 2 bits of the fourth byte go to the top of the last digit, with
                        // three zero bits under them.
                        returnString.Append(base32Digits[(digit3 << 3) & 31]);
                        for (int i = 0; i < 1; i++) returnString.Append(padCharacter);
                        break;
                    }
            }

            return returnString.ToString();
        }

        /// <summary>
        /// After trailing ignorable characters are dropped, the text must still hold at least 8
        /// characters, because the last 8 are read by position; shorter input, including empty,
        /// makes that indexing throw. A character outside the alphabet decodes as 0, and one with a
        /// code of 128 or more throws.
        /// </summary>
        public virtual byte[] Decode(string base32Chars)
        {
            List<byte> returnList = new List<byte>();
            int length = base32Chars.Length;

            // ignore trailing separators
            while (length > 0 && IsIgnorable(base32Chars[length - 1])) length--;

            // Only text before this point is read in whole groups with separators skipped; the
            // final 8 characters go to EncodeBlock as they stand.
            int fullChunksEnd = length - 8;
            int index = SkipIgnorable(base32Chars, 0, fullChunksEnd);

            // Each pass reads 8 digits, skipping separators between them, and adds 5 bytes, so the
            // digits before the final 8 are expected to come in groups of 8.
            while (index < fullChunksEnd) // for each full chunk
            {
                byte digit0 = base32DigitValues[base32Chars[index++]];
                index = SkipIgnorable(base32Chars, index, fullChunksEnd);
                byte digit1 = base32DigitValues[base32Chars[index++]];
                index = SkipIgnorable(base32Chars, index, fullChunksEnd);
                byte digit2 = base32DigitValues[base32Chars[index++]];
                index = SkipIgnorable(base32Chars, index, fullChunksEnd);
                byte digit3 = base32DigitValues[base32Chars[index++]];
                index = SkipIgnorable(base32Chars, index, fullChunksEnd);
                byte digit4 = base32DigitValues[base32Chars[index++]];
                index = SkipIgnorable(base32Chars, index, fullChunksEnd);
                byte digit5 = base32DigitValues[base32Chars[index++]];
                index = SkipIgnorable(base32Chars, index, fullChunksEnd);
                byte digit6 = base32DigitValues[base32Chars[index++]];
                index = SkipIgnorable(base32Chars, index, fullChunksEnd);
                byte digit7 = base32DigitValues[base32Chars[index++]];

                // The byte casts drop bits shifted past bit 7, so digit1 << 6 keeps only digit1's
                // low 2 bits. Digits 12 and 24 give (12 << 3) | (24 >> 2) = 96 | 6 = 102, the byte
                // 0x66.
                returnList.Add((byte)((digit0 << 3) | (digit1 >> 2)));
                returnList.Add((byte)((digit1 << 6) | (digit2 << 1) | (digit3 >> 4)));
                returnList.Add((byte)((digit3 << 4) | (digit4 >> 1)));
                returnList.Add((byte)((digit4 << 7) | (digit5 << 2) | (digit6 >> 3)));
                returnList.Add((byte)((digit6 << 5) | (digit7)));

                // Skips separators after the group so the loop test sees where the next digit
                // begins.
                index = SkipIgnorable(base32Chars, index, fullChunksEnd);
            }

            // the last eight characters may hold padding
            EncodeBlock(returnList, base32Chars[length - 8], base32Chars[length - 7], base32Chars[length - 6], base32Chars[length - 5],
                base32Chars[length - 4], base32Chars[length - 3], base32Chars[length - 2], base32Chars[length - 1]);

            // Holds the bytes of the whole groups followed by those EncodeBlock appended for the
            // last group.
            return returnList.ToArray();
        }

        /// <summary>
        /// Decodes one final group of 8 characters into outStream and returns how many bytes it
        /// added. It checks for the pad character at positions 2, 4, 5 and then 7, giving 1, 2, 3
        /// or 4 bytes to match the 6, 4, 3 and 1 pads Encode writes; with no pad at those places
        /// all 8 digits give 5 bytes.
        /// </summary>
        protected virtual int EncodeBlock(ICollection<byte> outStream, char base32Char0, char base32Char1, char base32Char2, char base32Char3, char base32Char4, char base32Char5, char base32Char6, char base32Char7)
        {
            byte digit0, digit1, digit2, digit3, digit4, digit5, digit6;
            if (base32Char2 == padCharacter)
            {
                // Six pads leave two digits, 10 bits, whose first 8 form the single byte; the last
                // 2 are zero fill.
                digit0 = this.base32DigitValues[base32Char0];
                digit1 = this.base32DigitValues[base32Char1];
                outStream.Add((byte)((digit0 << 3) | (digit1 >> 2)));
                return 1;
            }
            else if (base32Char4 == padCharacter)
            {
                // Four digits carry 20 bits, enough for 2 bytes; the remaining 4 bits are zero
                // fill.
                digit0 = this.base32DigitValues[base32Char0];
                digit1 = this.base32DigitValues[base32Char1];
                digit2 = this.base32DigitValues[base32Char2];
                digit3 = this.base32DigitValues[base32Char3];
                outStream.Add((byte)((digit0 << 3) | (digit1 >> 2)));
                outStream.Add((byte)((digit1 << 6) | (digit2 << 1) | (digit3 >> 4)));
                return 2;
            }
            else if (base32Char5 == padCharacter)
            {
                // Five digits carry 25 bits, giving 3 bytes with 1 bit of fill.
                digit0 = this.base32DigitValues[base32Char0];
                digit1 = this.base32DigitValues[base32Char1];
                digit2 = this.base32DigitValues[base32Char2];
                digit3 = this.base32DigitValues[base32Char3];
                digit4 = this.base32DigitValues[base32Char4];
                outStream.Add((byte)((digit0 << 3) | (digit1 >> 2)));
                outStream.Add((byte)((digit1 << 6) | (digit2 << 1) | (digit3 >> 4)));
                outStream.Add((byte)((digit3 << 4) | (digit4 >> 1)));
                return 3;
            }
            else if (base32Char7 == padCharacter)
            {
                // Seven digits carry 35 bits, giving 4 bytes; the low 3 bits of the seventh digit
                // are fill.
                digit0 = this.base32DigitValues[base32Char0];
                digit1 = this.base32DigitValues[base32Char1];
                digit2 = this.base32DigitValues[base32Char2];
                digit3 = this.base32DigitValues[base32Char3];
                digit4 = this.base32DigitValues[base32Char4];
                digit5 = this.base32DigitValues[base32Char5];
                digit6 = this.base32DigitValues[base32Char6];
                outStream.Add((byte)((digit0 << 3) | (digit1 >> 2)));
                outStream.Add((byte)((digit1 << 6) | (digit2 << 1) | (digit3 >> 4)));
                outStream.Add((byte)((digit3 << 4) | (digit4 >> 1)));
                outStream.Add((byte)((digit4 << 7) | (digit5 << 2) | (digit6 >> 3)));
                return 4;
            }

            // No pad at any checked position, so the group is full and is decoded the same way as
            // in Decode's loop.
            byte digit7_ = this.base32DigitValues[base32Char0];
            byte digit8 = this.base32DigitValues[base32Char1];
            byte digit9 = this.base32DigitValues[base32Char2];
            byte digit10 = this.base32DigitValues[base32Char3];
            byte digit11 = this.base32DigitValues[base32Char4];
            byte digit12 = this.base32DigitValues[base32Char5];
            byte digit13 = this.base32DigitValues[base32Char6];
            byte digit14 = this.base32DigitValues[base32Char7];
            outStream.Add((byte)((digit7_ << 3) | (digit8 >> 2)));
            outStream.Add((byte)((digit8 << 6) | (digit9 << 1) | (digit10 >> 4)));
            outStream.Add((byte)((digit10 << 4) | (digit11 >> 1)));
            outStream.Add((byte)((digit11 << 7) | (digit12 << 2) | (digit13 >> 3)));
            outStream.Add((byte)((digit13 << 5) | (digit14)));
            return 5;
        }

        /// <summary>
        /// Returns the first index at or after index whose character is not ignorable, never moving
        /// past limit; an index already at or beyond limit comes back unchanged.
        /// </summary>
        protected int SkipIgnorable(string base32Chars, int index, int limit)
        {
            while (index < limit && IsIgnorable(base32Chars[index]))
            {
                index++;
            }
            return index;
        }

        protected bool IsIgnorable(char c)
        {
            // Characters Decode drops between digits and from the end of the text.
            return c == '\n' || c == '\r' || c == '\t' || c == ' ' || c == '-';
        }

        /// <summary>
        /// Each alphabet character's slot gets its position. If a character repeats, the later
        /// position wins, and a character with a code of 128 or more throws because the table has
        /// only 128 slots.
        /// </summary>
        protected void BuildDecodeTable()
        {
            for (int i = 0; i < this.base32Digits.Length; i++)
            {
                base32DigitValues[this.base32Digits[i]] = (byte)(i);
            }
        }
    }
}
