/*
 * Keeps an insertion-ordered dictionary by storing each pair twice: in hashTable for key lookup
 * and in entries as DictionaryEntry items in position order. Add, Clear, SetValueAt, the indexer
 * setter, Insert2 and Remove each change both stores, keeping them in agreement. Key lookup,
 * Contains and CopyTo go through hashTable, while Count, GetValueAt, Keys and Values go through
 * entries, so their order follows additions and insertions. Keys and Values build a new ArrayList
 * on each access.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;

namespace App.Security.Crypto
{
    internal sealed partial class AesHexCipher
    {
        internal sealed partial class OrderedDictionary : IDictionary, ICollection, IEnumerable
        {
            /// <summary>
            /// Keyed store, used for the indexer getter, Contains and both CopyTo methods.
            /// </summary>
            private object hashTable;

            /// <summary>
            /// Positional store of DictionaryEntry pairs; Count, index access and the order of Keys
            /// and Values come from here.
            /// </summary>
            private object entries;

            public int Count
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GetEntryCount(entries);
                }
            }

            public bool IsFixedSize
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return false;
                }
            }

            public bool IsReadOnly
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return false;
                }
            }

            public bool IsSynchronized
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return false;
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [SpecialName]
            public object GetValueAt(int index)
            {
                // Reads by position in entries, so index 0 is the earliest pair added or the one
                // inserted at 0.
                return ((DictionaryEntry)GetEntryAt(entries, index)).Value;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            [SpecialName]
            public void SetValueAt(int index, object value)
            {
                if (index < 0)
                {
                    throw new ArgumentOutOfRangeException(StringResources.StringLookup.GetString(5578));
                }
                // The valid range is 0 through Count-1; with Count 3, indexes 0 to 2 succeed and 3
                // throws.
                if (index < Count)
                {
                    DictionaryEntry dictionaryEntry = (DictionaryEntry)GetEntryAt(entries, index);
                    object key = dictionaryEntry.Key;
                    // DictionaryEntry is a struct, so the fetched copy can't be edited in place; a
                    // new pair with the same key is written back, and then hashTable gets the
                    // value too.
                    SetEntryAt(entries, index, new DictionaryEntry(key, value));
                    SetHashValue(hashTable, key, value);
                }
                else
                {
                    throw new ArgumentOutOfRangeException(StringResources.StringLookup.GetString(5578));
                }
            }

            public object this[object key]
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GetHashValue(hashTable, key);
                }
                [MethodImpl(MethodImplOptions.NoInlining)]
                set
                {
                    // An existing key keeps its position, found with IndexOfKey, and gets the new
                    // value in both stores; a new key goes through Add and lands at the end.
                    if (HashContains(hashTable, key))
                    {
                        SetHashValue(hashTable, key, value);
                        SetEntryAt(entries, IndexOfKey(key), new DictionaryEntry(key, value));
                        return;
                    }
                    Add(key, value);
                }
            }

            public ICollection Keys
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    // A fresh list on each call, so changing it does not change the dictionary.
                    ArrayList keys = new ArrayList();
                    for (int i = 0; i < GetEntryCount(entries); i++)
                    {
                        AddEntry(keys, ((DictionaryEntry)GetEntryAt(entries, i)).Key);
                    }
                    return keys;
                }
            }

            public ICollection Values
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    ArrayList values = new ArrayList();
                    for (int i = 0; i < GetEntryCount(entries); i++)
                    {
                        AddEntry(values, ((DictionaryEntry)GetEntryAt(entries, i)).Value);
                    }
                    return values;
                }
            }

            public object SyncRoot
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return this;
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Add(object key, object value)
            {
                // New pairs are appended to entries, so they come last in Keys and Values.
                AddHashEntry(hashTable, key, value);
                AddEntry(entries, new DictionaryEntry(key, value));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Clear()
            {
                // Both stores are emptied so Count and lookups agree afterwards.
                ClearHashtable(hashTable);
                ClearEntries(entries);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public bool Contains(object key)
            {
                return HashContains(hashTable, key);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void CopyTo(Array array, int index)
            {
                // Copies from hashTable, not from entries.
                CopyHashtableTo(hashTable, array, index);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void CopyTo2(DictionaryEntry[] array, int index)
            {
                CopyHashtableTo(hashTable, array, index);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Insert2(int index, object key, object value)
            {
                // Index equal to Count appends. Negative or larger values throw before either
                // store changes.
                if (index < 0 || index > Count)
                {
                    throw new ArgumentOutOfRangeException(StringResources.StringLookup.GetString(5578));
                }
                AddHashEntry(hashTable, key, value);
                InsertEntry(entries, index, new DictionaryEntry(key, value));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Remove(object key)
            {
                // The key leaves both stores; the position to remove from entries comes from
                // IndexOfKey.
                RemoveHashKey(hashTable, key);
                RemoveEntryAt(entries, IndexOfKey(key));
            }
        }
    }
}
