using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Android.Content;
using Android.Content.PM;

namespace JalneTo.Droid.Services
{
    /// <summary>
    /// The 11-character app hash that the SMS Retriever expects at the end of a verification SMS:
    /// SHA-256 of the package name and the signing certificate, first 9 bytes, Base64.
    /// </summary>
    public static class AppHashKeyHelper
    {
        private const int NUM_HASHED_BYTES = 9;
        private const int NUM_BASE64_CHAR = 11;

        public static string GetAppHashKey(Context context)
        {
            var packageName = context.PackageName;
            var signature = context.PackageManager.GetPackageInfo(packageName, PackageInfoFlags.Signatures).Signatures.First().ToCharsString();
            using (var sha256 = SHA256.Create())
            {
                var hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(packageName + " " + signature));
                return Convert.ToBase64String(hash.Take(NUM_HASHED_BYTES).ToArray()).Substring(0, NUM_BASE64_CHAR);
            }
        }
    }
}
