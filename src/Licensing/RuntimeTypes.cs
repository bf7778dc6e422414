using System.Security.Cryptography;

namespace Core.Bootstrap
{
    internal static class Bootstrapper
    {
        internal static void Warmup()
        {
            // Hook: would prepare the hidden-string protection, which is not rebuilt; no effect.
        }
    }
}

namespace Evaluation.Limits
{
    /// <summary>
    /// ControlState.LoadLicense reads these names from licence text with Enum.Parse.
    /// </summary>
    internal enum EvaluationLimit
    {
        Trial_Days,
        Runtime_Minutes
    }
}

namespace StringResources
{
    /// <summary>
    /// The code hides its strings behind these ids. The table they read is not in the repository,
    /// so every string lookup returns null and the paths that need one end in their own catch.
    /// </summary>
    internal static class StringLookup
    {
        internal static string GetString(int id)
        {
            return null;
        }

        internal static string Get(int id)
        {
            return null;
        }

        internal static string iAGT7PZUW(int id)
        {
            return null;
        }

        /// <summary>
        /// The symmetric cipher AesHexCipher works with.
        /// </summary>
        internal static SymmetricAlgorithm f8LPn9SxS()
        {
            return Aes.Create();
        }

        /// <summary>
        /// The 16-byte hash the activation-code builders index (positions up to 15).
        /// </summary>
        internal static byte[] eRUfYuvJc(object bytes)
        {
            return MD5.Create().ComputeHash((byte[])bytes);
        }
    }
}

namespace Licensing
{
    internal partial class LicenseManager2
    {
        internal static void L2sOwrEB8G9tGtgfmBC(object e)
        {
            // Hook: would prepare the hidden-string protection, which is not rebuilt; no effect.
        }
    }
}

namespace ProgressApp
{
    internal partial class ProgressForm
    {
        internal static void PrepareInstance(object e)
        {
            // Hook: would prepare the hidden-string protection, which is not rebuilt; no effect.
        }
    }
}
