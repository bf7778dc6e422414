/*
 * Reads single text values from WMI instances, keeping several of them in static fields shared
 * across the partial class. Each query method builds a ManagementClass from a looked-up class name
 * and walks its instances through the helper enumerator calls. It takes the first property value
 * that qualifies, then disposes the enumerator, collection and class in a finally block. The
 * cached getters pair a cachedFlagN with a cachedValueN, so once the flag is set, later calls
 * return the stored value without querying again. Two composers join ResolveFirstValue,
 * ResolveSecondValue and ResolveThirdValue with a looked-up separator string.
 */
using System.Management;
using System.Runtime.CompilerServices;

namespace App.Security.Crypto
{
	internal sealed partial class AesHexCipher
	{
		/// <summary>
		/// Scans instances of the class named by key 3654 and caches the first qualifying value
		/// with any key-3770 text removed; an empty string stands when nothing matched.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string QueryFirstWmiValue()
		{
			// The flag is checked before any query, so once it is set the method only returns
			// cachedValue8.
			if (!cachedFlag8)
			{
				try
				{
					string text = string.Empty;
					ManagementClass managementClass = new ManagementClass(StringResources.StringLookup.iAGT7PZUW(3654));
					ManagementObjectCollection managementObjectCollection = (ManagementObjectCollection)GetInstances2(managementClass);
					ManagementObjectCollection.ManagementObjectEnumerator enumerator = (ManagementObjectCollection.ManagementObjectEnumerator)GetCollectionEnumerator(managementObjectCollection);
					try
					{
						while (MoveNextObject(enumerator))
						{
							ManagementObject managementObject = (ManagementObject)GetCurrentObject(enumerator);
							// The stop test sits at the top of the loop, so after an object
							// supplies a value the next iteration ends the scan and the first
							// match wins.
							if (!AreEqual(text, string.Empty))
							{
								break;
							}
							// A failure while reading one object's properties is swallowed here,
							// so the scan moves on to the next instance.
							try
							{
								// An instance qualifies only when the key-3724 property is present
								// and true and the key-3746 property is non-null; that value is
								// then turned into text with ToString.
								if (GetObjectProperty(managementObject, StringResources.StringLookup.iAGT7PZUW(3724)) != null
									&& (bool)GetObjectProperty(managementObject, StringResources.StringLookup.iAGT7PZUW(3724))
									&& GetObjectProperty(managementObject, StringResources.StringLookup.iAGT7PZUW(3746)) != null)
								{
									text = GetObjectProperty(managementObject, StringResources.StringLookup.iAGT7PZUW(3746)).ToString();
									// Every occurrence of the key-3770 string is removed from the
									// value.
									text = (string)ReplaceText(text, StringResources.StringLookup.iAGT7PZUW(3770), "");
								}
							}
							catch
							{
							}
						}
					}
					finally
					{
						// This runs on break and on exceptions alike, so the enumerator, the
						// collection and the class are always disposed once they exist.
						if (enumerator != null)
						{
							DisposeObject(enumerator);
						}
						DisposeObject(managementObjectCollection);
						DisposeObject(managementClass);
					}
					// Reached only when the whole query succeeded; if anything above throws,
					// cachedValue8 keeps whatever it held before.
					cachedValue8 = text;
				}
				catch
				{
				}
				// Set even after a failed query, so a failure is not retried on later calls.
				cachedFlag8 = true;
			}
			if (AreEqual(cachedValue8, string.Empty))
			{
				cachedValue8 = "";
			}
			return (string)cachedValue8;
		}

