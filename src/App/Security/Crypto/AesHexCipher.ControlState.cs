/*
 * Keeps key/value pairs in two stores at once: a Hashtable for lookup and an ArrayList whose items
 * are read back as DictionaryEntry values in list order. A separate enumerator walks that list by
 * holding a position into it. Most operations go through small static helpers that take a store as
 * object and cast it, so both stores must be kept in step. ControlState holds public fields whose
 * constructor fills in defaults, and its ReleaseHandle acts on the provider object stored in one
 * of them.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Core.Bootstrap;

namespace App.Security.Crypto
{
	internal sealed partial class AesHexCipher
	{
		internal sealed partial class OrderedDictionary : IDictionary, ICollection, IEnumerable
		{
			/// <summary>
			/// Removes the pair at a list position. The key is read from the list entry before that
			/// entry is removed, so the hashtable removal must come first. Swapping the two calls
			/// would read the next entry's key, or index past the end when removing the last entry.
			/// A negative index passes the guard and reaches the ArrayList indexer, which throws
			/// ArgumentOutOfRangeException itself.
			/// </summary>
			public void RemoveAt2(int index)
			{
				if (index >= Count)
				{
					throw new ArgumentOutOfRangeException(StringResources.StringLookup.iAGT7PZUW(5578));
				}
				RemoveHashKey(hashTable, ((DictionaryEntry)GetEntryAt(entries, index)).Key);
				RemoveEntryAt(entries, index);
			}

			public IEnumerator GetEntriesEnumerator()
			{
				// Each of the three enumerator methods returns a new enumerator over the same
				// list, not a copy, so changes made to the dictionary while iterating are seen on
				// the enumerator's next step.
				return new OrderedDictionaryEnumerator((ArrayList)entries);
			}

			IDictionaryEnumerator IDictionary.GetEnumerator()
			{
				return new OrderedDictionaryEnumerator((ArrayList)entries);
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return new OrderedDictionaryEnumerator((ArrayList)entries);
			}

			/// <summary>
			/// Scans in list order, calling Equals on each stored key. For stored keys "a" and "b",
			/// a search for "b" returns 1 after two comparisons. A missing key returns -1 after
			/// every entry has been checked.
			/// </summary>
			private int IndexOfKey(object key)
			{
				for (int i = 0; i < GetEntryCount(entries); i++)
				{
					DictionaryEntry dictionaryEntry = (DictionaryEntry)GetEntryAt(entries, i);
					if (dictionaryEntry.Key.Equals(key))
					{
						return i;
					}
				}
				return -1;
			}

			/// <summary>
			/// Runs ReportError before anything else, then creates both empty stores, and only then
			/// passes the instance to GSucs3BbBKkeXAOOeHF.
			/// </summary>
			public OrderedDictionary()
			{
				ReportError();
				hashTable = new Hashtable();
				entries = new ArrayList();
				GSucs3BbBKkeXAOOeHF(this);
			}

			/// <summary>
			/// Each static helper below takes its store as object and casts it, so passing the
			/// wrong kind of store throws InvalidCastException.
			/// </summary>
			internal static int GetEntryCount(object list)
			{
				return ((ArrayList)list).Count;
			}

			internal static bool AlwaysTrue()
			{
				return true;
			}

			internal static bool AlwaysFalse()
			{
				return false;
			}

			internal static object GetEntryAt(object list, int index)
			{
				return ((ArrayList)list)[index];
			}

			internal static void SetEntryAt(object list, int index, object value)
			{
				((ArrayList)list)[index] = value;
			}

			/// <summary>
			/// Indexer assignment adds a missing key or overwrites an existing one, unlike
			/// AddHashEntry.
			/// </summary>
			internal static void SetHashValue(object table, object key, object value)
			{
				((Hashtable)table)[key] = value;
			}

			internal static object GetHashValue(object table, object key)
			{
				return ((Hashtable)table)[key];
			}

			internal static bool HashContains(object table, object key)
			{
				return ((Hashtable)table).Contains(key);
			}

			/// <summary>
			/// Returns the new item's index, which equals the list count before the add.
			/// </summary>
			internal static int AddEntry(object list, object value)
			{
				return ((ArrayList)list).Add(value);
			}

			/// <summary>
			/// Hashtable.Add throws ArgumentException when the key is already present.
			/// </summary>
			internal static void AddHashEntry(object table, object key, object value)
			{
				((Hashtable)table).Add(key, value);
			}

			/// <summary>
			/// Clearing one store without the other leaves keys and list entries out of step.
			/// </summary>
			internal static void ClearHashtable(object table)
			{
				((Hashtable)table).Clear();
			}

			internal static void ClearEntries(object list)
			{
				((ArrayList)list).Clear();
			}

			/// <summary>
			/// Copies DictionaryEntry items in hashtable order, which need not match list order.
			/// </summary>
			internal static void CopyHashtableTo(object table, object array, int index)
			{
				((Hashtable)table).CopyTo((Array)array, index);
			}

			/// <summary>
			/// The index may range from 0 to the list count inclusive, and later entries shift up
			/// by one.
			/// </summary>
			internal static void InsertEntry(object list, int index, object value)
			{
				((ArrayList)list).Insert(index, value);
			}

			/// <summary>
			/// Does nothing if the key is absent.
			/// </summary>
			internal static void RemoveHashKey(object table, object key)
			{
				((Hashtable)table).Remove(key);
			}

			/// <summary>
			/// Later entries shift down by one, so list positions held elsewhere become stale.
			/// </summary>
			internal static void RemoveEntryAt(object list, int index)
			{
				((ArrayList)list).RemoveAt(index);
			}

			/// <summary>
			/// Despite its name, this only calls Bootstrapper.Warmup.
			/// </summary>
			internal static void ReportError()
			{
				Bootstrapper.Warmup();
			}
		}

		internal sealed partial class OrderedDictionaryEnumerator : IDictionaryEnumerator, IEnumerator
		{
			/// <summary>
			/// A value of -1 means before the first item; MoveNext advances the position before it
			/// checks the bound.
			/// </summary>
			private int position;
			private object entries;

			internal OrderedDictionaryEnumerator(ArrayList list)
			{
				RaiseFault();
				position = -1;
				xq9hgMBuPBu6Yr3nkPi(this);
				entries = list;
			}

			object IEnumerator.Current
			{
				get
				{
					// Returns the raw list item without casting, unlike GetCurrentEntry.
					if (position < 0 || position >= GetListCount(entries))
					{
						throw new InvalidOperationException();
					}
					return GetListItem(entries, position);
				}
			}

			/// <summary>
			/// Key and Value both go through GetCurrentEntry, so they throw
			/// InvalidOperationException under the same conditions.
			/// </summary>
			public DictionaryEntry Entry => GetCurrentEntry();

			public object Key => Entry.Key;

			public object Value => Entry.Value;

			public DictionaryEntry GetCurrentEntry()
			{
				if (position < 0 || position >= GetListCount(entries))
				{
					throw new InvalidOperationException();
				}
				return (DictionaryEntry)GetListItem(entries, position);
			}

			/// <summary>
			/// With two items, calls return true at position 0, true at 1, then false at 2. The
			/// position keeps growing on further calls, so Current stays invalid until Reset.
			/// </summary>
			public bool MoveNext()
			{
				position++;
				if (position >= GetListCount(entries))
				{
					return false;
				}
				return true;
			}

			public void Reset()
			{
				position = -1;
			}

			/// <summary>
			/// Only calls Bootstrapper.Warmup.
			/// </summary>
			internal static void RaiseFault()
			{
				Bootstrapper.Warmup();
			}

			internal static int GetListCount(object list)
			{
				return ((ArrayList)list).Count;
			}

			internal static object GetListItem(object list, int index)
			{
				return ((ArrayList)list)[index];
			}
		}

		internal sealed partial class ControlState
		{
			/// <summary>
			/// Fields not assigned in the constructor keep the language defaults of false, 0 or
			/// null.
			/// </summary>
			public bool IsBorderVisible;

			public bool IsShadowEnabled;

			public bool IsGridVisible;

			public bool IsHeaderShown;

			public bool IsFooterShown;

			public object TitleText;

			public object CaptionText;

			public object CachePath;

			public object DescriptionText;

			public bool IsTabStop;

			public object FontName;

			public bool IsBold;

			public bool IsItalic;

			public bool IsUnderlined;

			public bool IsResizable;

			public bool IsDraggable;

			public bool IsSelectable;

			public bool IsEditable;

			public bool IsReadOnly2;

			public bool IsWrapped;

			public bool IsAutoSize;

			public bool IsDocked;

			public bool IsLocked;

			public bool IsFlat;

			public bool IsChecked;

			public bool IsDefault;

			public bool IsPrimary;

			public bool IsSortable;

			public bool IsExpanded;

			public bool IsCollapsed;

			public bool IsSelected;

			public bool IsHighlighted;

			public bool IsHidden;

			public bool IsPinned;

			public int PaddingSize;

			public bool IsLoaded;

			public bool IsInitialized;

			public object ResourcePath;

			public object GroupText;

			public object KeyText;

			public bool IsVisibleOnTop;

			public bool IsSaved;

			public bool IsDirty;

			public bool IsRequired;

			public bool IsValid;

			public bool IsCancelled;

			public bool IsRunning;

			public bool IsSubscribed;

			internal object CryptoProvider;

			public object NameText;

			public object PathText;

			public object ValueText;

			public object OutputPath;

			public object FilterText;

			public object MessageText;

			public bool IsMultiline;

			public bool IsModal;

			public bool IsOpaque;

			public bool IsAnimated;

			public bool IsRounded;

			public bool IsShaded;

			public bool IsMirrored;

			public DateTime CreatedAt;

			public object Notes;

			public bool IsPublic;

			public bool HasHeader;

			public bool IsArchived;

			public bool IsDeleted;

			public bool IsFocusable;

			public bool IsAutoHide;

			public bool IsTopmost;

			public int Level;

			public int SelectedIndex;

			public bool IsInverted;

			public Evaluation.Limits.EvaluationLimit Anchor;

			public int Width;

			public int Height;

			public int RetryCount;

			public int Margin;

			public bool IsOpen;

			public object IconData;

			public object ImageName;

			public bool IsHorizontal;

			public bool IsBusy;

			public bool IsUpdating;

			public object DataSource;

			public object Tag;

			public object ErrorInfo;

			public object Template;

			public object StyleName;

			public object FormatText;

			public System.Drawing.Color ForeColor;

			public System.Drawing.Color BackColor;

			public bool IsGlowing;

			public bool IsHidden2;

			public object Buffer;

			public bool IsCompleted;

			public bool IsGhosted;

			public object Provider;

			public object IconName;

			public bool IsActive;

			public DateTime CreatedDate;

			public bool IsFrozen;

			public Evaluation.Limits.EvaluationLimit Category;

			public int ItemCount;

			public object Attributes;

			public bool IsVirtual;

			internal object Header;

			/// <summary>
			/// Runs RunStartup first and VDSwS9BwwDtGdRV7jhS last, with all defaults assigned in
			/// between. At construction, text fields hold empty strings or lookup results rather
			/// than null, and Buffer and Header hold empty arrays.
			/// </summary>
			public ControlState()
			{
				RunStartup();
				IsShadowEnabled = true;
				IsHeaderShown = true;
				TitleText = "";
				CaptionText = "";
				CachePath = "";
				DescriptionText = "";
				IsTabStop = true;
				FontName = "";
				IsResizable = true;
				IsSelectable = true;
				IsReadOnly2 = true;
				IsDefault = true;
				IsPrimary = true;
				IsHidden = true;
				PaddingSize = 9;
				IsInitialized = true;
				ResourcePath = "";
				GroupText = "";
				KeyText = StringResources.StringLookup.iAGT7PZUW(5592);
				IsCancelled = true;
				IsRunning = true;
				IsSubscribed = true;
				CryptoProvider = new ContentProvider();
				NameText = "";
				PathText = "";
				ValueText = "";
				OutputPath = "";
				FilterText = "";
				MessageText = "";
				IsMultiline = true;
				IsModal = true;
				IsAnimated = true;
				IsRounded = true;
				IsShaded = true;
				// CreatedAt and CreatedDate call CurrentTime separately, so the two values may
				// differ.
				CreatedAt = CurrentTime();
				Notes = "";
				IsArchived = true;
				IsDeleted = true;
				IsFocusable = true;
				Level = 5;
				// SelectedIndex is the only field set to a negative value here.
				SelectedIndex = -1;
				Width = 14;
				Height = 10;
				RetryCount = 10;
				Margin = 5;
				IsOpen = true;
				IconData = StringResources.StringLookup.iAGT7PZUW(5714);
				ImageName = "";
				IsHorizontal = true;
				IsBusy = true;
				IsUpdating = true;
				DataSource = StringResources.StringLookup.iAGT7PZUW(5740);
				Tag = StringResources.StringLookup.iAGT7PZUW(5924);
				ErrorInfo = StringResources.StringLookup.iAGT7PZUW(6568);
				Template = StringResources.StringLookup.iAGT7PZUW(6838);
				StyleName = StringResources.StringLookup.iAGT7PZUW(7182);
				FormatText = StringResources.StringLookup.iAGT7PZUW(7576);
				ForeColor = DefaultColor();
				BackColor = MakeColor(157, 211, 252);
				IsHidden2 = true;
				Buffer = new byte[0];
				Provider = new ReportDocument();
				IconName = StringResources.StringLookup.iAGT7PZUW(7750);
				CreatedDate = CurrentTime();
				ItemCount = 1;
				Attributes = new Hashtable();
				Header = new byte[0];
				VDSwS9BwwDtGdRV7jhS(this);
			}

			/// <summary>
			/// Clears the algorithm only when both the provider and its state are non-null.
			/// GetProviderState is called again for the clear rather than its result being kept
			/// from the check.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void ReleaseHandle()
			{
				if (CryptoProvider != null && GetProviderState(CryptoProvider) != null)
				{
					ClearAlgorithm(GetProviderState(CryptoProvider));
				}
			}
		}
	}
}
