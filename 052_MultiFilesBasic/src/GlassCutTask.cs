using System;
using System.Linq;

namespace MultiFilesBasic
{
    /// <summary>
    /// Glass-cutting task: the cycle count, length and width of a file are read from its name when
    /// it is added, by the pattern FileNamingMethod chooses (NamingMethodEnum):
    /// 1: XXX_Image_CycleTimes_Length_Width.*  2: XXX_Image_CycleTimes_Width_Length.*
    /// 3: XXX_Image_Length×Width_CycleTimes.*  4: XXX_Image_Width×Length_CycleTimes.*
    /// A name that does not fit the pattern leaves the values as they are.
    /// </summary>
    [Serializable]
    public class GlassCutTask : Task
    {
        public int FileNamingMethod { get; set; } = (int)NamingMethodEnum.XXX_Image_CycleTimes_Length_Width;

        public override void InsertSingleFile(int currentIndex, string fullPath)
        {
            base.InsertSingleFile(currentIndex, fullPath);
            string sourcePath = fullPath.Replace("\\", "/");
            FileItem item = Files.LastOrDefault(p => p.SourcePath == sourcePath);
            if (item != null)
            {
                ReadFileName(item);
            }
        }

        private void ReadFileName(FileItem item)
        {
            // XXX and the image number come first, the three values last.
            string[] parts = System.IO.Path.GetFileNameWithoutExtension(item.Name).Split('_', '×');
            if (parts.Length < 5)
            {
                return;
            }
            string first = parts[parts.Length - 3];
            string second = parts[parts.Length - 2];
            string third = parts[parts.Length - 1];
            string cycleTimes;
            string length;
            string width;
            switch ((NamingMethodEnum)FileNamingMethod)
            {
                case NamingMethodEnum.XXX_Image_CycleTimes_Length_Width:
                    cycleTimes = first; length = second; width = third;
                    break;
                case NamingMethodEnum.XXX_Image_CycleTimes_Width_Length:
                    cycleTimes = first; width = second; length = third;
                    break;
                case NamingMethodEnum.XXX_Image_Length_Width_CycleTimes:
                    length = first; width = second; cycleTimes = third;
                    break;
                case NamingMethodEnum.XXX_Image_Width_Length_CycleTimes:
                    width = first; length = second; cycleTimes = third;
                    break;
                default:
                    return;
            }
            int cycles;
            double size;
            if (!int.TryParse(cycleTimes, out cycles) || !double.TryParse(length, out size) || !double.TryParse(width, out size))
            {
                Obledex.Phoenix.LogService.Log.Inner(string.Format("多任务,刀路命名方式不符,FileNamingMethod={0},Name={1}", FileNamingMethod, item.Name), null);
                return;
            }
            item.CycleTimes = cycles;
            item.Length = length;
            item.Width = width;
        }
    }
}
