using System;
using System.Security.Cryptography;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using System.Diagnostics;

namespace Elvera.Tracking.Gnar
{
    /// <summary>
    /// Class that provides methods to convert seeds to hashes
    /// </summary>
    public static partial class GnarHash
    {
        /**
         * String allowed to appear in Gnar Hashes.
         * */
        [Literal]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public const string allowedChars = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";

        /// <summary>
        /// Obtains crypto-grade hash of seed string.
        /// </summary>
        public static string hashString(int hashLength, string seed)
        {
            // Bad arguments are rejected before any hashing starts.
            if (hashLength < 0) throw new ArgumentException("has to be non-negative", "hashLength");
            if (object.ReferenceEquals(seed, null)) throw new ArgumentNullException("seed");
            switch (hashLength)
            {
                // A zero length returns an empty string without reading the seed.
                case 0:
                    return "";
                default:
                    // Lengths 1 to 20 go to hashOneRound, longer ones to hashRounds.
                    return hashLength > 20 ? hashRounds(hashLength, seed, null) : hashOneRound(hashLength, seed, null);
            }
        }

        /// <summary>One hex digit (from allowedChars) per byte.</summary>
        internal static char hexDigit(byte b)
        {
            return allowedChars[b % 16];
        }

        /// <summary>
        /// Up to 20 chars: one per byte of the SHA-1 digest of the seed (and of the round, for
        /// the later parts of a longer hash).
        /// </summary>
        internal static string hashOneRound(int hashLength, string seed, FSharpOption<int> round)
        {
            string input = round == null ? seed : seed + "#" + round.Value;
            byte[] digest;
            using (var sha = SHA1.Create())
            {
                digest = sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input));
            }
            return new string(new BytesToCharsFunc().Invoke(digest), 0, hashLength);
        }

        /// <summary>More than 20 chars: 20 from this round, the rest from the next rounds.</summary>
        internal static string hashRounds(int hashLength, string seed, FSharpOption<int> round)
        {
            FSharpOption<int> next = FSharpOption<int>.Some(round == null ? 1 : round.Value + 1);
            int rest = hashLength - 20;
            return hashOneRound(20, seed, round) + (rest > 20 ? hashRounds(rest, seed, next) : hashOneRound(rest, seed, next));
        }

        [Serializable]
        internal sealed class BytesToCharsFunc : FSharpFunc<byte[], char[]>
        {
            [DebuggerNonUserCode]
            internal BytesToCharsFunc()
            {
            }

            public override char[] Invoke(byte[] array)
            {
                if (array == null)
                    throw new ArgumentNullException("array");
                char[] result = new char[array.Length];
                for (int byteIndex = 0; byteIndex < result.Length; byteIndex++)
                {
                    // One char per byte, so the output length equals the input length.
                    result[byteIndex] = hexDigit(array[byteIndex]);
                }
                return result;
            }
        }

        [Serializable]
        internal sealed class EncryptBlockFunc : FSharpFunc<byte[], byte[]>
        {
            public ICryptoTransform encryptor;

            [DebuggerNonUserCode]
            internal EncryptBlockFunc(ICryptoTransform encryptor)
            {
                this.encryptor = encryptor;
            }

            public override byte[] Invoke(byte[] i)
            {
                // Zero-pads the input to one 16-byte block, e.g. 5 bytes gain 11 zeros. Inputs
                // over 16 bytes make the pad count negative and fail.
                byte[] fullBlock = ArrayModule.Append(i, ArrayModule.ZeroCreate<byte>(16 - i.Length));
                byte[] result = ArrayModule.ZeroCreate<byte>(fullBlock.Length);
                encryptor.TransformBlock(fullBlock, 0, fullBlock.Length, result, 0);
                // Keeps only as many encrypted bytes as the input had, e.g. 5 of 16.
                int count = Math.Max(Math.Min(i.Length, result.Length), 0);
                byte[] truncated = new byte[count];
                Array.Copy(result, truncated, count);
                return truncated;
            }
        }
    }
}
