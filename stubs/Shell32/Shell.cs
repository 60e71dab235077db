// Stand-in for the Windows shell's COM interop (Shell32): only the members that
// ImageFileHelper.IsLink and GetShortcutTarget call. A symbolic link is this platform's shortcut.
using System.IO;
using Mono.Unix;

namespace Shell32
{
    public interface Shell
    {
        Folder NameSpace(object dir);
    }

    public class ShellClass : Shell
    {
        /// <summary>
        /// Throws DirectoryNotFoundException when the folder does not exist.
        /// </summary>
        public Folder NameSpace(object dir)
        {
            if (!Directory.Exists((string)dir))
                throw new DirectoryNotFoundException((string)dir);
            return new Folder((string)dir);
        }
    }

    public class Folder
    {
        private readonly string path;

        internal Folder(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Null when the folder holds no item of that name.
        /// </summary>
        public FolderItem ParseName(string name)
        {
            UnixFileSystemInfo info = UnixFileSystemInfo.GetFileSystemEntry(Path.Combine(path, name));
            return info.Exists ? new FolderItem(info) : null;
        }
    }

    public class FolderItem
    {
        private readonly UnixFileSystemInfo info;

        internal FolderItem(UnixFileSystemInfo info)
        {
            this.info = info;
        }

        public bool IsLink => info.IsSymbolicLink;

        public object GetLink => new ShellLinkObject(((UnixSymbolicLinkInfo)info).GetContents().FullName);
    }

    public class ShellLinkObject
    {
        internal ShellLinkObject(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
