/*
 * Lets the workbench open PLC files. It accepts any file, prefers itself only for the ".plc"
 * extension, gives a fixed low auto-detect score, and opens each file in a new
 * DravaVikPlcEditViewContent.
 */
using System;
using System.IO;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Workbench;
using ICSharpCode.SharpDevelop;

namespace DravaVik.Addin
{
    /// <summary>
    /// 绑定plc文件到DravaVikPlcEditViewContent编辑器
    /// </summary>
    public class DravaVikPlcEditDisplayBinding : IDisplayBinding
    {
        public bool CanCreateContentForFile(FileName fileName)
        {
            return true;
        }

        public bool IsPreferredBindingForFile(FileName fileName)
        {
            // The comparison is case-sensitive, so a file named "MAIN.PLC" is not preferred.
            return Path.GetExtension(fileName).Equals(".plc");
        }

        public double AutoDetectFileContent(FileName fileName, Stream fileContent, string detectedMimeType)
        {
            // The same low score is returned whatever the stream holds.
            return 0.1;
        }

        public IViewContent CreateContentForFile(OpenedFile file)
        {
            return new DravaVikPlcEditViewContent(file);
        }
    }
}
