using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using MusicManager;

namespace FileUtilities
{
	internal static class ImageFileHelper
	{
		/// <summary>
		/// Returns null on any failure, including an invalid path or an unreadable image, since
		/// every exception is caught.
		/// </summary>
		internal static BitmapImage GetImage(string path)
		{
			try
			{
				BitmapImage src = new BitmapImage();
				src.CacheOption = BitmapCacheOption.Default;
				src.BeginInit();
				src.UriSource = new Uri(path);
				// Decoding straight to 164 pixels keeps memory low for cover images; setting both
				// sides does not preserve the aspect ratio.
				src.DecodePixelWidth = 164;// adjust as per your need
				src.DecodePixelHeight = 164;// adjust as per your need
				RenderOptions.SetBitmapScalingMode(src, BitmapScalingMode.LowQuality);
				src.EndInit();
				// Freezing makes the image read-only so it can be used from threads other than the
				// one that created it.
				src.Freeze();

				return src;
			}
			catch
			{
				return null;
			}
		}
		internal static BitmapImage GetThumbImage(string path)
		{
			try
			{
				BitmapImage src = new BitmapImage();
				src.CacheOption = BitmapCacheOption.Default;
				src.BeginInit();
				src.UriSource = new Uri(path);
				// Same as GetImage, but decoded at 35 by 35 pixels for list thumbnails.
				src.DecodePixelWidth = 35;// adjust as per your need
				src.DecodePixelHeight = 35;// adjust as per your need
				src.EndInit();
				src.Freeze();

				return src;
			}
			catch
			{
				return null;
			}

		}
		/// <summary>
		/// Fills the priority collections. 
		/// </summary>
		/// 
		/// <param name="path">
		/// Full pathname of the folder.
		/// </param>
		/// <param name="filter">
		/// The file filter.
		/// </param>
		/// <param name="collection">
		/// The collection.
		/// </param>
		internal static void FillPriorityCollection(string path, string filter, PriorityImageCollector collection)
		{

			if ( (new DirectoryInfo(path)).Exists == true )
			{
				string[] _dirs;
				_dirs = System.IO.Directory.GetFiles(path, filter);
				if ( _dirs.Length > 0 )
				{
					for ( int i = 0; i < _dirs.Length; i++ )
					{
						FileInfo _dir = new FileInfo(_dirs[i]);
						// Only the file name is passed on, without its folder path.
						collection.AddImageFile(_dir.Name);
					}
				}
			}
		}

		/// <summary>
		/// Determines whether the given file is a link
		/// </summary>
		/// 
		/// <param name="shortcutFilename">
		/// Filename of the shortcut.
		/// </param>
		/// 
		/// <returns>
		/// true if link, false if not.
		/// </returns>
		public static bool IsLink(string shortcutFilename)
		{
			try
			{
				string pathOnly = System.IO.Path.GetDirectoryName(shortcutFilename);
				string filenameOnly = System.IO.Path.GetFileName(shortcutFilename);

				Shell32.Shell shell = new Shell32.ShellClass();
				// Throws when the folder is not found; the catch turns that into false.
				Shell32.Folder folder = shell.NameSpace(pathOnly);
				Shell32.FolderItem folderItem = folder.ParseName(filenameOnly);
				if ( folderItem != null )
				{
					return folderItem.IsLink;
				}
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// Gets a shortcut target.
		/// </summary>
		/// 
		/// <param name="shortcutFilename">
		/// Filename of the shortcut.
		/// </param>
		/// 
		/// <returns>
		/// The shortcut target.
		/// </returns>
		public static string GetShortcutTarget(string shortcutFilename)
		{
			try
			{
				string pathOnly = System.IO.Path.GetDirectoryName(shortcutFilename);
				string filenameOnly = System.IO.Path.GetFileName(shortcutFilename);

				Shell32.Shell shell = new Shell32.ShellClass();
				Shell32.Folder folder = shell.NameSpace(pathOnly);
				Shell32.FolderItem folderItem = folder.ParseName(filenameOnly);
				if ( folderItem != null )
				{
					if ( folderItem.IsLink == true )
					{
						Shell32.ShellLinkObject link = (Shell32.ShellLinkObject)folderItem.GetLink;
						return link.Path;
					}
					else
					{
						// A file that is not a link resolves to itself, so callers can pass any
						// file through here.
						return shortcutFilename;
					}
				}
			}
			catch
			{
			}
			// An empty string means the item could not be found or the lookup failed.
			return "";
		}

		/// <summary>
		/// Reads all the files in the directory and sub directories into the fileList
		/// </summary>
		/// 
		/// <param name="dir">
		/// The dir.
		/// </param>
		/// <param name="fileList">
		/// List of files.
		/// </param>
		internal static void GetFiles(string dir, System.Collections.Generic.Dictionary<string, Metadata.FileRecord> fileList)
		{
			if ( true == System.IO.Directory.Exists(dir) )
			{
				string[] _subDirs;
				_subDirs = System.IO.Directory.GetDirectories( dir);
				// Subfolders are walked before this folder's own files, so deeper files are added
				// to the dictionary first.
				foreach ( var item in _subDirs )
				{
					GetFiles(item, fileList);
				}
				string[] _filesArray = { "*.mp3", "*.wma" };
				string[] _files;
				foreach( var filterItem in _filesArray )
				{
					_files = System.IO.Directory.GetFiles(dir, filterItem);
					foreach ( var file in _files )
					{
						System.IO.FileInfo fil = new System.IO.FileInfo(file);
						// Keys are full paths; a file already in the dictionary keeps its first
						// record and the later entry is skipped.
						if ( fileList.ContainsKey(file) == false )
						{
							fileList.Add(file, new Metadata.FileRecord( file, fil.LastWriteTime));
						}
					}
				}
			}
		}
	}
}
