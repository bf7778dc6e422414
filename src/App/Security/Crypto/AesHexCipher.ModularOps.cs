/*
 * Provides arbitrary-precision integer helpers for the cipher, plus a Windows call that reads a
 * network adapter's hardware address as a string. MultiplyByScalar, GreatestCommonDivisor,
 * ModularInverse and ModPow work on BigNumber values and reach each other through thin
 * object-typed wrappers that cast and forward to BigNumber operators. ModPow runs the extended
 * Euclidean algorithm on big numbers and hands a single-digit modulus to the 32-bit
 * ModularInverse. ConfigurationSource.GetAdapterAddress calls GetAdaptersInfo, grows its buffer
 * once if asked, and formats the first adapter's address bytes.
 */
using Core.Bootstrap;
using System;
using System.Runtime.InteropServices;

namespace App.Security.Crypto
{
    internal sealed partial class AesHexCipher
    {
        private sealed partial class ModularOps
        {
            public static BigNumber MultiplyByScalar(object value, uint scalar)
            {
                BigNumber number = (BigNumber)value;
                // One extra digit holds the final carry, since an n-digit number times a 32-bit
                // scalar fits in n+1 digits.
                BigNumber result = new BigNumber(Sign.Positive, number.Length + 1u);
                uint index = 0u;
                ulong carry = 0ul;
                // The do-while reads Digits[0] before checking Length, so it expects at least one
                // digit; each step adds the previous high word to the 64-bit product, e.g.
                // 0xFFFFFFFF × 2 = 0x1FFFFFFFE stores 0xFFFFFFFE and carries 1.
                do
                {
                    carry += (ulong)number.Digits[index] * (ulong)scalar;
                    result.Digits[index] = (uint)carry;
                    carry >>= 32;
                }
                while (++index < number.Length);
                result.Digits[index] = (uint)carry;
                // The result is normalized because the top digit is zero whenever the last carry
                // is.
                NormalizeOperand(result);
                return result;
            }

            public static BigNumber GreatestCommonDivisor(object left, object right)
            {
                BigNumber x = (BigNumber)left;
                BigNumber y = (BigNumber)right;
                BigNumber g = y;

                // Euclid's steps on big numbers run until x fits in one 32-bit digit; g keeps the
                // previous divisor, so if x reaches zero, g (equal to y) is the gcd.
                while (x.Length > 1u)
                {
                    g = x;
                    x = (BigNumber)Remainder(y, x);
                    y = g;
                }

                if (EqualsValue(x, 0u))
                {
                    return g;
                }

                // With x down to one digit, gcd(y, a) equals gcd(y mod a, a), so the rest runs on
                // 32-bit words.
                uint a = x.Digits[0];
                uint b = RemainderUInt(y, a);
                int shift = 0;

                // Binary gcd: common factors of two are counted in shift and restored at the end;
                // for a=12, b=8 this leaves 3 and 2 with shift 2, the loop below ends at a=1, and
                // 1<<2 returns 4.
                while (((b | a) & 1u) == 0u)
                {
                    b >>= 1;
                    a >>= 1;
                    shift++;
                }

                while (b != 0u)
                {
                    while ((b & 1u) == 0u)
                    {
                        b >>= 1;
                    }
                    while ((a & 1u) == 0u)
                    {
                        a >>= 1;
                    }
                    if (b < a)
                    {
                        // The difference of two odd values is even, so it is halved at once.
                        a = (a - b) >> 1;
                    }
                    else
                    {
                        b = (b - a) >> 1;
                    }
                }

                return (BigNumber)ToBigNumber(a << shift);
            }

            /// <summary>
            /// Extended Euclid on 32-bit words with unsigned coefficients: low and high follow the
            /// two alternating remainders, and the sign is settled by returning high or modulus -
            /// low depending on which remainder reaches 1. It returns 0 when value is divisible by
            /// modulus or shares a factor with it; for value 3, modulus 7, low becomes 2, remaining
            /// becomes 1, and 7 - 2 = 5 is returned, since 3 × 5 = 15 ≡ 1.
            /// </summary>
            public static uint ModularInverse(object value, uint modulus)
            {
                uint remaining = modulus;
                uint current = RemainderUInt(value, modulus);
                uint low = 0u;
                uint high = 1u;

                while (current != 0u)
                {
                    if (current == 1u)
                    {
                        return high;
                    }
                    low += remaining / current * high;
                    remaining %= current;

                    if (remaining == 0u)
                    {
                        break;
                    }
                    if (remaining == 1u)
                    {
                        return modulus - low;
                    }
                    high += current / remaining * low;
                    current %= remaining;
                }
                return 0u;
            }

