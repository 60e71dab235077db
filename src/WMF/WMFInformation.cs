/*
 * Reads and writes descriptive metadata of a media file through the Windows Media metadata editor.
 * ReadWMF, which the path constructor also runs, clears every field, opens the file and fetches
 * each attribute with the two-call GetAttributeByName helper. A value is kept only when its
 * reported type matches the expected one, and string values pass through ConvertToString. Save
 * opens the file again, writes the editable text fields and the track number as Unicode string
 * attributes, then flushes. Both methods replace the shared editor and headerInfo fields on each
 * call.
 */
using System;
using System.CodeDom.Compiler;
using System.Text;
using WindowsMediaInterop;
using ProcessMemoryTools;

namespace WMF
{
	public class WMFInformation
	{
		/// <summary>
		/// Created anew by each ReadWMF or Save call.
		/// </summary>
		private WindowsMediaInterfaces.IMetadataEditor editor;

		/// <summary>
		/// The same COM object as editor, cast to IHeaderInfo for attribute reads and writes.
		/// </summary>
		private IHeaderInfo headerInfo;

		/// <summary>
		/// Read only; set from a Dword attribute and 0 when that attribute is missing.
		/// </summary>
		private long bitRate;

		private string albumTitle;

		private string genre;

		private string artist;

		/// <summary>
		/// Filled from either a string or a Dword attribute; Save writes it back as a decimal
		/// string.
		/// </summary>
		private int track;

		private string title;

		private string year;

		private string composer;

		/// <summary>
		/// DurationString treats this as TimeSpan ticks of 100 ns, so 1,250,000,000 gives 2 minutes
		/// 5 seconds.
		/// </summary>
		private long duration;

		/// <summary>
		/// Hex text from BitConverter.ToString, with bytes joined by dashes, so bytes 0x01 0xAB
		/// give "01-AB"; Save does not write it back.
		/// </summary>
		private string toc;

		private string comment;

		/// <summary>
		/// Read only; set from a Qword attribute.
		/// </summary>
		private long fileSize;

		public long BitRate
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get => bitRate;
        }

