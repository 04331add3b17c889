// Stand-in for ICSharpCode.Core.Presentation (SharpDevelop's WPF helpers, not served): images by name from the image directories.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ICSharpCode.Core.Presentation
{
    /// <summary>
    /// Looks an image name such as "ConfigTree.Lambda" up as &lt;name&gt;.png (or .ico/.bmp/.gif) in the
    /// image directories (first the program's own Resources/Bitmaps); an unknown name throws ResourceNotFoundException.
    /// </summary>
    public static class PresentationResourceService
    {
        static readonly List<string> imageDirectories = new List<string> { Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "Bitmaps") };
        // Values are BitmapSource; typed as object so that the image directories can be set up without WPF (headless runs).
        static readonly Dictionary<string, object> cache = new Dictionary<string, object>();
        static readonly string[] extensions = { ".png", ".ico", ".bmp", ".gif", ".jpg" };

        public static void AddImageDirectory(string directory)
        {
            lock (cache)
            {
                if (!imageDirectories.Contains(directory))
                    imageDirectories.Add(directory);
            }
        }

        public static string FindImageFile(string name)
        {
            lock (cache)
            {
                for (int i = imageDirectories.Count - 1; i >= 0; i--)
                {
                    foreach (var ext in extensions)
                    {
                        var file = Path.Combine(imageDirectories[i], name + ext);
                        if (File.Exists(file))
                            return file;
                    }
                }
            }
            return null;
        }

        public static BitmapSource GetBitmapSource(string name)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));
            lock (cache)
            {
                object source;
                if (cache.TryGetValue(name, out source))
                    return (BitmapSource)source;
            }
            var file = FindImageFile(name);
            if (file == null)
                throw new ResourceNotFoundException(name);
            var image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.UriSource = new Uri(file, UriKind.Absolute);
            image.EndInit();
            // Frozen where the runtime can freeze (WPF always can for a loaded image; Mono's Freezable cannot).
            if (image.CanFreeze)
                image.Freeze();
            lock (cache) cache[name] = image;
            return image;
        }

        public static ImageSource GetImage(string name)
        {
            return GetBitmapSource(name);
        }
    }
}
