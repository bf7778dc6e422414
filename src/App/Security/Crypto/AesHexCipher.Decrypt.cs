/*
 * Reads an encrypted blob from a file or byte array and passes it through ProcessStreamCopy with a
 * new AesHexCipher. It wraps the resulting bytes in a ReportDocument and hands that to
 * LoadLicense. The file-based loaders then rebase each non-empty path-like setting against the
 * source path via CombinePath. DecryptInto adds a signed-envelope mode: the decrypted envelope
 * yields a hex payload and signature, and the payload is loaded only if the check passes;
 * otherwise, and on any exception in the safe wrappers, CryptoProvider is replaced with a new
 * ContentProvider. Small static helpers wrap casts and library calls on loosely typed objects.
 */
namespace App.Security.Crypto
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Security.Cryptography;

    internal sealed partial class AesHexCipher
    {
        internal sealed partial class ControlState
        {
            /// <summary>
            /// Reads the whole file into memory, turns it into plaintext with a new AesHexCipher
            /// and loads it as a ReportDocument through LoadLicense, then rebases relative settings
            /// on the file's path. A missing file throws from the FileStream constructor before any
            /// field changes.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void LoadFromFile(string path)
            {
                FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read);
                SetStreamPosition(file, 0L);
                // The buffer is sized from the stream length, so a zero-length file gives an empty
                // buffer.
                byte[] encrypted = new byte[GetStreamLength(file)];
                ReadStream(file, encrypted, 0, encrypted.Length);
                CloseStream(file);

                // The bytes are copied into a MemoryStream because ProcessStreamCopy takes a
                // stream rather than an array; its third argument is true here and in every other
                // call in this file.
                MemoryStream encryptedStream = new MemoryStream();
                WriteStream(encryptedStream, encrypted, 0, encrypted.Length);
                AesHexCipher cipher = new AesHexCipher();
                byte[] decrypted = (byte[])ProcessStreamCopy(cipher, encryptedStream, true);

                MemoryStream decryptedStream = new MemoryStream(decrypted.Length);
                SetStreamPosition(decryptedStream, 0L);
                WriteStream(decryptedStream, decrypted, 0, decrypted.Length);
                // Rewinds after the write so the document reads the plaintext from its first byte
                // rather than from the end.
                SetStreamPosition(decryptedStream, 0L);
                ReportDocument document = new ReportDocument(decryptedStream);
                CloseStream(decryptedStream);
                LoadLicense(document);

                // Each setting is rebased only when its text length is positive, so empty values
                // stay empty instead of being combined with the path.
                if (GetTextLength(OutputPath) > 0)
                {
                    OutputPath = CombinePath(path, (string)OutputPath);
                }
                if (GetTextLength(DataPath) > 0)
                {
                    DataPath = CombinePath(path, (string)DataPath);
                }
                if (GetTextLength(CaptionText) > 0)
                {
                    CaptionText = CombinePath(path, (string)CaptionText);
                }
                if (GetTextLength(CachePath) > 0)
                {
                    CachePath = CombinePath(path, (string)CachePath);
                }
                if (GetTextLength(ResourcePath) > 0)
                {
                    ResourcePath = CombinePath(path, (string)ResourcePath);
                }
                if (GetTextLength(KeyText) > 0)
                {
                    KeyText = CombinePath(path, (string)KeyText);
                }
            }

            /// <summary>
            /// Same decrypt-and-load steps as LoadFromFile but from bytes already in memory, so no
            /// setting is rebased: there is no source path to rebase against.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void DecryptBytes(byte[] data)
            {
                MemoryStream encryptedStream = new MemoryStream();
                WriteStream(encryptedStream, data, 0, data.Length);
                AesHexCipher cipher = new AesHexCipher();
                byte[] decrypted = (byte[])ProcessStreamCopy(cipher, encryptedStream, true);

                MemoryStream decryptedStream = new MemoryStream(decrypted.Length);
                SetStreamPosition(decryptedStream, 0L);
                WriteStream(decryptedStream, decrypted, 0, decrypted.Length);
                SetStreamPosition(decryptedStream, 0L);
                ReportDocument document = new ReportDocument(decryptedStream);
                CloseStream(decryptedStream);
                LoadLicense(document);
            }

            /// <summary>
            /// With signedEnvelope false the data is decrypted and loaded directly. With true, it
            /// is first decrypted into an envelope whose entry holds hex strings for a payload and
            /// its signature, and the payload is loaded only if the check against target's provider
            /// passes. The recursive call loads onto this instance, not onto target; target
            /// supplies only the verifying provider.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void DecryptInto(byte[] data, bool signedEnvelope, ControlState target)
            {
                if (!signedEnvelope)
                {
                    MemoryStream payloadStream = new MemoryStream();
                    WriteStream(payloadStream, data, 0, data.Length);
                    AesHexCipher payloadCipher = new AesHexCipher();
                    byte[] payload = (byte[])ProcessStreamCopy(payloadCipher, payloadStream, true);

                    MemoryStream payloadOutput = new MemoryStream(payload.Length);
                    SetStreamPosition(payloadOutput, 0L);
                    WriteStream(payloadOutput, payload, 0, payload.Length);
                    SetStreamPosition(payloadOutput, 0L);
                    ReportDocument payloadDocument = new ReportDocument(payloadOutput);
                    CloseStream(payloadOutput);
                    LoadLicense(payloadDocument);
                    // This stores false. When reached through the signed branch, the outer call
                    // then overwrites it with true, so both outcomes of the signed branch end with
                    // IsHeaderShown true.
                    IsHeaderShown = signedEnvelope;
                    return;
                }

                MemoryStream envelopeStream = new MemoryStream();
                WriteStream(envelopeStream, data, 0, data.Length);
                AesHexCipher cipher = new AesHexCipher();
                byte[] envelope = (byte[])ProcessStreamCopy(cipher, envelopeStream, true);

                MemoryStream envelopeOutput = new MemoryStream(envelope.Length);
                SetStreamPosition(envelopeOutput, 0L);
                WriteStream(envelopeOutput, envelope, 0, envelope.Length);
                SetStreamPosition(envelopeOutput, 0L);
                ReportDocument envelopeDocument = new ReportDocument(envelopeOutput);
                CloseStream(envelopeOutput);

                // The node and its two attributes are looked up by names from the string table;
                // the entry is cast to HardwareEntry, so a node of another type throws
                // InvalidCastException.
                HardwareEntry entry = (HardwareEntry)FindNodeByName(CaptureState(envelopeDocument), StringResources.StringLookup.GetString(14008));
                byte[] signedData = (byte[])HexToBytes(ResolveNameOf(entry, StringResources.StringLookup.GetString(14056)));
                byte[] signature = (byte[])HexToBytes(ResolveNameOf(entry, StringResources.StringLookup.GetString(14086)));

                // Verification uses target's provider, while the failure branches reset this
                // instance's provider. If CryptoProvider is null or has no key holder, a new
                // ContentProvider is simply assigned; otherwise the old key holder is cleared
                // first so its resources are released before replacement.
                if (InvokeTraceFormat(GetProviderState(target.CryptoProvider), signedData, signature))
                {
                    DecryptInto(signedData, false, target);
                }
                else if (CryptoProvider == null || GetProviderState(CryptoProvider) == null)
                {
                    CryptoProvider = new ContentProvider();
                }
                else
                {
                    ClearAlgorithm(GetProviderState(CryptoProvider));
                    CryptoProvider = new ContentProvider();
                }
                IsHeaderShown = signedEnvelope;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ReportDocument WrapStream(byte[] data)
            {
                // Unlike the loaders, this returns the document without calling LoadLicense and
                // without closing the plaintext stream, so the caller gets a document over a
                // stream that is still open.
                MemoryStream encryptedStream = new MemoryStream();
                WriteStream(encryptedStream, data, 0, data.Length);
                AesHexCipher cipher = new AesHexCipher();
                byte[] decrypted = (byte[])ProcessStreamCopy(cipher, encryptedStream, true);

                MemoryStream decryptedStream = new MemoryStream(decrypted.Length);
                SetStreamPosition(decryptedStream, 0L);
                WriteStream(decryptedStream, decrypted, 0, decrypted.Length);
                SetStreamPosition(decryptedStream, 0L);
                ReportDocument document = new ReportDocument(decryptedStream);
                return document;
            }

            /// <summary>
            /// Any exception in reading, decrypting, parsing or verifying is caught and swallowed.
            /// The only visible effect is that CryptoProvider is replaced with a new
            /// ContentProvider, after the previous key holder is cleared when one exists.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void LoadFileInto(string path, bool signedEnvelope, ControlState target)
            {
                byte[] buffer;
                try
                {
                    FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read);
                    SetStreamPosition(file, 0L);
                    buffer = new byte[GetStreamLength(file)];
                    ReadStream(file, buffer, 0, buffer.Length);
                    CloseStream(file);
                    DecryptInto(buffer, signedEnvelope, target);
                }
                catch
                {
                    if (CryptoProvider != null && GetProviderState(CryptoProvider) != null)
                    {
                        ClearAlgorithm(GetProviderState(CryptoProvider));
                    }
                    CryptoProvider = new ContentProvider();
                }
            }

            /// <summary>
            /// In-memory counterpart of LoadFileInto, with the same catch-all reset of
            /// CryptoProvider.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void DecryptSafe(byte[] data, bool signedEnvelope, ControlState target)
            {
                try
                {
                    DecryptInto(data, signedEnvelope, target);
                }
                catch
                {
                    if (CryptoProvider != null && GetProviderState(CryptoProvider) != null)
                    {
                        ClearAlgorithm(GetProviderState(CryptoProvider));
                    }
                    CryptoProvider = new ContentProvider();
                }
            }

            /// <summary>
            /// Reads the file and returns the document from WrapStream without loading it or
            /// rebasing any paths.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public ReportDocument OpenTransformFile(string path)
            {
                FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read);
                SetStreamPosition(file, 0L);
                byte[] buffer = new byte[GetStreamLength(file)];
                ReadStream(file, buffer, 0, buffer.Length);
                CloseStream(file);
                return WrapStream(buffer);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ResolvePaths(string path)
            {
                // The file is parsed directly by ReportDocument from the path, with no decryption
                // step. The settings are then rebased just as in LoadFromFile.
                LoadLicense(new ReportDocument(path));

                if (GetTextLength(OutputPath) > 0)
                {
                    OutputPath = CombinePath(path, (string)OutputPath);
                }
                if (GetTextLength(DataPath) > 0)
                {
                    DataPath = CombinePath(path, (string)DataPath);
                }
                if (GetTextLength(CaptionText) > 0)
                {
                    CaptionText = CombinePath(path, (string)CaptionText);
                }
                if (GetTextLength(CachePath) > 0)
                {
                    CachePath = CombinePath(path, (string)CachePath);
                }
                if (GetTextLength(ResourcePath) > 0)
                {
                    ResourcePath = CombinePath(path, (string)ResourcePath);
                }
                if (GetTextLength(KeyText) > 0)
                {
                    KeyText = CombinePath(path, (string)KeyText);
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void RunStartup()
            {
                Core.Bootstrap.Bootstrapper.Warmup();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static DateTime CurrentTime()
            {
                // Local time, not UTC, so values shift with the machine's time zone and daylight
                // saving.
                return DateTime.Now;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static Color DefaultColor()
            {
                return Color.White;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static Color MakeColor(int red, int green, int blue)
            {
                // Alpha is fixed at 255. Each component must be in 0 to 255, so MakeColor(256, 0,
                // 0) throws ArgumentException.
                return Color.FromArgb(red, green, blue);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool AlwaysTrue() =>
                true;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool AlwaysFalse() =>
                false;

            /// <summary>
            /// The returned key holder must be an AsymmetricAlgorithm for ClearAlgorithm to accept
            /// it. Any provider that is not a ContentProvider throws InvalidCastException at the
            /// cast.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetProviderState(object provider) =>
                ((ContentProvider)provider).GetKeyHolder();

            /// <summary>
            /// Clear releases the algorithm's resources, so the instance must not be used
            /// afterwards; callers replace CryptoProvider right after.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void ClearAlgorithm(object algorithm) =>
                ((AsymmetricAlgorithm)algorithm).Clear();

            /// <summary>
            /// The three parts must be strings or null; any other type throws InvalidCastException
            /// before SetKeyParts runs.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void ApplyKeyParts(object entry, object first, object second, object third)
            {
                ((HardwareEntry)entry).SetKeyParts((string)first, (string)second, (string)third);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ExportProvider(object provider)
            {
                return ((ContentProvider)provider).GetKey();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object ConcatStrings(object first, object second)
            {
                // string.Concat treats null as empty, so ConcatStrings(null, "a") returns "a";
                // non-string arguments throw at the cast.
                return string.Concat((string)first, (string)second);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object FinalizeProvider(object provider)
            {
                return ((ContentProvider)provider).ToString();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetTableEnumerator(object table)
            {
                // Hashtable enumeration order is not defined, so callers must not rely on key
                // order.
                return ((Hashtable)table).GetEnumerator();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static object GetEntryKey(object enumerator)
            {
                // The enumerator must first be advanced by a MoveNext that returns true; reading
                // Key before that or past the end throws InvalidOperationException.
                return ((IDictionaryEnumerator)enumerator).Key;
            }
        }
    }
}
