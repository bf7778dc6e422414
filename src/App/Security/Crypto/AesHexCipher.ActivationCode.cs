/*
 * Builds a code string from four optional inputs and reads identifier strings from the instances
 * of a management class queried through System.Management. DecodeConfigString grows one string in
 * four steps. Each enabled input adds two bytes taken from the array derived from that input. Each
 * disabled input adds two bytes derived from the string built so far, so later segments depend on
 * earlier ones. The two Read methods pick the first instance whose identifying property passes a
 * set of rejection checks, keep the text after the last backslash, and cache the result in static
 * fields after their first call.
 */
namespace App.Security.Crypto
{
    internal sealed partial class AesHexCipher
    {
        /// <summary>
        /// The result is four segments, each holding two formatted bytes and the separator from
        /// lookup 3152, followed by two more formatted bytes with no separator. Each byte is
        /// formatted with lookup 3158 as its format string. Nothing here catches exceptions, so a
        /// derived array shorter than 16 bytes makes the index access throw to the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string DecodeConfigString(bool includeAlternate, bool includeFooter, bool includeTitle, bool includeUrl)
        {
            var result = "";
            // This is called before the first GetValueByKey call, so the setting is in place for
            // every derivation below.
            SetUseMachineKeyStore(true);

            // With includeAlternate true the string starts empty, so the first segment is
            // alternate[3] then alternate[11], both formatted, then the separator.
            if (includeAlternate)
            {
                var alternateHash = (byte[])GetValueByKey(GetEncodedBytes(GetUnicodeEncoding(), GetAlternateValue()));
                result = (string)ConcatStrings(result, alternateHash[3].ToString(StringResources.StringLookup.GetString(3158)));
                result = (string)ConcatThreeStrings(result, alternateHash[11].ToString(StringResources.StringLookup.GetString(3158)), StringResources.StringLookup.GetString(3152));
            }
            else
            {
                // Without the alternate input the seed is a fixed lookup string rather than empty.
                // The footer fallback below then derives its bytes from that seed alone.
                result = StringResources.StringLookup.GetString(3166);
            }

            if (includeFooter)
            {
                var footerHash = (byte[])GetValueByKey(GetEncodedBytes(GetUnicodeEncoding(), GetFooter()));
                result = (string)ConcatStrings(result, footerHash[3].ToString(StringResources.StringLookup.GetString(3158)));
                result = (string)ConcatThreeStrings(result, footerHash[11].ToString(StringResources.StringLookup.GetString(3158)), StringResources.StringLookup.GetString(3152));
            }
            else
            {
                // The fallback derives bytes from the string built so far and uses indexes 15 and
                // 7 instead of 3 and 11. The segment therefore still changes with every earlier
                // choice.
                var resultHash = (byte[])GetValueByKey(GetEncodedBytes(GetUnicodeEncoding(), result));
                result = (string)ConcatStrings(result, resultHash[15].ToString(StringResources.StringLookup.GetString(3158)));
                result = (string)ConcatThreeStrings(result, resultHash[7].ToString(StringResources.StringLookup.GetString(3158)), StringResources.StringLookup.GetString(3152));
            }

            if (includeTitle)
            {
                var titleHash = (byte[])GetValueByKey(GetEncodedBytes(GetUnicodeEncoding(), GetTitle()));
                result = (string)ConcatStrings(result, titleHash[3].ToString(StringResources.StringLookup.GetString(3158)));
                result = (string)ConcatThreeStrings(result, titleHash[11].ToString(StringResources.StringLookup.GetString(3158)), StringResources.StringLookup.GetString(3152));
            }
            else
            {
                // Same fallback pattern with indexes 2 and 14. The input is the string that now
                // includes the footer segment.
                var resultHash = (byte[])GetValueByKey(GetEncodedBytes(GetUnicodeEncoding(), result));
                result = (string)ConcatStrings(result, resultHash[2].ToString(StringResources.StringLookup.GetString(3158)));
                result = (string)ConcatThreeStrings(result, resultHash[14].ToString(StringResources.StringLookup.GetString(3158)), StringResources.StringLookup.GetString(3152));
            }

            if (includeUrl)
            {
                var urlHash = (byte[])GetValueByKey(GetEncodedBytes(GetUnicodeEncoding(), GetUrl()));
                result = (string)ConcatStrings(result, urlHash[3].ToString(StringResources.StringLookup.GetString(3158)));
                result = (string)ConcatThreeStrings(result, urlHash[11].ToString(StringResources.StringLookup.GetString(3158)), StringResources.StringLookup.GetString(3152));
            }
            else
            {
                // Same fallback pattern with indexes 1 and 9.
                var resultHash = (byte[])GetValueByKey(GetEncodedBytes(GetUnicodeEncoding(), result));
                result = (string)ConcatStrings(result, resultHash[1].ToString(StringResources.StringLookup.GetString(3158)));
                result = (string)ConcatThreeStrings(result, resultHash[9].ToString(StringResources.StringLookup.GetString(3158)), StringResources.StringLookup.GetString(3152));
            }

            // The closing pair comes from the complete four-segment string. It uses indexes 1 and
            // 9, like the URL fallback, but has no trailing separator, so the result ends in
            // formatted bytes.
            var finalHash = (byte[])GetValueByKey(GetEncodedBytes(GetUnicodeEncoding(), result));
            result = (string)ConcatStrings(result, finalHash[1].ToString(StringResources.StringLookup.GetString(3158)));
            result = (string)ConcatStrings(result, finalHash[9].ToString(StringResources.StringLookup.GetString(3158)));
            return result;
        }

