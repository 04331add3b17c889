/*
 * Lets the workbench open script-style files. It accepts any file, prefers itself for .lua,
 * .ncprog, .target and .toc, returns a fixed low auto-detect score, and opens each file in a new
 * DravaVikZuaEditViewContent.
 */
using System;
using System.Linq;
using System.IO;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Workbench;

namespace DravaVik.Addin
{
    /// <summary>
    /// lua文件的编辑器
    /// </summary>
    public class DravaVikZuaEditDisplayBinding : IDisplayBinding
    {
        /// <summary>
        /// 所有可以编辑的后缀名
        /// </summary>
        private string[] extensions = { ".lua", ".ncprog", ".target", ".toc" };
        public bool CanCreateContentForFile(FileName fileName)
        {
            return true;
        }

        public bool IsPreferredBindingForFile(FileName fileName)
        {
            // The extension is lowercased first, so "Main.LUA" matches ".lua".
            return extensions.Contains(Path.GetExtension(fileName).ToLower());
        }

        public double AutoDetectFileContent(FileName fileName, Stream fileContent, string detectedMimeType)
        {
            // The file content is never inspected; the score is constant.
            return 0.1;
        }

        public IViewContent CreateContentForFile(OpenedFile file)
        {
            return new DravaVikZuaEditViewContent(file);
        }
    }
}
