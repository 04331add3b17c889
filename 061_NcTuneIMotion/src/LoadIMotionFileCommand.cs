/*
 * When executed, subscribes two process-wide handlers. One offers a restart after the display
 * language changes, and the other resolves assemblies from resources embedded in this assembly.
 * Every call of Execute adds both handlers again.
 */
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.NcAdapter;
using System;
using System.Linq;
using System.Windows;
using ICSharpCode.Core;
using Obledex.IMotion.Lib;

namespace NcTune.IMotion
{
    class LoadIMotionFileCommand : NcTuneSimpleCommand
    {
        public LoadIMotionFileCommand(Codon codon)
            : base(codon)
        {
        }

        public override void Execute(Object parameter)
        {
            SD.ResourceService.LanguageChanged += ResourceService_LanguageChanged;
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
        }

        //切换语言提示重启
        private void ResourceService_LanguageChanged(object sender, EventArgs e)
        {
            // A blank language is ignored. On OK, the language is mapped by substring to zh-CN or
            // en-US and lower-cased for Lang.SetLanguage, and a restart is flagged through
            // #AppInfo.Restart. Any other language leaves the string empty.
            if (String.IsNullOrWhiteSpace(SD.ResourceService.Language))
                return;
            if (MessageBox.Show(SD.ResourceService.GetString("NcTune.IMotion.RestartContent"), SD.ResourceService.GetString("NcTune.IMotion.RestartTitle"), MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                String language = String.Empty;
                if (SD.ResourceService.Language.Contains("zh"))
                    language = "zh-CN";
                else if (SD.ResourceService.Language.Contains("en"))
                    language = "en-US";
                Lang.SetLanguage(language.ToLower());
                PhoenixDelegate.Set("#AppInfo.Restart", true);
            }
        }

        System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            var main = System.Reflection.Assembly.GetExecutingAssembly();
            var resNames = main.GetManifestResourceNames();
            // Matching is by simple name contained in a resource name: a request for Foo,
            // Version=1.0 takes the first resource whose name contains Foo. Returning null leaves
            // resolution to the runtime's normal failure.
            var reqResName = new System.Reflection.AssemblyName(args.Name).Name;
            var resName = resNames.FirstOrDefault(x => x.Contains(reqResName));
            if (resName == null) return null;

            using (var sr = main.GetManifestResourceStream(resName))
            {
                if (sr == null) return null;

                var data = new byte[sr.Length];
                // The whole resource stream is read into memory and the assembly is loaded from
                // those bytes.
                sr.Read(data, 0, data.Length);

                return System.Reflection.Assembly.Load(data);
            }
        }
    }
}
