using System;
using System.IO;
using System.Collections;

namespace App.Security.Crypto
{
    internal sealed partial class AesHexCipher
    {
        internal sealed partial class ControlState
        {
            public ReportDocument BuildDocument()
            {
                ReportDocument e = new ReportDocument();
                HardwareEntry o = new HardwareEntry(StringResources.StringLookup.GetString(13884));
                string u = "";
                // Each byte of the exported provider data is added as text, in order, using the
                // lookup format, so the result keeps the same byte order.
                for (int v = 0; v < ((Array)ExportProvider(CryptoProvider)).Length; v++)
                {
                    u = (string)ConcatStrings(u, ((byte[])ExportProvider(CryptoProvider))[v].ToString(StringResources.StringLookup.GetString(3794)));
                }
                ApplyKeyParts(o, StringResources.StringLookup.GetString(10786), u, "");
                ApplyKeyParts(o, StringResources.StringLookup.GetString(11882), IsActive.ToString(), "");
                ApplyKeyParts(o, StringResources.StringLookup.GetString(11924), ConcatThree(CreatedDate.Year.ToString(StringResources.StringLookup.GetString(3802)), CreatedDate.Month.ToString(StringResources.StringLookup.GetString(3810)), CreatedDate.Day.ToString(StringResources.StringLookup.GetString(3810))), "");
                ApplyKeyParts(o, StringResources.StringLookup.GetString(12936), IsGhosted.ToString(), "");
                ApplyKeyParts(o, StringResources.StringLookup.GetString(11726), HasHeader.ToString(), "");
                ApplyKeyParts(o, StringResources.StringLookup.GetString(11764), IsArchived.ToString(), "");
                ApplyKeyParts(o, StringResources.StringLookup.GetString(11802), IsDeleted.ToString(), "");
                ApplyKeyParts(o, StringResources.StringLookup.GetString(11844), IsFocusable.ToString(), "");
                ApplyKeyParts(o, StringResources.StringLookup.GetString(12986), IsFrozen.ToString(), "");
                ApplyKeyParts(o, StringResources.StringLookup.GetString(13040), Category.ToString(), "");
                ApplyKeyParts(o, StringResources.StringLookup.GetString(13090), ItemCount.ToString(), "");
                ApplyKeyParts(o, StringResources.StringLookup.GetString(12722), IsGlowing.ToString(), "");
                // Buffer must be refreshed here, before the next line encodes it, so the entry
                // always holds the content fetched during this build.
                Buffer = new ContentProvider().GetKey();
                ApplyKeyParts(o, StringResources.StringLookup.GetString(13920), BytesToHexString(Buffer), "");
                ApplyKeyParts(o, StringResources.StringLookup.GetString(12784), IsHidden2.ToString(), "");
                ApplyKeyParts(o, StringResources.StringLookup.GetString(12856), IsCompleted.ToString(), "");
                ApplyKeyParts(o, StringResources.StringLookup.GetString(12412), RetryCount.ToString(), "");
                ApplyKeyParts(o, StringResources.StringLookup.GetString(12460), Margin.ToString(), "");

                // The Provider is written to its own memory stream, and its bytes are turned into
                // text in the same way as the provider bytes above.
                MemoryStream w = new MemoryStream();
                StreamWriter x = new StreamWriter(w);
                WriteToTextWriter(Provider, x);
                byte[] y = (byte[])GetStreamBytes(w);
                string z = "";
                for (int aa = 0; aa < y.Length; aa++)
                {
                    z = (string)ConcatStrings(z, y[aa].ToString(StringResources.StringLookup.GetString(3794)));
                }
                CloseWriter(x);
                CloseStream(w);
                ApplyKeyParts(o, StringResources.StringLookup.GetString(13968), z, "");
                ApplyKeyParts(o, StringResources.StringLookup.GetString(13840), IconName, "");

                // Builds one string from the Attributes table. Each key and each value is followed
                // by the separator from lookup 4622. If the table is empty, the entry is stored as
                // the result of the final replacement applied to an empty string.
                string ab = "";
                IDictionaryEnumerator ac = (IDictionaryEnumerator)GetTableEnumerator(Attributes);
                while (AdvanceEnumerator(ac))
                {
                    string[] ag = new string[5];
                    ag[0] = ab;
                    // Key and value go through the same two replacements, and the second one
                    // replaces the separator text. This keeps the separator from appearing inside
                    // a key or value, so the joined string can be split back into pairs.
                    ag[1] = (string)ReplaceText(ReplaceText(GetEntryKey(ac).ToString(), StringResources.StringLookup.GetString(264), StringResources.StringLookup.GetString(10878)), StringResources.StringLookup.GetString(4622), StringResources.StringLookup.GetString(10894));
                    ag[2] = StringResources.StringLookup.GetString(4622);
                    ag[3] = (string)ReplaceText(ReplaceText(GetEntryValue(ac).ToString(), StringResources.StringLookup.GetString(264), StringResources.StringLookup.GetString(10878)), StringResources.StringLookup.GetString(4622), StringResources.StringLookup.GetString(10894));
                    ag[4] = StringResources.StringLookup.GetString(4622);
                    ab = (string)JoinStrings(ag);
                }
                // This replacement runs once over the whole joined string, after every pair has
                // been added.
                ab = (string)ReplaceText(ab, StringResources.StringLookup.GetString(10910), StringResources.StringLookup.GetString(10916));
                ApplyKeyParts(o, StringResources.StringLookup.GetString(10922), ab, "");
                // The section is attached only after all entries are applied, so the returned
                // document holds the complete set.
                AttachRegister(CaptureState(e), o);

                return e;
            }

