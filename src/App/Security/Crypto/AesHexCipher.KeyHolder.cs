using System;
using System.IO;
using System.Security.Cryptography;

namespace App.Security.Crypto
{
    internal sealed partial class AesHexCipher
    {
        internal static void InitializeInstance(object e)
        {
            // Hook: would prepare the hidden-string protection, which is not rebuilt; no effect.
        }

        /// <summary>
        /// Encrypts with the given key and the default IV (KeyHex), as EncryptStreamWithKey does.
        /// </summary>
        public byte[] EncryptBytes(byte[] data, byte[] key)
        {
            return EncryptStreamWithKey(new MemoryStream(data), key, false);
        }

        /// <summary>
        /// Decrypt twin of EncryptStreamWithKey: the given key, the IV from KeyHex (IvHex when
        /// alternate). Any failure gives a one-byte array, as in DecryptStream.
        /// </summary>
        public byte[] DecryptStreamBytes(MemoryStream input, byte[] key, bool alternate)
        {
            try
            {
                string ivText = (string)(alternate ? IvHex : KeyHex);
                byte[] iv = new byte[GetLength(ivText)];
                for (int i = 0; i < iv.Length; i++)
                {
                    iv[i] = ToByteValue(GetCharAt(ivText, i));
                }
                SymmetricAlgorithm algorithm = (SymmetricAlgorithm)GetCryptoProvider();
                SetCipherMode(algorithm, CipherMode.CBC);
                MemoryStream output = new MemoryStream();
                CryptoStream crypto = new CryptoStream(output, (ICryptoTransform)CreateDecryptor2(algorithm, key, iv), CryptoStreamMode.Write);
                byte[] encrypted = (byte[])ToByteArray(input);
                WriteStream(crypto, encrypted, 0, encrypted.Length);
                FlushCryptoStream(crypto);
                byte[] result = (byte[])ToByteArray(output);
                CloseStream(crypto);
                return result;
            }
            catch
            {
            }
            return new byte[1];
        }

        internal static object BytesToHexString(object bytes)
        {
            return ReplaceText(BitConverter.ToString((byte[])bytes), "-", "");
        }

        internal static object ComputeSha256Hex(object bytes)
        {
            return BytesToHexString(ComputeHash2(CreateSha256(), bytes));
        }

        /// <summary>
        /// Reads the bytes as UTF-16, the encoding this class uses for text elsewhere.
        /// </summary>
        internal static object TransformStreamToString(object bytes)
        {
            return DecodeBytes(GetUnicodeEncoding(), bytes, 0, ((byte[])bytes).Length);
        }

        /// <summary>
        /// Every hardware value, keyed by its position, in one section, returned as document text.
        /// </summary>
        internal static object CollectHardwareReport()
        {
            ReportDocument document = new ReportDocument();
            HardwareEntry entry = new HardwareEntry(nameof(CollectHardwareReport));
            object[] values = { GetAlternateValue(), GetStatus(), GetSettings(), GetOptions(), GetHeader(), GetFooter(), GetTitle(), GetLabel(), GetName(), GetPath(), GetUrl() };
            for (int i = 0; i < values.Length; i++)
            {
                InvokeMethod(entry, i.ToString(), values[i], "");
            }
            ProcessItem(ExecuteQuery(document), entry);
            StringWriter writer = new StringWriter();
            WriteTo(document, writer);
            return writer.ToString();
        }

        // Win32 STORAGE_BUS_TYPE slot of the descriptor; no value is used by name.
        private enum ModeFlags
        {
        }

        private enum PropertyId
        {
            StorageDeviceProperty = 0
        }

        private enum QueryType
        {
            PropertyStandardQuery = 0
        }

        /// <summary>
        /// The licence key holder: hands on to the framework's RSA and checks PKCS#1 v1.5 signatures
        /// over SHA-256.
        /// </summary>
        internal sealed class KeyHolder : AsymmetricAlgorithm
        {
            private readonly RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();

            public override void FromXmlString(string xmlString)
            {
                rsa.FromXmlString(xmlString);
            }

            public override string ToXmlString(bool includePrivateParameters)
            {
                return rsa.ToXmlString(includePrivateParameters);
            }

            public bool VerifySignature(byte[] data, byte[] signature)
            {
                return rsa.VerifyData(data, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    rsa.Clear();
                }
                base.Dispose(disposing);
            }
        }

        internal sealed partial class Crc32
        {
            private static void WarmUp()
            {
                // Hook: would prepare the hidden-string protection, which is not rebuilt; no effect.
            }
        }

        internal partial class ColorCodec
        {
            private static void WGE4lf8u5rxdOihlpIh()
            {
                // Hook: would prepare the hidden-string protection, which is not rebuilt; no effect.
            }

            private static void IKvoDv8VaMPCKVly6G7(object e)
            {
                // Hook: would prepare the hidden-string protection, which is not rebuilt; no effect.
            }

            /// <summary>
            /// The tags are the first four groups of this machine's code (BuildKeyVariantA with every
            /// value), with the separator stripped and upper-cased as IsValidToken does to the token.
            /// </summary>
            private static void rQJHbq84hNv26iJn3Ew()
            {
                string text = (string)ToUpperText(ReplaceText(BuildKeyVariantA(true, true, true, true), StringResources.StringLookup.iAGT7PZUW(3152), ""));
                HeaderTag = SubstringAt(text, 0, 4);
                MiddleTag = SubstringAt(text, 4, 4);
                InnerTag = SubstringAt(text, 8, 4);
                TailTag = SubstringAt(text, 12, 4);
            }
        }

        internal sealed partial class OrderedDictionary
        {
            private static void GSucs3BbBKkeXAOOeHF(object e)
            {
                // Hook: would prepare the hidden-string protection, which is not rebuilt; no effect.
            }
        }

        internal sealed partial class OrderedDictionaryEnumerator
        {
            private static void xq9hgMBuPBu6Yr3nkPi(object e)
            {
                // Hook: would prepare the hidden-string protection, which is not rebuilt; no effect.
            }
        }
    }
}
