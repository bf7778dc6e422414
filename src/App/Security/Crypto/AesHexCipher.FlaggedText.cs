using System.Runtime.CompilerServices;

namespace App.Security.Crypto
{
internal sealed partial class AesHexCipher
{
/// <summary>
/// Joins the chosen values in a fixed order and puts entry 3152 only between values, never before
/// the first. If no flag is set, the result is an empty string.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]internal static string BuildFlaggedText(bool useAlternate,bool useFooter,bool useTitle,bool useHeader)
{
string text = "";
if(useAlternate)
{
text = (string)(GetAlternateValue());
}
if(useFooter)
{
// The length check keeps a leading entry 3152 out when no earlier value was added.
if(GetLength(text) > 0)
{
text = (string)(ConcatStrings(text,StringResources.StringLookup.iAGT7PZUW(3152)));
}
text = (string)(ConcatStrings(text,GetFooter()));
}
if(useTitle)
{
if(GetLength(text) > 0)
{
text = (string)(ConcatStrings(text,StringResources.StringLookup.iAGT7PZUW(3152)));
}
text = (string)(ConcatStrings(text,GetTitle()));
}
if(useHeader)
{
if(GetLength(text) > 0)
{
text = (string)(ConcatStrings(text,StringResources.StringLookup.iAGT7PZUW(3152)));
}
text = (string)(ConcatStrings(text,GetHeader()));
}
return text;
}
/// <summary>
/// This is the same as BuildFlaggedText, except that the last slot uses GetLabel instead of
/// GetHeader. The two methods must keep the same order and separators to stay comparable.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]internal static string AssembleFlaggedText(bool useAlternate,bool useFooter,bool useTitle,bool useLabel)
{
string text = "";
if(useAlternate)
{
text = (string)(GetAlternateValue());
}
if(useFooter)
{
if(GetLength(text) > 0)
{
text = (string)(ConcatStrings(text,StringResources.StringLookup.iAGT7PZUW(3152)));
}
text = (string)(ConcatStrings(text,GetFooter()));
}
if(useTitle)
{
if(GetLength(text) > 0)
{
text = (string)(ConcatStrings(text,StringResources.StringLookup.iAGT7PZUW(3152)));
}
text = (string)(ConcatStrings(text,GetTitle()));
}
if(useLabel)
{
if(GetLength(text) > 0)
{
text = (string)(ConcatStrings(text,StringResources.StringLookup.iAGT7PZUW(3152)));
}
text = (string)(ConcatStrings(text,GetLabel()));
}
return text;
}
/// <summary>
/// Each chosen value becomes two selected bytes of its key-derived Unicode bytes, each formatted
/// with entry 3158 and followed by entry 3152. The output always has four segments plus a closing
/// pair, whatever flags are passed.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]internal static string BuildByteSegmentText(bool useAlternate,bool useFooter,bool useTitle,bool useName)
{
string text = "";
// This is called before any value is read, as in ComposeByteSegmentText. Keep it first.
SetUseMachineKeyStore(true);
if(useAlternate)
{
// Indices up to 15 are read from the result, so it must hold at least 16 bytes, or the read throws
// IndexOutOfRangeException.
byte[] alternateBytes = (byte[])(GetValueByKey(GetEncodedBytes(GetUnicodeEncoding(),GetAlternateValue())));
text = (string)(ConcatStrings(text,alternateBytes[3].ToString(StringResources.StringLookup.iAGT7PZUW(3158))));
text = (string)(ConcatThreeStrings(text,alternateBytes[11].ToString(StringResources.StringLookup.iAGT7PZUW(3158)),StringResources.StringLookup.iAGT7PZUW(3152)));
}
else
{
// When the first value is unchosen, a fixed lookup entry seeds the text. This keeps the later
// fallbacks from working on an empty string.
text = StringResources.StringLookup.iAGT7PZUW(3166);
}
if(useFooter)
{
byte[] footerBytes = (byte[])(GetValueByKey(GetEncodedBytes(GetUnicodeEncoding(),GetFooter())));
text = (string)(ConcatStrings(text,footerBytes[3].ToString(StringResources.StringLookup.iAGT7PZUW(3158))));
text = (string)(ConcatThreeStrings(text,footerBytes[11].ToString(StringResources.StringLookup.iAGT7PZUW(3158)),StringResources.StringLookup.iAGT7PZUW(3152)));
}
else
{
// An unchosen value is replaced by bytes derived from the text built so far. Reordering these
// blocks or changing any earlier segment therefore changes every later fallback segment, and with
// it the whole identifier.
byte[] textBytes = (byte[])(GetValueByKey(GetEncodedBytes(GetUnicodeEncoding(),text)));
// The fallback reads bytes 15 and 7, not the 3 and 11 used for a chosen value. Stored identifiers
// depend on these exact indices.
text = (string)(ConcatStrings(text,textBytes[15].ToString(StringResources.StringLookup.iAGT7PZUW(3158))));
text = (string)(ConcatThreeStrings(text,textBytes[7].ToString(StringResources.StringLookup.iAGT7PZUW(3158)),StringResources.StringLookup.iAGT7PZUW(3152)));
}
if(useTitle)
{
byte[] titleBytes = (byte[])(GetValueByKey(GetEncodedBytes(GetUnicodeEncoding(),GetTitle())));
text = (string)(ConcatStrings(text,titleBytes[3].ToString(StringResources.StringLookup.iAGT7PZUW(3158))));
text = (string)(ConcatThreeStrings(text,titleBytes[11].ToString(StringResources.StringLookup.iAGT7PZUW(3158)),StringResources.StringLookup.iAGT7PZUW(3152)));
}
else
{
byte[] textBytes = (byte[])(GetValueByKey(GetEncodedBytes(GetUnicodeEncoding(),text)));
// The fallback reads 2 and 14 here. Each slot uses its own pair, so two unchosen slots still add
// different bytes.
text = (string)(ConcatStrings(text,textBytes[2].ToString(StringResources.StringLookup.iAGT7PZUW(3158))));
text = (string)(ConcatThreeStrings(text,textBytes[14].ToString(StringResources.StringLookup.iAGT7PZUW(3158)),StringResources.StringLookup.iAGT7PZUW(3152)));
}
if(useName)
{
byte[] nameBytes = (byte[])(GetValueByKey(GetEncodedBytes(GetUnicodeEncoding(),GetName())));
text = (string)(ConcatStrings(text,nameBytes[3].ToString(StringResources.StringLookup.iAGT7PZUW(3158))));
text = (string)(ConcatThreeStrings(text,nameBytes[11].ToString(StringResources.StringLookup.iAGT7PZUW(3158)),StringResources.StringLookup.iAGT7PZUW(3152)));
}
else
{
byte[] textBytes = (byte[])(GetValueByKey(GetEncodedBytes(GetUnicodeEncoding(),text)));
// The fallback reads 1 and 9 here, the same pair as the closing step below, but over a shorter
// text.
text = (string)(ConcatStrings(text,textBytes[1].ToString(StringResources.StringLookup.iAGT7PZUW(3158))));
text = (string)(ConcatThreeStrings(text,textBytes[9].ToString(StringResources.StringLookup.iAGT7PZUW(3158)),StringResources.StringLookup.iAGT7PZUW(3152)));
}
// This closing pair is hashed over the whole text, so any change to an earlier segment also alters
// the last two bytes. No entry 3152 follows it, unlike the segments above.
byte[] finalBytes = (byte[])(GetValueByKey(GetEncodedBytes(GetUnicodeEncoding(),text)));
text = (string)(ConcatStrings(text,finalBytes[1].ToString(StringResources.StringLookup.iAGT7PZUW(3158))));
text = (string)(ConcatStrings(text,finalBytes[9].ToString(StringResources.StringLookup.iAGT7PZUW(3158))));
return text;
}
/// <summary>
/// This matches BuildByteSegmentText step for step, except that the last slot reads GetPath instead
/// of GetName.
/// </summary>
[MethodImpl(MethodImplOptions.NoInlining)]internal static string ComposeByteSegmentText(bool useAlternate,bool useFooter,bool useTitle,bool usePath)
{
string text = "";
SetUseMachineKeyStore(true);
if(useAlternate)
{
byte[] alternateBytes = (byte[])(GetValueByKey(GetEncodedBytes(GetUnicodeEncoding(),GetAlternateValue())));
text = (string)(ConcatStrings(text,alternateBytes[3].ToString(StringResources.StringLookup.iAGT7PZUW(3158))));
text = (string)(ConcatThreeStrings(text,alternateBytes[11].ToString(StringResources.StringLookup.iAGT7PZUW(3158)),StringResources.StringLookup.iAGT7PZUW(3152)));
}
else
{
text = StringResources.StringLookup.iAGT7PZUW(3166);
}
if(useFooter)
{
byte[] footerBytes = (byte[])(GetValueByKey(GetEncodedBytes(GetUnicodeEncoding(),GetFooter())));
text = (string)(ConcatStrings(text,footerBytes[3].ToString(StringResources.StringLookup.iAGT7PZUW(3158))));
text = (string)(ConcatThreeStrings(text,footerBytes[11].ToString(StringResources.StringLookup.iAGT7PZUW(3158)),StringResources.StringLookup.iAGT7PZUW(3152)));
}
else
{
byte[] textBytes = (byte[])(GetValueByKey(GetEncodedBytes(GetUnicodeEncoding(),text)));
text = (string)(ConcatStrings(text,textBytes[15].ToString(StringResources.StringLookup.iAGT7PZUW(3158))));
text = (string)(ConcatThreeStrings(text,textBytes[7].ToString(StringResources.StringLookup.iAGT7PZUW(3158)),StringResources.StringLookup.iAGT7PZUW(3152)));
}
if(useTitle)
{
byte[] titleBytes = (byte[])(GetValueByKey(GetEncodedBytes(GetUnicodeEncoding(),GetTitle())));
text = (string)(ConcatStrings(text,titleBytes[3].ToString(StringResources.StringLookup.iAGT7PZUW(3158))));
text = (string)(ConcatThreeStrings(text,titleBytes[11].ToString(StringResources.StringLookup.iAGT7PZUW(3158)),StringResources.StringLookup.iAGT7PZUW(3152)));
}
else
{
byte[] textBytes = (byte[])(GetValueByKey(GetEncodedBytes(GetUnicodeEncoding(),text)));
text = (string)(ConcatStrings(text,textBytes[2].ToString(StringResources.StringLookup.iAGT7PZUW(3158))));
text = (string)(ConcatThreeStrings(text,textBytes[14].ToString(StringResources.StringLookup.iAGT7PZUW(3158)),StringResources.StringLookup.iAGT7PZUW(3152)));
}
if(usePath)
{
byte[] pathBytes = (byte[])(GetValueByKey(GetEncodedBytes(GetUnicodeEncoding(),GetPath())));
text = (string)(ConcatStrings(text,pathBytes[3].ToString(StringResources.StringLookup.iAGT7PZUW(3158))));
text = (string)(ConcatThreeStrings(text,pathBytes[11].ToString(StringResources.StringLookup.iAGT7PZUW(3158)),StringResources.StringLookup.iAGT7PZUW(3152)));
}
else
{
byte[] textBytes = (byte[])(GetValueByKey(GetEncodedBytes(GetUnicodeEncoding(),text)));
text = (string)(ConcatStrings(text,textBytes[1].ToString(StringResources.StringLookup.iAGT7PZUW(3158))));
text = (string)(ConcatThreeStrings(text,textBytes[9].ToString(StringResources.StringLookup.iAGT7PZUW(3158)),StringResources.StringLookup.iAGT7PZUW(3152)));
}
byte[] finalBytes = (byte[])(GetValueByKey(GetEncodedBytes(GetUnicodeEncoding(),text)));
text = (string)(ConcatStrings(text,finalBytes[1].ToString(StringResources.StringLookup.iAGT7PZUW(3158))));
text = (string)(ConcatStrings(text,finalBytes[9].ToString(StringResources.StringLookup.iAGT7PZUW(3158))));
return text;
}
}
}