            /// <summary>
            /// All the Export methods use the same steps: serialize a document into memory, then
            /// pass the stream to a new AesHexCipher with the flag set to true. They differ only in
            /// how the document is built.
            /// </summary>
            public byte[] ExportBytes()
            {
                ReportDocument e = BuildDocument(false, false);
                MemoryStream o = new MemoryStream();
                StreamWriter u = new StreamWriter(o);
                WriteToTextWriter(e, u);
                AesHexCipher v = new AesHexCipher();
                return (byte[])ProcessStreamWrapper(v, o, true);
            }

            public byte[] ExportBytesNoHeader()
            {
                ReportDocument e = BuildDocument(true, false);
                MemoryStream o = new MemoryStream();
                StreamWriter u = new StreamWriter(o);
                WriteToTextWriter(e, u);
                AesHexCipher v = new AesHexCipher();
                return (byte[])ProcessStreamWrapper(v, o, true);
            }

            public byte[] ExportBytesCompact()
            {
                ReportDocument e = BuildDocument(false, true);
                MemoryStream o = new MemoryStream();
                StreamWriter u = new StreamWriter(o);
                WriteToTextWriter(e, u);
                AesHexCipher v = new AesHexCipher();
                return (byte[])ProcessStreamWrapper(v, o, true);
            }

            public byte[] ExportBytesWithDocument()
            {
                ReportDocument e = this.BuildDocument();
                MemoryStream o = new MemoryStream();
                StreamWriter u = new StreamWriter(o);
                WriteToTextWriter(e, u);
                AesHexCipher v = new AesHexCipher();
                return (byte[])ProcessStreamWrapper(v, o, true);
            }

            /// <summary>
            /// Works with any object that WriteDocument accepts, so it needs no instance state.
            /// </summary>
            public static byte[] ExportObjectBytes(object e)
            {
                MemoryStream o = new MemoryStream();
                StreamWriter u = new StreamWriter(o);
                WriteToTextWriter(e, u);
                AesHexCipher v = new AesHexCipher();
                return (byte[])ProcessStreamWrapper(v, o, true);
            }

            /// <summary>
            /// The payload is encrypted twice. First the export itself is encrypted, then
            /// EmbedPayload wraps it with the Header and encrypts the wrapper again.
            /// </summary>
            public void SaveEmbeddedExport(string path)
            {
                byte[] o = ExportBytesWithDocument();
                o = EmbedPayload(o);
                // FileMode.Create replaces the contents of any existing file at this path.
                FileStream u = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
                WriteBytes(u, o, 0, o.Length);
                CloseStream(u);
            }

            public byte[] EmbedPayload(byte[] e)
            {
                ReportDocument o = new ReportDocument();
                HardwareEntry u = new HardwareEntry(StringResources.StringLookup.GetString(14008));
                ApplyKeyParts(u, StringResources.StringLookup.GetString(14056), BytesToHexString(e), "");
                ApplyKeyParts(u, StringResources.StringLookup.GetString(14086), BytesToHexString(Header), "");
                AttachRegister(CaptureState(o), u);
                MemoryStream v = new MemoryStream();
                StreamWriter w = new StreamWriter(v);
                WriteToTextWriter(o, w);
                AesHexCipher x = new AesHexCipher();
                // This call passes false, unlike the Export methods, which pass true.
                return (byte[])ProcessStreamWrapper(x, v, false);
            }

            public void SaveExport(string path)
            {
                byte[] o = ExportBytes();
                FileStream u = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
                WriteBytes(u, o, 0, o.Length);
                CloseStream(u);
            }

            /// <summary>
            /// Returns o relative to base folder e, or o unchanged when it does not match. Any
            /// exception also returns o unchanged.
            /// </summary>
            public string ExtractRelativePath(string e, string o)
            {
                string u;
                try
                {
                    // Both sides are normalized, lowercased and given the same suffix before
                    // comparing, so letter case does not affect the match; the base must stand at
                    // the start. Two substrings are removed from o only for this check.
                    if (IndexOfText(ConcatStrings(ToLowerText(NormalizePath(ReplaceText(ReplaceText(o, StringResources.StringLookup.GetString(14124), ""), StringResources.StringLookup.GetString(14130), ""))), StringResources.StringLookup.GetString(14136)), ToLowerText(ConcatStrings(NormalizePath(e), StringResources.StringLookup.GetString(14136)))) == 0)
                    {
                        // The slice is taken from the original o, at the length of the normalized
                        // base. Any leading backslashes left after the cut are then trimmed.
                        object y = SubstringFrom(o, GetLength(NormalizePath(e)));
                        u = (string)TrimStartChars(y, new char[] { '\\' });
                    }
                    else
                    {
                        u = o;
                    }
                }
                catch
                {
                    u = o;
                }
                return u;
            }
        }
    }
}