		public string AlbumTitle
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get => albumTitle;
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set => albumTitle = value;
		}

		public string Genre
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get => genre;
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set => genre = value;
		}

		public string Artist
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get => artist;
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set => artist = value;
		}

		public int Track
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get => track;
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set => track = value;
		}

		public string Title
		{
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get => title;
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set => title = value;
		}

		public string Year
		{
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get => year;
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set => year = value;
		}

		public string Composer
		{
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get => composer;
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set => composer = value;
		}

		public long Duration
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get => duration;
        }

		public string TOC
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get => toc;
        }

		public string Comment
		{
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get => comment;
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set => comment = value;
		}

		public long FileSize
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get => fileSize;
        }

		/// <summary>
		/// Uses TimeSpan.Hours, which runs 0 to 23, so whole days are dropped. For example, 3,725
		/// seconds is 1 h 2 min 5 s and takes the hour branch. 125 seconds has Hours 0 and uses the
		/// minutes and seconds format only.
		/// </summary>
		public string DurationString
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				TimeSpan timeSpan = new TimeSpan(Duration);
                if (timeSpan.Hours > 0)
                {
                    return string.Format(ProcessMemoryHelper.DecryptString(16), timeSpan.Hours) + ProcessMemoryHelper.DecryptString(32) + string.Format(ProcessMemoryHelper.DecryptString(38), timeSpan.Minutes) + ProcessMemoryHelper.DecryptString(54) + string.Format(ProcessMemoryHelper.DecryptString(60), timeSpan.Seconds);
                }
				return string.Format(ProcessMemoryHelper.DecryptString(76), timeSpan.Minutes) + ProcessMemoryHelper.DecryptString(92) + string.Format(ProcessMemoryHelper.DecryptString(98), timeSpan.Seconds);
			}
		}

		/// <summary>
		/// Strings start empty rather than null, so Save can encode them as they are; the numeric
		/// fields default to 0.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public WMFInformation()
		{
			albumTitle = "";
			genre = "";
			artist = "";
			title = "";
			year = "";
			composer = "";
			toc = "";
			comment = "";
		}

		/// <summary>
		/// The bool from ReadWMF is dropped, so a failed read leaves the cleared defaults with no
		/// signal to the caller.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public WMFInformation(string filePath)
		{
			albumTitle = "";
			genre = "";
			artist = "";
			title = "";
			year = "";
			composer = "";
			toc = "";
			comment = "";
			ReadWMF(filePath);
		}

		/// <summary>
		/// Returns true once Flush has run, even if single SetAttribute calls threw and were
		/// swallowed. Returns false when the editor cannot be created, or when anything outside the
		/// per-field blocks throws.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool Save(string filePath)
		{
			bool result = false;
			try
			{
				// An HRESULT of 0 means success. Failure codes have the high bit set, so
				// Convert.ToInt32 throws OverflowException on them (for example on 0x80070002),
				// and the outer catch returns false.
				uint hr = WindowsMediaEditor.WMCreateEditor(out editor);
				if (Convert.ToInt32(hr) == 0)
				{
					hr = editor.Open(filePath);
					if (Convert.ToInt32(hr) == 0)
					{
						headerInfo = (IHeaderInfo)editor;
						AttributeType attributeType = AttributeType.String;
						byte[] array;
						ushort length = 0;
						// Stream 0 is used for every attribute write.
						ushort streamNumber = 0;
						try
						{
							array = Encoding.Unicode.GetBytes(albumTitle);
							// The byte count is two per UTF-16 character, so "Rock" gives 8.
							length = (ushort)array.Length;
							// An empty string is sent as a null buffer with length 0. A null value
							// set through a property makes GetBytes throw, and the empty catch
							// below skips that attribute.
							if (length == 0)
							{
								array = null;
							}
							headerInfo.SetAttribute(streamNumber, ProcessMemoryHelper.DecryptString(114), attributeType, array, length);
						}
						catch
						{
						}
						try
						{
							array = Encoding.Unicode.GetBytes(genre);
							length = (ushort)array.Length;
							if (length == 0)
							{
								array = null;
							}
							headerInfo.SetAttribute(streamNumber, ProcessMemoryHelper.DecryptString(144), attributeType, array, length);
						}
						catch
						{
						}
						try
						{
							array = Encoding.Unicode.GetBytes(artist);
							length = (ushort)array.Length;
							if (length == 0)
							{
								array = null;
							}
							headerInfo.SetAttribute(streamNumber, ProcessMemoryHelper.DecryptString(164), attributeType, array, length);
						}
						catch
						{
						}
						try
						{
							// Written as its decimal string, so 7 becomes "7" in 2 bytes. A track
							// read in as a Dword is therefore saved back as a string.
							array = Encoding.Unicode.GetBytes(track.ToString());
							length = (ushort)array.Length;
							if (length == 0)
							{
								array = null;
							}
							headerInfo.SetAttribute(streamNumber, ProcessMemoryHelper.DecryptString(180), attributeType, array, length);
						}
						catch
						{
						}
						try
						{
							array = Encoding.Unicode.GetBytes(title);
							length = (ushort)array.Length;
							if (length == 0)
							{
								array = null;
							}
							headerInfo.SetAttribute(streamNumber, ProcessMemoryHelper.DecryptString(200), attributeType, array, length);
						}
						catch
						{
						}
						try
						{
							array = Encoding.Unicode.GetBytes(year);
							length = (ushort)array.Length;
							if (length == 0)
							{
								array = null;
							}
							headerInfo.SetAttribute(streamNumber, ProcessMemoryHelper.DecryptString(214), attributeType, array, length);
						}
						catch
						{
						}
						try
						{
							array = Encoding.Unicode.GetBytes(composer);
							length = (ushort)array.Length;
							if (length == 0)
							{
								array = null;
							}
							headerInfo.SetAttribute(streamNumber, ProcessMemoryHelper.DecryptString(232), attributeType, array, length);
						}
						catch
						{
						}
						try
						{
							array = Encoding.Unicode.GetBytes(comment);
							length = (ushort)array.Length;
							if (length == 0)
							{
								array = null;
							}
							headerInfo.SetAttribute(streamNumber, ProcessMemoryHelper.DecryptString(258), attributeType, array, length);
						}
						catch
						{
						}
						// Commits the header changes to the file before Close releases it.
						editor.Flush();
						result = true;
					}
					editor.Close();
				}
				else
				{
					result = false;
				}
			}
			catch
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Resets every field, numbers to 0 and strings to empty, so a read that fails or finds
		/// only some attributes never keeps values from an earlier file.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ClearAll()
		{
			bitRate = 0L;
			albumTitle = "";
			genre = "";
			artist = "";
			track = 0;
			title = "";
			year = "";
			composer = "";
			duration = 0L;
			toc = "";
			comment = "";
			fileSize = 0L;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool ReadWMF(string filePath)
		{
			ClearAll();
			bool result = false;
			try
			{
				uint hr = WindowsMediaEditor.WMCreateEditor(out editor);
				if (Convert.ToInt32(hr) == 0)
				{
					hr = editor.Open(filePath);
					if (Convert.ToInt32(hr) == 0)
					{
						headerInfo = (IHeaderInfo)editor;
						// pType is overwritten by each lookup. Every check also requires a
						// non-null buffer, because a failed lookup returns null while pType may
						// still hold the type of an earlier attribute.
						AttributeType pType = AttributeType.Dword;
						byte[] attributeByName = GetAttributeByName(headerInfo, ProcessMemoryHelper.DecryptString(284), ref pType);
						if (pType == AttributeType.Dword && attributeByName != null)
						{
							// ToUInt32 reads the first four bytes in machine byte order. A shorter
							// buffer throws, which ends the whole read in the outer catch with
							// false.
							bitRate = BitConverter.ToUInt32(attributeByName, 0);
						}
						attributeByName = GetAttributeByName(headerInfo, ProcessMemoryHelper.DecryptString(302), ref pType);
						if (pType == AttributeType.String && attributeByName != null)
						{
							albumTitle = ConvertToString(attributeByName);
						}
						attributeByName = GetAttributeByName(headerInfo, ProcessMemoryHelper.DecryptString(332), ref pType);
						if (pType == AttributeType.String && attributeByName != null)
						{
							genre = ConvertToString(attributeByName);
						}
						attributeByName = GetAttributeByName(headerInfo, ProcessMemoryHelper.DecryptString(352), ref pType);
						if (pType == AttributeType.String && attributeByName != null)
						{
							artist = ConvertToString(attributeByName);
						}
						attributeByName = GetAttributeByName(headerInfo, ProcessMemoryHelper.DecryptString(368), ref pType);
						if (pType == AttributeType.String && attributeByName != null)
						{
							// A numeric string such as "12" gives 12. A string like "3/12" makes
							// Convert.ToInt32 throw FormatException, which leaves the track at 0.
							try
							{
								track = Convert.ToInt32(ConvertToString(attributeByName));
							}
							catch
							{
								Track = 0;
							}
						}
						else if (pType == AttributeType.Dword && attributeByName != null)
						{
							// A value past int range wraps instead of ending the read.
							track = (int)BitConverter.ToUInt32(attributeByName, 0);
						}
						attributeByName = GetAttributeByName(headerInfo, ProcessMemoryHelper.DecryptString(388), ref pType);
						if (pType == AttributeType.String && attributeByName != null)
						{
							title = ConvertToString(attributeByName);
						}
						attributeByName = GetAttributeByName(headerInfo, ProcessMemoryHelper.DecryptString(402), ref pType);
						if (pType == AttributeType.String && attributeByName != null)
						{
							year = ConvertToString(attributeByName);
						}
						attributeByName = GetAttributeByName(headerInfo, ProcessMemoryHelper.DecryptString(420), ref pType);
						if (pType == AttributeType.String && attributeByName != null)
						{
							composer = ConvertToString(attributeByName);
						}
						attributeByName = GetAttributeByName(headerInfo, ProcessMemoryHelper.DecryptString(446), ref pType);
						if (pType == AttributeType.String && attributeByName != null)
						{
							comment = ConvertToString(attributeByName);
						}
						attributeByName = GetAttributeByName(headerInfo, ProcessMemoryHelper.DecryptString(472), ref pType);
						if (pType == AttributeType.Qword && attributeByName != null)
						{
							// Convert.ToInt64 throws OverflowException for a ulong above
							// long.MaxValue, ending the read with false.
							fileSize = Convert.ToInt64(BitConverter.ToUInt64(attributeByName, 0));
						}
						attributeByName = GetAttributeByName(headerInfo, ProcessMemoryHelper.DecryptString(492), ref pType);
						if (pType == AttributeType.Qword && attributeByName != null)
						{
							duration = Convert.ToInt64(BitConverter.ToUInt64(attributeByName, 0));
						}
						attributeByName = GetAttributeByName(headerInfo, ProcessMemoryHelper.DecryptString(512), ref pType);
						if (pType == AttributeType.Binary && attributeByName != null)
						{
							toc = BitConverter.ToString(attributeByName, 0);
						}
						// True even when some attributes were absent; those fields keep the values
						// ClearAll gave them.
						result = true;
					}
				}
				else
				{
					result = false;
				}
			}
			catch
			{
				result = false;
			}
			finally
			{
				// Closed on every path once created, also when a decoding step throws.
				if (editor != null)
				{
					editor.Close();
				}
			}
			return result;
		}

		/// <summary>
		/// Uses a two-call pattern. The first call passes a null buffer and length 0 so that
		/// pcbLength receives the size, and the second call fills an array of that size. Returns
		/// null when either call fails or throws, so callers must test the buffer for null.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private byte[] GetAttributeByName(IHeaderInfo headerInfo, string name, ref AttributeType pType)
		{
			try
			{
				ushort pwStreamNum = 0;
				ushort pcbLength = 0;
				uint hr = headerInfo.GetAttributeByName(ref pwStreamNum, name, out pType, null, ref pcbLength);
				if (Convert.ToInt32(hr) == 0)
				{
					byte[] array = new byte[pcbLength];
					hr = headerInfo.GetAttributeByName(ref pwStreamNum, name, out pType, array, ref pcbLength);
					if (Convert.ToInt32(hr) == 0)
					{
						return array;
					}
				}
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// Returns "" for an empty or one-byte buffer. A buffer starting with 0xFF 0xFF or 0xFF
		/// 0xFE is decoded whole as UTF-16, and those first bytes are included in the decoded text.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private string ConvertToString(byte[] value)
		{
			if (value.Length == 0)
			{
				return "";
			}
			if (value.Length >= 2)
			{
				if (value[0] == byte.MaxValue && value[1] == byte.MaxValue)
				{
					return Encoding.Unicode.GetString(value);
				}
				if (value[0] == byte.MaxValue && value[1] == 254)
				{
					return Encoding.Unicode.GetString(value);
				}
				StringBuilder stringBuilder = new StringBuilder();
				// Reads characters two bytes at a time and drops the last two bytes, which hold
				// the terminating null character. For example, 52 00 6F 00 00 00 gives "Ro".
				for (int i = 0; i < value.Length - 2; i += 2)
				{
					stringBuilder.Append(BitConverter.ToChar(value, i));
				}
				return stringBuilder.ToString();
			}
			return "";
		}
	}
}
