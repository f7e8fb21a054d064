// Stand-in for the LZString library (not served for .NET): LZ-based compression of a string to
// the URI-safe text form, bit for bit the form the JavaScript side of the library reads back.
using System.Collections.Generic;
using System.Text;

namespace LZStringCSharp
{
    public static class LZString
    {
        private const string UriSafeAlphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+-$";

        /// <summary>
        /// Compresses input to text that is safe in a URI without escaping (6 bits a character).
        /// A null input gives an empty string.
        /// </summary>
        public static string CompressToEncodedURIComponent(string input)
        {
            return input == null ? string.Empty : new Compressor(6, UriSafeAlphabet).Compress(input);
        }

        /// <summary>
        /// LZW over the input's UTF-16 code units. Codes 0 and 1 introduce a new 8-bit or 16-bit
        /// character, 2 ends the stream; the dictionary starts after them. Codes are written with
        /// as many bits as the dictionary needs, least significant bit first, and the bits are
        /// packed bitsPerChar at a time into characters of the alphabet.
        /// </summary>
        private sealed class Compressor
        {
            private readonly int bitsPerChar;
            private readonly string alphabet;
            private readonly StringBuilder output = new StringBuilder();
            private readonly Dictionary<string, int> dictionary = new Dictionary<string, int>();
            private readonly HashSet<string> notYetWritten = new HashSet<string>();
            private int bitBuffer;
            private int bitCount;
            private int codeBits = 2;
            private int codesBeforeWidening = 2;
            private int nextCode = 3;

            public Compressor(int bitsPerChar, string alphabet)
            {
                this.bitsPerChar = bitsPerChar;
                this.alphabet = alphabet;
            }

            public string Compress(string input)
            {
                var phrase = string.Empty;
                foreach (var c in input)
                {
                    var single = c.ToString();
                    if (!dictionary.ContainsKey(single))
                    {
                        dictionary[single] = nextCode++;
                        notYetWritten.Add(single);
                    }

                    var longer = phrase + single;
                    if (dictionary.ContainsKey(longer))
                    {
                        phrase = longer;
                        continue;
                    }

                    WritePhrase(phrase);
                    dictionary[longer] = nextCode++;
                    phrase = single;
                }

                if (phrase.Length > 0)
                {
                    WritePhrase(phrase);
                }

                WriteBits(2, codeBits);

                // Pads the last character with zero bits; an empty one is written all the same.
                do
                {
                    WriteBits(0, 1);
                }
                while (bitCount != 0);

                return output.ToString();
            }

            private void WritePhrase(string phrase)
            {
                if (notYetWritten.Remove(phrase))
                {
                    // A character seen for the first time is written out whole.
                    var wide = phrase[0] > 255;
                    WriteBits(wide ? 1 : 0, codeBits);
                    WriteBits(phrase[0], wide ? 16 : 8);
                    CountCode();
                }
                else
                {
                    WriteBits(dictionary[phrase], codeBits);
                }

                CountCode();
            }

            /// <summary>Widens the codes by one bit each time the dictionary outgrows them.</summary>
            private void CountCode()
            {
                if (--codesBeforeWidening == 0)
                {
                    codesBeforeWidening = 1 << codeBits;
                    codeBits++;
                }
            }

            private void WriteBits(int value, int count)
            {
                for (var i = 0; i < count; i++)
                {
                    bitBuffer = (bitBuffer << 1) | (value & 1);
                    value >>= 1;
                    if (++bitCount == bitsPerChar)
                    {
                        output.Append(alphabet[bitBuffer]);
                        bitBuffer = 0;
                        bitCount = 0;
                    }
                }
            }
        }
    }
}
