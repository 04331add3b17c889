using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Packup.Library;
using Xunit;

namespace PackupLibrary.Tests
{
    public class PackupLibraryTests
    {
        [Fact]
        public void WildcardsMatchTheWholeName()
        {
            // A pattern must match the whole name, ignoring case by default. "Run.log.bak" fails
            // on the trailing text. "??" stands for exactly two characters, so "001" fails.
            string[] patterns = { "*.log", "Backup_??.zip" };
            Assert.True("Run.LOG".IsMatchWholeWord(patterns));
            Assert.False("Run.log.bak".IsMatchWholeWord(patterns));
            Assert.True("Backup_01.zip".IsMatchWholeWord(patterns));
            Assert.False("Backup_001.zip".IsMatchWholeWord(patterns));
            // Regex characters in a pattern match literally.
            Assert.False("Backup_01Xzip".IsMatchWholeWord(patterns));
            // With false, case counts, and "LOG" no longer matches "log".
            Assert.False("Run.LOG".IsMatchWholeWord("*.log", false));
        }

        [Fact]
        public void DateConditionNeedsAStampOldEnough()
        {
            // ${DATEREGEX:30} matches a yyyy-MM-dd-HH-mm-ss stamp at least 30 days old, so the
            // 40-day stamp matches and the 2-day one does not.
            string pattern = "Backup_${DATEREGEX:30}.zip";
            string old = "Backup_" + DateTime.Now.AddDays(-40).ToString("yyyy-MM-dd-HH-mm-ss") + ".zip";
            string recent = "Backup_" + DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd-HH-mm-ss") + ".zip";
            Assert.True(old.IsMatchWholeWord(pattern));
            Assert.False(recent.IsMatchWholeWord(pattern));
            Assert.False("Backup_latest.zip".IsMatchWholeWord(pattern));
            // A non-numeric age fails the condition.
            Assert.False(old.IsMatchWholeWord("Backup_${DATEREGEX:x}.zip"));
        }

        [Fact]
        public void MachineNamesComeFromTheLanguageParts()
        {
            // The name holds "language:name" parts separated by '|'.
            var machine = new MachineEntity { MachineNameConfigBase = "zh:木工雕刻机|en:Wood Router" };
            Assert.Equal("Wood Router", machine.EnName);
            Assert.Equal("木工雕刻机", machine.ZhName);
            // The UI culture is per thread and is restored in finally, so other tests keep theirs.
            CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-CN");
                Assert.Equal("木工雕刻机", machine.DisplayName);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                Assert.Equal("Wood Router", machine.DisplayName);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = saved;
            }
            // An unset name gives "" instead of an exception.
            Assert.Equal("", new MachineEntity().EnName);
        }

        [Fact]
        public void LogAppendsStampedLines()
        {
            string file = Path.Combine(Path.GetTempPath(), "PackupLibraryTests_" + Guid.NewGuid().ToString("N") + ".log");
            // LogFileName is static. A unique file means the line count sees only this test's two
            // writes, each ending in a space and the message.
            Log.LogFileName = file;
            Log.Write("first");
            Log.Write("second");
            string[] lines = File.ReadAllLines(file);
            Assert.Equal(2, lines.Length);
            Assert.EndsWith(" second", lines[1]);
            File.Delete(file);
        }
    }
}
