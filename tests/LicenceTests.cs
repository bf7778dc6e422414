using System;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using App.Security.Crypto;
using Licensing;
using Xunit;

namespace NiDAQLib.Tests
{
    public class LicenceTests
    {
        [Fact]
        public void ValidateThrowsWhileNotRegistered()
        {
            // The flag is process-wide and the plug-in fixture sets it only once, so it is
            // restored whatever the outcome.
            bool saved = LicenseManager2.IsRegistered;
            try
            {
                LicenseManager2.IsRegistered = false;
                Assert.Throws<LicenseException>(() => LicenseManager.Validate(typeof(NIDAQInfo)));
            }
            finally
            {
                LicenseManager2.IsRegistered = saved;
            }
        }

        [Fact]
        public void LoadingUnsignedFileLeavesNotRegistered()
        {
            bool saved = LicenseManager2.IsRegistered;
            string file = Path.GetTempFileName();
            try
            {
                LicenseManager2.IsRegistered = false;
                File.WriteAllText(file, "not a signed licence");
                // A file that is not signed must leave the flag false rather than throw.
                LicenseManager2.LoadLicenseFile(file);
                Assert.False(LicenseManager2.IsRegistered);
            }
            finally
            {
                LicenseManager2.IsRegistered = saved;
                File.Delete(file);
            }
        }

        [Fact]
        public void Crc32OfCheckTextIsStandard()
        {
            AesHexCipher.Crc32.ApplyDefault();
            // 0xCBF43926 is the well-known CRC-32 check value for the ASCII digits 1 to 9.
            Assert.Equal(0xCBF43926u, BitConverter.ToUInt32(AesHexCipher.Crc32.ComputeAscii("123456789"), 0));
        }

        [Fact]
        public void KeyHolderVerifiesOnlyUnchangedSignature()
        {
            byte[] data = Encoding.ASCII.GetBytes("signed data");
            using (RSA signer = RSA.Create())
            {
                byte[] signature = signer.SignData(data, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                AesHexCipher.KeyHolder holder = new AesHexCipher.KeyHolder();
                // Only the public key is handed over, so the holder can verify but not sign.
                holder.FromXmlString(signer.ToXmlString(false));
                Assert.True(holder.VerifySignature(data, signature));
                // Flipping one bit of the signature must make verification fail.
                signature[0] ^= 1;
                Assert.False(holder.VerifySignature(data, signature));
            }
        }
    }
}
