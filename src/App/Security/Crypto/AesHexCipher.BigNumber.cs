using System;
using System.Numerics;

namespace App.Security.Crypto
{
    internal sealed partial class AesHexCipher
    {
        /// <summary>
        /// The values match Math.Sign results, which Compare casts straight to Sign.
        /// </summary>
        private enum Sign
        {
            Negative = -1,
            Zero = 0,
            Positive = 1
        }

        /// <summary>
        /// Non-negative number held as little-endian 32-bit words; the arithmetic hands on to
        /// System.Numerics.BigInteger.
        /// </summary>
        private sealed class BigNumber
        {
            /// <summary>
            /// Length counts the words in use. Digits can be longer after Normalize, and words
            /// above Length are ignored.
            /// </summary>
            public uint Length;
            public uint[] Digits;

            // Every value ModularOps builds is non-negative, so only the magnitude is kept.
            public BigNumber(Sign sign, uint length)
            {
                Length = length;
                Digits = new uint[length];
            }

            // Keeps at least one word, so zero is one zero digit.
            public void Normalize()
            {
                while (Length > 1u && Digits[Length - 1u] == 0u)
                {
                    Length--;
                }
            }

            internal BigInteger ToInteger()
            {
                // The extra high zero byte keeps the value positive.
                byte[] bytes = new byte[Length * 4u + 1u];
                Buffer.BlockCopy(Digits, 0, bytes, 0, (int)Length * 4);
                return new BigInteger(bytes);
            }

            internal static BigNumber FromInteger(BigInteger value)
            {
                // ToByteArray is little-endian two's complement, so a positive value whose top bit
                // is set gets an extra zero byte. For example, 255 gives two bytes, FF 00.
                byte[] bytes = value.ToByteArray();
                // Rounds up so BlockCopy fits. For example, 5 bytes need (5 + 3) / 4 = 2 words.
                BigNumber result = new BigNumber(Sign.Positive, (uint)(bytes.Length + 3) / 4u);
                Buffer.BlockCopy(bytes, 0, result.Digits, 0, bytes.Length);
                result.Normalize();
                return result;
            }

            public static implicit operator BigNumber(uint value)
            {
                return FromInteger(value);
            }

            public static implicit operator BigNumber(int value)
            {
                return FromInteger(value);
            }

            public static BigNumber operator <<(BigNumber value, int shift)
            {
                return FromInteger(value.ToInteger() << shift);
            }

            public static BigNumber operator >>(BigNumber value, int shift)
            {
                return FromInteger(value.ToInteger() >> shift);
            }

            /// <summary>
            /// A zero right operand throws DivideByZeroException.
            /// </summary>
            public static BigNumber operator %(BigNumber left, BigNumber right)
            {
                return FromInteger(left.ToInteger() % right.ToInteger());
            }

            public static uint operator %(BigNumber left, uint right)
            {
                // For a non-negative left value the remainder is below right, so the cast to uint
                // cannot overflow.
                return (uint)(left.ToInteger() % right);
            }

            public static BigNumber operator *(BigNumber left, BigNumber right)
            {
                return FromInteger(left.ToInteger() * right.ToInteger());
            }

            public static bool operator ==(BigNumber left, uint right)
            {
                return left.ToInteger() == right;
            }

            public static bool operator !=(BigNumber left, uint right)
            {
                return left.ToInteger() != right;
            }
        }

        private sealed class Reducer
        {
            private readonly BigInteger modulus;

            public Reducer(BigNumber modulus)
            {
                this.modulus = modulus.ToInteger();
            }

            /// <summary>
            /// Returns (a - b) mod modulus in [0, modulus): the next extended-Euclid coefficient in
            /// ModPow.
            /// </summary>
            public BigNumber Reduce(BigNumber a, BigNumber b)
            {
                BigInteger result = (a.ToInteger() - b.ToInteger()) % modulus;
                // C# % keeps the dividend's sign, so a negative remainder is shifted up by the
                // modulus. For example, (3 - 5) % 7 = -2 becomes 5.
                return BigNumber.FromInteger(result.Sign < 0 ? result + modulus : result);
            }
        }

        private sealed partial class ModularOps
        {
            public static Sign Compare(object left, object right)
            {
                return (Sign)Math.Sign(((BigNumber)left).ToInteger().CompareTo(((BigNumber)right).ToInteger()));
            }

            public static BigNumber[] DivideWithRemainder(object dividend, object divisor)
            {
                BigInteger remainder;
                // A zero divisor throws DivideByZeroException. For non-negative values the
                // truncated quotient equals the floor.
                BigInteger quotient = BigInteger.DivRem(((BigNumber)dividend).ToInteger(), ((BigNumber)divisor).ToInteger(), out remainder);
                return new BigNumber[] { BigNumber.FromInteger(quotient), BigNumber.FromInteger(remainder) };
            }
        }
    }
}
