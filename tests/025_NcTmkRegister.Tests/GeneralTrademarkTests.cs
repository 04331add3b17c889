using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Resources;
using NcTmkRegister;
using Xunit;

namespace NcTmkRegister.Tests
{
    public class GeneralTrademarkTests : IDisposable
    {
        readonly string root = Path.Combine(Path.GetTempPath(), "tmk-" + Guid.NewGuid().ToString("N"));

        public GeneralTrademarkTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "bin"));
            Directory.CreateDirectory(Path.Combine(root, "PackUp"));
            File.WriteAllText(Path.Combine(root, "PackUp", "PackUp.exe"), "tool");
            File.WriteAllBytes(Path.Combine(root, "app.ico"), new byte[] { 0, 0, 1, 0, 7 });
            File.WriteAllBytes(Path.Combine(root, "bg.png"), new byte[] { 0x89, 0x50, 1 });
            File.WriteAllBytes(Path.Combine(root, "head.png"), new byte[] { 0x89, 0x50, 2 });
        }

        public void Dispose() => Directory.Delete(root, true);

        string Config(string setupIcon = "app.ico")
        {
            string file = Path.Combine(root, "tmk.xml");
            string img(string name) => Path.Combine(root, name);
            File.WriteAllText(file,
                "<Trademark Name=\"AcmeCNC\"><BinDir>bin</BinDir><PackUpFile>PackUp/PackUp.exe</PackUpFile>" +
                "<Language Name=\"Chinese\" Culture=\"zh-CN\" NativeName=\"简体中文\">" +
                $"<PackUpIcon>{img("app.ico")}</PackUpIcon><SetupBackgroundImage>{img("bg.png")}</SetupBackgroundImage>" +
                $"<SetupHeaderImage>{img("head.png")}</SetupHeaderImage><SetupIcon>{img(setupIcon)}</SetupIcon>" +
                "</Language></Trademark>");
            return file;
        }

        GeneralTrademark Loaded(string setupIcon = "app.ico")
        {
            var tmk = new GeneralTrademark();
            Assert.True(tmk.ParseConfigFromXml(Config(setupIcon)));
            return tmk;
        }

        [Fact]
        public void WithoutTheRegisterKeyTheWorkerWritesNothing()
        {
            var tmk = Loaded();
            Assert.True(tmk.CheckData());
            var e = new DoWorkEventArgs(null);

            tmk.DoWork(null, e);

            Assert.Equal(false, e.Result);
            Assert.Empty(Directory.GetFiles(Path.Combine(root, "bin")));
            Assert.Equal(new[] { "PackUp.exe" }, Directory.GetFiles(Path.Combine(root, "PackUp")).Select(Path.GetFileName));
        }

        [Fact]
        public void ANameTooLongToEncryptStopsTheWorkerWithItsOwnMessage()
        {
            var tmk = Loaded();
            tmk.TrademarkName = new string('A', 118);
            var e = new DoWorkEventArgs(null);
            var error = new StringWriter();
            var console = Console.Error;
            Console.SetError(error);
            try
            {
                tmk.DoWork(null, e);
            }
            finally
            {
                Console.SetError(console);
            }

            Assert.Equal(false, e.Result);
            Assert.Contains("长度过长", error.ToString());
            Assert.Empty(Directory.GetFiles(Path.Combine(root, "bin")));
        }

        [Fact]
        public void ImagesBecomeOneResourceFilePerLanguageAndTheIconGoesToBin()
        {
            var tmk = Loaded();

            tmk.WriteImageResources();
            tmk.WriteIcon();

            using (var reader = new ResourceReader(Path.Combine(root, "PackUp", "Image.zh-CN.resources")))
            {
                var images = reader.Cast<DictionaryEntry>().ToDictionary(d => (string)d.Key, d => (byte[])d.Value);
                Assert.Equal(new[] { "PackUpIcon", "SetupBackgroundImage", "SetupHeaderImage", "SetupIcon" }, images.Keys.OrderBy(k => k));
                Assert.Equal(new byte[] { 0x89, 0x50, 2 }, images["SetupHeaderImage"]);
            }
            Assert.Equal(new byte[] { 0, 0, 1, 0, 7 }, File.ReadAllBytes(Path.Combine(root, "bin", "NcStudio.ico")));
        }

        [Fact]
        public void MissingConfigOrImageIsRefused()
        {
            Assert.False(new GeneralTrademark().ParseConfigFromXml(Path.Combine(root, "none.xml")));
            Assert.False(Loaded("missing.ico").CheckData());
        }
    }
}
