using System;
using System.Collections.Generic;
using System.IO;
using PackUp;
using Xunit;

namespace PackUpTests
{
    public class PathHelperTests
    {
        [Fact]
        public void MergeAddsOnlyMissingEntriesAndSkipsIgnoredOnes()
        {
            string root = Path.Combine(Path.GetTempPath(), "PackUpTests_" + Guid.NewGuid().ToString("N"));
            string source = Path.Combine(root, "DefaultConfig");
            string target = Path.Combine(root, "DefaultConfig_1");
            Directory.CreateDirectory(Path.Combine(source, "Pmts"));
            Directory.CreateDirectory(Path.Combine(source, "Logs"));
            Directory.CreateDirectory(Path.Combine(target, "Pmts"));
            File.WriteAllText(Path.Combine(source, "Config.cfg"), "base");
            File.WriteAllText(Path.Combine(source, "ncstudio.dyn"), "dyn");
            File.WriteAllText(Path.Combine(source, "Pmts", "Axis.pmt"), "base");
            File.WriteAllText(Path.Combine(source, "Pmts", "Tool.pmt"), "base");
            File.WriteAllText(Path.Combine(source, "Logs", "a.log"), "log");
            // The target already has its own Axis.pmt, and the merge must keep "variant" rather
            // than overwrite it.
            File.WriteAllText(Path.Combine(target, "Pmts", "Axis.pmt"), "variant");

            // The ignore list names one file and one folder by name; neither is copied. Files
            // missing from the target are copied and existing ones are kept.
            PathHelper.MergeDirectory(source, target, new List<string> { "ncstudio.dyn", "Logs" });

            Assert.Equal("base", File.ReadAllText(Path.Combine(target, "Config.cfg")));
            Assert.Equal("variant", File.ReadAllText(Path.Combine(target, "Pmts", "Axis.pmt")));
            Assert.Equal("base", File.ReadAllText(Path.Combine(target, "Pmts", "Tool.pmt")));
            Assert.False(File.Exists(Path.Combine(target, "ncstudio.dyn")));
            Assert.False(Directory.Exists(Path.Combine(target, "Logs")));

            // A path with a wildcard is refused and nothing is merged.
            PathHelper.MergeDirectory(source, Path.Combine(root, "T*"));
            Assert.False(Directory.Exists(Path.Combine(root, "T*")));
            Directory.Delete(root, true);
        }

        [Fact]
        public void AddressesCompareWithOrWithoutPrefix()
        {
            // Both the "Phoenix.G." prefix and the "#" prefix are stripped. With true, Equals
            // compares without prefixes; with false, it compares the strings as written.
            Assert.Equal("Ch0.Auto", "Phoenix.G.Ch0.Auto".RemoveAddressPrefix());
            Assert.Equal("Ch0.Auto", "#Ch0.Auto".RemoveAddressPrefix());
            Assert.True("#Ch0.Auto".Equals("Phoenix.G.Ch0.Auto", true));
            Assert.False("#Ch0.Auto".Equals("Phoenix.G.Ch0.Auto", false));
        }
    }
}
