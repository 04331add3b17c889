// Stand-in for WPF's PresentationCore at test time under Mono: image sources that read the image file (no decoding, no screen).
using System.IO;
using System.Windows.Media.Animation;

namespace System.Windows.Media.Animation
{
    public abstract class Animatable : Freezable
    {
    }
}

namespace System.Windows.Media
{
    public abstract class ImageSource : Animatable
    {
        /// <summary>Mono's Freezable does not implement Freeze (it throws), so no image here can be frozen: CanFreeze is false.</summary>
        protected override bool FreezeCore(bool isChecking)
        {
            return false;
        }
    }
}

namespace System.Windows.Media.Imaging
{
    public enum BitmapCacheOption
    {
        Default = 0,
        OnDemand = 0,
        OnLoad = 1,
        None = 2,
    }

    public abstract class BitmapSource : ImageSource
    {
        /// <summary>The bytes of the image file, once loaded.</summary>
        internal byte[] Data { get; set; }
    }

    /// <summary>An image from a file: EndInit reads the file when the cache option is OnLoad (a missing file throws, as with WPF).</summary>
    public sealed class BitmapImage : BitmapSource, ComponentModel.ISupportInitialize
    {
        bool initializing;

        public BitmapImage()
        {
        }

        public BitmapImage(Uri uriSource)
        {
            BeginInit();
            UriSource = uriSource;
            EndInit();
        }

        public Uri UriSource { get; set; }

        public BitmapCacheOption CacheOption { get; set; }

        public void BeginInit()
        {
            if (initializing)
                throw new InvalidOperationException("BeginInit was already called.");
            initializing = true;
        }

        public void EndInit()
        {
            if (!initializing)
                throw new InvalidOperationException("EndInit without BeginInit.");
            initializing = false;
            if (UriSource == null)
                throw new InvalidOperationException("UriSource must be set.");
            if (CacheOption == BitmapCacheOption.OnLoad && UriSource.IsFile)
                Data = File.ReadAllBytes(UriSource.LocalPath);
        }

        protected override Freezable CreateInstanceCore()
        {
            return new BitmapImage();
        }
    }
}
