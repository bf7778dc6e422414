/*
 * Fills the fields of a ControlState from a keyed document. It reads three named entries in turn
 * through the single local variable entry, and it fetches every key name by number from
 * StringResources.StringLookup. Values pass through Convert.ToBoolean, Convert.ToInt32,
 * Enum.Parse, fixed-position date parsing or a pipe-split list of pairs. Most reads sit in their
 * own try block, so a missing or malformed value gives a fixed default or leaves the field as it
 * was. An unguarded read that fails throws out of LoadLicense: fields assigned before it are
 * already changed and later ones keep their old values. Order matters where a fallback reuses an
 * earlier field, as with IsRounded and Template.
 */
using System;
using Evaluation.Limits;

namespace App.Security.Crypto
{
	internal sealed partial class AesHexCipher
	{
		internal sealed partial class ControlState
		{
            /// <summary>
            /// Precondition: document must return, for each of the three looked-up section names,
            /// an object castable to HardwareEntry. The method returns nothing and signals trouble
            /// only through exceptions from its unguarded reads.
            /// </summary>
            public void LoadLicense(AesHexCipher.ReportDocument document)
            {
                // The first entry supplies every field down to IsVirtual. A value of another type
                // makes this cast throw InvalidCastException. A null result passes the cast, but
                // the next line then throws NullReferenceException, so no field is set in either
                // case.
                AesHexCipher.HardwareEntry entry = (AesHexCipher.HardwareEntry)document[StringResources.StringLookup.Get(7802)];
                // No try here. Convert.ToBoolean returns false for a null value, parses text such
                // as "true" or "False" regardless of case and surrounding spaces, and throws
                // FormatException for any other text. That exception ends the load before any
                // other field is touched.
                this.IsBorderVisible = Convert.ToBoolean(entry[StringResources.StringLookup.Get(7838)]);
                // This shape repeats for most flags below. A present value is converted, an absent
                // one takes a fixed default, and a failed conversion is caught and mapped to that
                // same default. So IsHeaderShown ends false unless its value reads as true.
                try
                {
                    if (entry[StringResources.StringLookup.Get(8006)] != null)
                    {
                        this.IsHeaderShown = Convert.ToBoolean(entry[StringResources.StringLookup.Get(8006)]);
                    }
                    else
                    {
                        this.IsHeaderShown = false;
                    }
                }
                catch
                {
                    this.IsHeaderShown = false;
                }
                // IsFooterShown follows the same rule: false when absent, false when the text is
                // not a boolean, and otherwise whatever the value parses to.
                try
                {
                    if (entry[StringResources.StringLookup.Get(8038)] != null)
                    {
                        this.IsFooterShown = Convert.ToBoolean(entry[StringResources.StringLookup.Get(8038)]);
                    }
                    else
                    {
                        this.IsFooterShown = false;
                    }
                }
                catch
                {
                    this.IsFooterShown = false;
                }
                // Unlike the flags around it, IsShadowEnabled defaults to true. An entry without
                // this key, or with unreadable text, turns it on; only a value reading as false
                // turns it off.
                try
                {
                    if (entry[StringResources.StringLookup.Get(7900)] != null)
                    {
                        this.IsShadowEnabled = Convert.ToBoolean(entry[StringResources.StringLookup.Get(7900)]);
                    }
                    else
                    {
                        this.IsShadowEnabled = true;
                    }
                }
                catch
                {
                    this.IsShadowEnabled = true;
                }
                // IsGridVisible falls back to false in both the absent and the failing case.
                try
                {
                    if (entry[StringResources.StringLookup.Get(7956)] != null)
                    {
                        this.IsGridVisible = Convert.ToBoolean(entry[StringResources.StringLookup.Get(7956)]);
                    }
                    else
                    {
                        this.IsGridVisible = false;
                    }
                }
                catch
                {
                    this.IsGridVisible = false;
                }
                // TitleText is not read from the entry at all. Every load clears it to an empty
                // string and discards any value it held before.
                this.TitleText = "";
                // The three text fields below share one rule. A present value is copied as it is,
                // while an absent value, or any exception while reading it, leaves an empty string
                // rather than null.
                try
                {
                    if (entry[StringResources.StringLookup.Get(8114)] != null)
                    {
                        this.CaptionText = entry[StringResources.StringLookup.Get(8114)];
                    }
                    else
                    {
                        this.CaptionText = "";
                    }
                }
                catch
                {
                    this.CaptionText = "";
                }
                try
                {
                    if (entry[StringResources.StringLookup.Get(8134)] != null)
                    {
                        this.CachePath = entry[StringResources.StringLookup.Get(8134)];
                    }
                    else
                    {
                        this.CachePath = "";
                    }
                }
                catch
                {
                    this.CachePath = "";
                }
                try
                {
                    if (entry[StringResources.StringLookup.Get(8154)] != null)
                    {
                        this.DescriptionText = entry[StringResources.StringLookup.Get(8154)];
                    }
                    else
                    {
                        this.DescriptionText = "";
                    }
                }
                catch
                {
                    this.DescriptionText = "";
                }
                // No try block wraps IsVisibleOnTop or IsSaved. A present value that is not
                // boolean text throws FormatException out of the method, and every field from here
                // on keeps its state from before the call.
                if (entry[StringResources.StringLookup.Get(8330)] != null)
                {
                    this.IsVisibleOnTop = Convert.ToBoolean(entry[StringResources.StringLookup.Get(8330)]);
                }
                else
                {
                    this.IsVisibleOnTop = false;
                }
                if (entry[StringResources.StringLookup.Get(8372)] != null)
                {
                    this.IsSaved = Convert.ToBoolean(entry[StringResources.StringLookup.Get(8372)]);
                }
                else
                {
                    this.IsSaved = false;
                }
                // For IsBold the absent case sets true, but the catch is empty. A value that fails
                // conversion therefore leaves IsBold at whatever it held before LoadLicense ran,
                // not at true.
                try
                {
                    if (entry[StringResources.StringLookup.Get(8412)] != null)
                    {
                        this.IsBold = Convert.ToBoolean(entry[StringResources.StringLookup.Get(8412)]);
                    }
                    else
                    {
                        this.IsBold = true;
                    }
                }
                catch
                {
                }
                // IsItalic is false when absent. As with IsBold, a failed conversion is swallowed
                // and the earlier value survives.
                try
                {
                    if (entry[StringResources.StringLookup.Get(8456)] != null)
                    {
                        this.IsItalic = Convert.ToBoolean(entry[StringResources.StringLookup.Get(8456)]);
                    }
                    else
                    {
                        this.IsItalic = false;
                    }
                }
                catch
                {
                }
                // IsUnderlined maps both absent and unreadable values to false, so only explicit
                // true text turns it on.
                try
                {
                    if (entry[StringResources.StringLookup.Get(8494)] != null)
                    {
                        this.IsUnderlined = Convert.ToBoolean(entry[StringResources.StringLookup.Get(8494)]);
                    }
                    else
                    {
                        this.IsUnderlined = false;
                    }
                }
                catch
                {
                    this.IsUnderlined = false;
                }
                // IsResizable is true when absent. Its empty catch keeps the prior value when
                // conversion fails, the same as IsBold.
                try
                {
                    if (entry[StringResources.StringLookup.Get(8568)] != null)
                    {
                        this.IsResizable = Convert.ToBoolean(entry[StringResources.StringLookup.Get(8568)]);
                    }
                    else
                    {
                        this.IsResizable = true;
                    }
                }
                catch
                {
                }
                // IsDraggable takes false when the value is absent or cannot be converted.
                try
                {
                    if (entry[StringResources.StringLookup.Get(8618)] != null)
                    {
                        this.IsDraggable = Convert.ToBoolean(entry[StringResources.StringLookup.Get(8618)]);
                    }
                    else
                    {
                        this.IsDraggable = false;
                    }
                }
                catch
                {
                    this.IsDraggable = false;
                }
                // IsSelectable is one of the flags that default to true; absent and unreadable
                // values both give true.
                try
                {
                    if (entry[StringResources.StringLookup.Get(8656)] != null)
                    {
                        this.IsSelectable = Convert.ToBoolean(entry[StringResources.StringLookup.Get(8656)]);
                    }
                    else
                    {
                        this.IsSelectable = true;
                    }
                }
                catch
                {
                    this.IsSelectable = true;
                }
                // IsEditable, IsReadOnly2, IsWrapped, IsAutoSize, IsDocked, IsLocked, IsFlat and
                // IsChecked each read their own key and fall back to false for both absent and
                // unreadable values. An entry that omits all of them leaves every one of them off.
                try
                {
                    if (entry[StringResources.StringLookup.Get(8702)] != null)
                    {
                        this.IsEditable = Convert.ToBoolean(entry[StringResources.StringLookup.Get(8702)]);
                    }
                    else
                    {
                        this.IsEditable = false;
                    }
                }
                catch
                {
                    this.IsEditable = false;
                }
                try
                {
                    if (entry[StringResources.StringLookup.Get(8738)] != null)
                    {
                        this.IsReadOnly2 = Convert.ToBoolean(entry[StringResources.StringLookup.Get(8738)]);
                    }
                    else
                    {
                        this.IsReadOnly2 = false;
                    }
                }
                catch
                {
                    this.IsReadOnly2 = false;
                }
                try
                {
                    if (entry[StringResources.StringLookup.Get(8776)] != null)
                    {
                        this.IsWrapped = Convert.ToBoolean(entry[StringResources.StringLookup.Get(8776)]);
                    }
                    else
                    {
                        this.IsWrapped = false;
                    }
                }
                catch
                {
                    this.IsWrapped = false;
                }
                try
                {
                    if (entry[StringResources.StringLookup.Get(8822)] != null)
                    {
                        this.IsAutoSize = Convert.ToBoolean(entry[StringResources.StringLookup.Get(8822)]);
                    }
                    else
                    {
                        this.IsAutoSize = false;
                    }
                }
                catch
                {
                    this.IsAutoSize = false;
                }
                try
                {
                    if (entry[StringResources.StringLookup.Get(8860)] != null)
                    {
                        this.IsDocked = Convert.ToBoolean(entry[StringResources.StringLookup.Get(8860)]);
                    }
                    else
                    {
                        this.IsDocked = false;
                    }
                }
                catch
                {
                    this.IsDocked = false;
                }
                try
                {
                    if (entry[StringResources.StringLookup.Get(8896)] != null)
                    {
                        this.IsLocked = Convert.ToBoolean(entry[StringResources.StringLookup.Get(8896)]);
                    }
                    else
                    {
                        this.IsLocked = false;
                    }
                }
                catch
                {
                    this.IsLocked = false;
                }
                try
                {
                    if (entry[StringResources.StringLookup.Get(8938)] != null)
                    {
                        this.IsFlat = Convert.ToBoolean(entry[StringResources.StringLookup.Get(8938)]);
                    }
                    else
                    {
                        this.IsFlat = false;
                    }
                }
                catch
                {
                    this.IsFlat = false;
                }
                try
                {
                    if (entry[StringResources.StringLookup.Get(8976)] != null)
                    {
                        this.IsChecked = Convert.ToBoolean(entry[StringResources.StringLookup.Get(8976)]);
                    }
                    else
                    {
                        this.IsChecked = false;
                    }
                }
                catch
                {
                    this.IsChecked = false;
                }
                // IsDefault and IsPrimary break that run: both the absent branch and the failure
                // branch give true.
                try
                {
                    if (entry[StringResources.StringLookup.Get(9008)] != null)
                    {
                        this.IsDefault = Convert.ToBoolean(entry[StringResources.StringLookup.Get(9008)]);
                    }
                    else
                    {
                        this.IsDefault = true;
                    }
                }
                catch
                {
                    this.IsDefault = true;
                }
                try
                {
                    if (entry[StringResources.StringLookup.Get(9040)] != null)
                    {
                        this.IsPrimary = Convert.ToBoolean(entry[StringResources.StringLookup.Get(9040)]);
                    }
                    else
                    {
                        this.IsPrimary = true;
                    }
                }
                catch
                {
                    this.IsPrimary = true;
                }
                // IsDirty, IsSortable, IsExpanded, IsCollapsed, IsSelected and IsHighlighted
                // return to the false default, in both branches.
                try
                {
                    if (entry[StringResources.StringLookup.Get(9116)] != null)
                    {
                        this.IsDirty = Convert.ToBoolean(entry[StringResources.StringLookup.Get(9116)]);
                    }
                    else
                    {
                        this.IsDirty = false;
                    }
                }
                catch
                {
                    this.IsDirty = false;
                }
                try
                {
                    if (entry[StringResources.StringLookup.Get(9180)] != null)
                    {
                        this.IsSortable = Convert.ToBoolean(entry[StringResources.StringLookup.Get(9180)]);
                    }
                    else
                    {
                        this.IsSortable = false;
                    }
                }
                catch
                {
                    this.IsSortable = false;
                }
                try
                {
                    if (entry[StringResources.StringLookup.Get(9230)] != null)
                    {
                        this.IsExpanded = Convert.ToBoolean(entry[StringResources.StringLookup.Get(9230)]);
                    }
                    else
                    {
                        this.IsExpanded = false;
                    }
                }
                catch
                {
                    this.IsExpanded = false;
                }
                try
                {
                    if (entry[StringResources.StringLookup.Get(9294)] != null)
                    {
                        this.IsCollapsed = Convert.ToBoolean(entry[StringResources.StringLookup.Get(9294)]);
                    }
                    else
                    {
                        this.IsCollapsed = false;
                    }
                }
                catch
                {
                    this.IsCollapsed = false;
                }
                try
                {
                    if (entry[StringResources.StringLookup.Get(9358)] != null)
                    {
                        this.IsSelected = Convert.ToBoolean(entry[StringResources.StringLookup.Get(9358)]);
                    }
                    else
                    {
                        this.IsSelected = false;
                    }
                }
                catch
                {
                    this.IsSelected = false;
                }
                try
                {
                    if (entry[StringResources.StringLookup.Get(9428)] != null)
                    {
                        this.IsHighlighted = Convert.ToBoolean(entry[StringResources.StringLookup.Get(9428)]);
                    }
                    else
                    {
                        this.IsHighlighted = false;
                    }
                }
                catch
                {
                    this.IsHighlighted = false;
                }
                // IsHidden defaults to true, so an entry that lacks this key, or holds non-boolean
                // text for it, reports hidden.
                try
                {
                    if (entry[StringResources.StringLookup.Get(9486)] != null)
                    {
                        this.IsHidden = Convert.ToBoolean(entry[StringResources.StringLookup.Get(9486)]);
                    }
                    else
                    {
                        this.IsHidden = true;
                    }
                }
                catch
                {
                    this.IsHidden = true;
                }
                // IsPinned is false unless its value parses as true.
                try
                {
                    if (entry[StringResources.StringLookup.Get(9532)] != null)
                    {
                        this.IsPinned = Convert.ToBoolean(entry[StringResources.StringLookup.Get(9532)]);
                    }
                    else
                    {
                        this.IsPinned = false;
                    }
                }
                catch
                {
                    this.IsPinned = false;
                }
                // PaddingSize is the first integer. Convert.ToInt32 turns text such as "12" into
                // 12. An absent value, text that is not a whole number, or a number outside Int32
                // range (FormatException or OverflowException) gives 9 instead.
                try
                {
                    if (entry[StringResources.StringLookup.Get(9600)] != null)
                    {
                        this.PaddingSize = Convert.ToInt32(entry[StringResources.StringLookup.Get(9600)]);
                    }
                    else
                    {
                        this.PaddingSize = 9;
                    }
                }
                catch
                {
                    this.PaddingSize = 9;
                }
                // IsLoaded and IsValid both default to false for absent or unreadable values.
                try
                {
                    if (entry[StringResources.StringLookup.Get(9680)] != null)
                    {
                        this.IsLoaded = Convert.ToBoolean(entry[StringResources.StringLookup.Get(9680)]);
                    }
                    else
                    {
                        this.IsLoaded = false;
                    }
                }
                catch
                {
                    this.IsLoaded = false;
                }
                try
                {
                    if (entry[StringResources.StringLookup.Get(9776)] != null)
                    {
                        this.IsValid = Convert.ToBoolean(entry[StringResources.StringLookup.Get(9776)]);
                    }
                    else
                    {
                        this.IsValid = false;
                    }
                }
                catch
                {
                    this.IsValid = false;
                }
                // IsCancelled defaults to true in both the absent and the failure branch.
                try
                {
                    if (entry[StringResources.StringLookup.Get(9862)] != null)
                    {
                        this.IsCancelled = Convert.ToBoolean(entry[StringResources.StringLookup.Get(9862)]);
                    }
                    else
                    {
                        this.IsCancelled = true;
                    }
                }
                catch
                {
                    this.IsCancelled = true;
                }
                // IsTabStop and IsInitialized default to true when absent, but their catches are
                // empty. An unreadable value therefore keeps each field's earlier state.
                try
                {
                    if (entry[StringResources.StringLookup.Get(9914)] != null)
                    {
                        this.IsTabStop = Convert.ToBoolean(entry[StringResources.StringLookup.Get(9914)]);
                    }
                    else
                    {
                        this.IsTabStop = true;
                    }
                }
                catch
                {
                }
                try
                {
                    if (entry[StringResources.StringLookup.Get(9966)] != null)
                    {
                        this.IsInitialized = Convert.ToBoolean(entry[StringResources.StringLookup.Get(9966)]);
                    }
                    else
                    {
                        this.IsInitialized = true;
                    }
                }
                catch
                {
                }
                // IsRunning is unguarded. An absent value gives true, but non-boolean text throws
                // and stops the load at this point.
                if (entry[StringResources.StringLookup.Get(10172)] != null)
                {
                    this.IsRunning = Convert.ToBoolean(entry[StringResources.StringLookup.Get(10172)]);
                }
                else
                {
                    this.IsRunning = true;
                }
                // FontName, PathText and OutputPath are copied without a null check or try block.
                // An absent key stores whatever the indexer returns for it, which may be null
                // rather than an empty string.
                this.FontName = entry[StringResources.StringLookup.Get(10264)];
                this.PathText = entry[StringResources.StringLookup.Get(10334)];
                this.OutputPath = entry[StringResources.StringLookup.Get(10414)];
                // FilterText uses the check-then-copy shape, with an empty string for absent or
                // failing reads.
                try
                {
                    if (entry[StringResources.StringLookup.Get(10454)] != null)
                    {
                        this.FilterText = entry[StringResources.StringLookup.Get(10454)];
                    }
                    else
                    {
                        this.FilterText = "";
                    }
                }
                catch
                {
                    this.FilterText = "";
                }
                // ValueText, KeyText and GroupText reach the same result by a different route.
                // They copy first, then replace a null result with an empty string; an exception
                // from the indexer also leaves an empty string.
                try
                {
                    this.ValueText = entry[StringResources.StringLookup.Get(10388)];
                    if (this.ValueText == null)
                    {
                        this.ValueText = "";
                    }
                }
                catch
                {
                    this.ValueText = "";
                }
                // MessageText becomes an empty string when absent or when reading it throws.
                try
                {
                    if (entry[StringResources.StringLookup.Get(10850)] != null)
                    {
                        this.MessageText = entry[StringResources.StringLookup.Get(10850)];
                    }
                    else
                    {
                        this.MessageText = "";
                    }
                }
                catch
                {
                    this.MessageText = "";
                }
                // ResourcePath, like FontName, is copied as it is and may end up null.
                this.ResourcePath = entry[StringResources.StringLookup.Get(10494)];
                try
                {
                    this.KeyText = entry[StringResources.StringLookup.Get(10562)];
                    if (this.KeyText == null)
                    {
                        this.KeyText = "";
                    }
                }
                catch
                {
                    this.KeyText = "";
                }
                try
                {
                    this.GroupText = entry[StringResources.StringLookup.Get(10612)];
                    if (this.GroupText == null)
                    {
                        this.GroupText = "";
                    }
                }
                catch
                {
                    this.GroupText = "";
                }
                // IsRequired is unguarded. A null value converts to false, and non-boolean text
                // throws out of the method.
                this.IsRequired = Convert.ToBoolean(entry[StringResources.StringLookup.Get(10686)]);
                // IsSubscribed changes only when the value is present and a non-empty string; null
                // or an empty string leaves its previous value. The cast to string throws
                // InvalidCastException for a value of another type, and nothing catches it.
                if (entry[StringResources.StringLookup.Get(10746)] != null && ((string)entry[StringResources.StringLookup.Get(10746)]).Length > 0)
                {
                    this.IsSubscribed = Convert.ToBoolean(entry[StringResources.StringLookup.Get(10746)]);
                }
                // This value is not stored in a field. It is passed, together with CryptoProvider,
                // to TraceMessage.
                TraceMessage(this.CryptoProvider, entry[StringResources.StringLookup.Get(10786)]);
                this.NameText = entry[StringResources.StringLookup.Get(10808)];
                // The attribute value is one flat string split on '|' and read as alternating
                // names and values. Nothing guards the cast, so a null value makes Split throw
                // NullReferenceException.
                string attributeText = (string)entry[StringResources.StringLookup.Get(10922)];
                string[] parts = attributeText.Split(new char[]
                {
                    '|'
                });
                // Integer division means only whole pairs are added. For example, "a|b|c|d" splits
                // into 4 parts and gives two calls, pairing a with b and c with d. "a|b|c" gives 3
                // parts, one call, and c is dropped. An empty string splits into one empty part,
                // so the loop runs zero times.
                for (int i = 0; i < parts.Length / 2; i++)
                {
                    // The name and the value each go through the same two Replace calls, with the
                    // first pair of looked-up strings applied before the second. The second
                    // replacement therefore also sees any text produced by the first. The
                    // rewritten pair is then passed to AddEntry with this.Attributes.
                    AddEntry(this.Attributes, parts[i * 2].Replace(StringResources.StringLookup.Get(10878), StringResources.StringLookup.Get(264)).Replace(StringResources.StringLookup.Get(10894), StringResources.StringLookup.Get(4622)), parts[i * 2 + 1].Replace(StringResources.StringLookup.Get(10878), StringResources.StringLookup.Get(264)).Replace(StringResources.StringLookup.Get(10894), StringResources.StringLookup.Get(4622)));
                }
                // IsVirtual is the last read from the first entry. Like IsRequired, it is
                // unguarded: null gives false and bad text throws.
                this.IsVirtual = Convert.ToBoolean(entry[StringResources.StringLookup.Get(10980)]);
                // The second entry replaces the first in entry, and every read below up to the
                // dates uses it. A failed cast here throws after all first-entry fields are
                // already set.
                entry = (AesHexCipher.HardwareEntry)document[StringResources.StringLookup.Get(11044)];
                // IsOpen is true when absent or when its text cannot be converted.
                try
                {
                    if (entry[StringResources.StringLookup.Get(12562)] != null)
                    {
                        this.IsOpen = Convert.ToBoolean(entry[StringResources.StringLookup.Get(12562)]);
                    }
                    else
                    {
                        this.IsOpen = true;
                    }
                }
                catch
                {
                    this.IsOpen = true;
                }
                // Notes has no else branch. An absent value keeps whatever Notes held before,
                // while an exception during the read clears it to an empty string.
                try
                {
                    if (entry[StringResources.StringLookup.Get(12636)] != null)
                    {
                        this.Notes = entry[StringResources.StringLookup.Get(12636)];
                    }
                }
                catch
                {
                    this.Notes = "";
                }
                // IsOpaque and IsRounded are unguarded. IsRounded must be read before the lines
                // that follow, because it seeds three other flags.
                this.IsOpaque = Convert.ToBoolean(entry[StringResources.StringLookup.Get(11074)]);
                this.IsRounded = Convert.ToBoolean(entry[StringResources.StringLookup.Get(11278)]);
                // IsBusy, IsUpdating and IsHorizontal start as copies of IsRounded, and each is
                // then overridden by its own key; an absent or unreadable key falls back to
                // IsRounded. For example, if IsRounded is true and the IsBusy key is missing,
                // IsBusy ends true. If that key reads false, IsBusy ends false whatever IsRounded
                // holds.
                this.IsBusy = this.IsRounded;
                this.IsUpdating = this.IsRounded;
                this.IsHorizontal = this.IsRounded;
                try
                {
                    if (entry[StringResources.StringLookup.Get(11408)] != null)
                    {
                        this.IsBusy = Convert.ToBoolean(entry[StringResources.StringLookup.Get(11408)]);
                    }
                    else
                    {
                        this.IsBusy = this.IsRounded;
                    }
                }
                catch
                {
                    this.IsBusy = this.IsRounded;
                }
                // IsAnimated defaults to true on its own terms, with no link to IsRounded.
                try
                {
                    if (entry[StringResources.StringLookup.Get(11124)] != null)
                    {
                        this.IsAnimated = Convert.ToBoolean(entry[StringResources.StringLookup.Get(11124)]);
                    }
                    else
                    {
                        this.IsAnimated = true;
                    }
                }
                catch
                {
                    this.IsAnimated = true;
                }
                try
                {
                    if (entry[StringResources.StringLookup.Get(11472)] != null)
                    {
                        this.IsUpdating = Convert.ToBoolean(entry[StringResources.StringLookup.Get(11472)]);
                    }
                    else
                    {
                        this.IsUpdating = this.IsRounded;
                    }
                }
                catch
                {
                    this.IsUpdating = this.IsRounded;
                }
                try
                {
                    if (entry[StringResources.StringLookup.Get(11340)] != null)
                    {
                        this.IsHorizontal = Convert.ToBoolean(entry[StringResources.StringLookup.Get(11340)]);
                    }
                    else
                    {
                        this.IsHorizontal = this.IsRounded;
                    }
                }
                catch
                {
                    this.IsHorizontal = this.IsRounded;
                }
                // IsShaded is true when absent or unreadable.
                try
                {
                    if (entry[StringResources.StringLookup.Get(11538)] != null)
                    {
                        this.IsShaded = Convert.ToBoolean(entry[StringResources.StringLookup.Get(11538)]);
                    }
                    else
                    {
                        this.IsShaded = true;
                    }
                }
                catch
                {
                    this.IsShaded = true;
                }
                // IsMultiline is unguarded. It is true when absent, but non-boolean text throws
                // and stops the load.
                if (entry[StringResources.StringLookup.Get(11174)] != null)
                {
                    this.IsMultiline = Convert.ToBoolean(entry[StringResources.StringLookup.Get(11174)]);
                }
                else
                {
                    this.IsMultiline = true;
                }
                // IsModal takes true when absent or when conversion fails.
                try
                {
                    if (entry[StringResources.StringLookup.Get(11226)] != null)
                    {
                        this.IsModal = Convert.ToBoolean(entry[StringResources.StringLookup.Get(11226)]);
                    }
                    else
                    {
                        this.IsModal = true;
                    }
                }
                catch
                {
                    this.IsModal = true;
                }
                if (entry[StringResources.StringLookup.Get(11882)] != null)
                {
                    this.IsMirrored = Convert.ToBoolean(entry[StringResources.StringLookup.Get(11882)]);
                }
                else
                {
                    this.IsMirrored = false;
                }
                if (entry[StringResources.StringLookup.Get(11624)] != null)
                {
                    this.IsMirrored = Convert.ToBoolean(entry[StringResources.StringLookup.Get(11624)]);
                }
                else
                {
                    this.IsMirrored = false;
                }
                // IsPublic is set to false on every load, whatever the entry holds.
                this.IsPublic = false;
                // IsGhosted, IsActive and IsFrozen are unguarded. Each is false when absent, and a
                // non-boolean value throws out of the method.
                if (entry[StringResources.StringLookup.Get(12936)] != null)
                {
                    this.IsGhosted = Convert.ToBoolean(entry[StringResources.StringLookup.Get(12936)]);
                }
                else
                {
                    this.IsGhosted = false;
                }
                if (entry[StringResources.StringLookup.Get(13140)] != null)
                {
                    this.IsActive = Convert.ToBoolean(entry[StringResources.StringLookup.Get(13140)]);
                }
                else
                {
                    this.IsActive = false;
                }
                if (entry[StringResources.StringLookup.Get(12986)] != null)
                {
                    this.IsFrozen = Convert.ToBoolean(entry[StringResources.StringLookup.Get(12986)]);
                }
                else
                {
                    this.IsFrozen = false;
                }
                // Enum.Parse accepts an EvaluationLimit member name, matched case-sensitively, or
                // a numeric string. Any failure, including the cast to string rejecting a value of
                // another type, is swallowed and Category keeps its prior value, just as it does
                // when the key is absent.
                try
                {
                    if (entry[StringResources.StringLookup.Get(13040)] != null)
                    {
                        this.Category = (EvaluationLimit)Enum.Parse(typeof(EvaluationLimit), (string)entry[StringResources.StringLookup.Get(13040)]);
                    }
                }
                catch
                {
                }
                // IsInverted is unguarded: null converts to false, and bad text throws.
                this.IsInverted = Convert.ToBoolean(entry[StringResources.StringLookup.Get(11984)]);
                // HasHeader falls back to false for absent or unreadable values.
                try
                {
                    if (entry[StringResources.StringLookup.Get(11726)] != null)
                    {
                        this.HasHeader = Convert.ToBoolean(entry[StringResources.StringLookup.Get(11726)]);
                    }
                    else
                    {
                        this.HasHeader = false;
                    }
                }
                catch
                {
                    this.HasHeader = false;
                }
                // IsArchived, IsDeleted and IsFocusable each default to true, in both the absent
                // and the failure branch.
                try
                {
                    if (entry[StringResources.StringLookup.Get(11764)] != null)
                    {
                        this.IsArchived = Convert.ToBoolean(entry[StringResources.StringLookup.Get(11764)]);
                    }
                    else
                    {
                        this.IsArchived = true;
                    }
                }
                catch
                {
                    this.IsArchived = true;
                }
                try
                {
                    if (entry[StringResources.StringLookup.Get(11802)] != null)
                    {
                        this.IsDeleted = Convert.ToBoolean(entry[StringResources.StringLookup.Get(11802)]);
                    }
                    else
                    {
                        this.IsDeleted = true;
                    }
                }
                catch
                {
                    this.IsDeleted = true;
                }
                try
                {
                    if (entry[StringResources.StringLookup.Get(11844)] != null)
                    {
                        this.IsFocusable = Convert.ToBoolean(entry[StringResources.StringLookup.Get(11844)]);
                    }
                    else
                    {
                        this.IsFocusable = true;
                    }
                }
                catch
                {
                    this.IsFocusable = true;
                }
                // IsAutoHide, IsTopmost and IsGlowing each default to false, in both branches.
                try
                {
                    if (entry[StringResources.StringLookup.Get(12032)] != null)
                    {
                        this.IsAutoHide = Convert.ToBoolean(entry[StringResources.StringLookup.Get(12032)]);
                    }
                    else
                    {
                        this.IsAutoHide = false;
                    }
                }
                catch
                {
                    this.IsAutoHide = false;
                }
                try
                {
                    if (entry[StringResources.StringLookup.Get(12088)] != null)
                    {
                        this.IsTopmost = Convert.ToBoolean(entry[StringResources.StringLookup.Get(12088)]);
                    }
                    else
                    {
                        this.IsTopmost = false;
                    }
                }
                catch
                {
                    this.IsTopmost = false;
                }
                try
                {
                    if (entry[StringResources.StringLookup.Get(12722)] != null)
                    {
                        this.IsGlowing = Convert.ToBoolean(entry[StringResources.StringLookup.Get(12722)]);
                    }
                    else
                    {
                        this.IsGlowing = false;
                    }
                }
                catch
                {
                    this.IsGlowing = false;
                }
                // IsHidden2 defaults to true for absent or unreadable values.
                try
                {
                    if (entry[StringResources.StringLookup.Get(12784)] != null)
                    {
                        this.IsHidden2 = Convert.ToBoolean(entry[StringResources.StringLookup.Get(12784)]);
                    }
                    else
                    {
                        this.IsHidden2 = true;
                    }
                }
                catch
                {
                    this.IsHidden2 = true;
                }
                // IsCompleted falls back to false in both branches.
                try
                {
                    if (entry[StringResources.StringLookup.Get(12856)] != null)
                    {
                        this.IsCompleted = Convert.ToBoolean(entry[StringResources.StringLookup.Get(12856)]);
                    }
                    else
                    {
                        this.IsCompleted = false;
                    }
                }
                catch
                {
                    this.IsCompleted = false;
                }
                // Anchor becomes Trial_Days only when the value's text equals the looked-up string
                // exactly; the == comparison is ordinal and case-sensitive. Any other text gives
                // Runtime_Minutes. A missing value makes ToString throw NullReferenceException,
                // which is not caught.
                if (entry[StringResources.StringLookup.Get(12162)].ToString() == StringResources.StringLookup.Get(14142))
                {
                    this.Anchor = EvaluationLimit.Trial_Days;
                }
                else
                {
                    this.Anchor = EvaluationLimit.Runtime_Minutes;
                }
                // Width is unguarded. A null value converts to 0, and text that is not a whole
                // number throws.
                this.Width = Convert.ToInt32(entry[StringResources.StringLookup.Get(12206)]);
                // ItemCount, Height, Level, RetryCount and Margin are each set only when the value
                // is present and converts to an integer. When absent or invalid, the field keeps
                // its value from before the call.
                try
                {
                    if (entry[StringResources.StringLookup.Get(13090)] != null)
                    {
                        this.ItemCount = Convert.ToInt32(entry[StringResources.StringLookup.Get(13090)]);
                    }
                }
                catch
                {
                }
                try
                {
                    if (entry[StringResources.StringLookup.Get(12250)] != null)
                    {
                        this.Height = Convert.ToInt32(entry[StringResources.StringLookup.Get(12250)]);
                    }
                }
                catch
                {
                }
                try
                {
                    if (entry[StringResources.StringLookup.Get(12292)] != null)
                    {
                        this.Level = Convert.ToInt32(entry[StringResources.StringLookup.Get(12292)]);
                    }
                }
                catch
                {
                }
                // SelectedIndex is the only integer here with an explicit default: -1 when the
                // value is absent or unreadable.
                try
                {
                    if (entry[StringResources.StringLookup.Get(12344)] != null)
                    {
                        this.SelectedIndex = Convert.ToInt32(entry[StringResources.StringLookup.Get(12344)]);
                    }
                    else
                    {
                        this.SelectedIndex = -1;
                    }
                }
                catch
                {
                    this.SelectedIndex = -1;
                }
                try
                {
                    if (entry[StringResources.StringLookup.Get(12412)] != null)
                    {
                        this.RetryCount = Convert.ToInt32(entry[StringResources.StringLookup.Get(12412)]);
                    }
                }
                catch
                {
                }
                try
                {
                    if (entry[StringResources.StringLookup.Get(12460)] != null)
                    {
                        this.Margin = Convert.ToInt32(entry[StringResources.StringLookup.Get(12460)]);
                    }
                }
                catch
                {
                }
                // The date value is read by position as eight leading characters: 0 to 3 are the
                // year, 4 and 5 the month, 6 and 7 the day, and anything after is ignored. Shorter
                // text makes Substring throw ArgumentOutOfRangeException, and non-digits make
                // Convert.ToInt32 throw. An impossible date such as month 13 makes the DateTime
                // constructor throw. All of these are swallowed and CreatedAt stays unchanged.
                try
                {
                    if (entry[StringResources.StringLookup.Get(12518)] != null)
                    {
                        string year = ((string)entry[StringResources.StringLookup.Get(12518)]).Substring(0, 4);
                        string month = ((string)entry[StringResources.StringLookup.Get(12518)]).Substring(4, 2);
                        string day = ((string)entry[StringResources.StringLookup.Get(12518)]).Substring(6, 2);
                        this.CreatedAt = new DateTime(Convert.ToInt32(year), Convert.ToInt32(month), Convert.ToInt32(day));
                    }
                }
                catch
                {
                }
                // CreatedDate uses the same eight-character layout from its own key. Its success
                // or failure does not depend on the CreatedAt parse above.
                try
                {
                    if (entry[StringResources.StringLookup.Get(13204)] != null)
                    {
                        string createdYear = ((string)entry[StringResources.StringLookup.Get(13204)]).Substring(0, 4);
                        string createdMonth = ((string)entry[StringResources.StringLookup.Get(13204)]).Substring(4, 2);
                        string createdDay = ((string)entry[StringResources.StringLookup.Get(13204)]).Substring(6, 2);
                        this.CreatedDate = new DateTime(Convert.ToInt32(createdYear), Convert.ToInt32(createdMonth), Convert.ToInt32(createdDay));
                    }
                }
                catch
                {
                }
                // The third entry supplies the icon, image, data, style and colour fields. A
                // failed cast here throws after both earlier sections are applied.
                entry = (AesHexCipher.HardwareEntry)document[StringResources.StringLookup.Get(13254)];
                // IconData is copied as it is, with no null handling.
                this.IconData = entry[StringResources.StringLookup.Get(13272)];
                try
                {
                    // A missing value makes ToString throw NullReferenceException, so in that case
                    // the catch supplies the string looked up by number 7750. The null check only
                    // matters if ToString itself returns null.
                    this.IconName = entry[StringResources.StringLookup.Get(13840)].ToString();
                    if (this.IconName == null)
                    {
                        this.IconName = StringResources.StringLookup.Get(7750);
                    }
                }
                catch
                {
                    this.IconName = StringResources.StringLookup.Get(7750);
                }
                // ImageName is copied, then a null result or an exception is turned into an empty
                // string.
                try
                {
                    this.ImageName = entry[StringResources.StringLookup.Get(13306)];
                    if (this.ImageName == null)
                    {
                        this.ImageName = "";
                    }
                }
                catch
                {
                    this.ImageName = "";
                }
                // DataSource and Tag are copied as they are and may be null.
                this.DataSource = entry[StringResources.StringLookup.Get(13348)];
                this.Tag = entry[StringResources.StringLookup.Get(13398)];
                try
                {
                    // ErrorInfo is replaced only when the value's text is non-empty. Empty text
                    // leaves it unchanged, and so does an absent value, whose ToString call throws
                    // into the empty catch.
                    if (entry[StringResources.StringLookup.Get(13438)].ToString().Length > 0)
                    {
                        this.ErrorInfo = entry[StringResources.StringLookup.Get(13438)];
                    }
                }
                catch
                {
                }
                // Template is read before StyleName because StyleName's catch falls back to it.
                this.Template = entry[StringResources.StringLookup.Get(13560)];
                try
                {
                    // StyleName has three outcomes. Non-empty text is copied, and empty text
                    // leaves StyleName unchanged. An absent value throws in ToString, and
                    // StyleName then takes Template's value.
                    if (entry[StringResources.StringLookup.Get(13612)].ToString().Length > 0)
                    {
                        this.StyleName = entry[StringResources.StringLookup.Get(13612)];
                    }
                }
                catch
                {
                    this.StyleName = this.Template;
                }
                try
                {
                    // FormatText changes only for non-empty text. An empty or absent value leaves
                    // it as it was before the call.
                    if (entry[StringResources.StringLookup.Get(13660)].ToString().Length > 0)
                    {
                        this.FormatText = entry[StringResources.StringLookup.Get(13660)];
                    }
                }
                catch
                {
                }
                // ForeColor and BackColor pass through ToColor with no try block, so an exception
                // from ToColor propagates out of the method. They are the last fields assigned, so
                // everything above is already set by then.
                this.ForeColor = ToColor(entry[StringResources.StringLookup.Get(13724)]);
                this.BackColor = ToColor(entry[StringResources.StringLookup.Get(13784)]);
            }
		}
	}
}
