namespace Diagnosis.Model
{
    /// <summary>A file in a list: its name and full path.</summary>
    public class FileInfo
    {
        public FileInfo(string filePath)
        {
            FilePath = filePath;
            FileName = System.IO.Path.GetFileName(filePath);
        }

        public string FileName { get; private set; }

        public string FilePath { get; private set; }

        public override string ToString()
        {
            return FileName;
        }
    }
}
