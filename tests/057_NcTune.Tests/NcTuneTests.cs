using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ControllerApp;
using ICSharpCode.Core;
using NcTune;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel;
using Obledex.Phoenix.MotionControl.Core;
using Xunit;
using Runtime = Obledex.Phoenix.Framework.Runtime;

namespace NcTune.Tests
{
    /// <summary>A persisted object of the runtime with one checked parameter.</summary>
    public class FeedSettings : SerializableObjectBase
    {
        public FeedSettings() : base("NcTuneTestFeed")
        {
        }

        [Param]
        [Attr("Check", "{LE = 0, GE = 100}")]
        [Attr("Unit", "mm")]
        public double MaxFeed { get; set; } = 12.3456;
    }

    public class NcTuneTests
    {
        static NcTuneTests()
        {
            // The NcTune.Base string table is not shipped; the keys these paths show are registered here.
            ResourceService.RegisterStrings(new Dictionary<string, string>
            {
                { "NcTune.Base.Yes", "Yes" },
                { "NcTune.Base.No", "No" },
                { "NcTune.Base.Parameter.TypeError", "type error" },
                { "NcTune.Base.Parameter.InputRange", "range {0}..{1} {2}" },
                { "NcTune.Base.QEC.CreateObjectFailed", "QEC native objects not created" },
            });
        }

