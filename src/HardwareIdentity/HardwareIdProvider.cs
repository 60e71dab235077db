/*
 * Switches RSA key storage to the machine store, then passes the six flags to
 * ByteBufferLicenseProvider.ComputeHardwareId and returns its hardware ID string.
 */
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using LicenseProviders;

namespace HardwareIdentity
{
    internal class HardwareIdProvider
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetHardwareID(bool e, bool m, bool n, bool p, bool s, bool x)
        {
            // This static setting is process-wide, so any RSA key containers created afterwards
            // use the machine store instead of the user profile.
            RSACryptoServiceProvider.UseMachineKeyStore = true;
            return ByteBufferLicenseProvider.ComputeHardwareId(e, n, p, m, s, x);
        }
    }
}
