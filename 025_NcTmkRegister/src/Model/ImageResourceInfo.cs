/*
 * Stores image and icon paths for one language. Each getter returns a rooted stored path unchanged
 * and otherwise joins the relative path onto the application's base directory.
 */
using System;
using System.IO;

namespace NcTmkRegister.Model
{
    /// <summary>
    /// 图片资源文件信息
    /// </summary>
    public class ImageResourceInfo
    {
        /// <summary>
        /// This is read on every getter call, so results follow the current domain's base
        /// directory.
        /// </summary>
        private string BaseDirectory => AppDomain.CurrentDomain.BaseDirectory;

        public string Language { get; set; }

        private string packUpIconPath = string.Empty;
        internal string PackUpIcon
        {
            get { return Path.IsPathRooted(packUpIconPath) ? packUpIconPath : Path.Combine(BaseDirectory, packUpIconPath); }
            set { packUpIconPath = value; }
        }

        private string setupBackgroundImage = string.Empty;
        internal string SetupBackgroundImage
        {
            get { return Path.IsPathRooted(setupBackgroundImage) ? setupBackgroundImage : Path.Combine(BaseDirectory, setupBackgroundImage); }
            set { setupBackgroundImage = value; }
        }

        private string setupHeaderImage = string.Empty;
        public string SetupHeaderImage
        {
            get { return Path.IsPathRooted(setupHeaderImage) ? setupHeaderImage : Path.Combine(BaseDirectory, setupHeaderImage); }
            set { setupHeaderImage = value; }
        }

        private string setupIcon = string.Empty;
        public string SetupIcon
        {
            get { return Path.IsPathRooted(setupIcon) ? setupIcon : Path.Combine(BaseDirectory, setupIcon); }
            set { setupIcon = value; }
        }
    }
}
