// Stand-in for the WPF imaging types that ImageFileHelper uses (PresentationCore): the image is
// decoded with System.Drawing, and pack://application:,,,/path reads path under the application's
// base directory. Nothing is rendered here.
using System;
using System.Drawing;
using System.IO;

namespace System.Windows.Media.Imaging
{
    public enum BitmapCacheOption
    {
        Default
    }

    public class BitmapImage
    {
        static BitmapImage()
        {
            // WPF registers the pack: scheme before its first image, so that such a Uri parses.
            if (!UriParser.IsKnownScheme("pack"))
                UriParser.Register(new GenericUriParser(GenericUriParserOptions.GenericAuthority), "pack", -1);
        }

        public BitmapCacheOption CacheOption { get; set; }

        public Uri UriSource { get; set; }

        public int DecodePixelWidth { get; set; }

        public int DecodePixelHeight { get; set; }

        public void BeginInit()
        {
        }

        /// <summary>
        /// Decodes the source; throws when it cannot be read or is not an image.
        /// </summary>
        public void EndInit()
        {
            string path = UriSource.Scheme == "pack"
                ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, UriSource.AbsolutePath.TrimStart('/'))
                : UriSource.LocalPath;
            Image.FromFile(path).Dispose();
        }

        /// <summary>
        /// Nothing changes the image after EndInit, so it is read-only already.
        /// </summary>
        public void Freeze()
        {
        }
    }
}

namespace System.Windows.Media
{
    public enum BitmapScalingMode
    {
        LowQuality
    }

    public static class RenderOptions
    {
        /// <summary>
        /// A hint for a renderer, and no renderer runs here.
        /// </summary>
        public static void SetBitmapScalingMode(Imaging.BitmapImage target, BitmapScalingMode mode)
        {
        }
    }
}
