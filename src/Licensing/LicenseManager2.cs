/*
 * Holds process-wide licensing state in static fields, exposes each through a read/write property,
 * and forwards the actual license work to Licensing2.DaqLicenseProvider. A license file is read
 * whole into a byte array by LoadLicenseFile, passed through SaveLicense to WriteLicenseData, and
 * then handed to the provider's ail5Q0O64u. The static constructor and Initialize reset flags and
 * counters to the same defaults, but Initialize leaves hardwareId and installDate as they are.
 * Bootstrapper.Warmup runs before any state is set, in both constructors.
 */
using System;
using System.Collections;
using System.IO;

namespace Licensing
{
    internal partial class LicenseManager2
    {
        private static bool isTrialExpired;

        private static bool isOnline;

        private static bool isRegistered;

        private static bool isLicenseSaved;

        private static bool isUpgradeAllowed;

        private static bool isDemoMode;

        private static int retryCount;

        private static int failureCount;

        private static string hardwareId;

        private static string confirmationCode;

        /// <summary>
        /// Starts at 1 after either reset, not 0 like the counters.
        /// </summary>
        private static int activationState;

        private static int attemptCount;

        private static int licenseVersion;

        private static Evaluation.Limits.EvaluationLimit trialPeriod;

        private static DateTime installDate;

        /// <summary>
        /// Each reset assigns a new empty SortedList. A caller still holding the old list keeps its
        /// entries, but the class no longer sees them.
        /// </summary>
        private static SortedList licenseSettings;

        /// <summary>
        /// Reset to an empty array rather than null.
        /// </summary>
        private static byte[] licenseData;

        /// <summary>
        /// Restores the static-constructor defaults. hardwareId and installDate keep their current
        /// values, so calling this does not re-read the clock or clear the hardware ID.
        /// </summary>
        internal static void Initialize()
        {
            isTrialExpired = false;
            isOnline = false;
            isRegistered = false;
            isLicenseSaved = false;
            isUpgradeAllowed = false;
            isDemoMode = false;
            retryCount = 0;
            failureCount = 0;
            confirmationCode = StringResources.StringLookup.iAGT7PZUW(7750);
            activationState = 1;
            attemptCount = 0;
            licenseVersion = 1;
            trialPeriod = Evaluation.Limits.EvaluationLimit.Trial_Days;
            GetCurrentTime();
            licenseSettings = new SortedList();
            licenseData = new byte[0];
        }

        /// <summary>
        /// LoadHardwareId returns object, so a non-string result throws InvalidCastException here.
        /// </summary>
        public static string ReadHardwareId()
        {
            return (string)LicenseManager2.LoadHardwareId();
        }

        public static bool CompareValues(object e, object o)
        {
            return LicenseManager2.ObjectsEqual(e, o);
        }

        /// <summary>
        /// The cast comes before the check, so a non-byte[] argument throws InvalidCastException,
        /// while null casts cleanly. Null or a zero-length array is replaced by new byte[1], a
        /// single zero byte. A 3-byte array is passed on unchanged. A new provider instance is
        /// created on every call.
        /// </summary>
        public static void WriteLicenseData(object e)
        {
            byte[] data = (byte[])e;
            if (e == null || ((Array)e).Length == 0)
            {
                data = new byte[1];
            }
            new Licensing2.DaqLicenseProvider().ail5Q0O64u(data);
        }

        public static bool HasNoData(object e)
        {
            return LicenseManager2.IsEmpty(e);
        }

        /// <summary>
        /// FileMode.Open throws if the path does not exist. The buffer is sized from the stream
        /// length, so a 256-byte file gives a 256-byte array filled from offset 0. The stream is
        /// closed before the bytes go to SaveLicense. An empty file therefore arrives as an empty
        /// array and becomes one zero byte in WriteLicenseData.
        /// </summary>
        public static void LoadLicenseFile(object e)
        {
            FileStream stream = new FileStream((string)e, FileMode.Open, FileAccess.Read);
            byte[] data = new byte[LicenseManager2.GetStreamLength(stream)];
            LicenseManager2.ReadStream(stream, data, 0, data.Length);
            LicenseManager2.CloseStream(stream);
            LicenseManager2.SaveLicense(data);
        }

        public delegate bool ActivationHandler(string harwareID, string confirmationCode);

        public static bool IsTrialExpired
        {
            get { return isTrialExpired; }
            set { isTrialExpired = value; }
        }

        public static string HardwareId
        {
            get { return hardwareId; }
            set { hardwareId = value; }
        }

        public delegate bool CodeValidator(string code);

        public static string ConfirmationCode
        {
            get { return confirmationCode; }
            set { confirmationCode = value; }
        }

        public static bool IsOnline
        {
            get { return isOnline; }
            set { isOnline = value; }
        }

        public static bool IsRegistered
        {
            get { return isRegistered; }
            set { isRegistered = value; }
        }

        public static bool IsLicenseSaved
        {
            get { return isLicenseSaved; }
            set { isLicenseSaved = value; }
        }

        public static bool IsUpgradeAllowed
        {
            get { return isUpgradeAllowed; }
            set { isUpgradeAllowed = value; }
        }

