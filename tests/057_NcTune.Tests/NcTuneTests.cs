/*
 * Exercises NcTune's parameter context on persisted runtime objects, the QEC circle code
 * generator, and the QEC_V3 circle test, self-learning, learnt-table files and native
 * quadrant-error algorithm on channel 0. FeedSettings and RatioSettings are registered with G
 * after Runtime.Reset, then read and written through ParameterContext by their "#Name.Param"
 * paths. The QEC tests get channel 0 from Ch0Qec and play the machine themselves: RunCircleProgram
 * writes the work coordinates and samples the Monitor, then sets Auto.Stop. Study objects need
 * SetRecordFilePath and SetRecordErrorFilePath before they save or look up tables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using ControllerApp;
using ICSharpCode.Core;
using NcTune;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel;
using TestSupport;
using Xunit;
using Runtime = Obledex.Phoenix.Framework.Runtime;

namespace NcTune.Tests
{
    /// <summary>A persisted object of the runtime with one checked parameter.</summary>
    public class FeedSettings : SerializableObjectBase
    {
        /// <summary>
        /// The name given to the base is the key the test registers with G.AddObject and the first
        /// segment of "#NcTuneTestFeed.MaxFeed".
        /// </summary>
        public FeedSettings() : base("NcTuneTestFeed")
        {
        }

        /// <summary>
        /// With the check bounds 0 and 100 and unit mm, an input of 150 is rejected with the
        /// message "InputRange 0 100 mm"; the default 12.3456 shows as "12.35" under "%f2" and as
        /// nine decimals in the input field.
        /// </summary>
        [Param]
        [Attr("Check", "{LE = 0, GE = 100}")]
        [Attr("Unit", "mm")]
        public double MaxFeed { get; set; } = 12.3456;
    }

    /// <summary>A persisted object whose parameter is a float.</summary>
    public class RatioSettings : SerializableObjectBase
    {
        /// <summary>
        /// The base name matches the "#NcTuneTestRatio.Ratio" path used to reach this object.
        /// </summary>
        public RatioSettings() : base("NcTuneTestRatio")
        {
        }

        /// <summary>
        /// A float default of 1.5f comes back as "1.500000000" for input; only the "1.5" prefix of
        /// the formatted display is checked.
        /// </summary>
        [Param]
        public float Ratio { get; set; } = 1.5f;
    }

    public class NcTuneTests
    {
        /// <summary>
        /// A GUID name gives each call its own temporary folder, so one test's boot folder never
        /// holds another test's files.
        /// </summary>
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
            // "%f2" keeps two decimals: 12.3456 shows as 12.35, while InputDisplayValue keeps nine
            // decimals whatever the format.
            ctx.Format = "%f2";
            Assert.Equal("12.35", ctx.DisplayValue);
            Assert.Equal("12.345600000", ctx.InputDisplayValue);
            Assert.Equal("mm", ctx.Unit);

            string msg = null;
            // ApplyCheck only validates; the message comes back through the ref argument and the
            // object keeps its value until InputDisplayValue is set.
            Assert.False(ctx.ApplyCheck("150", ref msg));
            Assert.Equal("NcTune.Base.Parameter.InputRange 0 100 mm", msg);
            Assert.False(ctx.ApplyCheck("abc", ref msg));
            Assert.Equal("NcTune.Base.Parameter.TypeError", msg);
            Assert.True(ctx.ApplyCheck("42.5", ref msg));

            // Setting the input writes through to the object, marks the context modified,
            // reformats the display (42.5 becomes "42.50") and leaves a persisted file at
            // PresistenceService's path.
            ctx.InputDisplayValue = "42.5";
            Assert.Equal(42.5, settings.MaxFeed);
            Assert.True(ctx.IsModify);
            Assert.Equal("42.50", ctx.DisplayValue);
            Assert.True(File.Exists(PresistenceService.GetFilePath(settings)));
        }

        [Fact]
        public void ParameterContextShowsAFloatParameter()
        {
            Runtime.Reset(NewDir());
            G.AddObject("NcTuneTestRatio", new RatioSettings());

            var ctx = ParameterContext.Create("#NcTuneTestRatio.Ratio");
            Assert.Equal("1.500000000", ctx.InputDisplayValue);
            Assert.StartsWith("1.5", (string)ctx.DisplayValue);
        }

        [Fact]
        public void CircleCodeRunsOneAndAHalfTurnsWithLeadInAndOut()
        {
            var generator = new QECCodeGenerator();
            var logData = new List<double[]>();
            string code = null;
            // The arguments are radius 5, feed 2400 and centre (100, 50); the trailing 0 and 2
            // show up as the [0] and [2] axis keys of every line.
            Assert.True(generator.GenrateCircleCode3(5, 2400, new Point2D { Abscissa = 100, Ordinate = 50 }, ref code, logData, 0, 2));

            // Nine lines: MoveTo the centre, a radius-2.5 lead-in to (105, 50), six clockwise
            // quarter arcs of radius 5 (1.5 turns: (100,45), (95,50), (100,55), (105,50),
            // (100,45), (95,50)), and a radius-2.5 lead-out back to the centre, the only line
            // without a semicolon.
            var lines = code.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("%%Parser.MoveTo{[0]=100,[2]=50,};", lines[0]);
            Assert.Equal("%%Parser.CwTo{[0]=105,[2]=50,R=2.5,FF=2400,FRP=true};", lines[1]);
            Assert.Equal("%%Parser.CwTo{[0]=100,[2]=45,R=5,FF=2400,FRP=true};", lines[2]);
            Assert.Equal("%%Parser.CwTo{[0]=95,[2]=50,R=5,FF=2400,FRP=true};", lines[7]);
            Assert.Equal("%%Parser.CwTo{[0]=100,[2]=50,R=2.5,FF=2400,FRP=true}", lines[8]);
            Assert.Equal(9, lines.Length);
            Assert.Equal(11, logData.Count);

            // A radius of 0 makes the generator return false.
            Assert.False(generator.GenrateCircleCode3(0, 2400, new Point2D(), ref code, logData));
        }

        /// <summary>
        /// Overload for tests that need only the QEC object; the channel's Auto and Monitor are
        /// discarded.
        /// </summary>
        static QEC_V3 Ch0Qec()
        {
            Auto auto;
            Monitor monitor;
            return Ch0Qec(out auto, out monitor);
        }

        /// <summary>Channel 0 of the shipped machine with its QEC_V3, as the runtime makes it from the shipped cfg (on the channel's AutoApp and Monitor).</summary>
        static QEC_V3 Ch0Qec(out Auto auto, out Monitor monitor)
        {
            ProgramRuntime.Start(null, "Channels[0].QEC_V3");
            // the install's active configuration folder, where the learnt tables are kept
            Directory.CreateDirectory(Runtime.Instance.Setting.ConfigDir);
            var ch0 = (Channel)Phoenix.GetObject("#Ch0");
            auto = (Auto)ch0["AutoApp"];
            monitor = (Monitor)ch0["Monitor"];
            return (QEC_V3)Phoenix.GetObject("#Ch0.QEC_V3");
        }

        /// <summary>
        /// The machine running the circle program just started (X horizontal, Y vertical): the monitor samples
        /// every 1 ms the clockwise path from the centre (lead-in half circle, 1.5 turns, lead-out half circle),
        /// where the axes lag after each reversal k (0: X at its minimum, 1: X at its maximum, 2: Y at its
        /// minimum, 3: Y at its maximum) by an outward bump of bump(k) mm over the next 22.5 degrees; then the
        /// program ends.
        /// </summary>
        static void RunCircleProgram(Auto auto, Monitor monitor, double cx, double cy, double r, double speed, Func<int, double> bump)
        {
            var pos = auto.Channel.WorkCoor.Current.WorkCoor;
            // Distance per 1 ms sample: mm/min divided by 60 gives mm/s, times 0.001 gives mm; at
            // 3000 mm/min that is 0.05 mm, an angle step of 0.01 rad on a radius of 5.
            double step = speed / 60 * 0.001;
            Action<double, double, double, double, double, bool> arc = (ox, oy, radius, from, to, main) =>
            {
                for (double a = from; a >= to; a -= step / radius)
                {
                    double rr = radius;
                    if (main)
                    {
                        // On the main circle a runs from 0 down to -3π, so travel counts 0 to 3π
                        // and c is the quarter just entered; at a = 0 the point is X at its
                        // maximum (k 1), then Y minimum (2), X minimum (0), Y maximum (3), as the
                        // table maps c % 4.
                        double travel = -a;
                        int c = (int)Math.Floor(travel / (Math.PI / 2));
                        double past = travel - c * Math.PI / 2;
                        int k = new[] { 1, 2, 0, 3 }[c % 4];
                        // sin(past·8) rises from 0 to 1 at 11.25 degrees and back to 0 at 22.5
                        // degrees, so each bump is a smooth outward hump that peaks at bump(k).
                        if (past < Math.PI / 8)
                            rr += bump(k) * Math.Sin(past * 8);
                    }
                    pos[0] = ox + rr * Math.Cos(a);
                    pos[1] = oy + rr * Math.Sin(a);
                    monitor.Sample();
                }
            };
            // Both half circles start at angle π and sweep to 0 over the top: the lead-in goes
            // from the centre to (cx+r, cy), where the main circle starts, and the lead-out from
            // (cx-r, cy), where 1.5 turns end, back to the centre.
            arc(cx + r / 2, cy, r / 2, Math.PI, 0, false);
            arc(cx, cy, r, 0, -3 * Math.PI, true);
            arc(cx - r / 2, cy, r / 2, Math.PI, 0, false);
            auto.Stop = true;
        }

        [Fact]
        public void CircleTestRecordsTheFeedAndMeasuresQuadrantErrorsAndRoundness()
        {
            Auto auto;
            Monitor monitor;
            var qec = Ch0Qec(out auto, out monitor);
            // QuadrantError must be a four-element array; GetCircleData fills one measured error
            // per reversal into it.
            var param = new QECAdjustParam { HorizontalIndex = 0, VerticalIndex = 1, Abscissa = 100, Ordinate = 50, TestRadius = 5, TestSpeed = 3000, QuadrantError = new double[4] };
            qec.Adjust.StartTest(param, false);
            Assert.True(qec.Adjust.IsTesting);
            // Starting the test hands the channel's Auto a program whose first statement selects
            // the plane, axis 0 horizontal and axis 1 vertical.
            Assert.StartsWith("%%Parser.PlaneSelect{[0]= 0, [1]=1, [2] = 2};", auto.StartedCodes.Single());

            // Bumps of 0.002, 0.004, 0.006 and 0.008 mm for reversals 0 to 3, so each measured
            // quadrant error can be told apart.
            RunCircleProgram(auto, monitor, 100, 50, 5, 3000, k => 0.002 * (k + 1));
            qec.Adjust.StopTest();
            // Stopping the test writes the recorded feed to qecs.whadr in the active config
            // folder.
            Assert.True(File.Exists(Path.Combine(Runtime.Instance.Setting.ConfigDir, "qecs.whadr")));

            double roundness = 0;
            var lap = qec.Adjust.GetCircleData(ref param, ref roundness, true);
            // Per reversal area: the bump over the true circle; roundness is the largest of them, in µm.
            for (int k = 0; k < 4; k++)
                Assert.InRange(param.QuadrantError[k], 0.002 * (k + 1) - 0.0002, 0.002 * (k + 1) + 0.0002);
            // The largest bump is 0.008 mm, 8 µm, hence the range 7.8 to 8.2.
            Assert.InRange(roundness, 7.8, 8.2);
            Assert.True(lap.Length > 100);
            // Every lap point lies between radius 5 and 5 plus the largest bump, within 1 µm of
            // tolerance.
            Assert.All(lap, p => Assert.InRange(Math.Sqrt(Math.Pow(p.LeftPos - 100, 2) + Math.Pow(p.RightPos - 50, 2)), 4.999, 5.009));
        }

        [Fact]
        public void BacklashFrameRunsTheSquareRoundTheGivenCentre()
        {
            Auto auto;
            Monitor monitor;
            var qec = Ch0Qec(out auto, out monitor);
            // Half-side 2 and feed 1000: a rapid to the centre, a feed move to corner (102, 52),
            // four sides of a 4 mm square, then back to the centre.
            Assert.True(qec.Study.RunFrame(2, 1000, new Point2D { Abscissa = 100, Ordinate = 50 }));
            var lines = auto.StartedCodes.Single().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(new[] { "G90G17", "G00X100.0000Y50.0000", "G01X102.0000Y52.0000F1000.0", "G01Y48.0000", "G01X98.0000",
                "G01Y52.0000", "G01X102.0000", "G01X100.0000Y50.0000" }, lines);
            Assert.Equal(ChannelState.Running, auto.Channel.State);
        }

        /// <summary>An application whose idle ticks the test raises.</summary>
        class ManualApplication : IApplication
        {
            /// <summary>
            /// Start and Stop do nothing, so idle ticks happen only when the test calls Fire.
            /// </summary>
            public class Timer : AbstractMajorTimer
            {
                public void Fire() { RaiseIdleTick(); }
                public override void Start() { }
                public override void Stop() { }
            }

            public readonly Timer IdleTimer = new Timer();
            /// <summary>
            /// Both run the callback at once on the caller's thread, so work the runtime posts
            /// finishes inside Fire.
            /// </summary>
            public void PostMajor(System.Threading.SendOrPostCallback d, object state) { d(state); }
            public void SendMajor(System.Threading.SendOrPostCallback d, object state) { d(state); }
            public AbstractMajorTimer MajorTimer { get { return IdleTimer; } }
        }

        [Fact]
        public void SelfLearningRaisesTheCompensationUntilTheSpikesMeetTheTarget()
        {
            Auto auto;
            Monitor monitor;
            var app = new ManualApplication();
            // The manual application is registered before Ch0Qec starts the runtime, which then
            // runs its idle work on these test-fired ticks.
            RuntimeAdapter.Instance.Build(s => RuntimeAdapter.AddInstance(s, typeof(IApplication), app));
            var qec = Ch0Qec(out auto, out monitor);
            qec.Study.SetRecordFilePath(qec.QecDataPath);
            qec.Study.SetRecordErrorFilePath(qec.ErrorDataPath);
            bool finished = false;
            qec.Study.QECStudyFinished += () => finished = true;

            // The machine: each reversal's bump shrinks with the compensation sent for it.
            Func<int, double> comp = k => k % 2 == 0 ? qec[k / 2].NCompValue : qec[k / 2].PCompValue;
            // Even k reads the negative compensation and odd k the positive one of axis k/2; with
            // no compensation reversal 0 bumps 0.008 mm, with 0.5 it bumps 0.004, and from 1 up it
            // bumps 0.
            Func<int, double> bump = k => (0.008 + 0.001 * k) * Math.Max(0, 1 - comp(k));

            var circle = new RunCircle { Radius = 5, Speed = 3000 };
            var condition = new StudyCondition();
            condition.FixedCircleGroup.Count = 1;
            // RunCircles is an unmanaged pointer: one RunCircle is allocated, copied in, and freed
            // only after the study loop no longer needs it.
            condition.FixedCircleGroup.RunCircles = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(RunCircle)));
            Marshal.StructureToPtr(circle, condition.FixedCircleGroup.RunCircles, false);
            Assert.True(qec.Study.StartStudy(condition, new Point2D { Abscissa = 100, Ordinate = 50 }, StudyMode.FixedCycle));
            // Each tick lets the study advance; whenever it has started a program, the simulated
            // machine runs that circle so the next tick can read it. The 100-tick cap stops a
            // study that never finishes.
            for (int tick = 0; tick < 100 && !finished; tick++)
            {
                app.IdleTimer.Fire();
                if (qec.Study.IsRunning && auto.Channel.State == ChannelState.Running)
                    RunCircleProgram(auto, monitor, 100, 50, 5, 3000, bump);
            }
            Marshal.FreeHGlobal(condition.FixedCircleGroup.RunCircles);

            Assert.True(finished);
            Assert.True(qec.Enabled);
            Assert.Equal(1.0, qec.Study.GetStudyRatio());
            // The area run, four runs that raise the compensation, and the run within the target.
            Assert.Equal(6, auto.StartedCodes.Count);
            // The first program is the frame code (G90G17) that opens the study.
            Assert.StartsWith(Environment.NewLine + "G90G17", auto.StartedCodes[0]);
            Assert.Contains("QEC={StudyFileDataEnabled=false,", auto.StartedCodes.Last());
            var learnt = new QECParamGroup[4];
            // The learnt groups for radius 5 at 3000 mm/min must hold the compensation the machine
            // model last saw, and that compensation must bring every bump within the target.
            Assert.Equal(QECDATAINFO.NoError, qec.Study.GetParamGroup(5, 3000, learnt));
            for (int k = 0; k < 4; k++)
            {
                Assert.Equal(comp(k), learnt[k].CompValue);
                Assert.True(bump(k) <= qec.QecTargetSharpError);
            }
            var errors = new List<ArcQuadrantsError>();
            int count = 0;
            qec.Study.GetQuandrantsErrorGroups(ref errors, ref count);
            Assert.Equal(1, count);
            Assert.All(errors[0].ErrorValues, e => Assert.InRange(e, 0, qec.QecTargetSharpError + 0.0002));
        }

        /// <summary>
        /// Each quadrant gets its own values: Groups(0.5, 2) gives CompValue 0.5, 1.5, 2.5, 3.5 and
        /// Delay 2, 3, 4, 5, with equal rise and keep times.
        /// </summary>
        static QECParamGroup[] Groups(double compValue, int delay)
        {
            return Enumerable.Range(0, 4).Select(i => new QECParamGroup { CompValue = compValue + i, Delay = delay + i, RiseTime = 3, KeepTime = 4 }).ToArray();
        }

        [Fact]
        public void LearntTablesRoundTripThroughTheChannelDatFiles()
        {
            var qec = Ch0Qec();
            Assert.True(qec.Study.SetRecordFilePath(qec.QecDataPath));
            Assert.True(qec.Study.SetRecordErrorFilePath(qec.ErrorDataPath));
            // Radius 10 and speed 1000 key the saved groups and the four quadrant errors; both
            // .dat files for channel 0 appear in the config folder.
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
            // Only the sorted CompValues are compared, so the order in which quadrants come back
            // is not checked.
            Assert.Equal(Groups(0.5, 2).Select(g => g.CompValue).OrderBy(v => v), read.Select(g => g.CompValue).OrderBy(v => v));
        }

        [Fact]
        public void ACircleSavedInALaterSessionKeepsTheCirclesLearntBefore()
        {
            var qec = Ch0Qec();
            qec.Study.SetRecordFilePath(qec.QecDataPath);
            qec.Study.SetRecordErrorFilePath(qec.ErrorDataPath);
            var err = new double[4];
            Assert.Equal(QECDATAINFO.NoError, qec.Study.SaveCurParamGroup(10, 1000, Groups(0.5, 2), err));

            // The next session saves a new circle before anything has looked the tables up.
            var later = new QECStudy_V3(qec);
            later.SetRecordFilePath(qec.QecDataPath);
            later.SetRecordErrorFilePath(qec.ErrorDataPath);
            // Radius 20 is saved by a fresh study object that has read nothing yet; the file must
            // still keep the radius-10 circle.
            Assert.Equal(QECDATAINFO.NoError, later.SaveCurParamGroup(20, 1000, Groups(1.0, 10), err));

            var read = new QECStudy_V3(qec);
            read.SetRecordFilePath(qec.QecDataPath);
            read.SetRecordErrorFilePath(qec.ErrorDataPath);
            var area = new StudyDataArea();
            Assert.Equal(QECDATAINFO.NoError, read.GetStudyDataArea(ref area));
            // The area spans both sessions' radii, 10 to 20.
            Assert.Equal(10, area.MinRadius);
            Assert.Equal(20, area.MaxRadius);
            var errors = new List<ArcQuadrantsError>();
            int count = 0;
            read.GetQuandrantsErrorGroups(ref errors, ref count);
            Assert.Equal(new double[] { 10, 20 }, errors.Select(e => e.CurRadius));
            var first = new QECParamGroup[4];
            Assert.Equal(QECDATAINFO.NoError, read.GetParamGroup(10, 1000, first));
            // The radius-10 groups still read back with their smallest CompValue of 0.5, so the
            // later save did not overwrite them.
            Assert.Equal(0.5, first.Min(g => g.CompValue));
        }

        class DoubleTolerance : IEqualityComparer<double>
        {
            readonly double tolerance;
            public DoubleTolerance(double tolerance) { this.tolerance = tolerance; }
            public bool Equals(double x, double y) { return Math.Abs(x - y) <= tolerance; }
            /// <summary>
            /// A constant hash puts every value in one bucket, so any hash-based comparison falls
            /// back to Equals and its tolerance.
            /// </summary>
            public int GetHashCode(double obj) { return 0; }
        }

        [Fact]
        public void QuadrantsAreaErrorGivesTheAngleAndRadialErrorOfEachFeedPoint()
        {
            // The native algorithm handle is fetched here and passed as the first argument of the
            // area-error call.
            IntPtr handle = QECNativeMethods.C_GetQECAlgorithm();
            // x, y pairs round the centre (100, 50): on a circle of radius 5, 0.01 outside it, 0.02 inside it.
            var feed = new double[] { 105, 50, 100, 55.01, 95.02, 50 };
            // The feed array is pinned so the native call reads it at a fixed address; the finally
            // block releases the pin even when an assertion fails.
            var pinnedFeed = GCHandle.Alloc(feed, GCHandleType.Pinned);
            try
            {
                var start = new Point3D { LeftCoor = 100, RightCoor = 50 };
                var angle = new double[3];
                var error = new double[3];
                int dataCount = 0;
                // Three x, y pairs and radius 5 about the start point (100, 50); the call fills
                // one angle and one signed radial error per point and reports the count it used.
                Assert.True(QECNativeMethods.C_GetQuadrantsAreaError(handle, IntPtr.Zero, pinnedFeed.AddrOfPinnedObject(), 3, 5, ref start, angle, error, ref dataCount));
                Assert.Equal(3, dataCount);
                Assert.Equal(new[] { 0, Math.PI / 2, Math.PI }, angle, new DoubleTolerance(1e-9));
                Assert.Equal(new[] { 0, 0.01, -0.02 }, error, new DoubleTolerance(1e-9));
            }
            finally
            {
                pinnedFeed.Free();
            }
        }

        [Fact]
        public void ParamGroupIsInterpolatedBetweenLearntRadii()
        {
            var qec = Ch0Qec();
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
                // CompValue: 2/3·1.0 + 1/3·3.0 = 5/3, plus q per quadrant; Delay: 2/3·10 + 1/3·30
                // = 16.67, which comes back as the whole number 17 (plus q).
                Assert.Equal(5.0 / 3 + q, mid[q].CompValue, 9);
                Assert.Equal(17 + q, mid[q].Delay);
            }

            // Far beyond the largest learnt radius: defaults, no extrapolation.
            var far = new QECParamGroup[4];
            Assert.Equal(QECDATAINFO.NoError, qec.Study.GetParamGroup(50, 1000, far));
            // Radius 50 is beyond both learnt circles, so every group returns CompValue 0.
            Assert.All(far, g => Assert.Equal(0.0, g.CompValue));

            // A larger compensation at the lower rate is kept as it is, not averaged down.
            var other = Ch0Qec();
            other.Study.SetRecordFilePath(other.QecDataPath);
            other.Study.SetRecordErrorFilePath(other.ErrorDataPath);
            other.Study.SaveCurParamGroup(10, 1000, Groups(1.0, 10), err);
            other.Study.SaveCurParamGroup(20, 1000, Groups(3.0, 30), err);
            var kept = new QECParamGroup[4];
            other.Study.GetParamGroup(15, 1000, kept);
            // Here radius 20 holds 3.0 and radius 10 holds 1.0; weighting would give 2/3·3.0 +
            // 1/3·1.0 = 2.33, but the lookup returns 3.0.
            Assert.Equal(3.0, kept[0].CompValue);
        }
    }
}
