/*
 * Provides object-typed wrappers that cast their arguments and forward to string, Convert, Stream
 * and the cipher's stream methods. It also holds a nested ColorCodec that builds and checks
 * grouped key strings and converts colors to and from fixed-width text. The three BuildKey methods
 * share one pipeline: take source text, derive two byte arrays from it, format them into one
 * string, keep 20 characters and split those into five groups of four. IsValidToken strips
 * separators from a token and compares its first four groups against stored tags, with each
 * comparison switched on by its own flag.
 */
using System;
using System.Drawing;
using System.IO;

namespace App.Security.Crypto
{
	internal sealed partial class AesHexCipher
	{
		internal static object ResolveFirstValue()
		{
			return GetCachedValueA();
		}
		internal static object ResolveSecondValue()
		{
			return GetCachedItemB();
		}
		internal static object ResolveThirdValue()
		{
			return GetCachedMetricC();
		}
		/// <summary>
		/// Like the other object-typed wrappers here, this casts its argument first, so a value
		/// that is not a string[] fails with InvalidCastException. string.Concat then joins the
		/// elements with no separator.
		/// </summary>
		internal static object JoinStrings(object values)
		{
			return string.Concat((string[])values);
		}
		internal static object ResolveFourthValue()
		{
			return ReadWmiFirstMatch();
		}
		internal static object ResolveFifthValue()
		{
			return ReadWmiSecondMatch();
		}
		internal static object ResolveSixthValue()
		{
			return ReadWmiThirdMatch();
		}
		internal static object SubstringAt(object text, int startIndex, int length)
		{
			return ((string)text).Substring(startIndex, length);
		}
		/// <summary>
		/// Convert.ToByte(string) parses decimal text, so "255" gives 255, "256" throws
		/// OverflowException and a null string gives 0.
		/// </summary>
		internal static byte ToByteFromString(object text)
		{
			return Convert.ToByte((string)text);
		}
		/// <summary>
		/// Throws OverflowException for values outside 0 to 255 instead of wrapping, so 300 fails
		/// rather than becoming 44.
		/// </summary>
		internal static byte ToByteFromInt(int value)
		{
			return Convert.ToByte(value);
		}
		internal static void SetStreamPosition(object stream, long position)
		{
			((Stream)stream).Position = position;
		}
		/// <summary>
		/// The four InvokeTransform wrappers dispatch to the instance's stream methods, and the
		/// stream argument must be a MemoryStream, not just any Stream.
		/// </summary>
		internal static object InvokeTransformA(object cipher, object stream, bool flag)
		{
			return ((AesHexCipher)cipher).DecryptStream((MemoryStream)stream, flag);
		}
		/// <summary>
		/// Convert.ToInt32 reads base-10 text, and FromHexString relies on this to turn each
		/// three-character field into a color channel.
		/// </summary>
		internal static int ParseIntValue(object text)
		{
			return Convert.ToInt32((string)text);
		}
		internal static object InvokeTransformB(object cipher, object stream, bool flag)
		{
			return ((AesHexCipher)cipher).EncryptStream((MemoryStream)stream, flag);
		}
		internal static object ResolveSeventhValue(object value)
		{
			return BytesToHexString(value);
		}
		internal static object InvokeTransformC(object cipher, object stream, object key, bool flag)
		{
			return ((AesHexCipher)cipher).EncryptStreamWithKey((MemoryStream)stream, (byte[])key, flag);
		}
		internal static object ResolveEighthValue(object value)
		{
			return ComputeSha256Hex(value);
		}
		internal static object FromBase64Text(object text)
		{
			return Convert.FromBase64String((string)text);
		}
		internal static object InvokeTransformD(object cipher, object stream, object key, bool flag)
		{
			return ((AesHexCipher)cipher).DecryptStreamBytes((MemoryStream)stream, (byte[])key, flag);
		}
		/// <summary>
		/// string.Concat(object, object) uses each argument's ToString and treats null as empty, so
		/// ConcatObjects(null, "a") yields "a".
		/// </summary>
		internal static object ConcatObjects(object first, object second)
		{
			return string.Concat(first, second);
		}
		/// <summary>
		/// Maps the byte to the char with the same code, so 65 becomes 'A', and every byte value
		/// fits.
		/// </summary>
		internal static char ToCharFromByte(byte value)
		{
			return Convert.ToChar(value);
		}
		internal partial class ColorCodec
		{
			internal static object CachedConfigKey;
			internal static bool IsLoaded;
			internal static bool IsInitialized;
			internal static bool IsEnabled;
			internal static bool IsReady;
			/// <summary>
			/// IsValidToken compares the four tags with the four 4-character segments of a token,
			/// in the order header, middle, inner, tail.
			/// </summary>
			private static object HeaderTag;
			private static object InnerTag;
			private static object MiddleTag;
			private static object TailTag;
			private static bool IsDirty;
			internal static string GetDefaultText()
			{
				return StringResources.StringLookup.iAGT7PZUW(3818);
			}
			/// <summary>
			/// Derives a 20-character key of five 4-character groups from the text
			/// DecodeConfigString returns for the four flags.
			/// </summary>
			internal static string BuildKeyA(bool useFirst, bool useSecond, bool useThird, bool useFourth)
			{
				string key = (string)DecodeConfigString(useFirst, useSecond, useThird, useFourth);
				// These bytes come from GetValueByKey over the UTF-16 encoding of the source text,
				// and they go after the CRC bytes in the output.
				byte[] firstHash = (byte[])GetValueByKey(GetEncodedBytes(GetUnicodeEncoding(), key));
				// Called right before ComputeAscii in every builder, so keep the two calls
				// together and in this order.
				Crc32.ApplyDefault();
				byte[] secondHash = (byte[])Crc32.ComputeAscii(key);
				// The variable is reused here: from this point it accumulates the formatted bytes,
				// with the CRC bytes first.
				key = "";
				for (int i = 0; i < secondHash.Length; i++)
				{
					key = (string)ConcatStrings(key, secondHash[i].ToString(StringResources.StringLookup.iAGT7PZUW(3158)));
				}
				for (int i = 0; i < firstHash.Length; i++)
				{
					key = (string)ConcatStrings(key, firstHash[i].ToString(StringResources.StringLookup.iAGT7PZUW(3158)));
				}
				// Keeps only the first 20 characters, and SubstringAt throws
				// ArgumentOutOfRangeException if the formatted bytes give fewer.
				key = (string)SubstringAt(key, 0, 20);
				// The nine slots hold five 4-character groups at the even indexes with the
				// looked-up separator between them. For example, the characters
				// ABCDEFGHIJKLMNOPQRST become ABCD, EFGH, IJKL, MNOP and QRST joined by that
				// separator.
				string[] parts = new string[9];
				parts[0] = (string)SubstringAt(key, 0, 4);
				parts[1] = StringResources.StringLookup.iAGT7PZUW(3152);
				parts[2] = (string)SubstringAt(key, 4, 4);
				parts[3] = StringResources.StringLookup.iAGT7PZUW(3152);
				parts[4] = (string)SubstringAt(key, 8, 4);
				parts[5] = StringResources.StringLookup.iAGT7PZUW(3152);
				parts[6] = (string)SubstringAt(key, 12, 4);
				parts[7] = StringResources.StringLookup.iAGT7PZUW(3152);
				parts[8] = (string)SubstringAt(key, 16, 4);
				key = (string)JoinStrings(parts);
				return key;
			}
			/// <summary>
			/// Same pipeline as BuildKeyA, except that the source text comes from
			/// BuildByteSegmentText.
			/// </summary>
			internal static string BuildKeyB(bool useFirst, bool useSecond, bool useThird, bool useFourth)
			{
				string key = (string)BuildByteSegmentText(useFirst, useSecond, useThird, useFourth);
				byte[] firstHash = (byte[])GetValueByKey(GetEncodedBytes(GetUnicodeEncoding(), key));
				Crc32.ApplyDefault();
				byte[] secondHash = (byte[])Crc32.ComputeAscii(key);
				key = "";
				for (int i = 0; i < secondHash.Length; i++)
				{
					key = (string)ConcatStrings(key, secondHash[i].ToString(StringResources.StringLookup.iAGT7PZUW(3158)));
				}
				for (int i = 0; i < firstHash.Length; i++)
				{
					key = (string)ConcatStrings(key, firstHash[i].ToString(StringResources.StringLookup.iAGT7PZUW(3158)));
				}
				key = (string)SubstringAt(key, 0, 20);
				string[] parts = new string[9];
				parts[0] = (string)SubstringAt(key, 0, 4);
				parts[1] = StringResources.StringLookup.iAGT7PZUW(3152);
				parts[2] = (string)SubstringAt(key, 4, 4);
				parts[3] = StringResources.StringLookup.iAGT7PZUW(3152);
				parts[4] = (string)SubstringAt(key, 8, 4);
				parts[5] = StringResources.StringLookup.iAGT7PZUW(3152);
				parts[6] = (string)SubstringAt(key, 12, 4);
				parts[7] = StringResources.StringLookup.iAGT7PZUW(3152);
				parts[8] = (string)SubstringAt(key, 16, 4);
				key = (string)JoinStrings(parts);
				return key;
			}
			/// <summary>
			/// Same pipeline again, with source text from ComposeByteSegmentText. Any change to the
			/// grouping must be made in all three builders to keep their output the same shape.
			/// </summary>
			internal static string BuildKeyC(bool useFirst, bool useSecond, bool useThird, bool useFourth)
			{
				string key = (string)ComposeByteSegmentText(useFirst, useSecond, useThird, useFourth);
				byte[] firstHash = (byte[])GetValueByKey(GetEncodedBytes(GetUnicodeEncoding(), key));
				Crc32.ApplyDefault();
				byte[] secondHash = (byte[])Crc32.ComputeAscii(key);
				key = "";
				for (int i = 0; i < secondHash.Length; i++)
				{
					key = (string)ConcatStrings(key, secondHash[i].ToString(StringResources.StringLookup.iAGT7PZUW(3158)));
				}
				for (int i = 0; i < firstHash.Length; i++)
				{
					key = (string)ConcatStrings(key, firstHash[i].ToString(StringResources.StringLookup.iAGT7PZUW(3158)));
				}
				key = (string)SubstringAt(key, 0, 20);
				string[] parts = new string[9];
				parts[0] = (string)SubstringAt(key, 0, 4);
				parts[1] = StringResources.StringLookup.iAGT7PZUW(3152);
				parts[2] = (string)SubstringAt(key, 4, 4);
				parts[3] = StringResources.StringLookup.iAGT7PZUW(3152);
				parts[4] = (string)SubstringAt(key, 8, 4);
				parts[5] = StringResources.StringLookup.iAGT7PZUW(3152);
				parts[6] = (string)SubstringAt(key, 12, 4);
				parts[7] = StringResources.StringLookup.iAGT7PZUW(3152);
				parts[8] = (string)SubstringAt(key, 16, 4);
				key = (string)JoinStrings(parts);
				return key;
			}
			/// <summary>
			/// Returns the source text BuildKeyA starts from, before the byte derivation and
			/// grouping; the B and C variants do the same for their builders.
			/// </summary>
			internal static string BuildKeyVariantA(bool useFirst, bool useSecond, bool useThird, bool useFourth)
			{
				return (string)DecodeConfigString(useFirst, useSecond, useThird, useFourth);
			}
			internal static string BuildKeyVariantB(bool useFirst, bool useSecond, bool useThird, bool useFourth)
			{
				return (string)BuildByteSegmentText(useFirst, useSecond, useThird, useFourth);
			}
			internal static string BuildKeyVariantC(bool useFirst, bool useSecond, bool useThird, bool useFourth)
			{
				return (string)ComposeByteSegmentText(useFirst, useSecond, useThird, useFourth);
			}
			private ColorCodec()
			{
				WGE4lf8u5rxdOihlpIh();
				IKvoDv8VaMPCKVly6G7(this);
			}
			/// <summary>
			/// Concatenates R, G and B in that order, each formatted with the same looked-up format
			/// string.
			/// </summary>
			public static string ToHexString(Color color)
			{
				byte red = color.R;
				return (string)ConcatThreeStrings(red.ToString(StringResources.StringLookup.iAGT7PZUW(3794)), color.G.ToString(StringResources.StringLookup.iAGT7PZUW(3794)), color.B.ToString(StringResources.StringLookup.iAGT7PZUW(3794)));
			}
			/// <summary>
			/// Reads three 3-character fields at offsets 0, 3 and 6 as decimal integers, so
			/// "255128000" gives 255, 128 and 0, and text shorter than nine characters throws.
			/// </summary>
			public static Color FromHexString(object text)
			{
				return ControlState.MakeColor(ParseIntValue(SubstringAt(text, 0, 3)), ParseIntValue(SubstringAt(text, 3, 3)), ParseIntValue(SubstringAt(text, 6, 3)));
			}
			/// <summary>
			/// Copies into the destination starting at index 0, and Array.CopyTo throws if the
			/// destination is too short or the element types don't match.
			/// </summary>
			public static void CopyBytes(object source, object destination)
			{
				((Array)source).CopyTo((Array)destination, 0);
			}
			internal static bool IsValidToken(object token, bool checkFirst, bool checkSecond, bool checkThird, bool checkFourth)
			{
				// Null is rejected up front because token.ToString() would otherwise throw.
				if (token == null)
				{
					return false;
				}
				// Removes every separator and uppercases the rest, so lowercase or grouped input
				// compares like the bare uppercase form.
				string text = (string)ToUpperText(ReplaceText(token.ToString(), StringResources.StringLookup.iAGT7PZUW(3152), ""));
				// At least 16 characters are needed for the four 4-character segments checked
				// below, and any extra characters, such as a fifth group, are not checked.
				if (GetLength(text) < 16)
				{
					return false;
				}
				// Runs after the length check and before any tag is read.
				rQJHbq84hNv26iJn3Ew();
				// Each flag enables one segment check, so with all four flags false any string of
				// 16 or more characters passes.
				if (checkFirst && AreNotEqual(SubstringAt(text, 0, 4), HeaderTag))
				{
					return false;
				}
				if (checkSecond && !AreEqual(MiddleTag, SubstringAt(text, 4, 4)))
				{
					return false;
				}
				if (checkThird && AreNotEqual(SubstringAt(text, 8, 4), InnerTag))
				{
					return false;
				}
				if (checkFourth && !AreEqual(TailTag, SubstringAt(text, 12, 4)))
				{
					return false;
				}
				return true;
			}
		}
	}
}
