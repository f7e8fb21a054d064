/*
 * Keeps a bounded in-memory queue of recent NLog events and turns them into a portable crash dump.
 * NLog calls Write, which appends each event with its rendered thread id under a lock.
 * AsJsonString snapshots the newest events and serializes them as a JSON array of plain
 * dictionaries. AsEncodedString turns that JSON into raw UTF-16 bytes, gzips them and passes them
 * to EncryptRSA, a hybrid scheme in which a fresh AES key encrypts the payload and RSA encrypts
 * that key. DecryptRSA and DecodeString reverse the chain, given an RSA instance that holds the
 * matching private key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elvera.Logging.NLogImpl
{
    using System.IO;
    using System.IO.Compression;
    using System.Runtime.CompilerServices;
    using System.Security.Cryptography;
    using NLog;
    using NLog.Layouts;
    using NLog.Targets;
    using NLog.Targets.Wrappers;
    using Batteries;
    using Newtonsoft.Json;

    public class CrashDumpTarget : Target, ICrashDumpTarget
    {
        /// <summary>
        /// Number of newest events AsJsonString puts in a dump; Write trims the queue by its own,
        /// larger limit.
        /// </summary>
        private const int MaxCapacity = 500;
        private readonly Layout exceptionDetailsLayout;
        private readonly Layout threadIdLayout;

        public Layout ThreadIdLayout
        {
            get { return threadIdLayout; }
        }

        private readonly Queue<LogEventInfoEx> logEvents = new Queue<LogEventInfoEx>();
        private readonly object _lock = new object();

        public CrashDumpTarget()
        {
            exceptionDetailsLayout = new SimpleLayout(
                "${exception:format=type,message,stacktrace:maxInnerExceptionLevel=5:innerFormat=shortType,message,stacktrace}");
            threadIdLayout = new SimpleLayout("${threadid}");
        }

        protected override void Write(LogEventInfo logEvent)
        {
            lock (_lock)
            {
                // Drops one oldest event only once the count exceeds 1000, so the queue settles at
                // 1001: at 1001 a write dequeues to 1000, then enqueues back to 1001.
                if (logEvents.Count > 1000)
                {
                    logEvents.Dequeue();
                }

                logEvents.Enqueue(new LogEventInfoEx(logEvent, threadIdLayout.Render(logEvent)));
            }
        }

        public string AsJsonString()
        {
            List<LogEventInfoEx> dump;
            lock (_lock)
            {
                // Skip with a negative count skips nothing, so 120 queued events are all taken,
                // while with 1001 the first 501 are skipped and the newest 500 kept. Copying to a
                // list lets serialization run outside the lock.
                dump = logEvents.Skip(logEvents.Count - MaxCapacity).ToList();
            }

            return JsonConvert.SerializeObject(
                dump.Select(
                    e =>
                    {
                        var dictionary = new Dictionary<string, object>
                        {
                            ["date"] = e.LogEventInfo.TimeStamp,
                            ["logger"] = e.LogEventInfo.LoggerName,
                            ["level"] = e.LogEventInfo.Level.ToString(),
                            ["message"] = e.LogEventInfo.FormattedMessage,
                            ["threadId"] = e.ThreadId,
                        };

                        // The exception entry is null when the event has none; otherwise it holds
                        // the full type name and the layout's details with up to five inner
                        // exceptions.
                        dictionary.Add(
                            "exception",
                            e.LogEventInfo.Exception == null
                                ? null
                                : new Dictionary<string, object>
                                {
                                    {"type", e.LogEventInfo.Exception.GetType().FullName},
                                    {"details", exceptionDetailsLayout.Render(e.LogEventInfo)}
                                });

                        return dictionary;
                    }).ToList(), new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore,
                    });
        }

        public string AsEncodedString()
        {
            var jsonString = AsJsonString();
            // Each char is copied as its two raw bytes, so "ab" becomes 4 bytes; DecodeString
            // divides the byte count by two to rebuild the chars.
            var bytes = new byte[jsonString.Length * sizeof(char)];
            System.Buffer.BlockCopy(jsonString.ToCharArray(), 0, bytes, 0, bytes.Length);
            var gzipedBytes = bytes.CompressGZip();
            // If encryption throws, the caller still gets the gzip bytes, but Base64-encoded
            // without encryption, and DecodeString cannot read that form.
            try
            {
                return EncryptRSA(gzipedBytes);
            }
            catch
            {
                return Convert.ToBase64String(gzipedBytes);
            }
        }

        /// <summary>
        /// The XML key holds only a modulus and exponent, so this instance can wrap AES keys but
        /// cannot unwrap them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static RSACryptoServiceProvider CreateRSACryptoServiceProvider()
        {
            var rsa = new RSACryptoServiceProvider();
            string Modulus =
                "pfAG05G4Lm+SrM0tUMGFmzXZBFMX42qgsjILacT/OEtwLNuRzMRqEEqD16+js2/oSxZfhxzDnTVkXFcHmeFccGryNe87QAthJoPkEZ+qI0LosXDAD+i1vSfrmOLLS9//Wmlo6yQk1eCSy3uJxFJfcMPAzYpBP/vfBSJiCYuwpVU=";
            string Exponent = "AQAB";
            string paraString =
                $"<RSAKeyValue><Modulus>{Modulus}</Modulus><Exponent>{Exponent}</Exponent></RSAKeyValue>";
            rsa.FromXmlString(paraString);
            return rsa;
        }

        /// <summary>
        /// Output before Base64 is the RSA-wrapped AES key, then the IV, then the ciphertext. Each
        /// call makes a new random AES key and IV, and DecryptRSA depends on exactly this order.
        /// </summary>
        public static string EncryptRSA(byte[] input)
        {
            using (var rsa = CreateRSACryptoServiceProvider())
            {
                using (var aes = new AesCryptoServiceProvider())
                {
                    aes.GenerateKey();
                    aes.GenerateIV();
                    var data = aes.CreateEncryptor().TransformFinalBlock(input, 0, input.Length);
                    var key = new RSAPKCS1KeyExchangeFormatter(rsa).CreateKeyExchange(aes.Key);
                    var retval = new byte[key.Length + aes.IV.Length + data.Length];
                    System.Buffer.BlockCopy(key, 0, retval, 0, key.Length);
                    System.Buffer.BlockCopy(aes.IV, 0, retval, key.Length, aes.IV.Length);
                    System.Buffer.BlockCopy(data, 0, retval, key.Length + aes.IV.Length, data.Length);
                    return Convert.ToBase64String(retval);
                }
            }
        }

        /// <summary>
        /// Splits the decoded bytes by position: the first KeySize &gt;&gt; 3 bytes (bits to bytes,
        /// e.g. 2048 gives 256) are the wrapped AES key, the next IV-length bytes are the IV, and
        /// the rest is the ciphertext.
        /// </summary>
        public static byte[] DecryptRSA(string message, RSACryptoServiceProvider rsa)
        {
            var retvalByes = Convert.FromBase64String(message);
            using (var aes = new AesCryptoServiceProvider())
            {
                var keySize = rsa.KeySize >> 3;
                var keyBytes = new byte[keySize];
                System.Buffer.BlockCopy(retvalByes, 0, keyBytes, 0, keyBytes.Length);

                var keyDeformatter = new RSAPKCS1KeyExchangeDeformatter(rsa);
                var key = keyDeformatter.DecryptKeyExchange(keyBytes);

                // This AES instance only supplies the IV length (16 bytes for AES's 128-bit
                // block); its own generated key and IV are never used.
                var iv = new byte[aes.IV.Length];
                System.Buffer.BlockCopy(retvalByes, keySize, iv, 0, iv.Length);

                return aes.CreateDecryptor(key, iv).TransformFinalBlock(retvalByes, keySize + iv.Length,
                    retvalByes.Length - (keySize + iv.Length));
            }
        }

        /// <summary>
        /// Inverse of AsEncodedString's encrypted path: decrypt, gunzip into a stream, then rebuild
        /// the string from pairs of bytes.
        /// </summary>
        public static string DecodeString(string input, RSACryptoServiceProvider rsa)
        {
            var bytes = DecryptRSA(input, rsa);
            using (var stream = new MemoryStream())
            {
                using (var unzip = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
                {
                    unzip.CopyTo(stream);
                }

                var uncompresBytes = stream.ToArray();
                char[] charArray = new char[uncompresBytes.Length / 2];
                Buffer.BlockCopy(uncompresBytes, 0, charArray, 0, uncompresBytes.Length);
                return new string(charArray);
            }
        }

        public class LogEventInfoEx
        {
            public readonly string ThreadId;
            public readonly LogEventInfo LogEventInfo;

            public LogEventInfoEx(LogEventInfo logEventInfo, string threadId)
            {
                LogEventInfo = logEventInfo;
                ThreadId = threadId;
            }
        }
    }
}
