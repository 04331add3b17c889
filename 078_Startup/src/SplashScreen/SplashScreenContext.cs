using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Media.Imaging;
using Obledex.Phoenix.Localization;

namespace Startup.SplashScreen
{
    /// <summary>
    /// 闪屏上下文
    /// </summary>
    public class SplashScreenContext : INotifyPropertyChanged
    {
        private readonly string uiDir;
        private readonly string version;
        /// <summary>
        /// Selects the shell-specific background in ImageUrl when that file exists.
        /// </summary>
        private readonly bool isSystemShell;//是否是NcTune

        private int _progress;
        private String _splashText = String.Empty;
        private String _copyright;
        private String _version;
        private String _imageUrl;
        private BitmapImage image;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="uiDir"></param>
        /// <param name="version"></param>
        public SplashScreenContext(string uiDir, string version, bool isSystemShell)
        {
            this.uiDir = uiDir;
            this.version = version;
            this.isSystemShell = isSystemShell;
        }

        /// <summary>
        /// 启动进度
        /// </summary>
        public int Progress
        {
            get { return _progress; }
            // Raises the event on every assignment, even when the value is unchanged.
            set { _progress = value; NotifyPropertyChanged("Progress"); }
        }

        /// <summary>
        /// 闪屏提示
        /// </summary>
        public String SplashText
        {
            get { return _splashText; }
            set { _splashText = value; NotifyPropertyChanged("SplashText"); }
        }

        /// <summary>
        /// 版权信息
        /// </summary>
        public String Copyright
        {
            get
            {
                // Localized once; later reads reuse the cached text.
                if (_copyright == null)
                {
                    _copyright = Localizer.LS("UI.OBLEDEX", "© 示例科技有限公司，版权所有");
                }
                return _copyright;
            }
        }
        /// <summary>
        /// 版本信息
        /// </summary>
        public String Version
        {
            get
            {
                if (_version == null)
                {
                    string vv = Localizer.LS("UI.VersionNum", "版本：{0}");
                    // The localized template must contain {0}; e.g. with "版本：{0}" and version
                    // "2.521" the result is "版本：2.521".
                    _version = string.Format(vv, version);
                }
                return _version;
            }
        }

        /// <summary>
        /// 闪屏图片地址,默认位于UI目录下，也可以在Lang\{culture}目录下
        /// </summary>
        public String ImageUrl
        {
            get
            {
                // Later matches override earlier ones: the default background.bmp, then
                // background.{Lang}.bmp if it exists (Lang "en" gives background.en.bmp), then
                // NcTuneBackground.bmp in shell mode if it exists. The default path is kept even
                // when that file is missing.
                if (_imageUrl == null)
                {
                    //如果设置Lang\\{culture}と場合は、Lang版画像適用ように対応
                    _imageUrl = Path.Combine(uiDir, "SplashScreen", "background.bmp");
                    var localLang = Localizer.Lang;
                    string culBackgroundImageFile = Path.Combine(uiDir, "SplashScreen", "background." + localLang + ".bmp");
                    if (File.Exists(culBackgroundImageFile))
                    {
                        _imageUrl = culBackgroundImageFile;
                    }

                    if (isSystemShell)
                    {
                        string culBackgroundImageFileSys = Path.Combine(uiDir, "SplashScreen\\NcTuneBackground.bmp");
                        if (File.Exists(culBackgroundImageFileSys))
                        {
                            _imageUrl = culBackgroundImageFileSys;
                        }
                    }
                }
                return _imageUrl;
            }
        }

        /// <summary>
        /// 获取闪屏图片
        /// </summary>
        public BitmapSource ImageSource
        {
            get
            {
                if (image == null)
                {
                    if (String.IsNullOrWhiteSpace(ImageUrl))
                    {
                        return null;
                    }
                    // A missing file is not cached, so the check repeats on every read until the
                    // file appears.
                    if (!File.Exists(ImageUrl))
                    {
                        return null;
                    }
                    try
                    {
                        image = new BitmapImage();
                        image.BeginInit();
                        // OnLoad reads the whole file during EndInit, so the file is not held open
                        // afterwards.
                        image.CacheOption = BitmapCacheOption.OnLoad;
                        // Uri requires an absolute path here; a relative uiDir makes this throw,
                        // which the catch turns into null.
                        image.UriSource = new Uri(ImageUrl);
                        image.EndInit();
                    }
                    catch
                    {
                        return null;
                    }
                }
                return image;
            }
        }


        /// <summary>
        /// 属性改变事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String propertyName)
        {
            // Skips raising when no handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
