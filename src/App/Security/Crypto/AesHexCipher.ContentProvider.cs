/*
 * Keeps a 32-byte symmetric key together with an asymmetric key (a KeyHolder and its XML text),
 * and computes table-driven CRC checksums. Load turns one text into that state; ToString and
 * SaveToFile write it back out, and ToPublicString gives a form without private key parameters.
 * Most work in ContentProvider goes through small static wrappers that cast their object arguments
 * to the real types. Crc32 keeps static state that Initialize must fill before Compute will run.
 * Initialize builds the table only once, so whichever seeding call comes first fixes the
 * polynomial for the rest of the process.
 */
namespace App.Security.Crypto
{
    internal sealed partial class AesHexCipher
    {
        internal sealed partial class ContentProvider
        {
            /// <summary>
            /// Picks a format by the trimmed text. Empty makes a random key. Length 32 maps each
            /// char to its low byte. Length 96 reads 32 three-digit decimal groups, such as "065"
            /// giving 65, and is the only branch that sets isLoaded to true. Any other text is
            /// split on '|' into a base64 key and key XML. If a branch throws (bad base64, no '|'
            /// so parts[1] is out of range, a group above 255), the inner catch makes a random key.
            /// A null text fails at TrimText and the outer catch leaves the state unchanged.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void Load(string text)
            {
                try
                {
                    text = (string)TrimText(text);

                    try
                    {
                        if (TextEquals(text, string.Empty))
                        {
                            var generator = new System.Security.Cryptography.RNGCryptoServiceProvider();
                            randomKey = new byte[32];
                            FillRandom(generator, randomKey);
                            keyHolder = new AesHexCipher.KeyHolder();
                            isLoaded = false;
                        }
                        else
                        {
                            // This branch leaves isLoaded as it was, and chars above 255 keep only
                            // their low 8 bits.
                            if (StringLength(text) == 32)
                            {
                                randomKey = new byte[32];
                                for (int i = 0; i < 32; i++)
                                    ((byte[])randomKey)[i] = (byte)((char[])ToChars(text))[i];
                            }
                            else
                            {
                                if (StringLength(text) == 96)
                                {
                                    randomKey = new byte[32];
                                    for (int i = 0; i < 32; i++)
                                        ((byte[])randomKey)[i] = ParseByte(Substring(text, i * 3, 3));
                                    isLoaded = true;
                                }
                                else
                                {
                                    isLoaded = false;
                                    string[] parts = (string[])Split(text, new char[] { '|' });
                                    // A base64 string that does not decode to 32 bytes is still
                                    // stored as it is, with no length check.
                                    randomKey = (byte[])FromBase64(parts[0]);
                                    licenseText = parts[1];
                                    keyHolder = new AesHexCipher.KeyHolder();
                                    ImportXml(GetKeyHolder(), licenseText);
                                    // Compares the stored XML with the public-only export by
                                    // length. If they differ, licenseText is replaced with the
                                    // full export including private parameters. A public-only
                                    // import therefore keeps its original text.
                                    if (StringLength(licenseText) != StringLength(ExportXml(GetKeyHolder(), false)))
                                        licenseText = (string)ExportXml(GetKeyHolder(), true);
                                }
                            }
                        }
                    }
                    catch
                    {
                        // licenseText may hold the text from parts[1] or the value from before
                        // this call. If importing it throws as well, the outer catch swallows the
                        // error and leaves the key already replaced.
                        var fallbackGenerator = new System.Security.Cryptography.RNGCryptoServiceProvider();
                        randomKey = new byte[32];
                        FillRandom(fallbackGenerator, randomKey);
                        keyHolder = new AesHexCipher.KeyHolder();
                        ImportXml(GetKeyHolder(), licenseText);
                        isLoaded = false;
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// Writes the same text ToString returns: the base64 key, the separator string from
            /// resource 4622, then licenseText. Any I/O error is swallowed, so a failed save gives
            /// no sign to the caller.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void SaveToFile(string path)
            {
                try
                {
                    var writer = new System.IO.StreamWriter(path);
                    try
                    {
                        WriteText(writer, Concat3(ToBase64(randomKey), StringResources.StringLookup.GetString(4622), licenseText));
                    }
                    finally
                    {
                        // Runs even when Write throws, so the file handle is released before the
                        // outer catch swallows the error.
                        if (writer != null)
                            DisposeObject(writer);
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// Includes licenseText, which after a non-public Load may carry private key
            /// parameters.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public override string ToString()
            {
                return (string)Concat3(ToBase64(randomKey), StringResources.StringLookup.GetString(4622), licenseText);
            }

            /// <summary>
            /// Exports the XML fresh from the holder without private parameters. If the export
            /// throws, only the base64 key comes back.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public string ToPublicString()
            {
                try
                {
                    return (string)Concat3(ToBase64(randomKey), StringResources.StringLookup.GetString(4622), ExportXml(GetKeyHolder(), false));
                }
                catch
                {
                    return (string)ToBase64(randomKey);
                }
            }

            /// <summary>
            /// Returns the stored array itself, so changes the caller makes to it change this
            /// provider's key.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public byte[] GetKey() { return (byte[])randomKey; }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void SetKey(byte[] value) { randomKey = value; }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public bool GetIsLoaded() { return isLoaded; }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void SetIsLoaded(bool value) { isLoaded = value; }

            /// <summary>
            /// Sizes the buffer from the stream length and fills it with one Read call. An open or
            /// read failure gives an empty array, so callers cannot tell a missing file from an
            /// empty one.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private static byte[] ReadAllBytes(object path)
            {
                try
                {
                    byte[] buffer = null;
                    var stream = (System.IO.FileStream)OpenFile(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                    try
                    {
                        buffer = new byte[StreamLength(stream)];
                        ReadStream(stream, buffer, 0, buffer.Length);
                    }
                    finally { CloseStream(stream); }
                    return buffer;
                }
                catch
                {
                    return new byte[0];
                }
            }

            /// <summary>
            /// The key and license text start empty before anything can fail. A null holder throws
            /// ArgumentNullException, but it is caught here, so keyHolder stays unset until
            /// GetKeyHolder creates one.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public ContentProvider(AesHexCipher.KeyHolder holder)
            {
                // Runs before any field is set.
                RunWarmup();
                randomKey = new byte[0];
                licenseText = "";
                try
                {
                    if (holder == null)
                        throw new System.ArgumentNullException(StringResources.StringLookup.GetString(4628));
                    SetKeyHolder(holder);
                    isLoaded = false;
                }
                catch
                {
                }
            }

            /// <summary>
            /// Creates a KeyHolder lazily on first use, so callers such as ToPublicString and
            /// Load's XML branch never get null unless the construction itself throws.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public AesHexCipher.KeyHolder GetKeyHolder()
            {
                try
                {
                    if (keyHolder == null)
                        keyHolder = new AesHexCipher.KeyHolder();
                }
                catch
                {
                }
                return (AesHexCipher.KeyHolder)keyHolder;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void SetKeyHolder(AesHexCipher.KeyHolder holder) { keyHolder = holder; }

            /// <summary>
            /// Turns any exception, such as a wrong argument type or malformed signature bytes,
            /// into false, so a false result does not tell a mismatch from a failure.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool TryVerify(object holder, object data, object signature)
            {
                try
                {
                    return VerifyWith(holder, data, signature);
                }
                catch
                {
                    return false;
                }
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void RunWarmup()
            {
                Core.Bootstrap.Bootstrapper.Warmup();
            }

            /// <summary>
            /// Fills the whole buffer, so Load's 32-byte arrays get 32 random bytes each.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void FillRandom(object generator, object buffer)
            {
                ((System.Security.Cryptography.RandomNumberGenerator)generator).GetBytes((byte[])buffer);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object GetBaseStream(object reader)
            {
                return ((System.IO.BinaryReader)reader).BaseStream;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static long StreamLength(object stream)
            {
                return ((System.IO.Stream)stream).Length;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ReadBytes(object reader, int count)
            {
                return ((System.IO.BinaryReader)reader).ReadBytes(count);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CloseReader(object reader)
            {
                ((System.IO.BinaryReader)reader).Close();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void CloseStream(object stream)
            {
                ((System.IO.Stream)stream).Close();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ReadLine(object reader)
            {
                return ((System.IO.TextReader)reader).ReadLine();
            }

            /// <summary>
            /// Splits on every separator, so text with more than one '|' gives extra parts that
            /// Load ignores after index 1.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object Split(object text, object separators)
            {
                return ((string)text).Split((char[])separators);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object FromBase64(object text)
            {
                return System.Convert.FromBase64String((string)text);
            }

            /// <summary>
            /// Replaces the algorithm's key with the one in the XML. Malformed XML throws, which is
            /// what sends Load into its fallback path.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void ImportXml(object algorithm, object xml)
            {
                ((System.Security.Cryptography.AsymmetricAlgorithm)algorithm).FromXmlString((string)xml);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int StringLength(object text)
            {
                return ((string)text).Length;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ExportXml(object algorithm, bool includePrivateParameters)
            {
                return ((System.Security.Cryptography.AsymmetricAlgorithm)algorithm).ToXmlString(includePrivateParameters);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void DisposeObject(object value)
            {
                ((System.IDisposable)value).Dispose();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object TrimText(object text)
            {
                return ((string)text).Trim();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool TextEquals(object left, object right)
            {
                return (string)left == (string)right;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ToChars(object text)
            {
                return ((string)text).ToCharArray();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object Substring(object text, int start, int length)
            {
                return ((string)text).Substring(start, length);
            }

            /// <summary>
            /// Parses the text as a decimal number, so "255" gives 255 and "256" overflows and
            /// throws.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static byte ParseByte(object text)
            {
                return System.Convert.ToByte((string)text);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object ToBase64(object bytes)
            {
                return System.Convert.ToBase64String((byte[])bytes);
            }

            /// <summary>
            /// string.Concat treats a null part as empty, so a null licenseText only drops the last
            /// part.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object Concat3(object first, object second, object third)
            {
                return string.Concat((string)first, (string)second, (string)third);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void WriteText(object writer, object text)
            {
                ((System.IO.TextWriter)writer).Write((string)text);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static object OpenFile(object path, System.IO.FileMode mode, System.IO.FileAccess access, System.IO.FileShare share)
            {
                return System.IO.File.Open((string)path, mode, access, share);
            }

            /// <summary>
            /// Returns the count actually read, which ReadAllBytes does not check.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static int ReadStream(object stream, object buffer, int offset, int count)
            {
                return ((System.IO.Stream)stream).Read((byte[])buffer, offset, count);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool VerifyWith(object holder, object data, object signature)
            {
                return ((AesHexCipher.KeyHolder)holder).VerifySignature((byte[])data, (byte[])signature);
            }
        }

        internal sealed partial class Crc32
        {
            /// <summary>
            /// Holds the 256 entries for byte-at-a-time lookup. They stay zero until Initialize
            /// runs.
            /// </summary>
            static object table;
            /// <summary>
            /// Set by the static constructor, then replaced by the value given to the first
            /// Initialize call.
            /// </summary>
            static uint polynomial;
            /// <summary>
            /// Once true, later Initialize calls return at once, whatever polynomial they pass.
            /// </summary>
            static bool initialized;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private Crc32()
            {
                WarmUp();
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            static Crc32()
            {
                WarmUp();
                // Allocates the table but leaves it empty, so Compute refuses to run until a
                // seeding call has set initialized.
                table = (uint[])new uint[256];
                polynomial = 3988292384;
            }

            /// <summary>
            /// Each entry is its byte value shifted right eight times, XOR'd with the polynomial
            /// whenever the bit shifted out is 1. Index 0 never has a set low bit, so its entry
            /// stays 0 for any polynomial.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [System.CLSCompliant(false)]
            public static void Initialize(uint value)
            {
                uint index, bit, entry;
                if (initialized)
                {
                    return;
                }
                polynomial = value;
                for (index = 0; index < 256; index++)
                {
                    bit = 8;
                    entry = index;
                    while (bit > 0)
                    {
                        if ((entry & 1) == 1)
                        {
                            entry = (entry >> 1) ^ polynomial;
                        }
                        else
                        {
                            entry >>= 1;
                        }
                        bit--;
                    }
                    ((int[])table)[index] = (int)entry;
                }
                initialized = true;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static bool IsInitialized() { return initialized; }

            [System.CLSCompliant(false)]
            public static uint Polynomial { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]get { return polynomial; } }

            /// <summary>
            /// Reinterprets the int's bits as unsigned through a byte round trip, so -1 seeds
            /// 4294967295 and a non-negative value seeds itself.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static void ApplyInt32(int value)
            {
                byte[] bytes;
                uint number;
                bytes = (byte[])System.BitConverter.GetBytes(value);
                number = System.BitConverter.ToUInt32((byte[])bytes, 0);
                Initialize(number);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static void ApplyInt64(long value)
            {
                // Keeps only the low 32 bits, so 0x100000005 seeds 5.
                uint number = (uint)(value & 0xFFFFFFFF);
                Initialize(number);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static void ApplyDefault()
            {
                Initialize(3988292384u);
            }

            /// <summary>
            /// Starts from all ones, mixes each byte into the low 8 bits of the running value to
            /// pick a table entry, and inverts at the end. An empty array leaves 4294967295, which
            /// inverts to 0, giving four zero bytes. The four result bytes follow BitConverter's
            /// machine byte order.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static byte[] Compute(object data)
            {
                uint index, result, length;
                uint crc;
                if (!initialized)
                {
                    throw new System.InvalidOperationException(StringResources.StringLookup.GetString(4638));
                }
                length = (uint)((System.Array)data).Length;
                crc = (uint)4294967295;
                for (index = 0; index < length; index++)
                {
                    // & binds tighter than ^, so the index is the data byte XOR'd with the low
                    // byte of crc, which always stays in 0 to 255.
                    crc = (crc >> 8) ^ ((uint[])table)[((byte[])data)[index] ^ crc & 0xFF];
                }
                result = crc ^ 4294967295u;
                return (byte[])System.BitConverter.GetBytes(result);
            }

            /// <summary>
            /// ASCII encoding turns any character outside 0 to 127 into '?', so texts that differ
            /// only in those characters give the same checksum.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static byte[] ComputeAscii(object text)
            {
                return Compute(System.Text.Encoding.ASCII.GetBytes((string)text));
            }
        }
    }
}