            /// <summary>
            /// Computes the inverse of value modulo modulus with the extended Euclidean algorithm
            /// on big numbers; a one-digit modulus goes to ModularInverse instead.
            /// </summary>
            public static BigNumber ModPow(object value, object modulus)
            {
                if (((BigNumber)modulus).Length == 1u)
                {
                    return (BigNumber)ToBigNumber(InvertModulo(value, ((BigNumber)modulus).Digits[0]));
                }

                // products holds the last two coefficients, starting at 0 and 1, while quotients
                // and remainders keep the last two entries of the division sequence.
                BigNumber[] products = new BigNumber[2];
                products[0] = (BigNumber)FromInt(0);
                products[1] = (BigNumber)FromInt(1);
                BigNumber[] quotients = new BigNumber[2];
                BigNumber[] remainders = new BigNumber[2];
                remainders[0] = (BigNumber)FromInt(0);
                remainders[1] = (BigNumber)FromInt(0);

                int step = 0;
                BigNumber dividend = (BigNumber)modulus;
                BigNumber divisor = (BigNumber)value;
                Reducer reducer = new Reducer((BigNumber)modulus);

                while (NotEquals(divisor, 0u))
                {
                    // A coefficient update needs the quotient from two divisions earlier, so it
                    // starts only on the third pass; the older coefficient and the product are
                    // passed to the reducer built from modulus.
                    if (step > 1)
                    {
                        BigNumber next = (BigNumber)ReduceProduct(reducer, products[0], Multiply(products[1], quotients[0]));
                        products[0] = products[1];
                        products[1] = next;
                    }

                    BigNumber[] division = (BigNumber[])DivRem(dividend, divisor);
                    quotients[0] = quotients[1];
                    quotients[1] = division[0];
                    remainders[0] = remainders[1];
                    remainders[1] = division[1];
                    dividend = divisor;
                    divisor = division[1];
                    step++;
                }

                // After the loop the newest remainder is zero, so remainders[0] is the last
                // nonzero one, the gcd; anything but 1 means no inverse exists and the call
                // throws.
                if (NotEquals(remainders[0], 1u))
                {
                    throw new ArithmeticException(global::StringResources.StringLookup.GetString(4512));
                }

                // One last update produces the coefficient for value.
                return (BigNumber)ReduceProduct(reducer, products[0], Multiply(products[1], quotients[0]));
            }

            /// <summary>
            /// Only instances run the warmup; the static helpers do not pass through this
            /// constructor.
            /// </summary>
            public ModularOps()
            {
                InitializeRuntime();
            }

            /// <summary>
            /// The object-typed helpers below each cast their arguments to BigNumber or Reducer and
            /// forward to the matching operator or method, so an argument of another type throws
            /// InvalidCastException.
            /// </summary>
            internal static void NormalizeOperand(object value)
            {
                ((BigNumber)value).Normalize();
            }

            internal static object ToBigNumber(uint value)
            {
                return (BigNumber)value;
            }

            internal static Sign ResolveSign(object left, object right)
            {
                return Compare(left, right);
            }

            internal static object FromInt(int value)
            {
                return (BigNumber)value;
            }

            internal static object ScaleBy(object value, uint factor)
            {
                return MultiplyByScalar(value, factor);
            }

            internal static object ShiftLeft(object value, int shift)
            {
                return (BigNumber)value << shift;
            }

            internal static object ShiftRight(object value, int shift)
            {
                return (BigNumber)value >> shift;
            }

            internal static object Remainder(object left, object right)
            {
                return (BigNumber)left % (BigNumber)right;
            }

            internal static bool EqualsValue(object value, uint other)
            {
                return (BigNumber)value == other;
            }

            internal static uint RemainderUInt(object value, uint divisor)
            {
                return (BigNumber)value % divisor;
            }

            internal static uint InvertModulo(object value, uint modulus)
            {
                return ModularInverse(value, modulus);
            }

            internal static object Multiply(object left, object right)
            {
                return (BigNumber)left * (BigNumber)right;
            }

            internal static object ReduceProduct(object reducer, object left, object right)
            {
                return ((Reducer)reducer).Reduce((BigNumber)left, (BigNumber)right);
            }

            internal static object DivRem(object dividend, object divisor)
            {
                return DivideWithRemainder(dividend, divisor);
            }

            internal static bool NotEquals(object value, uint other)
            {
                return (BigNumber)value != other;
            }

            internal static void InitializeRuntime()
            {
                Bootstrapper.Warmup();
            }
        }

        internal partial class ConfigurationSource
        {
            /// <summary>
            /// size is passed by reference so the call can report the buffer size it needs.
            /// </summary>
            [DllImport("iphlpapi.dll", EntryPoint = "GetAdaptersInfo", CharSet = CharSet.Ansi)]
            public static extern int GetAdaptersInfo(IntPtr adapterInfo, ref long size);

            internal static string GetAdapterAddress()
            {
                string address = string.Empty;
                try
                {
                    // The first attempt allocates room for one AdapterInfo structure.
                    long size = Marshal.SizeOf(Type.GetTypeFromHandle(typeof(AdapterInfo).TypeHandle));
                    IntPtr buffer = Marshal.AllocHGlobal(new IntPtr(size));
                    int status = GetAdaptersInfo(buffer, ref size);

                    // 111 is the Win32 ERROR_BUFFER_OVERFLOW code: size now holds the required
                    // byte count, so the buffer is grown and the call retried once.
                    if (status == 111)
                    {
                        buffer = Marshal.ReAllocHGlobal(buffer, new IntPtr(size));
                        status = GetAdaptersInfo(buffer, ref size);
                    }

                    if (status == 0)
                    {
                        IntPtr current = buffer;
                        // Only the first adapter in the returned list is read; FieldFlags sets how
                        // many Address bytes are appended, each formatted with the looked-up
                        // format string.
                        AdapterInfo info = (AdapterInfo)Marshal.PtrToStructure(current, Type.GetTypeFromHandle(typeof(AdapterInfo).TypeHandle));
                        for (int i = 0; i < info.FieldFlags; i++)
                        {
                            address = (string)ConcatStrings(address, info.Address[i].ToString(global::StringResources.StringLookup.GetString(3158)));
                        }
                        Marshal.FreeHGlobal(buffer);
                    }
                    else
                    {
                        // The buffer is freed on this failure path as well as after a successful
                        // read.
                        Marshal.FreeHGlobal(buffer);
                    }
                }
                catch
                {
                }

                // Any exception is swallowed and leaves address empty, so callers get an empty
                // string rather than an error.
                if (AreEqual(address, string.Empty))
                {
                    address = "";
                }
                return address;
            }
        }
    }
}