		/// <summary>
		/// Works like QueryFirstWmiValue but asks GetConfiguration first and falls back to the
		/// key-3654 scan only when that text has length zero; WMI values are upper-cased before the
		/// key-3770 string is stripped.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string LoadCachedWmiValue()
		{
			if (!cachedFlag9)
			{
				try
				{
					string text = (string)GetConfiguration();
					// A non-empty configured value is cached as is, with no upper-casing or
					// stripping.
					if (GetLength(text) == 0)
					{
						text = string.Empty;
						ManagementClass managementClass = new ManagementClass(StringResources.StringLookup.iAGT7PZUW(3654));
						ManagementObjectCollection managementObjectCollection = (ManagementObjectCollection)GetInstances2(managementClass);
						ManagementObjectCollection.ManagementObjectEnumerator enumerator = (ManagementObjectCollection.ManagementObjectEnumerator)GetCollectionEnumerator(managementObjectCollection);
						try
						{
							while (MoveNextObject(enumerator))
							{
								ManagementObject managementObject = (ManagementObject)GetCurrentObject(enumerator);
								if (!AreEqual(text, string.Empty))
								{
									break;
								}
								try
								{
									// The extra length check skips an instance whose key-3746
									// value is empty instead of letting it end the search.
									if (GetObjectProperty(managementObject, StringResources.StringLookup.iAGT7PZUW(3724)) != null
										&& (bool)GetObjectProperty(managementObject, StringResources.StringLookup.iAGT7PZUW(3724))
										&& GetObjectProperty(managementObject, StringResources.StringLookup.iAGT7PZUW(3746)) != null
										&& GetLength(GetObjectProperty(managementObject, StringResources.StringLookup.iAGT7PZUW(3746)).ToString()) > 0)
									{
										text = (string)ToUpperText(GetObjectProperty(managementObject, StringResources.StringLookup.iAGT7PZUW(3746)).ToString());
										text = (string)ReplaceText(text, StringResources.StringLookup.iAGT7PZUW(3770), "");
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
							DisposeObject(managementObjectCollection);
							DisposeObject(managementClass);
						}
					}
					cachedValue9 = text;
				}
				catch
				{
				}
				cachedFlag9 = true;
			}
			if (AreEqual(cachedValue9, string.Empty))
			{
				cachedValue9 = "";
			}
			return (string)cachedValue9;
		}

		/// <summary>
		/// Combines ResolveFirstValue, the key-3152 string and ResolveSecondValue once; if either
		/// resolver throws, the exception is swallowed, the flag is still set, and the earlier
		/// cachedValue10 is returned.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ComposeCachedText()
		{
			if (!cachedFlag10)
			{
				try
				{
					cachedValue10 = ConcatThreeStrings(ResolveFirstValue(), StringResources.StringLookup.iAGT7PZUW(3152), ResolveSecondValue());
				}
				catch
				{
				}
				cachedFlag10 = true;
			}
			if (AreEqual(cachedValue10, string.Empty))
			{
				cachedValue10 = "";
			}
			return (string)cachedValue10;
		}

		/// <summary>
		/// Places three resolved values in a five-slot array with the key-3152 string between each
		/// pair, hands it to JoinStrings, and caches the result with the same swallow-and-mark
		/// pattern.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string JoinCachedParts()
		{
			if (!cachedFlag11)
			{
				try
				{
					string[] parts = new string[5];
					parts[0] = (string)ResolveFirstValue();
					parts[1] = StringResources.StringLookup.iAGT7PZUW(3152);
					parts[2] = (string)ResolveSecondValue();
					parts[3] = StringResources.StringLookup.iAGT7PZUW(3152);
					parts[4] = (string)ResolveThirdValue();
					cachedValue11 = JoinStrings(parts);
				}
				catch
				{
				}
				cachedFlag11 = true;
			}
			if (AreEqual(cachedValue11, string.Empty))
			{
				cachedValue11 = "";
			}
			return (string)cachedValue11;
		}

		/// <summary>
		/// There is no try block here, so an exception from ResolveFourthValue reaches the caller
		/// and leaves cachedFlag12 false, and the next call tries again.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetCachedValueA()
		{
			if (!cachedFlag12)
			{
				cachedValue12 = ResolveFourthValue();
				cachedFlag12 = true;
			}
			return (string)cachedValue12;
		}

		/// <summary>
		/// Queries the class named by key 3022 on every call with no caching, and returns the first
		/// non-empty key-3776 property value, or an empty string when none is found or any step
		/// throws.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadWmiFirstMatch()
		{
			string result;
			try
			{
				string text = string.Empty;
				ManagementClass managementClass = new ManagementClass(StringResources.StringLookup.iAGT7PZUW(3022));
				ManagementObjectCollection managementObjectCollection = (ManagementObjectCollection)GetInstances2(managementClass);
				ManagementObjectCollection.ManagementObjectEnumerator enumerator = (ManagementObjectCollection.ManagementObjectEnumerator)GetCollectionEnumerator(managementObjectCollection);
				try
				{
					while (MoveNextObject(enumerator))
					{
						ManagementObject managementObject = (ManagementObject)GetCurrentObject(enumerator);
						try
						{
							// Properties are reached through GetProperties and GetPropertyByName,
							// and each object is checked for the named property before its value
							// is read.
							if (GetPropertyByName(GetProperties(managementObject), StringResources.StringLookup.iAGT7PZUW(3776)) != null)
							{
								if (GetPropertyValue(GetPropertyByName(GetProperties(managementObject), StringResources.StringLookup.iAGT7PZUW(3776))) != null
									&& AreEqual(text, string.Empty))
								{
									text = GetPropertyValue(GetPropertyByName(GetProperties(managementObject), StringResources.StringLookup.iAGT7PZUW(3776))).ToString();
									// Unlike the key-3654 scans, a hit breaks out at once; an
									// empty value is reset to string.Empty so the scan continues
									// with the next instance.
									if (GetLength(text) != 0)
									{
										break;
									}
									text = string.Empty;
								}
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
					DisposeObject(managementObjectCollection);
					DisposeObject(managementClass);
				}
				if (AreEqual(text, string.Empty))
				{
					text = "";
				}
				result = text;
			}
			catch
			{
				// Any failure, including in building the class or the enumerator, yields an empty
				// string instead of an exception.
				result = "";
			}
			return result;
		}

		/// <summary>
		/// Same no-try caching as GetCachedValueA, wrapped around ResolveFifthValue.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetCachedItemB()
		{
			if (!cachedFlag13)
			{
				cachedValue13 = ResolveFifthValue();
				cachedFlag13 = true;
			}
			return (string)cachedValue13;
		}

		/// <summary>
		/// Same uncached scan of the key-3022 class as ReadWmiFirstMatch, reading the key-2938
		/// property instead.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadWmiSecondMatch()
		{
			string result;
			try
			{
				string text = string.Empty;
				ManagementClass managementClass = new ManagementClass(StringResources.StringLookup.iAGT7PZUW(3022));
				ManagementObjectCollection managementObjectCollection = (ManagementObjectCollection)GetInstances2(managementClass);
				ManagementObjectCollection.ManagementObjectEnumerator enumerator = (ManagementObjectCollection.ManagementObjectEnumerator)GetCollectionEnumerator(managementObjectCollection);
				try
				{
					while (MoveNextObject(enumerator))
					{
						ManagementObject managementObject = (ManagementObject)GetCurrentObject(enumerator);
						try
						{
							// Testing text first means an object is only inspected while no value
							// has been found.
							if (AreEqual(text, string.Empty))
							{
								if (GetPropertyByName(GetProperties(managementObject), StringResources.StringLookup.iAGT7PZUW(2938)) != null
									&& GetPropertyValue(GetPropertyByName(GetProperties(managementObject), StringResources.StringLookup.iAGT7PZUW(2938))) != null)
								{
									text = GetPropertyValue(GetPropertyByName(GetProperties(managementObject), StringResources.StringLookup.iAGT7PZUW(2938))).ToString();
									if (GetLength(text) != 0)
									{
										break;
									}
									text = string.Empty;
								}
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
					DisposeObject(managementObjectCollection);
					DisposeObject(managementClass);
				}
				if (AreEqual(text, string.Empty))
				{
					text = "";
				}
				result = text;
			}
			catch
			{
				result = "";
			}
			return result;
		}

		/// <summary>
		/// Same no-try caching again, wrapped around ResolveSixthValue.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string GetCachedMetricC()
		{
			if (!cachedFlag14)
			{
				cachedValue14 = ResolveSixthValue();
				cachedFlag14 = true;
			}
			return (string)cachedValue14;
		}

		/// <summary>
		/// Same scan once more, this time for the key-3470 property.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string ReadWmiThirdMatch()
		{
			string result;
			try
			{
				string text = string.Empty;
				ManagementClass managementClass = new ManagementClass(StringResources.StringLookup.iAGT7PZUW(3022));
				ManagementObjectCollection managementObjectCollection = (ManagementObjectCollection)GetInstances2(managementClass);
				ManagementObjectCollection.ManagementObjectEnumerator enumerator = (ManagementObjectCollection.ManagementObjectEnumerator)GetCollectionEnumerator(managementObjectCollection);
				try
				{
					while (MoveNextObject(enumerator))
					{
						ManagementObject managementObject = (ManagementObject)GetCurrentObject(enumerator);
						try
						{
							if (AreEqual(text, string.Empty))
							{
								if (GetPropertyByName(GetProperties(managementObject), StringResources.StringLookup.iAGT7PZUW(3470)) != null
									&& GetPropertyValue(GetPropertyByName(GetProperties(managementObject), StringResources.StringLookup.iAGT7PZUW(3470))) != null)
								{
									text = GetPropertyValue(GetPropertyByName(GetProperties(managementObject), StringResources.StringLookup.iAGT7PZUW(3470))).ToString();
									if (GetLength(text) != 0)
									{
										break;
									}
									text = string.Empty;
								}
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
					DisposeObject(managementObjectCollection);
					DisposeObject(managementClass);
				}
				if (AreEqual(text, string.Empty))
				{
					text = "";
				}
				result = text;
			}
			catch
			{
				result = "";
			}
			return result;
		}
	}
}
