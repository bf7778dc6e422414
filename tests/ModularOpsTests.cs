using System;
using System.Numerics;
using System.Reflection;
using App.Security.Crypto;
using Xunit;

namespace NiDAQLib.Tests
{
    public class ModularOpsTests
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        /// <summary>
        /// Both types are private and nested in AesHexCipher, so they are reached through
        /// reflection.
        /// </summary>
        private static readonly Type Ops = typeof(AesHexCipher).GetNestedType("ModularOps", Any);
        private static readonly Type Number = typeof(AesHexCipher).GetNestedType("BigNumber", Any);

        private static object ToNumber(BigInteger value)
        {
            byte[] bytes = value.ToByteArray();
            // Rounds up to whole 32-bit words: 5 bytes need 2 words, and the unused upper bytes
            // stay zero.
            uint[] words = new uint[(bytes.Length + 3) / 4];
            Buffer.BlockCopy(bytes, 0, words, 0, bytes.Length);
            // Digits is filled after construction, so the capacity passed is the word count.
            object number = Activator.CreateInstance(Number, Enum.ToObject(typeof(AesHexCipher).GetNestedType("Sign", Any), 1), (uint)words.Length);
            words.CopyTo((uint[])Number.GetField("Digits").GetValue(number), 0);
            Number.GetMethod("Normalize").Invoke(number, null);
            return number;
        }

        private static BigInteger FromNumber(object number)
        {
            uint length = (uint)Number.GetField("Length").GetValue(number);
            // One spare zero byte keeps BigInteger from reading a top word such as 0x80000000 as
            // negative.
            byte[] bytes = new byte[length * 4 + 1];
            Buffer.BlockCopy((uint[])Number.GetField("Digits").GetValue(number), 0, bytes, 0, (int)length * 4);
            return new BigInteger(bytes);
        }

        private static BigInteger Call(string name, BigInteger left, BigInteger right)
        {
            return FromNumber(Ops.GetMethod(name, Any).Invoke(null, new[] { ToNumber(left), ToNumber(right) }));
        }

        [Theory]
        [InlineData("18446744073709551629", "4294967311", "4294967357")]
        [InlineData("4294967311", "7", "340282366920938463463374607431768211297")]
        public void GreatestCommonDivisor_OfMultiWordValues_MatchesBigInteger(string common, string left, string right)
        {
            BigInteger p = BigInteger.Parse(common), a = p * BigInteger.Parse(left), b = p * BigInteger.Parse(right);
            Assert.Equal(BigInteger.GreatestCommonDivisor(a, b), Call("GreatestCommonDivisor", a, b));
        }

        [Theory]
        [InlineData("3", "7")]
        [InlineData("65537", "340282366920938463463374607431768211297")]
        public void ModPow_ReturnsModularInverse(string value, string modulus)
        {
            BigInteger v = BigInteger.Parse(value), m = BigInteger.Parse(modulus);
            BigInteger inverse = Call("ModPow", v, m);
            Assert.True(inverse < m);
            Assert.Equal(BigInteger.One, v * inverse % m);
        }

        [Fact]
        public void ModPow_WithoutInverse_Throws()
        {
            // 4 and this modulus share the factor 2, so no inverse exists.
            BigInteger m = BigInteger.Parse("18446744073709551629") * 6;
            // Reflection wraps the thrown exception in TargetInvocationException.
            TargetInvocationException e = Assert.Throws<TargetInvocationException>(() => Call("ModPow", 4, m));
            Assert.IsType<ArithmeticException>(e.InnerException);
        }
    }
}
