using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Microsoft.Win32;

namespace LicenseProviders
{
	internal partial class ByteBufferLicenseProvider : LicenseProvider
	{
		[ComVisible(true)]
		internal struct ComHandleWrapper
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public ComHandleWrapper(object wrappedObject, nint handle)
			{
				this.WrappedObject = wrappedObject;
				this.Handle = handle;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public static explicit operator nint(ByteBufferLicenseProvider.ComHandleWrapper e)
			{
				return e.Handle;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public object GetWrappedObject()
			{
				return this.WrappedObject;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			[SpecialName]
			public nint GetHandle()
			{
				return this.Handle;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public static nint HandleOf(ByteBufferLicenseProvider.ComHandleWrapper e)
			{
				return e.Handle;
			}

			internal object WrappedObject;

			internal nint Handle;
		}

		[LicenseProviderAttribute(typeof(ByteBufferLicenseProvider))]
		private class LicenseValidator
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void ValidateLicense()
			{
				LicenseManager.Validate(typeof(LicenseValidator));
			}
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 2)]
		internal struct NativeEntry
		{
			public nint Handle;

			public ByteBufferLicenseProvider.FixedNameField PrimaryName;

			public ByteBufferLicenseProvider.FixedNameField SecondaryName;

			public int Flags;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 2)]
		internal struct NativeFileInfo
		{
			public nint Handle;

			public int Attributes;

			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string FileName;

			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 132)]
			public string AlternateName;

			public uint Version;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
			public byte[] Digest;

			public int Level;

			public uint Offset;

			public uint Mask;

			public nint Context;

			public ByteBufferLicenseProvider.NativeEntry Header;

			public ByteBufferLicenseProvider.NativeEntry Body;

			public ByteBufferLicenseProvider.NativeEntry Footer;

			public bool IsValid;

			public ByteBufferLicenseProvider.NativeEntry Extra;

			public ByteBufferLicenseProvider.NativeEntry Trailer;

			public int Count;

			public int Revision;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		internal struct FixedNameField
		{
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
			public string Value;
		}

		private class ProviderLicense : License
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public ProviderLicense(object owner, string licenseKey)
			{
				this.owner = owner;
				this.licenseKey = licenseKey;
			}

			public override string LicenseKey
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return this.licenseKey;
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public override void Dispose()
			{
			}

			private object owner;

