using System;
using System.Collections;
using System.ComponentModel;
using App.Security.Crypto;
using Licensing;

namespace Licensing2
{
    /// <summary>
    /// The provider every plug-in class names: a licence is granted only while
    /// LicenseManager2.IsRegistered is true, and only a passed signature check sets it.
    /// </summary>
    internal class DaqLicenseProvider : LicenseProvider
    {
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            if (LicenseManager2.IsRegistered)
            {
                return new DaqLicense();
            }
            if (allowExceptions)
            {
                // LicenseException(type, instance) reads instance.GetType(), so Validate(type) needs the other ctor.
                throw instance == null ? new LicenseException(type) : new LicenseException(type, instance);
            }
            return null;
        }

        /// <summary>
        /// Keeps the data and checks it on the runtime's signed path. When the signature check fails,
        /// DecryptInto replaces the state's provider, so an unchanged provider means it passed; any
        /// exception counts as a failure.
        /// </summary>
        public void ail5Q0O64u(byte[] data)
        {
            bool passed = false;
            LicenseManager2.LicenseData = data;
            try
            {
                AesHexCipher.ControlState state = new AesHexCipher.ControlState();
                object provider = state.CryptoProvider;
                state.DecryptInto(data, true, state);
                passed = state.CryptoProvider == provider;
            }
            catch
            {
            }
            LicenseManager2.IsRegistered = passed;
        }

        internal static string mnXVjhLkuzfP()
        {
            return AesHexCipher.DecodeConfigString(true, true, true, true);
        }

        internal static bool ZrRNvHlikiwq(object e, object o)
        {
            return Equals(e, o);
        }

        internal static bool goi348hf283zrnAR(object e)
        {
            // Strings and byte arrays alike: null or no element.
            return e == null || !((IEnumerable)e).GetEnumerator().MoveNext();
        }

        private sealed class DaqLicense : License
        {
            public override string LicenseKey
            {
                get { return LicenseManager2.HardwareId; }
            }

            public override void Dispose()
            {
                // Holds nothing to release.
            }
        }
    }
}
