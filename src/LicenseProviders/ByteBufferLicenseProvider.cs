/*
 * Supplies the pieces a LicenseProvider subclass uses to read and write license data.
 * LicenseKeyNames resolves the field names once, through ProcessMemoryHelper.DecryptString.
 * KeyProtector turns its license fields into a name/value text, encrypts it as UTF-16 with
 * Rijndael in CBC mode and Base64-encodes it; TryParseEncrypted reverses that and fills the fields
 * back in. LicenseSettings holds default switches and strings, and checks a buffer made of a
 * length-prefixed signature followed by its payload. Both constructors set the process-wide
 * RSACryptoServiceProvider.UseMachineKeyStore flag, so creating either one changes RSA key storage
 * for the whole process.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Collections;
using YZtRp0gHVrYGbXIsbwq;

namespace LicenseProviders
{
    internal partial class ByteBufferLicenseProvider : LicenseProvider
    {
        /// <summary>
        /// Name table shared by KeyProtector and LicenseSettings; every value is produced when the
        /// type is first touched, so a DecryptString exception surfaces as a
        /// TypeInitializationException on first access to any field here.
        /// </summary>
        internal class LicenseKeyNames
        {
            /// <summary>
            /// Static initializers run in textual order, so these names are resolved top to bottom
            /// before the first read of any member of this class.
            /// </summary>
            internal static string SettingKey01 = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000017914);
            internal static string SettingKey02 = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000017964);
            internal static string SettingKey03 = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000017980);
            internal static string SettingKey04 = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018018);
            internal static string SettingKey05 = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018056);
            internal static string SettingKey06 = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018098);
            internal static string SettingKey07 = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018140);
            internal static string SettingKey08 = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018178);
            internal static string SettingKey09 = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018216);
            internal static string SettingKey10 = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018262);
            internal static string SettingKey11 = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018296);
            internal static string SettingKey12 = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018358);
            internal static string SettingKey13 = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018390);
            internal static string SettingKey14 = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018416);
            internal static string SettingKey15 = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018446);
            internal static string SettingKey16 = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018470);
            internal static string SettingKey17 = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018508);
            internal static string SettingKey18 = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018540);
            internal static string SettingKey19 = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018582);
            internal static string SettingKey20 = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018618);
            internal static string SettingKey21 = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018656);
            internal static string SettingKey22 = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018690);
            internal static string SettingKey23 = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018726);
            /// <summary>
            /// EditionKey through OwnerKey are the eight names KeyProtector writes and looks for;
            /// changing one alters the payload format, and keys already issued will stop matching
            /// it.
            /// </summary>
            internal static string EditionKey = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018754);
            internal static string MaxUsersKey = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018760);
            internal static string VersionKey = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018766);
            internal static string TrialDaysKey = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018772);
            internal static string ChecksumKey = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018778);
            internal static string CreatedOnKey = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018784);
            internal static string ExpiresOnKey = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018790);
            internal static string OwnerKey = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018796);
            /// <summary>
            /// SettingKey11 is read as the default LicenseeCompany; the remaining SettingKey fields
            /// are not referenced elsewhere in this class.
            /// </summary>
            internal static string SettingKey24 = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018802);
            internal static string SettingKey25 = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(0000000000018810);

        }

        /// <summary>
        /// Each wrapper below takes object arguments and casts inside; passing the wrong runtime
        /// type throws InvalidCastException at the cast rather than at the call site.
        /// SortedList.Add throws ArgumentException when the key is already present.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddSortedListEntry(object list, object key, object value) { ((System.Collections.SortedList)list).Add(key, value); }
        /// <summary>
        /// Each InvokeTarget wrapper forwards one value to a single ConfigurationSurface member and
        /// returns nothing; the target must be a ConfigurationSurface or the cast fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeTargetSetBoolA(object target, bool value) { ((YZtRp0gHVrYGbXIsbwq.ConfigurationSurface)target).U8EoPdlBe(value); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeTargetSetStringA(object target, object value) { ((YZtRp0gHVrYGbXIsbwq.ConfigurationSurface)target).fc((string)value); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeTargetSetStringB(object target, object value) { ((YZtRp0gHVrYGbXIsbwq.ConfigurationSurface)target).MQ8g6Tib1v((string)value); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeTargetSetBoolB(object target, bool value) { ((YZtRp0gHVrYGbXIsbwq.ConfigurationSurface)target).wUogFePB4e(value); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeTargetSetBoolC(object target, bool value) { ((YZtRp0gHVrYGbXIsbwq.ConfigurationSurface)target).fg(value); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeTargetSetBoolD(object target, bool value) { ((YZtRp0gHVrYGbXIsbwq.ConfigurationSurface)target).fh(value); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeTargetSetBoolE(object target, bool value) { ((YZtRp0gHVrYGbXIsbwq.ConfigurationSurface)target).MCdg8gj0oU(value); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeTargetSetBoolF(object target, bool value) { ((YZtRp0gHVrYGbXIsbwq.ConfigurationSurface)target).onHg9osuwI(value); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeTargetSetBoolG(object target, bool value) { ((YZtRp0gHVrYGbXIsbwq.ConfigurationSurface)target).rj2g5xPHuT(value); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeTargetSetBoolH(object target, bool value) { ((YZtRp0gHVrYGbXIsbwq.ConfigurationSurface)target).MZpgXdvRym(value); }
        /// <summary>
        /// Only the int-typed ConfigurationSurface forwarder; the others pass bool or string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeTargetSetIntA(object target, int value) { ((YZtRp0gHVrYGbXIsbwq.ConfigurationSurface)target).vh9gDFI9oN(value); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeTargetSetBoolI(object target, bool value) { ((YZtRp0gHVrYGbXIsbwq.ConfigurationSurface)target).SbwgEjrJhM(value); }
        /// <summary>
        /// Unlike AddSortedListEntry, the indexer replaces an existing value for a duplicate key
        /// instead of throwing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSortedListEntry(object list, object key, object value) { ((System.Collections.SortedList)list)[key] = value; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetProcessName(object process) { return ((System.Diagnostics.Process)process).ProcessName; }
        /// <summary>
        /// Returns a Process array, possibly empty, that is typed as object; callers must cast it
        /// back to read it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FindProcessesByName(object name) { return System.Diagnostics.Process.GetProcessesByName((string)name); }
        /// <summary>
        /// Math.Abs throws OverflowException for int.MinValue, because its positive value does not
        /// fit in an int.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int AbsoluteInt(int value) { return System.Math.Abs(value); }
        /// <summary>
        /// Returns a negative number, zero or a positive number as first is earlier than, equal to
        /// or later than second; only ticks are compared, not Kind.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int CompareDates(System.DateTime first, System.DateTime second) { return System.DateTime.Compare(first, second); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsOnOrAfter(System.DateTime first, System.DateTime second) { return first >= second; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysTrueA() { return true; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysFalseA() { return false; }
        /// <summary>
        /// UseMachineKeyStore is static, so this setting applies to every RSACryptoServiceProvider
        /// created afterwards in the process.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetMachineKeyStore(bool value) { System.Security.Cryptography.RSACryptoServiceProvider.UseMachineKeyStore = value; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCipherMode(object algorithm, System.Security.Cryptography.CipherMode mode) { ((System.Security.Cryptography.SymmetricAlgorithm)algorithm).Mode = mode; }
        /// <summary>
        /// Key and IV lengths must suit the algorithm's sizes, or CreateEncryptor throws
        /// CryptographicException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateEncryptor2(object algorithm, object key, object iv) { return ((System.Security.Cryptography.SymmetricAlgorithm)algorithm).CreateEncryptor((byte[])key, (byte[])iv); }
        /// <summary>
        /// UTF-16 little-endian, two bytes per char for BMP text; KeyProtector relies on the same
        /// encoding on both the encrypt and decrypt sides.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUnicodeEncoding() { return System.Text.Encoding.Unicode; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEncodedBytes(object encoding, object text) { return ((System.Text.Encoding)encoding).GetBytes((string)text); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteStreamBytes2(object stream, object buffer, int offset, int count) { ((System.IO.Stream)stream).Write((byte[])buffer, offset, count); }
        /// <summary>
        /// FlushFinalBlock writes the padded last block; skipping it before ToArray leaves the
        /// output short by up to one block.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void FlushCryptoStream(object stream) { ((System.Security.Cryptography.CryptoStream)stream).FlushFinalBlock(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToByteArray(object stream) { return ((System.IO.MemoryStream)stream).ToArray(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseStream2(object stream) { ((System.IO.Stream)stream).Close(); }
        /// <summary>
        /// Output length is 4 * ceil(n / 3); for example 32 bytes give 44 characters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToBase64Text2(object bytes) { return System.Convert.ToBase64String((byte[])bytes); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysTrueB() { return true; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysFalseB() { return false; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysTrueC() { return true; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool AlwaysFalseC() { return false; }

        /// <summary>
        /// Carries one license record; callers set the public fields before EncryptToBase64, or
        /// call TryParseEncrypted to overwrite those fields from a token.
        /// </summary>
        internal class KeyProtector
        {
            internal DateTime CreatedOn;
            internal DateTime ExpiresOn;
            internal int Edition;
            internal int MaxUsers;
            internal int Version;
            /// <summary>
            /// Held and round-tripped only; nothing in this class computes or checks it.
            /// </summary>
            internal ulong Checksum;
            internal int DaysUsed;
            internal string Owner;
            /// <summary>
            /// Working buffer for EncryptToBase64; it holds the plain name/value text while the
            /// record is built and the Base64 result afterwards.
            /// </summary>
            string payloadBuffer;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public KeyProtector()
            {
                // Both dates start at midnight of the current local day, because only year, month
                // and day are copied; ParseDate and the date formatting also keep only those
                // parts.
                CreatedOn = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                ExpiresOn = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                Version = 1;
                Owner = "";
                payloadBuffer = "";
                // Sets a process-wide static flag; it is not scoped to this instance.
                RSACryptoServiceProvider.UseMachineKeyStore = true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool TryParseEncrypted(string text, byte[] key, byte[] iv)
            {
                // Decoding and decryption sit outside the try block, so bad Base64
                // (FormatException) or a wrong key, IV or padding (CryptographicException)
                // propagate to the caller instead of returning false.
                byte[] cipherBytes = Convert.FromBase64String(text);
                RijndaelManaged rijndaelManaged = new RijndaelManaged();
                // Must match the mode used in EncryptToBase64; RijndaelManaged's default 128-bit
                // block means the IV must be 16 bytes and the key 16, 24 or 32.
                rijndaelManaged.Mode = CipherMode.CBC;
                ICryptoTransform cryptoTransform = rijndaelManaged.CreateDecryptor(key, iv);
                MemoryStream memoryStream = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Write);
                cryptoStream.Write(cipherBytes, 0, cipherBytes.Length);
                cryptoStream.FlushFinalBlock();
                byte[] plainBytes = memoryStream.ToArray();
                memoryStream.Close();
                cryptoStream.Close();
                // Decoded as UTF-16 to mirror Encoding.Unicode.GetBytes in EncryptToBase64; the
                // parameter is reused to hold the plaintext.
                text = Encoding.Unicode.GetString(plainBytes, 0, plainBytes.Length);
                try
                {
                    // Reads parts in pairs: an even index is a name and the next index is its
                    // value. An odd trailing part is ignored because of Length / 2. Unknown names
                    // are skipped, and a repeated name keeps its last value. Fields whose names
                    // are absent keep their current values.
                    string[] parts = text.Split('|');
                    for (int i = 0; i < parts.Length / 2; i++)
                    {
                        // Names are compared with ordinal string equality, so a case or whitespace
                        // difference means the pair is ignored.
                        if (parts[i * 2] == LicenseKeyNames.EditionKey)
                        {
                            // A non-numeric value makes Convert.ToInt32 throw; the catch turns
                            // that into false, but fields parsed before the failure stay assigned.
                            Edition = ParseInt(parts[i * 2 + 1]);
                        }
                        else if (parts[i * 2] == LicenseKeyNames.MaxUsersKey)
                        {
                            MaxUsers = ParseInt(parts[i * 2 + 1]);
                        }
                        else if (parts[i * 2] == LicenseKeyNames.VersionKey)
                        {
                            Version = ParseInt(parts[i * 2 + 1]);
                        }
                        else if (parts[i * 2] == LicenseKeyNames.TrialDaysKey)
                        {
                            DaysUsed = ParseInt(parts[i * 2 + 1]);
                        }
                        else if (parts[i * 2] == LicenseKeyNames.ChecksumKey)
                        {
                            // Convert.ToUInt64 throws on negative or over-range text, which the
                            // catch then reports as false.
                            Checksum = ParseULong(parts[i * 2 + 1]);
                        }
                        else if (parts[i * 2] == LicenseKeyNames.CreatedOnKey)
                        {
                            CreatedOn = ParseDate(parts[i * 2 + 1]);
                        }
                        else if (parts[i * 2] == LicenseKeyNames.ExpiresOnKey)
                        {
                            ExpiresOn = ParseDate(parts[i * 2 + 1]);
                        }
                        else if (parts[i * 2] == LicenseKeyNames.OwnerKey)
                        {
                            // Taken verbatim; an owner that contained '|' when written would split
                            // into extra parts and shift every later pair.
                            Owner = parts[i * 2 + 1];
                        }
                    }
                }
                catch
                {
                    return false;
                }
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsTrialMarker(string value)
            {
                // Ordinal equality against one decrypted constant; a null value returns false.
                if (value == ProcessMemoryTools.ProcessMemoryHelper.DecryptString(18816))
                {
                    return true;
                }
                return false;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal int ParseInt(string text)
            {
                // Convert.ToInt32(string) returns 0 for null, and throws FormatException or
                // OverflowException on bad text.
                return Convert.ToInt32(text);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal ulong ParseULong(string text)
            {
                return Convert.ToUInt64(text);
            }
            /// <summary>
            /// Expects at least eight characters in the order four year digits, two month digits,
            /// two day digits; shorter text throws ArgumentOutOfRangeException, and an impossible
            /// day or month throws from the DateTime constructor.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal DateTime ParseDate(string text)
            {
                string year = text.Substring(0, 4);
                string month = text.Substring(4, 2);
                string day = text.Substring(6, 2);
                return new DateTime(Convert.ToInt32(year), Convert.ToInt32(month), Convert.ToInt32(day));
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal string EncryptToBase64(byte[] key, byte[] iv)
            {
                // Clearing first is required because AppendSegment adds a separator whenever the
                // buffer is not empty; leftover text would corrupt the payload.
                payloadBuffer = "";
                // Writes the eight pairs in a fixed order; TryParseEncrypted matches by name, so
                // the order only matters for the layout of the text, not for parsing.
                AppendSegment(LicenseKeyNames.EditionKey);
                AppendValue(Edition);
                AppendSegment(LicenseKeyNames.MaxUsersKey);
                AppendValue(MaxUsers);
                AppendSegment(LicenseKeyNames.VersionKey);
                AppendValue(Version);
                AppendSegment(LicenseKeyNames.TrialDaysKey);
                AppendValue(DaysUsed);
                AppendSegment(LicenseKeyNames.ChecksumKey);
                // Checksum is a ulong and is routed through the ulong branch of AppendValue; an
                // int cast here would take the int branch instead.
                AppendValue(Checksum);
                AppendSegment(LicenseKeyNames.CreatedOnKey);
                AppendValue(CreatedOn);
                AppendSegment(LicenseKeyNames.ExpiresOnKey);
                AppendValue(ExpiresOn);
                AppendSegment(LicenseKeyNames.OwnerKey);
                AppendValue(Owner);

                // UTF-16 doubles the byte count: a 40-character payload becomes 80 bytes, which
                // the default PKCS7 padding grows to 96 cipher bytes, then 128 Base64 characters.
                byte[] bytes = Encoding.Unicode.GetBytes(payloadBuffer);
                RijndaelManaged rijndaelManaged = new RijndaelManaged();
                // Must match TryParseEncrypted; a different mode, key or IV there makes decryption
                // throw or produce text that does not split into known names.
                rijndaelManaged.Mode = CipherMode.CBC;
                ICryptoTransform cryptoTransform = rijndaelManaged.CreateEncryptor(key, iv);
                MemoryStream memoryStream = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Write);
                cryptoStream.Write(bytes, 0, bytes.Length);
                cryptoStream.FlushFinalBlock();
                byte[] cipherBytes = memoryStream.ToArray();
                memoryStream.Close();
                cryptoStream.Close();
                // The Base64 result is both stored and returned, so payloadBuffer no longer holds
                // the plain text after this call.
                payloadBuffer = Convert.ToBase64String(cipherBytes);
                return payloadBuffer;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void AppendSegment(string segment)
            {
                // Adds the pair separator only between pairs, so the text never starts with a
                // separator and the first name lands at split index 0.
                if (payloadBuffer.Length > 0)
                {
                    // For parsing to line up, this separator and the one added in AppendValue have
                    // to split on '|' into exactly one name part and one value part per pair.
                    payloadBuffer += ProcessMemoryTools.ProcessMemoryHelper.DecryptString(18822);
                }
                payloadBuffer += segment;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void AppendValue(object value)
            {
                payloadBuffer += ProcessMemoryTools.ProcessMemoryHelper.DecryptString(18828);
                if (value is int)
                {
                    payloadBuffer += ((int)value).ToString();
                    return;
                }
                if (value is DateTime)
                {
                    // Writes year, month and day with their own format strings and no separators;
                    // ParseDate reads fixed widths of four, two and two, so these formats must
                    // produce exactly those widths for dates to round-trip.
                    payloadBuffer = payloadBuffer + ((DateTime)value).Year.ToString(ProcessMemoryTools.ProcessMemoryHelper.DecryptString(18834)) + ((DateTime)value).Month.ToString(ProcessMemoryTools.ProcessMemoryHelper.DecryptString(18842)) + ((DateTime)value).Day.ToString(ProcessMemoryTools.ProcessMemoryHelper.DecryptString(18850));
                }
                else
                {
                    if (value is ulong)
                    {
                        payloadBuffer += ((ulong)value).ToString();
                        return;
                    }
                    // A string value goes in verbatim, so a separator character inside it changes
                    // how the text splits.
                    if (value is string)
                    {
                        payloadBuffer += value.ToString();
                        return;
                    }
                    // Reached for null and for any type not handled above; the exception
                    // propagates out of EncryptToBase64.
                    throw new Exception(ProcessMemoryTools.ProcessMemoryHelper.DecryptString(18858));
                }
            }
        }

        private partial class LicenseSettings
        {
            /// <summary>
            /// Defaults are assigned in the constructor; bool fields not named there keep false and
            /// int fields not named there keep 0.
            /// </summary>
            internal string Prefix;
            internal ArrayList Entries;
            internal bool CheckExpiry;
            internal bool CheckMachine;
            internal bool CheckUsage;
            internal bool CheckTrial;
            internal bool CheckChecksum;
            internal bool CheckOwner;
            internal bool CheckVersion;
            internal bool IsTimeLimited;
            internal bool EnableTrial;
            internal bool AllowExtension;
            internal bool IsUpgradable;
            internal string Suffix;
            internal bool Enabled;
            internal bool IsCounted;
            internal bool Activated;
            internal string Endpoint;
            internal string LicenseeCompany;
            internal int GraceDays;
            internal int MaxDevices;
            internal bool IsCommercial;
            internal bool IsRenewable;
            internal int GraceDays2;
            internal bool Debug;
            internal DateTime ExpiryDate;
            internal bool IsExpiryEnforced;
            internal int TimeoutSeconds;
            internal bool ForceRefresh;
            internal int MajorVersion;
            internal bool IsHardwareBound;
            internal int CacheMinutes;
            internal bool IsOverUsageAllowed;
            internal int RetryCount;
            internal bool AllowReset;
            internal bool CheckClock;
            internal bool CheckProcess;
            internal bool CheckDebugger;
            internal bool CheckVirtual;
            internal bool CheckHardware;
            internal bool CheckNetwork;
            internal bool CheckLocale;
            internal bool CheckTimeZone;
            internal bool CheckServices;
            internal bool CheckFiles;
            internal bool CheckSignature;
            internal bool CheckIntegrity;
            internal bool IsLocked;
            internal string KeyContainer;
            internal string ProductKey;
            internal string MachineId;
            internal string ServerUrl;
            internal string ActivationToken;
            internal string ContactPhone;
            internal string ErrorTitle;
            internal string CompanyName;
            internal string LastResponse;
            internal string Signature;
            /// <summary>
            /// Starts empty; nothing in this class adds to it.
            /// </summary>
            internal Hashtable Lookup;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public LicenseSettings()
            {
                Prefix = "";
                Entries = new ArrayList();
                // Only a subset of the bool switches defaults to true; CheckUsage, CheckTrial,
                // CheckChecksum, CheckVersion, IsLocked and the other flags not listed here stay
                // false.
                CheckExpiry = true;
                CheckMachine = true;
                CheckOwner = true;
                EnableTrial = true;
                Suffix = "";
                Enabled = true;
                Endpoint = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(18894);
                // Takes one of the shared name strings, so reading this field forces
                // LicenseKeyNames to initialize.
                LicenseeCompany = LicenseKeyNames.SettingKey11;
                // GraceDays and GraceDays2 are separate defaults; nothing in this class links one
                // to the other.
                GraceDays = 5;
                GraceDays2 = 31;
                // Based on local time at construction plus 24 hours, keeping the time of day,
                // unlike KeyProtector, which truncates its dates to midnight.
                ExpiryDate = System.DateTime.Now.AddDays(1.0);
                TimeoutSeconds = 20;
                MajorVersion = 10;
                CacheMinutes = 60;
                RetryCount = 1;
                CheckClock = true;
                CheckProcess = true;
                CheckDebugger = true;
                CheckVirtual = true;
                CheckHardware = true;
                CheckNetwork = true;
                CheckLocale = true;
                CheckTimeZone = true;
                CheckServices = true;
                CheckFiles = true;
                CheckSignature = true;
                CheckIntegrity = true;
                KeyContainer = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(18912);
                ProductKey = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(19224);
                MachineId = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(19446);
                ServerUrl = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(19874);
                ActivationToken = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(20144);
                ContactPhone = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(20318);
                ErrorTitle = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(20652);
                CompanyName = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(20706);
                LastResponse = "";
                Signature = ProcessMemoryTools.ProcessMemoryHelper.DecryptString(20868);
                Lookup = new Hashtable();
                // Repeats KeyProtector's process-wide flag change, so building either object is
                // enough to switch RSA to the machine key store.
                RSACryptoServiceProvider.UseMachineKeyStore = true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool VerifyPayload(byte[] data)
            {
                // Every exception, including null data, a short buffer or a negative computed
                // length, is caught and reported as false.
                try
                {
                    System.IO.MemoryStream input = new System.IO.MemoryStream(data);
                    System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(input);
                    input.Position = 0L;
                    // ReadBytes returns fewer bytes than asked when the data runs out, so the
                    // payload length below is based on the signature bytes actually read.
                    byte[] signature = binaryReader.ReadBytes(binaryReader.ReadInt32());
                    byte[] payload = binaryReader.ReadBytes((int)(input.Length - 4L - signature.Length));
                    binaryReader.Close();
                    // The result of xdkayR4BB on the decrypted constant, payload and signature is
                    // returned unchanged.
                    return ByteBufferLicenseProvider.xdkayR4BB(ByteBufferLicenseProvider.EFNLyU4x8(ProcessMemoryTools.ProcessMemoryHelper.DecryptString(20890)), payload, signature);
                }
                catch
                {
                    return false;
                }
            }
        }
    }
}
