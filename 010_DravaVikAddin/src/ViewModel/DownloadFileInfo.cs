/*
 * Carries a source folder and a destination folder for CopyFiles.
 */
namespace DravaVik.Addin.ViewModel
{
    public class DownloadFileInfo
    {
        public string RequestUriString { get; set; }

        public string SaveFileUriString { get; set; }

    }
}