			private string licenseKey;
		}

		private class InvocationCountState
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public InvocationCountState(ByteBufferLicenseProvider.LicenseSettings e, ByteBufferLicenseProvider.KeyProtector m, Type n, byte[] p, byte[] s)
			{
				this.keyPartOne = new byte[0];
				this.keyPartTwo = new byte[0];
				this.settings = e;
				this.licenseRecord = m;
				this.hostType = n;
				this.keyPartOne = p;
				this.keyPartTwo = s;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void CheckExpiry(object e)
			{
				this.licenseRecord.MaxUsers++;
				LicensingHost.HostAccessor.GetInstance().SetRunCount(this.licenseRecord.MaxUsers);
				try
				{
					string baseKey = ByteBufferLicenseProvider.LicenseKeyNames.SettingKey01;
					string subKeyName = ByteBufferLicenseProvider.RegistrySubKeyName + ProcessMemoryTools.ProcessMemoryHelper.DecryptString(23616);
					RegistryKey root = Registry.CurrentUser;
					if (ByteBufferLicenseProvider.UseLocalMachine())
					{
						root = Registry.LocalMachine;
					}
					RegistryKey subKey = root.OpenSubKey(baseKey + subKeyName, false);
					if (subKey == null)
					{
						root = Registry.CurrentUser;
						if (ByteBufferLicenseProvider.UseLocalMachine())
						{
							root = Registry.LocalMachine;
						}
						subKey = root.CreateSubKey(baseKey + subKeyName);
					}
					root = Registry.CurrentUser;
					if (ByteBufferLicenseProvider.UseLocalMachine())
					{
						root = Registry.LocalMachine;
					}
					subKey = root.OpenSubKey(baseKey + subKeyName, true);
					if (subKey != null)
					{
						subKey.SetValue(ProcessMemoryTools.ProcessMemoryHelper.DecryptString(23622), this.licenseRecord.EncryptToBase64(this.keyPartOne, this.keyPartTwo));
						subKey.Close();
					}
				}
				catch
				{
				}
				try
				{
					if (ProcessMemoryTools.ProcessMemoryHelper.GetLocationText(this.hostType.Assembly).ToString().Length > 0 && File.Exists(ProcessMemoryTools.ProcessMemoryHelper.GetLocationText(this.hostType.Assembly).ToString()))
					{
						ByteBufferLicenseProvider.WriteLicenseFile(Path.GetDirectoryName(ProcessMemoryTools.ProcessMemoryHelper.GetLocationText(this.hostType.Assembly).ToString()), ByteBufferLicenseProvider.LicenseFileName, this.licenseRecord.EncryptToBase64(this.keyPartOne, this.keyPartTwo));
					}
				}
				catch
				{
				}
				try
				{
					FileStream fileStream = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + ByteBufferLicenseProvider.LicenseKeyNames.SettingKey03 + ByteBufferLicenseProvider.LicenseFileName, FileMode.Create, FileAccess.ReadWrite);
					byte[] bytes = Encoding.Unicode.GetBytes(this.licenseRecord.EncryptToBase64(this.keyPartOne, this.keyPartTwo));
					fileStream.Write(bytes, 0, bytes.Length);
					fileStream.Close();
				}
				catch
				{
				}
				if (this.licenseRecord.MaxUsers >= this.settings.CacheMinutes)
				{
					LicensingHost.HostAccessor.GetInstance().RaiseEvent(EventCodes.EventKind.EvaluationExpired);
					if (LicensingHost.HostAccessor.GetInstance().GetInstallLocation() == HostEnums.InstallLocation.HDD)
					{
						LicensingHost.HostAccessor.GetInstance().NotifyDiskHost(LicensingHost.HostAccessor.GetInstance().GetLocation());
					}
					if (LicensingHost.HostAccessor.GetInstance().GetInstallLocation() == HostEnums.InstallLocation.ExternalAssembly)
					{
						LicensingHost.HostAccessor.GetInstance().NotifyAssemblyHost(LicensingHost.HostAccessor.GetInstance().GetLocation());
					}
					this.ExpiryTimer.Dispose();
					if (this.settings.CheckIntegrity)
					{
						int remaining = this.settings.CacheMinutes - this.licenseRecord.MaxUsers;
						if (remaining < 0)
						{
							remaining = 0;
						}
						string message = this.settings.ContactPhone;
						message = message.Replace(ByteBufferLicenseProvider.LicenseKeyNames.SettingKey22, this.licenseRecord.MaxUsers.ToString());
						message = message.Replace(ByteBufferLicenseProvider.LicenseKeyNames.SettingKey23, this.settings.CacheMinutes.ToString());
						message = message.Replace(ByteBufferLicenseProvider.LicenseKeyNames.SettingKey14, remaining.ToString());
						if (this.settings.CheckVirtual)
						{
							ByteBufferLicenseProvider.InvocationCountState2.RenewalTimer = new Timer(new TimerCallback(new ByteBufferLicenseProvider.InvocationCountState2().Renew), null, 90000, 30000);
							try
							{
								ByteBufferLicenseProvider.EnableWindow(Process.GetCurrentProcess().MainWindowHandle, false);
							}
							catch
							{
							}
						}
						MusicManager.ZenDialog.ShowMessage(message);
					}
					if (this.settings.CheckVirtual)
					{
						try
						{
							ByteBufferLicenseProvider.TerminateProcess(ByteBufferLicenseProvider.GetCurrentProcessHandle(), 1);
							return;
						}
						catch
						{
							return;
						}
					}
				}
			}

			internal Timer ExpiryTimer;

			private ByteBufferLicenseProvider.LicenseSettings settings;

			private ByteBufferLicenseProvider.KeyProtector licenseRecord;

			private Type hostType;

			private byte[] keyPartOne;

			private byte[] keyPartTwo;
		}

		private class DayCountState
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public DayCountState(ByteBufferLicenseProvider.LicenseSettings e, ByteBufferLicenseProvider.KeyProtector m, Type n, byte[] p, byte[] s)
			{
				this.keyPartOne = new byte[0];
				this.keyPartTwo = new byte[0];
				this.settings = e;
				this.licenseRecord = m;
				this.hostType = n;
				this.keyPartOne = p;
				this.keyPartTwo = s;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void CheckExpiry(object e)
			{
				int previousDays = this.licenseRecord.DaysUsed;
				this.licenseRecord.DaysUsed += Math.Abs(DateTime.Now.Subtract(this.licenseRecord.ExpiresOn).Days);
				if (previousDays != this.licenseRecord.DaysUsed)
				{
					DateTime now = DateTime.Now;
					DateTime today = new DateTime(now.Year, DateTime.Now.Month, DateTime.Now.Day);
					this.licenseRecord.ExpiresOn = today;
					LicensingHost.HostAccessor.GetInstance().SetDayCount(this.licenseRecord.DaysUsed);
					try
					{
						string baseKey = ByteBufferLicenseProvider.LicenseKeyNames.SettingKey01;
						string subKeyName = ByteBufferLicenseProvider.RegistrySubKeyName + ProcessMemoryTools.ProcessMemoryHelper.DecryptString(23604);
						RegistryKey root = Registry.CurrentUser;
						if (ByteBufferLicenseProvider.UseLocalMachine())
						{
							root = Registry.LocalMachine;
						}
						RegistryKey subKey = root.OpenSubKey(baseKey + subKeyName, false);
						if (subKey == null)
						{
							root = Registry.CurrentUser;
							if (ByteBufferLicenseProvider.UseLocalMachine())
							{
								root = Registry.LocalMachine;
							}
							subKey = root.CreateSubKey(baseKey + subKeyName);
						}
						root = Registry.CurrentUser;
						if (ByteBufferLicenseProvider.UseLocalMachine())
						{
							root = Registry.LocalMachine;
						}
						subKey = root.OpenSubKey(baseKey + subKeyName, true);
						if (subKey != null)
						{
							subKey.SetValue(ProcessMemoryTools.ProcessMemoryHelper.DecryptString(23610), this.licenseRecord.EncryptToBase64(this.keyPartOne, this.keyPartTwo));
							subKey.Close();
						}
					}
					catch
					{
					}
					try
					{
						if (ProcessMemoryTools.ProcessMemoryHelper.GetLocationText(this.hostType.Assembly).ToString().Length > 0 && File.Exists(ProcessMemoryTools.ProcessMemoryHelper.GetLocationText(this.hostType.Assembly).ToString()))
						{
							ByteBufferLicenseProvider.WriteLicenseFile(Path.GetDirectoryName(ProcessMemoryTools.ProcessMemoryHelper.GetLocationText(this.hostType.Assembly).ToString()), ByteBufferLicenseProvider.LicenseFileName, this.licenseRecord.EncryptToBase64(this.keyPartOne, this.keyPartTwo));
						}
					}
					catch
					{
					}
					try
					{
						FileStream fileStream = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + ByteBufferLicenseProvider.LicenseKeyNames.SettingKey03 + ByteBufferLicenseProvider.LicenseFileName, FileMode.Create, FileAccess.ReadWrite);
						byte[] bytes = Encoding.Unicode.GetBytes(this.licenseRecord.EncryptToBase64(this.keyPartOne, this.keyPartTwo));
						fileStream.Write(bytes, 0, bytes.Length);
						fileStream.Close();
					}
					catch
					{
					}
				}
				if (this.licenseRecord.DaysUsed > this.settings.GraceDays2)
				{
					this.TimeLimit.FireCount++;
					this.ExpiredCount++;
					if ((this.settings.CheckClock && this.RunCount == this.ExpiredCount) || (!this.settings.CheckClock && this.ExpiredCount > 0))
					{
						try
						{
							LicensingHost.HostAccessor.GetInstance().RaiseEvent(EventCodes.EventKind.EvaluationExpired);
							if (LicensingHost.HostAccessor.GetInstance().GetInstallLocation() == HostEnums.InstallLocation.HDD)
							{
								LicensingHost.HostAccessor.GetInstance().NotifyDiskHost(LicensingHost.HostAccessor.GetInstance().GetLocation());
							}
							if (LicensingHost.HostAccessor.GetInstance().GetInstallLocation() == HostEnums.InstallLocation.ExternalAssembly)
							{
								LicensingHost.HostAccessor.GetInstance().NotifyAssemblyHost(LicensingHost.HostAccessor.GetInstance().GetLocation());
							}
							this.ExpiryTimer.Dispose();
							if (this.settings.CheckNetwork)
							{
								int remaining = this.settings.GraceDays2 - this.licenseRecord.DaysUsed;
								if (remaining < 0)
								{
									remaining = 0;
								}
								string message = this.settings.KeyContainer;
								message = message.Replace(ByteBufferLicenseProvider.LicenseKeyNames.SettingKey12, this.licenseRecord.DaysUsed.ToString());
								message = message.Replace(ByteBufferLicenseProvider.LicenseKeyNames.SettingKey15, this.settings.GraceDays2.ToString());
								message = message.Replace(ByteBufferLicenseProvider.LicenseKeyNames.SettingKey13, remaining.ToString());
								if (this.settings.CheckVirtual)
								{
									ByteBufferLicenseProvider.InvocationCountState2.RenewalTimer = new Timer(new TimerCallback(new ByteBufferLicenseProvider.InvocationCountState2().Renew), null, 90000, 30000);
									try
									{
										ByteBufferLicenseProvider.EnableWindow(Process.GetCurrentProcess().MainWindowHandle, false);
									}
									catch
									{
									}
								}
								MusicManager.ZenDialog.ShowMessage(message);
							}
							if (this.settings.CheckVirtual)
							{
								try
								{
									ByteBufferLicenseProvider.TerminateProcess(ByteBufferLicenseProvider.GetCurrentProcessHandle(), 1);
									return;
								}
								catch
								{
									return;
								}
							}
						}
						catch
						{
						}
					}
				}
			}

			internal Timer ExpiryTimer;

			private ByteBufferLicenseProvider.LicenseSettings settings;

			private ByteBufferLicenseProvider.KeyProtector licenseRecord;

			internal int RunCount;

			internal int ExpiredCount;

			internal ByteBufferLicenseProvider.LicenseRequestState TimeLimit;

			private Type hostType;

			private byte[] keyPartOne;

			private byte[] keyPartTwo;
		}

		private partial class LicenseRequestState
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void CheckExpiry(object e)
			{
				if (DateTime.Compare(DateTime.Now, this.licenseRecord.CreatedOn) >= 0)
				{
					this.licenseRecord.CreatedOn = DateTime.Now;
					try
					{
						string baseKey = ByteBufferLicenseProvider.LicenseKeyNames.SettingKey01;
						string subKeyName = ByteBufferLicenseProvider.RegistrySubKeyName + ProcessMemoryTools.ProcessMemoryHelper.DecryptString(23592);
						RegistryKey root = Registry.CurrentUser;
						if (ByteBufferLicenseProvider.UseLocalMachine())
						{
							root = Registry.LocalMachine;
						}
						RegistryKey subKey = root.OpenSubKey(baseKey + subKeyName, false);
						if (subKey == null)
						{
							root = Registry.CurrentUser;
							if (ByteBufferLicenseProvider.UseLocalMachine())
							{
								root = Registry.LocalMachine;
							}
							subKey = root.CreateSubKey(baseKey + subKeyName);
						}
						root = Registry.CurrentUser;
						if (ByteBufferLicenseProvider.UseLocalMachine())
						{
							root = Registry.LocalMachine;
						}
						subKey = root.OpenSubKey(baseKey + subKeyName, true);
						if (subKey != null)
						{
							subKey.SetValue(ProcessMemoryTools.ProcessMemoryHelper.DecryptString(23598), this.licenseRecord.EncryptToBase64(this.keyPartOne, this.keyPartTwo));
							subKey.Close();
						}
					}
					catch
					{
					}
					try
					{
						if (ProcessMemoryTools.ProcessMemoryHelper.GetLocationText(this.hostType.Assembly).ToString().Length > 0 && File.Exists(ProcessMemoryTools.ProcessMemoryHelper.GetLocationText(this.hostType.Assembly).ToString()))
						{
							ByteBufferLicenseProvider.WriteLicenseFile(Path.GetDirectoryName(ProcessMemoryTools.ProcessMemoryHelper.GetLocationText(this.hostType.Assembly).ToString()), ByteBufferLicenseProvider.LicenseFileName, this.licenseRecord.EncryptToBase64(this.keyPartOne, this.keyPartTwo));
						}
					}
					catch
					{
					}
					try
					{
						FileStream fileStream = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + ByteBufferLicenseProvider.LicenseKeyNames.SettingKey03 + ByteBufferLicenseProvider.LicenseFileName, FileMode.Create, FileAccess.ReadWrite);
						byte[] bytes = Encoding.Unicode.GetBytes(this.licenseRecord.EncryptToBase64(this.keyPartOne, this.keyPartTwo));
						fileStream.Write(bytes, 0, bytes.Length);
						fileStream.Close();
					}
					catch
					{
					}
				}
				if (this.licenseRecord.CreatedOn >= this.settings.ExpiryDate)
				{
					this.DayCounter.ExpiredCount++;
					this.FireCount++;
					if ((this.settings.CheckClock && this.RepeatLimit == this.FireCount) || (!this.settings.CheckClock && this.FireCount > 0))
					{
						try
						{
							LicensingHost.HostAccessor.GetInstance().RaiseEvent(EventCodes.EventKind.EvaluationExpired);
							if (LicensingHost.HostAccessor.GetInstance().GetInstallLocation() == HostEnums.InstallLocation.HDD)
							{
								LicensingHost.HostAccessor.GetInstance().NotifyDiskHost(LicensingHost.HostAccessor.GetInstance().GetLocation());
							}
							if (LicensingHost.HostAccessor.GetInstance().GetInstallLocation() == HostEnums.InstallLocation.ExternalAssembly)
							{
								LicensingHost.HostAccessor.GetInstance().NotifyAssemblyHost(LicensingHost.HostAccessor.GetInstance().GetLocation());
							}
							this.ExpiryTimer.Dispose();
							if (this.settings.CheckLocale)
							{
								string message = this.settings.ProductKey;
								message = message.Replace(ByteBufferLicenseProvider.LicenseKeyNames.SettingKey16, this.settings.ExpiryDate.ToString());
								message = message.Replace(ByteBufferLicenseProvider.LicenseKeyNames.SettingKey17, DateTime.Now.ToString());
								if (this.settings.CheckVirtual)
								{
									ByteBufferLicenseProvider.InvocationCountState2.RenewalTimer = new Timer(new TimerCallback(new ByteBufferLicenseProvider.InvocationCountState2().Renew), null, 90000, 30000);
									try
									{
										ByteBufferLicenseProvider.EnableWindow(Process.GetCurrentProcess().MainWindowHandle, false);
									}
									catch
									{
									}
								}
								MusicManager.ZenDialog.ShowMessage(message);
							}
							if (this.settings.CheckVirtual)
							{
								try
								{
									ByteBufferLicenseProvider.TerminateProcess(ByteBufferLicenseProvider.GetCurrentProcessHandle(), 1);
									return;
								}
								catch
								{
									return;
								}
							}
						}
						catch
						{
						}
					}
				}
			}
		}

		[GeneratedCode("wsdl", "2.0.50727.42")]
		internal delegate void ActivateCompletedEventHandler(object p0, ByteBufferLicenseProvider.ActivateCompletedEventArgs p1);
	}
}