        public static bool IsDemoMode
        {
            get { return isDemoMode; }
            set { isDemoMode = value; }
        }

        public static int RetryCount
        {
            get { return retryCount; }
            set { retryCount = value; }
        }

        public static int FailureCount
        {
            get { return failureCount; }
            set { failureCount = value; }
        }

        public static int LicenseVersion
        {
            get { return licenseVersion; }
            set { licenseVersion = value; }
        }

        public static int ActivationState
        {
            get { return activationState; }
            set { activationState = value; }
        }

        public static int AttemptCount
        {
            get { return attemptCount; }
            set { attemptCount = value; }
        }

        public static Evaluation.Limits.EvaluationLimit TrialPeriod
        {
            get { return trialPeriod; }
            set { trialPeriod = value; }
        }

        public static byte[] LicenseData
        {
            get { return licenseData; }
            set { licenseData = value; }
        }

        public static DateTime InstallDate
        {
            get { return installDate; }
            set { installDate = value; }
        }

        public static SortedList LicenseSettings
        {
            get { return licenseSettings; }
            set { licenseSettings = value; }
        }

        public delegate string HardwareIdProvider();

        /// <summary>
        /// The flags are reordered before forwarding. BuildCodeInternal receives (o, v, e, u) and
        /// passes them straight to DecodeConfigString. For example, BuildActivationCode(true,
        /// false, false, false) lands true in the third position.
        /// </summary>
        public static string BuildActivationCode(bool e, bool o, bool u, bool v)
        {
            return (string)LicenseManager2.BuildCodeInternal(o, v, e, u);
        }

        /// <summary>
        /// Private, so instances come only from inside the class. Warmup runs first, then
        /// L2sOwrEB8G9tGtgfmBC receives the new instance.
        /// </summary>
        private LicenseManager2()
        {
            LicenseManager2.StartInitialization();
            LicenseManager2.L2sOwrEB8G9tGtgfmBC(this);
        }

        /// <summary>
        /// Runs once, before the first use of any static member. Warmup precedes every default
        /// assignment.
        /// </summary>
        static LicenseManager2()
        {
            StartInitialization();
            isTrialExpired = false;
            isOnline = false;
            isRegistered = false;
            isLicenseSaved = false;
            isUpgradeAllowed = false;
            isDemoMode = false;
            retryCount = 0;
            failureCount = 0;
            // hardwareId and confirmationCode both start from the same StringLookup entry.
            hardwareId = StringResources.StringLookup.iAGT7PZUW(7750);
            confirmationCode = StringResources.StringLookup.iAGT7PZUW(7750);
            activationState = 1;
            attemptCount = 0;
            licenseVersion = 1;
            trialPeriod = Evaluation.Limits.EvaluationLimit.Trial_Days;
            // Captures local time at the class's first use.
            installDate = LicenseManager2.GetCurrentTime();
            licenseSettings = new SortedList();
            licenseData = new byte[0];
        }

        /// <summary>
        /// Returns local time, not UTC.
        /// </summary>
        internal static DateTime GetCurrentTime()
        {
            return DateTime.Now;
        }

        /// <summary>
        /// Delegate.Combine returns the other operand when one is null. It throws ArgumentException
        /// when the two delegate types differ.
        /// </summary>
        internal static object CombineHandlers(object e, object o)
        {
            return Delegate.Combine((Delegate)e, (Delegate)o);
        }

        /// <summary>
        /// Delegate.Remove returns null once the last matching handler is removed.
        /// </summary>
        internal static object RemoveHandler(object e, object o)
        {
            return Delegate.Remove((Delegate)e, (Delegate)o);
        }

        internal static object LoadHardwareId()
        {
            return Licensing2.DaqLicenseProvider.mnXVjhLkuzfP();
        }

        internal static bool ObjectsEqual(object e, object o)
        {
            return Licensing2.DaqLicenseProvider.ZrRNvHlikiwq(e, o);
        }

        internal static bool IsEmpty(object e)
        {
            return Licensing2.DaqLicenseProvider.goi348hf283zrnAR(e);
        }

        /// <summary>
        /// All stream helpers cast their object argument to Stream, so any other type throws
        /// InvalidCastException.
        /// </summary>
        internal static long GetStreamLength(object e)
        {
            return ((Stream)e).Length;
        }

        /// <summary>
        /// Returns the count that Stream.Read reports, which can be less than v.
        /// </summary>
        internal static int ReadStream(object e, object o, int u, int v)
        {
            return ((Stream)e).Read((byte[])o, u, v);
        }

        internal static void CloseStream(object e)
        {
            ((Stream)e).Close();
        }

        /// <summary>
        /// Forwards to WriteLicenseData, so the empty-input substitution applies here too.
        /// </summary>
        internal static void SaveLicense(object e)
        {
            LicenseManager2.WriteLicenseData(e);
        }

        internal static object BuildCodeInternal(bool e, bool o, bool u, bool v)
        {
            return App.Security.Crypto.AesHexCipher.DecodeConfigString(e, o, u, v);
        }

        internal static void StartInitialization()
        {
            Core.Bootstrap.Bootstrapper.Warmup();
        }

        public delegate void LicenseCallback(byte[] license);
    }
}
