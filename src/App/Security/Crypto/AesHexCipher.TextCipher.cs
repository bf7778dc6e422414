/*
 * Turns text into and out of a cipher form and wraps many framework calls behind static helpers
 * that take and return object. DecryptText decodes Base64 into a MemoryStream, rewinds it and
 * hands it to a new AesHexCipher for transformation, turning each output byte into one char.
 * EncryptText first parses its input as three-character groups into bytes, then runs the same
 * stream path through a different transform. The static constructor runs a startup warmup and then
 * sets the cached strings and flags used elsewhere in the class to their starting state. The
 * remaining helpers cast their object arguments to a concrete stream, encoding, cryptography, WMI,
 * collection or string type and forward to one member.
 */
using System;
using System.Collections;
using System.IO;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace App.Security.Crypto
{
    internal sealed partial class AesHexCipher
    {
        #region ===== METODOS =====
        public static string DecryptText(object e, object o)
        {
            byte[] input;
            MemoryStream stream;
            AesHexCipher cipher;
            byte[] result;
            string text = "";
            int i;
            // The result is cast straight to byte[], so FromBase64Text must return a byte array or
            // an InvalidCastException follows.
            input = (byte[])FromBase64Text(e);
            stream = new MemoryStream();
            WriteStream(stream, input, 0, input.Length);
            // Writing leaves the position at the end of the data, so without rewinding, a read
            // from the current position would start past every written byte.
            SetStreamPosition(stream, 0L);
            cipher = new AesHexCipher();
            // The second argument o is passed through unchanged together with true; what they
            // select is decided inside InvokeTransformD.
            result = (byte[])InvokeTransformD(cipher, stream, o, true);
            text = "";
            // Each byte becomes the char with the same code, so values 0–255 map one-to-one; byte
            // 65 yields 'A'. An empty result gives an empty string.
            for (i = 0; i < result.Length; i++)
            {
                text = (string)ConcatObjects(text, (char)result[i]);
            }
            return text;
        }
        public static string ConvertCharsToString(object e)
        {
            byte[] bytes;
            int i;
            bytes = new byte[GetLength(e)];
            for (i = 0; i < GetLength(e); i++)
            {
                // Convert.ToByte(char) throws OverflowException for any char above 255, so the
                // input may only hold codes 0–255.
                bytes[i] = ToByteValue(GetCharAt(e, i));
            }
            // The byte array is turned back into text by TransformStreamToString through
            // ToStringValue.
            return (string)ToStringValue(bytes);
        }
        public static string EncryptText(object e)
        {
            byte[] bytes;
            int i;
            MemoryStream stream;
            AesHexCipher cipher;
            string text = "";
            int j;
            // Integer division drops any remainder: a 10-character input yields 3 bytes and its
            // last character is never read.
            bytes = new byte[GetLength(e) / 3];
            for (i = 0; i < GetLength(e) / 3; i++)
            {
                // Group i starts at character i*3, so for i = 2 the group is characters 6, 7 and
                // 8.
                bytes[i] = ToByteFromString(SubstringAt(e, i * 3, 3));
            }
            stream = new MemoryStream();
            WriteStream(stream, bytes, 0, bytes.Length);
            SetStreamPosition(stream, 0L);
            cipher = new AesHexCipher();
            // Unlike DecryptText, this transform receives only the stream and the flag, with no
            // second argument from the caller.
            bytes = (byte[])InvokeTransformA(cipher, stream, true);
            text = "";
            for (j = 0; j < bytes.Length; j++)
            {
                // Each output byte is mapped back to a char by ToCharFromByte and appended in
                // order.
                text = (string)ConcatObjects(text, ToCharFromByte(bytes[j]));
            }
            return text;
        }
        /// <summary>
        /// TriggerStartup runs before any cached field is assigned; the runtime runs a static
        /// constructor once, before the type is first used.
        /// </summary>
        static AesHexCipher()
        {
            TriggerStartup();
            cachedDeviceId = "";
            cachedValue12 = "";
            cachedValue5 = "";
            cachedAlternateDeviceId = "";
            cachedValue7 = "";
            cachedValue10 = "";
            cachedValue3 = "";
            cachedValue4 = "";
            cachedValue6 = "";
            cachedValue8 = "";
            cachedValue11 = "";
            cachedValue9 = "";
            cachedValue13 = "";
            cachedValue14 = "";
            cachedFlag7 = false;
            cachedFlag11 = false;
            cachedFlag1 = false;
            alternateLookupDone = false;
            cachedFlag12 = false;
            cachedFlag3 = false;
            cachedFlag4 = false;
            cachedFlag5 = false;
            cachedFlag10 = false;
            cachedFlag9 = false;
            cachedFlag13 = false;
            cachedFlag6 = false;
            cachedFlag14 = false;
            cachedFlag8 = false;
        }
        /// <summary>
        /// A null argument throws NullReferenceException and a non-string one throws
        /// InvalidCastException; the other casting wrappers fail the same way.
        /// </summary>
        internal static int GetLength(object e)
        {
            return ((string)e).Length;
        }
        internal static object ConcatStrings(object e, object o)
        {
            return string.Concat((string)e, (string)o);
        }
        internal static bool AlwaysTrue()
        {
            return true;
        }
        internal static bool AlwaysFalse()
        {
            return false;
        }
        internal static void TriggerStartup()
        {
            global::Core.Bootstrap.Bootstrapper.Warmup();
        }
        internal static long GetStreamLength(object e)
        {
            return ((Stream)e).Length;
        }
        internal static int ReadStream(object e, object o, int u, int v)
        {
            // Returns the count actually read, which can be smaller than v; 0 means the end of the
            // stream was reached.
            return ((Stream)e).Read((byte[])o, u, v);
        }
        internal static void WriteStream(object e, object o, int u, int v)
        {
            ((Stream)e).Write((byte[])o, u, v);
        }
        internal static void CloseStream(object e)
        {
            ((Stream)e).Close();
        }
        /// <summary>
        /// Encoding.Unicode is UTF-16 little-endian, so GetEncodedBytes with it gives two bytes per
        /// char.
        /// </summary>
        internal static object GetUnicodeEncoding()
        {
            return Encoding.Unicode;
        }
        internal static object GetEncodedBytes(object e, object o)
        {
            return ((Encoding)e).GetBytes((string)o);
        }
        internal static object GetDirectory(object e)
        {
            return Path.GetDirectoryName((string)e);
        }
        internal static object CreateFolder(object e)
        {
            return Directory.CreateDirectory((string)e);
        }
        internal static object DecodeBytes(object e, object o, int u, int v)
        {
            return ((Encoding)e).GetString((byte[])o, u, v);
        }
        internal static char GetCharAt(object e, int o)
        {
            return ((string)e)[o];
        }
        internal static byte ToByteValue(char e)
        {
            return Convert.ToByte(e);
        }
        internal static object GetCryptoProvider()
        {
            return StringResources.StringLookup.f8LPn9SxS();
        }
        internal static void SetCipherMode(object e, CipherMode o)
        {
            ((SymmetricAlgorithm)e).Mode = o;
        }
        internal static object CreateEncryptor2(object e, object o, object u)
        {
            // The key o and IV u must have lengths the algorithm accepts, or CreateEncryptor
            // throws CryptographicException.
            return ((SymmetricAlgorithm)e).CreateEncryptor((byte[])o, (byte[])u);
        }
        internal static object ToByteArray(object e)
        {
            // ToArray copies the whole written content regardless of the current Position.
            return ((MemoryStream)e).ToArray();
        }
        internal static void FlushCryptoStream(object e)
        {
            ((CryptoStream)e).FlushFinalBlock();
        }
        internal static object ConcatFourStrings(object e, object o, object u, object v)
        {
            return string.Concat((string)e, (string)o, (string)u, (string)v);
        }
        internal static DialogResult ShowMessage(object e)
        {
            return MessageBox.Show((string)e);
        }
        internal static object CreateDecryptor2(object e, object o, object u)
        {
            return ((SymmetricAlgorithm)e).CreateDecryptor((byte[])o, (byte[])u);
        }
        internal static object GetInstances2(object e)
        {
            return ((ManagementClass)e).GetInstances();
        }
        internal static object GetCollectionEnumerator(object e)
        {
            return ((ManagementObjectCollection)e).GetEnumerator();
        }
        internal static object GetCurrentObject(object e)
        {
            // Current is valid only after MoveNextObject has returned true.
            return ((ManagementObjectCollection.ManagementObjectEnumerator)e).Current;
        }
        internal static object GetProperties(object e)
        {
            return ((ManagementBaseObject)e).Properties;
        }
        internal static object GetPropertyByName(object e, object o)
        {
            // Asking for a property name the object does not have throws ManagementException.
            return ((PropertyDataCollection)e)[(string)o];
        }
        internal static object GetPropertyValue(object e)
        {
            return ((PropertyData)e).Value;
        }
        internal static void InvokeMethod(object e, object o, object u, object v)
        {
            ((AesHexCipher.HardwareEntry)e).SetKeyParts((string)o, (string)u, (string)v);
        }
        internal static object ExecuteQuery(object e)
        {
            return ((AesHexCipher.ReportDocument)e).Sections();
        }
        internal static void ProcessItem(object e, object o)
        {
            ((AesHexCipher.IItemProcessor)e).Register((AesHexCipher.HardwareEntry)o);
        }
        internal static bool MoveNextObject(object e)
        {
            return ((ManagementObjectCollection.ManagementObjectEnumerator)e).MoveNext();
        }
        internal static void DisposeObject(object e)
        {
            ((IDisposable)e).Dispose();
        }
        internal static void WriteTo(object e, object o)
        {
            ((AesHexCipher.ReportDocument)e).Write2((TextWriter)o);
        }
        internal static object CreateSha256()
        {
            // SHA256 yields a 32-byte hash from ComputeHash2.
            return SHA256.Create();
        }
        internal static object ComputeHash2(object e, object o)
        {
            return ((HashAlgorithm)e).ComputeHash((byte[])o);
        }
        internal static object ToStringValue(object e)
        {
            return TransformStreamToString(e);
        }
        internal static void ReverseArray(object e)
        {
            // Reverses in place and returns nothing, so the caller keeps using the same array.
            Array.Reverse((Array)e);
        }
        internal static object ToBase64(object e)
        {
            return Convert.ToBase64String((byte[])e);
        }
        internal static object GetDefaultValue()
        {
            return CollectHardwareReport();
        }
        internal static object ResolveItem(object e)
        {
            return AesHexCipher.ControlState.ExportObjectBytes(e);
        }
        internal static object GetAlternateValue()
        {
            return GetMacAddress();
        }
        internal static object GetStatus()
        {
            return QueryFirstWmiValue();
        }
        internal static object GetSettings()
        {
            return LoadCachedWmiValue();
        }
        internal static object GetOptions()
        {
            return GetVolumeSerial();
        }
        internal static object GetHeader()
        {
            return GetSystemUuid();
        }
        internal static object GetFooter()
        {
            return ComposeCachedText();
        }
        internal static object GetTitle()
        {
            return JoinCachedParts();
        }
        internal static object GetLabel()
        {
            return ReadDeviceIdentifier();
        }
        internal static void SetUseMachineKeyStore(bool e)
        {
            // UseMachineKeyStore is static, so setting it changes where keys are stored for every
            // RSACryptoServiceProvider created afterwards in the process.
            RSACryptoServiceProvider.UseMachineKeyStore = e;
        }
        internal static object GetValueByKey(object e)
        {
            return StringResources.StringLookup.eRUfYuvJc(e);
        }
        internal static object ConcatThreeStrings(object e, object o, object u)
        {
            return string.Concat((string)e, (string)o, (string)u);
        }
        internal static object GetName()
        {
            return ReadAlternateDeviceIdentifier();
        }
        internal static object GetPath()
        {
            return GetProcessorId();
        }
        internal static object GetUrl()
        {
            return GetDiskSerial();
        }
        internal static bool AreEqual(object e, object o)
        {
            // Both sides are cast to string first so == compares contents rather than object
            // references; two nulls compare equal.
            return (string)e == (string)o;
        }
        internal static int IndexOfText(object e, object o)
        {
            // IndexOf(string) compares using the current culture; it returns -1 when the text is
            // absent and 0 for an empty search string.
            return ((string)e).IndexOf((string)o);
        }
        internal static object ToUpperText(object e)
        {
            // ToUpper uses the current culture, so results for some letters differ between
            // machines.
            return ((string)e).ToUpper();
        }
        internal static object SplitText(object e, object o)
        {
            // Adjacent separators produce empty entries, which are kept in the result.
            return ((string)e).Split((char[])o);
        }
        internal static object QueryObjects(object e)
        {
            return ((ManagementObjectSearcher)e).Get();
        }
        internal static object GetObjectProperty(object e, object o)
        {
            return ((ManagementBaseObject)e)[(string)o];
        }
        internal static bool AreNotEqual(object e, object o)
        {
            return (string)e != (string)o;
        }
        internal static object TrimText(object e)
        {
            // Removes leading and trailing white space only; inner spaces stay.
            return ((string)e).Trim();
        }
        internal static char ToCharValue(int e)
        {
            // Convert.ToChar(int) throws OverflowException for values outside 0–65535.
            return Convert.ToChar(e);
        }
        internal static int AddItem(object e, object o)
        {
            // Returns the index at which o was stored, which is the list's count before the add.
            return ((ArrayList)e).Add(o);
        }
        internal static object GetListEnumerator(object e)
        {
            return ((ArrayList)e).GetEnumerator();
        }
        internal static object GetEnumeratorCurrent(object e)
        {
            return ((IEnumerator)e).Current;
        }
        internal static object ReplaceText(object e, object o, object u)
        {
            // Replace throws ArgumentException when the search string o is empty.
            return ((string)e).Replace((string)o, (string)u);
        }
        internal static bool MoveNextItem(object e)
        {
            return ((IEnumerator)e).MoveNext();
        }
        internal static object GetDefaultSettings()
        {
            return AesHexCipher.DefaultSettings.GetDiskSerialNumber();
        }
        internal static object GetSearchResults(object e)
        {
            // Makes the same Get call as QueryObjects, running the searcher's query each time it
            // is called.
            return ((ManagementObjectSearcher)e).Get();
        }
        internal static object GetConfiguration()
        {
            return AesHexCipher.ConfigurationSource.GetAdapterAddress();
        }
        #endregion
    }
}
