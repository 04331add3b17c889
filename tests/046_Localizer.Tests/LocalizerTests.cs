using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Resources;
using ICSharpCode.Core;
using Localizer.Model;
using NcConfig;
using Xunit;

namespace Localizer.Tests
{
    /// <summary>One configuration tree for the class: LocalizerManager is a singleton whose folders are fixed at first use.</summary>
    public class LocalizerTree : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "localizer-046-" + Guid.NewGuid().ToString("N"));

        public LocalizerTree()
        {
            Directory.CreateDirectory(Path.Combine(Root, "Bin", "Resources"));
            Directory.CreateDirectory(Path.Combine(Root, "ActiveConfig"));
            ConfigManager.BaseDirectory = Path.Combine(Root, "Bin");
            Phoenix.Reload();
        }

        public string Resources
        {
            get { return Path.Combine(Root, "Bin", "Resources"); }
        }

        public void Dispose()
        {
            Phoenix.Reload();
            ConfigManager.BaseDirectory = null;
            Directory.Delete(Root, true);
        }
    }

    // MatchReport.GenerateReport names MessageBox: WPF at run time is the stand-in (stubs/PresentationFramework).
    public class LocalizerTests : IClassFixture<LocalizerTree>
    {
        readonly LocalizerTree tree;

        public LocalizerTests(LocalizerTree tree)
        {
            this.tree = tree;
        }

        static void WriteResx(string file, params string[] pairs)
        {
            using (var writer = new ResXResourceWriter(file))
            {
                for (int i = 0; i < pairs.Length; i += 2)
                    writer.AddResource(pairs[i], pairs[i + 1]);
            }
        }

        static BackgroundWorker Worker()
        {
            return new BackgroundWorker { WorkerReportsProgress = true };
        }

        void LoadLocal()
        {
            WriteResx(Path.Combine(tree.Resources, "StringResources.en-US.resx"), "Ok", "OK", "Axis", "Axis {0}", "Save", "Save");
            WriteResx(Path.Combine(tree.Resources, "StringResources.zh-CN.resx"), "Ok", "确定", "Axis", "轴 {0}");
            LocalizerManager.Instance.LoadLocalCorpus(Worker());
        }

        [Fact]
        public void TheLocalLanguagesConvertToOneWorkbookAndBackToResxUnchanged()
        {
            LoadLocal();
            var local = LocalizerManager.Instance.LocalCorpus;
            Assert.Equal(new[] { "en-US", "zh-CN" }, local.LanguageTags.OrderBy(t => t).ToArray());

            var outDir = Path.Combine(tree.Root, "Export");
            Directory.CreateDirectory(outDir);
            LocalizerManager.Instance.SaveLocalCorpusAs(outDir, "Book", FormatType.Excel);
            var fromBook = new Corpus(Path.Combine(outDir, "Book.xlsx"));
            Assert.Equal("轴 {0}", fromBook.ResourceCollections["zh-CN"].Resources["Axis"]);
            Assert.Null(fromBook.ResourceCollections["zh-CN"].Resources["Save"]);

            var back = Path.Combine(outDir, "Back.zh-CN.resx");
            ResxIOServiceImpl.Instance.Export(new Dictionary<string, ResourceCollection> { { "zh-CN", fromBook.ResourceCollections["zh-CN"] } }, back);
            var reread = Corpus.Load(back)["zh-CN"].Resources;
            var original = Corpus.Load(Path.Combine(tree.Resources, "StringResources.zh-CN.resx"))["zh-CN"].Resources;
            Assert.Equal(original.OrderBy(p => p.Key), reread.OrderBy(p => p.Key));
        }

        [Fact]
        public void MatchingWithAReferenceCorpusFlagsEachKeyAndMergeBringsInTheReferenceTexts()
        {
            LoadLocal();
            var reference = Path.Combine(tree.Root, "Reference");
            Directory.CreateDirectory(reference);
            WriteResx(Path.Combine(reference, "StringResources.en-US.resx"), "Ok", "OK", "Axis", "Axis {0}", "Save", "Save", "Exit", "Exit");
            WriteResx(Path.Combine(reference, "StringResources.zh-CN.resx"), "Ok", "好", "Axis", "轴 {0}", "Save", "保存", "Exit", "退出");
            var book = Path.Combine(tree.Root, "Reference.xlsx");
            ExcelIOServiceImpl.Instance.Export(new Corpus(LocalizerManager.Instance.SearchResourceFile(reference), Worker()).ResourceCollections, book);
            var manager = LocalizerManager.Instance;
            foreach (var old in Directory.GetFiles(manager.LocalizerCacheFolder, "*.xlsx"))
                File.Delete(old);

            // The import window's OK: match by key, Merge (it fills only blank local values and adds its extra keys, a differing local text is kept), report.
            Localizer.ViewModel.ImportFileWindowViewModel.Instance.Import(book, HandleStrategy.Merge);
            var record = manager.Report.MatchRecord;
            Assert.Equal(MatchResult.Match, record["Axis"]);
            Assert.Equal(MatchResult.ValueMismatch, record["Ok"]);
            Assert.Equal(MatchResult.LostValueInLocal, record["Save"]);
            // A key only the reference has is flagged as lost in the local corpus.
            Assert.Equal(MatchResult.LostKey | MatchResult.LostKeyInOrigin, record["Exit"]);
            Assert.True(manager.Report.NeedHandle);

            var zh = manager.LocalCorpus.ResourceCollections["zh-CN"].Resources;
            Assert.Equal("确定", zh["Ok"]);
            Assert.Equal("保存", zh["Save"]);
            Assert.Equal("退出", zh["Exit"]);

            // The comparison report (written after the handling, which collects the mismatched keys): the mismatched strings and the key -> result workbook, in the cache folder.
            var report = new Corpus(Directory.GetFiles(manager.LocalizerCacheFolder, "Report_*.xlsx").Single()).ResourceCollections["Type"].Resources;
            Assert.Equal("ValueMismatch", report["Ok"]);
            Assert.Equal("LostValueInLocal", report["Save"]);
            var mismatch = new Corpus(Directory.GetFiles(manager.LocalizerCacheFolder, manager.ResourceName + "_*.xlsx").Single());
            Assert.Equal("确定", mismatch.ResourceCollections["zh-CN"].Resources["Ok"]);
        }

        [Fact]
        public void ASheetWithoutKeysIsMatchedByTheTextOfItsFirstLanguage()
        {
            LoadLocal();
            var book = Path.Combine(tree.Root, "Keyless.xlsx");
            using (var workbook = new ClosedXML.Excel.XLWorkbook())
            {
                var sheet = workbook.AddWorksheet("Sheet1");
                sheet.Cell(1, 1).Value = "en-US";
                sheet.Cell(1, 2).Value = "zh-CN";
                sheet.Cell(2, 1).Value = "OK";
                sheet.Cell(2, 2).Value = "好";
                workbook.SaveAs(book);
            }

            Localizer.ViewModel.ImportFileWindowViewModel.Instance.Import(book, HandleStrategy.Override);
            Assert.False(Localizer.ViewModel.ImportFileWindowViewModel.Instance.HaveKeyList);
            Assert.Equal(MatchResult.ValueMismatch, LocalizerManager.Instance.Report.MatchRecord["OK"]);
            var zh = LocalizerManager.Instance.LocalCorpus.ResourceCollections["zh-CN"].Resources;
            Assert.Equal("好", zh["Ok"]);
            Assert.False(zh.ContainsKey("0"));
        }

        [Fact]
        public void ACheckThatFailsShowsItsErrorInsteadOfThePreviousCheck()
        {
            LoadLocal();
            LocalizerManager.Instance.LocalCorpus.ResourceCollections["zh-CN"].Resources["Axis"] = "轴";
            var languages = Localizer.ViewModel.SetCheckLanguageViewModel.Instance;
            var check = new Localizer.ViewModel.CheckViewModel();
            var done = new System.Threading.AutoResetEvent(false);
            check.InitialDone += () => done.Set();
            try
            {
                languages.BaseSelectedLanguage = "en-US";
                languages.CheckSelectedLanguage = "zh-CN";
                check.Initialize();
                Assert.True(done.WaitOne(10000));
                Assert.Equal("Axis", check.ResourceItems.Single().Key);

                // No base language chosen: the check throws on the worker.
                languages.BaseSelectedLanguage = null;
                WpfTestSupport.WpfStandIn.ClearMessages();
                check.Initialize();
                Assert.True(done.WaitOne(10000));
                Assert.Empty(check.ResourceItems);
                Assert.Single(WpfTestSupport.WpfStandIn.MessageTexts());
            }
            finally
            {
                languages.BaseSelectedLanguage = null;
                languages.CheckSelectedLanguage = null;
            }
        }

        [Fact]
        public void AnEditedEntryPassesTheRecheckOnlyWithTheBasePlaceholdersAndItsExtraWords()
        {
            // Localizer.addin beside the assembly names "${" as the word a translation must keep.
            var check = new Localizer.ViewModel.CheckViewModel();
            Assert.True(check.ReCheck("Axis {0} ${x}", "轴 {0} ${x}"));
            Assert.False(check.ReCheck("Axis {0} ${x}", "轴 {1} ${x}"));
        }

        [Fact]
        public void AnAddedLanguageIsSavedAsResxAndDeletingItRemovesItsFiles()
        {
            LoadLocal();
            var manager = LocalizerManager.Instance;
            manager.AddLocalResourceCollection("de-DE", new ResourceCollection { LanguageTag = "de-DE", Resources = { { "Ok", "OK" } } });
            manager.SaveBootLocalCorpus();
            manager.SaveLocalCorpus();
            var bootFile = Path.Combine(tree.Resources, "StringResources.de-DE.resx");
            var oemFile = Path.Combine(tree.Root, "OEMConfig", "Resources", "StringResources.de-DE.resx");
            Assert.True(File.Exists(bootFile));
            Assert.True(File.Exists(oemFile));

            manager.DeleteLanguage("de-DE");
            Assert.False(File.Exists(bootFile));
            Assert.False(File.Exists(oemFile));
            Assert.False(manager.LocalCorpus.ResourceCollections.ContainsKey("de-DE"));
        }
    }
}