        static string NewDir()
        {
            var dir = Path.Combine(Path.GetTempPath(), "nctune-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void ParameterContextFormatsChecksAndWritesOneParameter()
        {
            var boot = NewDir();
            Runtime.Reset(boot);
            var settings = new FeedSettings();
            G.AddObject("NcTuneTestFeed", settings);

            var ctx = ParameterContext.Create("#NcTuneTestFeed.MaxFeed");
            Assert.NotNull(ctx);
            ctx.Format = "%f2";
            Assert.Equal("12.35", ctx.DisplayValue);
            Assert.Equal("12.345600000", ctx.InputDisplayValue);
            Assert.Equal("mm", ctx.Unit);

            string msg = null;
            Assert.False(ctx.ApplyCheck("150", ref msg));
            Assert.Equal("range 0..100 mm", msg);
            Assert.False(ctx.ApplyCheck("abc", ref msg));
            Assert.Equal("type error", msg);
            Assert.True(ctx.ApplyCheck("42.5", ref msg));

            ctx.InputDisplayValue = "42.5";
            Assert.Equal(42.5, settings.MaxFeed);
            Assert.True(ctx.IsModify);
            Assert.Equal("42.50", ctx.DisplayValue);
            Assert.True(File.Exists(PresistenceService.GetFilePath(settings)));
        }

        [Fact]
        public void CircleCodeRunsOneAndAHalfTurnsWithLeadInAndOut()
        {
            var generator = new QECCodeGenerator();
            var logData = new List<double[]>();
            string code = null;
            Assert.True(generator.GenrateCircleCode3(5, 2400, new Point2D { Abscissa = 100, Ordinate = 50 }, ref code, logData, 0, 2));

            var lines = code.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("%%Parser.MoveTo{[0]=100,[2]=50,};", lines[0]);
            Assert.Equal("%%Parser.CwTo{[0]=105,[2]=50,R=2.5,FF=2400,FRP=true};", lines[1]);
            Assert.Equal("%%Parser.CwTo{[0]=100,[2]=45,R=5,FF=2400,FRP=true};", lines[2]);
            Assert.Equal("%%Parser.CwTo{[0]=95,[2]=50,R=5,FF=2400,FRP=true};", lines[7]);
            Assert.Equal("%%Parser.CwTo{[0]=100,[2]=50,R=2.5,FF=2400,FRP=true}", lines[8]);
            Assert.Equal(9, lines.Length);
            Assert.Equal(11, logData.Count);

            Assert.False(generator.GenrateCircleCode3(0, 2400, new Point2D(), ref code, logData));
        }

        static QEC_V3 NewQec(string configDir, string channelName)
        {
            Runtime.Reset(configDir);
            Directory.CreateDirectory(Runtime.Instance.Setting.ConfigDir);
            var channel = new Channel(channelName, 0, new Axis("X", 0), new Axis("Y", 1), new Axis("Z", 2));
            return new QEC_V3(channel, new Auto(channel), new Monitor());
        }

        static QECParamGroup[] Groups(double compValue, int delay)
        {
            return Enumerable.Range(0, 4).Select(i => new QECParamGroup { CompValue = compValue + i, Delay = delay + i, RiseTime = 3, KeepTime = 4 }).ToArray();
        }

        [Fact]
        public void LearntTablesRoundTripThroughTheChannelDatFiles()
        {
            var dir = NewDir();
            var qec = NewQec(dir, "Ch0");
            Assert.True(qec.Study.SetRecordFilePath(qec.QecDataPath));
            Assert.True(qec.Study.SetRecordErrorFilePath(qec.ErrorDataPath));
            Assert.Equal(QECDATAINFO.NoError, qec.Study.SaveCurParamGroup(10, 1000, Groups(0.5, 2), new[] { 0.001, 0.002, 0.003, 0.004 }));
            Assert.True(File.Exists(Path.Combine(Runtime.Instance.Setting.ConfigDir, "QECS_Ch0.dat")));
            Assert.True(File.Exists(Path.Combine(Runtime.Instance.Setting.ConfigDir, "QECSError_Ch0.dat")));

            // A second study object reads what the first wrote.
            var again = new QECStudy_V3(qec);
            again.SetRecordFilePath(qec.QecDataPath);
            again.SetRecordErrorFilePath(qec.ErrorDataPath);
            var errors = new List<ArcQuadrantsError>();
            int count = 0;
            Assert.Equal(QECDATAINFO.NoError, again.GetQuandrantsErrorGroups(ref errors, ref count));
            Assert.Equal(1, count);
            Assert.Equal(10, errors[0].CurRadius);
            Assert.Equal(1000, errors[0].CurSpeed);
            // Stored quadrant i comes from native index {3, 1, 2, 0}[i].
            Assert.Equal(new[] { 0.004, 0.002, 0.003, 0.001 }, errors[0].ErrorValues);

            var read = new QECParamGroup[4];
            Assert.Equal(QECDATAINFO.NoError, again.GetParamGroup(10, 1000, read));
            Assert.Equal(Groups(0.5, 2).Select(g => g.CompValue).OrderBy(v => v), read.Select(g => g.CompValue).OrderBy(v => v));
        }

        [Fact]
        public void ParamGroupIsInterpolatedBetweenLearntRadii()
        {
            var dir = NewDir();
            var qec = NewQec(dir, "Ch1");
            qec.Study.SetRecordFilePath(qec.QecDataPath);
            qec.Study.SetRecordErrorFilePath(qec.ErrorDataPath);
            var err = new double[4];
            qec.Study.SaveCurParamGroup(10, 1000, Groups(3.0, 30), err);
            qec.Study.SaveCurParamGroup(20, 1000, Groups(1.0, 10), err);

            // Same speed: weighted by the rate v²/r; at 1000 mm/min r = 15 lies a third of the way from
            // r = 20 (rate 138.9) to r = 10 (rate 277.8), so r = 20 weighs 2/3.
            var mid = new QECParamGroup[4];
            Assert.Equal(QECDATAINFO.NoError, qec.Study.GetParamGroup(15, 1000, mid));
            for (int q = 0; q < 4; q++)
            {
                Assert.Equal(5.0 / 3 + q, mid[q].CompValue, 9);
                Assert.Equal(17 + q, mid[q].Delay);
            }

            // A larger compensation at the lower rate is kept as it is, not averaged down.
            var other = NewQec(NewDir(), "Ch2");
            other.Study.SetRecordFilePath(other.QecDataPath);
            other.Study.SetRecordErrorFilePath(other.ErrorDataPath);
            other.Study.SaveCurParamGroup(10, 1000, Groups(1.0, 10), err);
            other.Study.SaveCurParamGroup(20, 1000, Groups(3.0, 30), err);
            var kept = new QECParamGroup[4];
            other.Study.GetParamGroup(15, 1000, kept);
            Assert.Equal(3.0, kept[0].CompValue);

            // Far beyond the largest learnt radius: defaults, no extrapolation.
            var far = new QECParamGroup[4];
            Assert.Equal(QECDATAINFO.NoError, qec.Study.GetParamGroup(50, 1000, far));
            Assert.All(far, g => Assert.Equal(0.0, g.CompValue));
        }
    }
}
