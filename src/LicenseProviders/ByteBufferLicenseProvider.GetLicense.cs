using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using ProcessMemoryTools;

namespace LicenseProviders
{
    internal partial class ByteBufferLicenseProvider : LicenseProvider
    {
        /// <summary>
        /// The key, under the base key, that holds the licence record the states write.
        /// </summary>
        internal static string RegistrySubKeyName = typeof(ByteBufferLicenseProvider).Assembly.GetName().Name;

        /// <summary>
        /// The licence file, beside the assembly.
        /// </summary>
        internal static string LicenseFileName = RegistrySubKeyName + ".lic";

        /// <summary>
        /// The record is kept per user, under HKEY_CURRENT_USER.
        /// </summary>
        internal static bool UseLocalMachine()
        {
            return false;
        }

        /// <summary>
        /// Grants a licence only for stored text whose signed payload verifies: the licence file
        /// beside the assembly, then the value each state writes in the registry. Nothing is
        /// written, so no evaluation starts here.
        /// </summary>
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            List<string> stored = new List<string>();
            string location = ProcessMemoryHelper.GetLocationText(type.Assembly);
            string file = location.Length > 0 ? Path.Combine(Path.GetDirectoryName(location), LicenseFileName) : "";
            if (File.Exists(file))
            {
                stored.Add(File.ReadAllText(file));
            }
            RegistryKey root = UseLocalMachine() ? Registry.LocalMachine : Registry.CurrentUser;
            foreach (int[] entry in new[] { new[] { 23592, 23598 }, new[] { 23604, 23610 }, new[] { 23616, 23622 } })
            {
                using (RegistryKey key = root.OpenSubKey(LicenseKeyNames.SettingKey01 + RegistrySubKeyName + ProcessMemoryHelper.DecryptString(entry[0]), false))
                {
                    if (key != null && key.GetValue(ProcessMemoryHelper.DecryptString(entry[1])) is string text)
                    {
                        stored.Add(text);
                    }
                }
            }
            LicenseSettings settings = new LicenseSettings();
            foreach (string text in stored)
            {
                try
                {
                    if (settings.VerifyPayload(Convert.FromBase64String(text)))
                    {
                        return new ProviderLicense(this, text);
                    }
                }
                catch (FormatException)
                {
                }
            }
            if (allowExceptions)
            {
                throw new LicenseException(type);
            }
            return null;
        }

        internal static void WriteLicenseFile(string folder, string fileName, string text)
        {
            File.WriteAllText(Path.Combine(folder, fileName), text);
        }

        /// <summary>
        /// Checks the RSA signature (SHA-1) of the payload.
        /// </summary>
        internal static bool xdkayR4BB(RSACryptoServiceProvider key, byte[] payload, byte[] signature)
        {
            return key.VerifyData(payload, new SHA1CryptoServiceProvider(), signature);
        }

        /// <summary>
        /// The RSA key from its XML text; text that is no key throws.
        /// </summary>
        internal static RSACryptoServiceProvider EFNLyU4x8(string xml)
        {
            RSACryptoServiceProvider key = new RSACryptoServiceProvider();
            key.FromXmlString(xml);
            return key;
        }

        /// <summary>
        /// A hash of the facts of this machine that the flags select; each fact carries its own
        /// letter, so other flags give another id.
        /// </summary>
        internal static string ComputeHardwareId(bool e, bool n, bool p, bool m, bool s, bool x)
        {
            StringBuilder facts = new StringBuilder();
            if (e) facts.Append("e" + Environment.MachineName);
            if (n) facts.Append("n" + Environment.ProcessorCount);
            if (p) facts.Append("p" + Environment.OSVersion);
            if (m) facts.Append("m" + string.Join(",", NetworkInterface.GetAllNetworkInterfaces().Select(i => i.GetPhysicalAddress().ToString()).OrderBy(a => a)));
            if (s) facts.Append("s" + Environment.SystemPageSize);
            if (x) facts.Append("x" + Environment.Is64BitOperatingSystem);
            using (SHA1 sha = SHA1.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(facts.ToString())));
            }
        }

        [DllImport("user32.dll")]
        internal static extern bool EnableWindow(nint hWnd, bool bEnable);

        [DllImport("kernel32.dll")]
        internal static extern bool TerminateProcess(nint hProcess, uint uExitCode);

        [DllImport("kernel32.dll", EntryPoint = "GetCurrentProcess")]
        internal static extern nint GetCurrentProcessHandle();

        private class InvocationCountState2
        {
            internal static Timer RenewalTimer;

            /// <summary>
            /// Runs every 30 s once the evaluation has expired and disables the main window
            /// again, in case it was enabled since.
            /// </summary>
            internal void Renew(object e)
            {
                try
                {
                    EnableWindow(Process.GetCurrentProcess().MainWindowHandle, false);
                }
                catch
                {
                }
            }
        }

        private partial class LicenseRequestState
        {
            public LicenseRequestState(LicenseSettings e, KeyProtector m, Type n, byte[] p, byte[] s)
            {
                this.settings = e;
                this.licenseRecord = m;
                this.hostType = n;
                this.keyPartOne = p;
                this.keyPartTwo = s;
            }

            internal Timer ExpiryTimer;

            private LicenseSettings settings;

            private KeyProtector licenseRecord;

            internal int RepeatLimit;

            internal int FireCount;

            internal DayCountState DayCounter;

            private Type hostType;

            private byte[] keyPartOne;

            private byte[] keyPartTwo;
        }

        internal class ActivateCompletedEventArgs : AsyncCompletedEventArgs
        {
            internal ActivateCompletedEventArgs(Exception error, bool cancelled, object userState)
                : base(error, cancelled, userState)
            {
            }
        }
    }
}
