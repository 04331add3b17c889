using System;
using System.IO;
using System.Xml.Linq;
using Package;
using Xunit;

namespace PackageTests
{
    public class UserInfoTests
    {
        [Fact]
        public void SaveWritesUserInfoUnlessCancelledOrFailing()
        {
            string dir = Path.Combine(Path.GetTempPath(), "PackageTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // PackageInfo and UserInfo are shared instances, so the folder and field values set
            // here are what every later Save uses.
            PackageInfo.Instance.DiagnosisInfoDir = dir;
            UserInfo info = UserInfo.Instance;
            info.BugPhenomenon = "spindle stops";
            info.Emil = "a@b.c";
            info.MachineModel = "R-1325";

            Assert.True(info.Save());
            XElement saved = XElement.Load(Path.Combine(dir, "User.info"));
            Assert.Equal("spindle stops", saved.Element("BugPhenomenon").Value);
            Assert.Equal("a@b.c", saved.Element("Emil").Value);
            // An unset Steps is still written as an empty element. Element(...) would be null if
            // it were left out.
            Assert.Equal("", saved.Element("Steps").Value);

            // IsCancel is static. It is turned back off right after, so later saves are not
            // cancelled.
            DiagnosisPackViewModel.IsCancel = true;
            File.Delete(Path.Combine(dir, "User.info"));
            Assert.False(info.Save());
            Assert.False(File.Exists(Path.Combine(dir, "User.info")));
            DiagnosisPackViewModel.IsCancel = false;

            // A missing folder is reported, not thrown.
            var error = new StringWriter();
            TextWriter saved2 = Console.Error;
            // The failure goes to Console.Error. That stream is redirected to read the message and
            // restored in finally.
            Console.SetError(error);
            PackageInfo.Instance.DiagnosisInfoDir = Path.Combine(dir, "missing");
            try { Assert.False(info.Save()); } finally { Console.SetError(saved2); }
            Assert.Contains("保存用户信息失败", error.ToString());
            Directory.Delete(dir, true);
        }
    }
}
