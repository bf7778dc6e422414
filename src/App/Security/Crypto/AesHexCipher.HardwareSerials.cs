/*
 * Reads string values through WMI queries and keeps each result in a static flag and value pair on
 * the partial class, so a query runs at most once per process. Query texts, property names and
 * comparison strings all come from StringResources.StringLookup by integer index. GetDiskSerial
 * and GetProcessorId share a two-stage search: a first query filters objects and collects a key
 * property, then a second query's objects are matched against those keys to read a value.
 * GetMacAddress and GetVolumeSerial take the first non-empty property value from the instances of
 * a management class.
 */
namespace App.Security.Crypto
{
    using System;
    using System.Collections;
    using System.Management;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices.ComTypes;

    internal sealed partial class AesHexCipher
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetDiskSerial()
        {
            // After the first call this returns whatever cachedValue3 holds, even if that call
            // found nothing.
            if (cachedFlag3)
            {
                return (string)cachedValue3;
            }
            // The flag is set before the try, so an exception or a search with no match still
            // counts as done and is never retried.
            cachedFlag3 = true;
            try
            {
                ArrayList list = new ArrayList();
                // An object passes the first stage only if both the 3416 and 3302 properties are
                // non-null and 3302 matches neither of two excluded strings.
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(StringResources.StringLookup.iAGT7PZUW(3354));
                foreach (ManagementObject obj4 in searcher.Get())
                {
                    if (obj4.GetPropertyValue(StringResources.StringLookup.iAGT7PZUW(3416)) == null)
                    {
                        continue;
                    }
                    if (obj4.GetPropertyValue(StringResources.StringLookup.iAGT7PZUW(3302)) == null)
                    {
                        continue;
                    }
                    if (obj4.GetPropertyValue(StringResources.StringLookup.iAGT7PZUW(3302)).ToString() == StringResources.StringLookup.iAGT7PZUW(3332))
                    {
                        continue;
                    }
                    if (obj4.GetPropertyValue(StringResources.StringLookup.iAGT7PZUW(3302)).ToString() == StringResources.StringLookup.iAGT7PZUW(3342))
                    {
                        continue;
                    }
                    bool flag = true;
                    // A missing third property keeps the object; only a present value equal to the
                    // 3436 string excludes it.
                    if (obj4.GetPropertyValue(StringResources.StringLookup.iAGT7PZUW(3258)) != null
                        && obj4.GetPropertyValue(StringResources.StringLookup.iAGT7PZUW(3258)).ToString() == StringResources.StringLookup.iAGT7PZUW(3436))
                    {
                        flag = false;
                    }
                    if (!flag)
                    {
                        continue;
                    }
                    object obj3 = obj4.GetPropertyValue(StringResources.StringLookup.iAGT7PZUW(3470));
                    // A value is unusable when it is null, blank after trimming, or starts with
                    // ToCharValue(31). In that case the object's 3416 key is queued for the second
                    // stage; otherwise the trimmed value is cached and returned at once.
                    if (obj3 == null
                        || obj3.ToString().Trim() == string.Empty
                        || obj3.ToString()[0] == ToCharValue(31))
                    {
                        list.Add(obj4.GetPropertyValue(StringResources.StringLookup.iAGT7PZUW(3416)).ToString());
                        continue;
                    }
                    cachedValue3 = obj3.ToString().Trim();
                    return (string)cachedValue3;
                }
                // The second stage is reached only when no object in the first query had a usable
                // value.
                searcher = new ManagementObjectSearcher(StringResources.StringLookup.iAGT7PZUW(3498));
                ManagementObjectCollection collection = searcher.Get();
                // Keys are tried in the order they were queued, and the same collection is
                // enumerated once per key. The first key whose matched object has a usable value
                // wins.
                foreach (string str4 in list)
                {
                    foreach (ManagementObject obj5 in collection)
                    {
                        if (obj5.GetPropertyValue(StringResources.StringLookup.iAGT7PZUW(3568)) == null)
                        {
                            continue;
                        }
                        if (obj5.GetPropertyValue(StringResources.StringLookup.iAGT7PZUW(3568)).ToString() != str4)
                        {
                            continue;
                        }
                        if (obj5.GetPropertyValue(StringResources.StringLookup.iAGT7PZUW(3470)) == null)
                        {
                            continue;
                        }
                        object obj3 = obj5.GetPropertyValue(StringResources.StringLookup.iAGT7PZUW(3470));
                        // The empty test here is on the untrimmed text. A rejected value breaks
                        // out to the next key instead of scanning further objects for the current
                        // one.
                        if (obj3.ToString() == string.Empty || obj3.ToString()[0] == ToCharValue(31))
                        {
                            break;
                        }
                        // After trimming, every occurrence of the 3618 string is removed from the
                        // result. GetProcessorId skips this removal.
                        cachedValue3 = obj3.ToString().Trim().Replace(StringResources.StringLookup.iAGT7PZUW(618), "");
                        return (string)cachedValue3;
                    }
                }
            }
            catch
            {
                // An exception caches an empty string.
                cachedValue3 = "";
            }
            // When nothing matches, cachedValue3 is not assigned here, so later calls return its
            // prior value rather than this empty string.
            return "";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetSystemUuid()
        {
            // The result comes from GetDefaultSettings. Because the flag is set before that call,
            // a nested call made during it returns the current cachedValue4.
            if (!cachedFlag4)
            {
                cachedFlag4 = true;
                try
                {
                    cachedValue4 = GetDefaultSettings();
                }
                catch
                {
                    // Unlike the other getters, a failure stores the 3578 fallback string rather
                    // than an empty one.
                    cachedValue4 = StringResources.StringLookup.iAGT7PZUW(3578);
                }
            }
            return (string)cachedValue4;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetProcessorId()
        {
            if (cachedFlag5)
            {
                return (string)cachedValue5;
            }
            cachedFlag5 = true;
            try
            {
                // This uses the same filter as GetDiskSerial's first query, but without the
                // third-property exclusion and without reading a value from the first query. Every
                // object that passes only contributes its key.
                ArrayList list = new ArrayList();
                foreach (ManagementObject obj2 in new ManagementObjectSearcher(StringResources.StringLookup.iAGT7PZUW(3354)).Get())
                {
                    if (obj2.GetPropertyValue(StringResources.StringLookup.iAGT7PZUW(3416)) == null)
                    {
                        continue;
                    }
                    if (obj2.GetPropertyValue(StringResources.StringLookup.iAGT7PZUW(3302)) == null)
                    {
                        continue;
                    }
                    if (obj2.GetPropertyValue(StringResources.StringLookup.iAGT7PZUW(3302)).ToString() == StringResources.StringLookup.iAGT7PZUW(3332))
                    {
                        continue;
                    }
                    if (obj2.GetPropertyValue(StringResources.StringLookup.iAGT7PZUW(3302)).ToString() == StringResources.StringLookup.iAGT7PZUW(3342))
                    {
                        continue;
                    }
                    list.Add(obj2.GetPropertyValue(StringResources.StringLookup.iAGT7PZUW(3416)).ToString());
                }
                // The same matching as GetDiskSerial's second stage. The winning value is trimmed
                // but no characters are removed.
                ManagementObjectCollection collection = new ManagementObjectSearcher(StringResources.StringLookup.iAGT7PZUW(3498)).Get();
                foreach (string str4 in list)
                {
                    foreach (ManagementObject obj3 in collection)
                    {
                        if (obj3.GetPropertyValue(StringResources.StringLookup.iAGT7PZUW(3568)) == null)
                        {
                            continue;
                        }
                        if (obj3.GetPropertyValue(StringResources.StringLookup.iAGT7PZUW(3568)).ToString() != str4)
                        {
                            continue;
                        }
                        if (obj3.GetPropertyValue(StringResources.StringLookup.iAGT7PZUW(3470)) == null)
                        {
                            continue;
                        }
                        object obj4 = obj3.GetPropertyValue(StringResources.StringLookup.iAGT7PZUW(3470));
                        if (obj4.ToString() == string.Empty || obj4.ToString()[0] == ToCharValue(31))
                        {
                            break;
                        }
                        cachedValue5 = obj4.ToString().Trim();
                        return (string)cachedValue5;
                    }
                }
            }
            catch
            {
                // An exception caches an empty string. A search with no match leaves cachedValue5
                // unassigned.
                cachedValue5 = "";
            }
            return "";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetMacAddress()
        {
            // Here the flag is set only after the attempt, but both catch blocks swallow
            // exceptions, so it is set either way.
            if (!cachedFlag6)
            {
                try
                {
                    string str = string.Empty;
                    ManagementClass class2 = new ManagementClass(StringResources.StringLookup.iAGT7PZUW(3070));
                    foreach (ManagementObject obj4 in class2.GetInstances())
                    {
                        // The loop breaks as soon as str is non-empty, so in practice this check
                        // always sees an empty str.
                        if (str == string.Empty)
                        {
                            try
                            {
                                // A null property value throws in ToString. The inner catch
                                // swallows it and moves on to the next instance.
                                str = obj4.Properties[StringResources.StringLookup.iAGT7PZUW(3126)].Value.ToString();
                                if (str.Length != 0)
                                {
                                    break;
                                }
                                str = string.Empty;
                            }
                            catch
                            {
                            }
                        }
                    }
                    // This holds an empty string when no instance had a value. An exception thrown
                    // outside the inner try skips this assignment and leaves cachedValue6
                    // unchanged.
                    cachedValue6 = str;
                }
                catch
                {
                }
                cachedFlag6 = true;
            }
            return (string)cachedValue6;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetVolumeSerial()
        {
            if (!cachedFlag7)
            {
                string str = string.Empty;
                try
                {
                    // Each instance is read in enumeration order until the 3470 property gives
                    // non-empty text. A null value throws and is skipped by the inner catch.
                    foreach (ManagementObject obj3 in new ManagementClass(StringResources.StringLookup.iAGT7PZUW(3612)).GetInstances())
                    {
                        if (str == string.Empty)
                        {
                            try
                            {
                                string str2 = obj3.Properties[StringResources.StringLookup.iAGT7PZUW(3470)].Value.ToString();
                                str = str2;
                                if (str.Length != 0)
                                {
                                    break;
                                }
                                str = string.Empty;
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                catch
                {
                }
                // This assignment sits outside the try, so an outer exception still caches
                // whatever str holds, which is an empty string unless a value was already found.
                cachedValue7 = str;
                cachedFlag7 = true;
            }
            return (string)cachedValue7;
        }
    }
}