        /// <summary>
        /// Returns the cached value once cachedFlag1 is set, so the query runs at most once per
        /// process. A failed query still leaves an empty string that later calls return without
        /// retrying.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string ReadDeviceIdentifier()
        {
            if (cachedFlag1)
            {
                return (string)cachedDeviceId;
            }

            // The flag is set before the query, so an exception below still marks the lookup as
            // done, with cachedDeviceId set to empty.
            cachedFlag1 = true;
            try
            {
                string identifier = string.Empty;
                var managementClass = new System.Management.ManagementClass(StringResources.StringLookup.GetString(3180));
                var instances = (System.Management.ManagementObjectCollection)GetInstances2(managementClass);
                System.Management.ManagementObject instance;
                var enumerator = (System.Management.ManagementObjectCollection.ManagementObjectEnumerator)GetCollectionEnumerator(instances);
                try
                {
                    // Each instance is checked inside its own try. A failure reading one
                    // instance's properties is swallowed and the loop moves on to the next
                    // instance.
                    while (MoveNextObject(enumerator))
                    {
                        instance = (System.Management.ManagementObject)GetCurrentObject(enumerator);
                        try
                        {
                            // Instances are only examined while nothing has been accepted. An
                            // accepted identifier also ends the loop through the break below.
                            if (AreEqual(identifier, string.Empty))
                            {
                                // Instances that lack the property named by lookup 3214, or whose
                                // value is null, are skipped without resetting identifier.
                                if (GetPropertyByName(GetProperties(instance), StringResources.StringLookup.GetString(3214)) == null)
                                {
                                    continue;
                                }

                                if (GetPropertyValue(GetPropertyByName(GetProperties(instance), StringResources.StringLookup.GetString(3214))) == null)
                                {
                                    continue;
                                }

                                identifier = GetPropertyValue(GetPropertyByName(GetProperties(instance), StringResources.StringLookup.GetString(3214))).ToString();

                                // A value that contains the lookup 3240 text is rejected.
                                if (GetLength(identifier) > 0 && IndexOfText(identifier, StringResources.StringLookup.GetString(3240)) >= 0)
                                {
                                    identifier = "";
                                }

                                // A second property is upper-cased before the substring search.
                                // The value is rejected when that upper-cased text contains lookup
                                // 3280.
                                if (GetPropertyByName(GetProperties(instance), StringResources.StringLookup.GetString(3258)) != null
                                    && GetPropertyValue(GetPropertyByName(GetProperties(instance), StringResources.StringLookup.GetString(3258))) != null
                                    && IndexOfText(ToUpperText(GetPropertyValue(GetPropertyByName(GetProperties(instance), StringResources.StringLookup.GetString(3258))).ToString()), StringResources.StringLookup.GetString(3280)) >= 0)
                                {
                                    identifier = "";
                                }

                                // A third property equal to either lookup 3332 or lookup 3342 also
                                // rejects the value. This check runs only when the property and
                                // its value are both present.
                                if (GetPropertyByName(GetProperties(instance), StringResources.StringLookup.GetString(3302)) != null
                                    && GetPropertyValue(GetPropertyByName(GetProperties(instance), StringResources.StringLookup.GetString(3302))) != null)
                                {
                                    if (AreEqual(GetPropertyValue(GetPropertyByName(GetProperties(instance), StringResources.StringLookup.GetString(3302))).ToString(), StringResources.StringLookup.GetString(3332)))
                                    {
                                        identifier = "";
                                    }

                                    if (AreEqual(GetPropertyValue(GetPropertyByName(GetProperties(instance), StringResources.StringLookup.GetString(3302))).ToString(), StringResources.StringLookup.GetString(3342)))
                                    {
                                        identifier = "";
                                    }
                                }

                                // The first value that survives every check ends the search.
                                // Otherwise identifier is reset and the next instance is tried.
                                if (GetLength(identifier) != 0)
                                {
                                    break;
                                }

                                identifier = string.Empty;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                finally
                {
                    // The enumerator is disposed whether the loop ends by break, by running out of
                    // instances, or by an exception.
                    if (enumerator != null)
                    {
                        DisposeObject(enumerator);
                    }
                }

                if (AreEqual(identifier, string.Empty))
                {
                    identifier = "";
                }

                cachedDeviceId = identifier;
                if (GetLength(cachedDeviceId) > 0)
                {
                    // Only the part after the last backslash is kept: "A\B\C" becomes "C", and a
                    // value with no backslash is kept whole.
                    var parts = (string[])SplitText(cachedDeviceId, new[] { '\\' });
                    cachedDeviceId = parts[parts.Length - 1];
                }
            }
            catch
            {
                // Any failure while creating or querying the management class caches an empty
                // identifier.
                cachedDeviceId = "";
            }

            return (string)cachedDeviceId;
        }

        /// <summary>
        /// Mirrors ReadDeviceIdentifier but keeps its own flag and cache, and omits the upper-cased
        /// check on the second property. An instance rejected there can therefore be accepted here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string ReadAlternateDeviceIdentifier()
        {
            if (alternateLookupDone)
            {
                return (string)cachedAlternateDeviceId;
            }

            // As above, the flag is set first, so an exception caches an empty string for all
            // later calls.
            alternateLookupDone = true;
            try
            {
                string identifier = string.Empty;
                var managementClass = new System.Management.ManagementClass(StringResources.StringLookup.GetString(3180));
                var instances = (System.Management.ManagementObjectCollection)GetInstances2(managementClass);
                System.Management.ManagementObject instance;
                var enumerator = (System.Management.ManagementObjectCollection.ManagementObjectEnumerator)GetCollectionEnumerator(instances);
                try
                {
                    while (MoveNextObject(enumerator))
                    {
                        instance = (System.Management.ManagementObject)GetCurrentObject(enumerator);
                        try
                        {
                            if (AreEqual(identifier, string.Empty))
                            {
                                if (GetPropertyByName(GetProperties(instance), StringResources.StringLookup.GetString(3214)) == null)
                                {
                                    continue;
                                }

                                if (GetPropertyValue(GetPropertyByName(GetProperties(instance), StringResources.StringLookup.GetString(3214))) == null)
                                {
                                    continue;
                                }

                                identifier = GetPropertyValue(GetPropertyByName(GetProperties(instance), StringResources.StringLookup.GetString(3214))).ToString();

                                if (GetLength(identifier) > 0 && IndexOfText(identifier, StringResources.StringLookup.GetString(3240)) >= 0)
                                {
                                    identifier = "";
                                }

                                // Only the third-property equality checks remain; a match with
                                // either lookup 3332 or lookup 3342 rejects the value.
                                if (GetPropertyByName(GetProperties(instance), StringResources.StringLookup.GetString(3302)) != null
                                    && GetPropertyValue(GetPropertyByName(GetProperties(instance), StringResources.StringLookup.GetString(3302))) != null)
                                {
                                    if (AreEqual(GetPropertyValue(GetPropertyByName(GetProperties(instance), StringResources.StringLookup.GetString(3302))).ToString(), StringResources.StringLookup.GetString(3332)))
                                    {
                                        identifier = "";
                                    }

                                    if (AreEqual(GetPropertyValue(GetPropertyByName(GetProperties(instance), StringResources.StringLookup.GetString(3302))).ToString(), StringResources.StringLookup.GetString(3342)))
                                    {
                                        identifier = "";
                                    }
                                }

                                // The first surviving value ends the loop; otherwise identifier
                                // resets and the scan continues.
                                if (GetLength(identifier) != 0)
                                {
                                    break;
                                }

                                identifier = string.Empty;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        DisposeObject(enumerator);
                    }
                }

                if (AreEqual(identifier, string.Empty))
                {
                    identifier = "";
                }

                // The cache is set only after the enumerator has been disposed. The backslash
                // trimming below then applies to it, exactly as in ReadDeviceIdentifier.
                cachedAlternateDeviceId = identifier;
                if (GetLength(cachedAlternateDeviceId) > 0)
                {
                    var parts = (string[])SplitText(cachedAlternateDeviceId, new[] { '\\' });
                    cachedAlternateDeviceId = parts[parts.Length - 1];
                }
            }
            catch
            {
                cachedAlternateDeviceId = "";
            }

            return (string)cachedAlternateDeviceId;
        }
    }
}
