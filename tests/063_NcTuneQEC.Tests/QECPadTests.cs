/*
 * Drives the QEC tuning pads' view models against channel 0 of a started program runtime, with the
 * application's idle tick raised by hand. Ch0Qec registers a ManualApplication as the
 * IApplication, starts the runtime, creates the configuration folder and writes the QEC mode and
 * speed limits; then it hands back the channel's QEC_V3, Auto and Monitor objects. Each test
 * pushes commands through a view model and fires IdleTimer where a state change waits on an idle
 * tick. It then checks the channel state, the study state and the programs started through Auto.
 * Tests share the runtime singletons, so the assembly runs them one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using ControllerApp;
using ICSharpCode.Core;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel;
using TestSupport;
using WpfTestSupport;
using Xunit;
using Runtime = Obledex.Phoenix.Framework.Runtime;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NcTune.QEC.Tests
{
    /// <summary>An application whose idle ticks the test raises.</summary>
    class ManualApplication : IApplication
    {
        /// <summary>
        /// Start and Stop do nothing, so idle ticks come only when a test calls Fire.
        /// </summary>
        public class Timer : AbstractMajorTimer
        {
            public void Fire() { RaiseIdleTick(); }
            public override void Start() { }
            public override void Stop() { }
        }

        public readonly Timer IdleTimer = new Timer();
        /// <summary>
        /// Both post and send run the callback inline on the caller's thread, so queued work has
        /// finished by the time the call returns.
        /// </summary>
        public void PostMajor(System.Threading.SendOrPostCallback d, object state) { d(state); }
        public void SendMajor(System.Threading.SendOrPostCallback d, object state) { d(state); }
        /// <summary>
        /// The major timer is the same instance as IdleTimer, so code that asks the application for
        /// its timer gets the one the tests fire.
        /// </summary>
        public AbstractMajorTimer MajorTimer { get { return IdleTimer; } }
    }

    public class QECPadTests
    {
        /// <summary>Channel 0 of the shipped machine (X, Y, Z, S) with its QEC_V3, as the runtime makes it from the shipped cfg, and
        /// its QEC mode and speed limits as the user set them; idle ticks by hand.</summary>
        static QEC_V3 Ch0Qec(int qecMode, out Auto auto, out Monitor monitor, out ManualApplication app)
        {
            var a = new ManualApplication();
            // The adapter is rebuilt with this instance as the IApplication before the runtime
            // starts, so anything Start creates can find it.
            RuntimeAdapter.Instance.Build(s => RuntimeAdapter.AddInstance(s, typeof(IApplication), a));
            app = a;
            ProgramRuntime.Start(null, "Channels[0].QEC_V3");
            // the install's active configuration folder, where the learnt tables are kept
            Directory.CreateDirectory(Runtime.Instance.Setting.ConfigDir);
            // QecMode comes from the caller: the circle test passes 0 and the study tests pass 1.
            Phoenix.SetObject("#Pmts[\"QEC_Ch0\"].QecMode", qecMode);
            // Speed limits are a reference maximum of 100 and a Gxx speed of 200, with 200 for
            // each of the four axes X, Y, Z and S.
            Phoenix.SetObject("#Pmts[\"VelocityPlanning_Ch0\"].RefMaxSpeed", 100.0);
            Phoenix.SetObject("#Pmts[\"VelocityPlanning_Ch0\"].GxxSpeed", 200.0);
            Phoenix.SetObject("#Pmts[\"Axis_Ch0\"].AxisMaxGxxSpeed", new double[] { 200, 200, 200, 200 });
            // Auto and Monitor are looked up by name on the channel, and the casts throw if the
            // configuration gives them other types.
            var ch0 = (Channel)Phoenix.GetObject("#Ch0");
            auto = (Auto)ch0["AutoApp"];
            monitor = (Monitor)ch0["Monitor"];
            return (QEC_V3)Phoenix.GetObject("#Ch0.QEC_V3");
        }

        [Fact]
        public void CirclePadStopsATestHalfWayAndStepsTheResolution()
        {
            Auto auto;
            Monitor monitor;
            ManualApplication app;
            var qec = Ch0Qec(0, out auto, out monitor, out app);
            // The pad works on the QEC's own channel, the same object the asserts read the state
            // from.
            var vm = new InnerQECDebugViewModel(qec.Channel);
            // An axis name the channel lacks is refused: nothing starts.
            vm.HorizontalAxisName = "A";
            vm.StartTestCommand.Execute(null);
            Assert.False(qec.Adjust.IsTesting);
            vm.HorizontalAxisName = "X";
            vm.StartTestCommand.Execute(null);
            Assert.Equal(ChannelState.Running, qec.Channel.State);
            // One monitor sample is taken while the test runs. After the stop, not even the
            // following idle tick adds a point from it to CircleErrs.
            monitor.Sample();
            vm.StopTestCommand.Execute(null);
            // The program ends, nothing is measured and the plot is empty, also after the channel's next idle tick.
            Assert.False(qec.Adjust.IsTesting);
            Assert.Equal(ChannelState.Idle, qec.Channel.State);
            // The tick is fired after the stop, so any work queued for the next idle tick has run
            // before the plot is checked.
            app.IdleTimer.Fire();
            Assert.Empty(vm.CircleErrs);
            Assert.Equal(0, vm.Roundness);
            Assert.False(vm.StopTestCommand.CanExecute(null));

            Assert.Equal("0.5", vm.Resolution);
            vm.IncreaseResolutionCommand.Execute(null);
            Assert.Equal("1", vm.Resolution);
            // Six decreases from 1 reach the lower bound 0.1, after which DecreaseResolution can
            // no longer execute.
            for (int i = 0; i < 6; i++)
                vm.DecreaseResolutionCommand.Execute(null);
            Assert.Equal("0.1", vm.Resolution);
            Assert.False(vm.DecreaseResolutionCommand.CanExecute(null));
        }

        [Fact]
        public void StudyPadTakesTheAxesRunsTheFrameRoundTheirCentreAndStartsAndStopsLearning()
        {
            Auto auto;
            Monitor monitor;
            ManualApplication app;
            var qec = Ch0Qec(1, out auto, out monitor, out app);
            // The work offsets are set to X 100, Y 50 and Z -20. Only X and Z are read back,
            // because the vertical axis becomes Z.
            var wc = auto.Channel.WorkCoor.Current.WorkCoor;
            wc[0] = 100;
            wc[1] = 50;
            wc[2] = -20;
            using (var vm = new InnerQECStudyViewModel(qec.Channel))
            {
                // Vertical axis: X is the horizontal one, so the combo goes back to Y with a notice; Z is taken.
                WpfStandIn.ClearMessages();
                // The combo starts on index 0, which is X, already the horizontal axis.
                var combo = new ComboBox { SelectedIndex = 0 };
                vm.VerticalAxisChangeCommand.Execute(combo);
                // The command refuses that choice by moving the combo to index 1 (Y) and showing
                // one notice.
                Assert.Equal(1, combo.SelectedIndex);
                Assert.Equal(new[] { "NcTune.QEC.HVSameAxisInfo" }, WpfStandIn.MessageTexts());
                combo.SelectedIndex = 2;
                vm.VerticalAxisChangeCommand.Execute(combo);
                Assert.Equal(2, vm.VerticalIndex);
                // With Z vertical, Z is the only axis the horizontal list disables.
                Assert.Equal(new[] { true, true, false, true }, vm.HorizontalAxisList.Select(a => a.IsEnable));

                // What the 50 ms poll copies.
                vm.QecChannelState = qec.Channel.State;
                vm.QecStudyState = qec.Study.State;
                // Only the first row is filled, radius 5 at speed 3000, and the zero rows follow.
                vm.RadiusList = new double[] { 5, 0, 0, 0, 0, 0 };
                vm.SpeedList = new double[] { 3000, 0, 0, 0, 0, 0 };
                vm.RunFrameCommand.Execute(null);
                // The frame's centre is the work position on the chosen axes (X, Z).
                Assert.Contains("G00X100.0000Y-20.0000", auto.StartedCodes.Single());
                auto.Stop = true;

                vm.StartStudyCommand.Execute(null);
                Assert.Equal(Visibility.Visible, vm.ProgressVisible);
                Assert.Equal(StudyState_V3.FixedCycleStudyStart, qec.Study.State);
                // After two idle ticks, the learning program has been handed to Auto as the second
                // started code.
                app.IdleTimer.Fire();
                app.IdleTimer.Fire();
                // The learning program runs round the same centre.
                Assert.Equal(2, auto.StartedCodes.Count);
                Assert.Contains("G00X100.0000Y-20.0000", auto.StartedCodes[1]);
                Assert.Equal(ChannelState.Running, qec.Channel.State);
                // The study state is copied again, as the poll would do, so the stop command works
                // from the current state.
                vm.QecStudyState = qec.Study.State;
                vm.StopStudyCommand.Execute(null);
                Assert.Equal(StudyState_V3.StudyState_Accomplished, qec.Study.State);
                Assert.Equal(ChannelState.Idle, qec.Channel.State);
            }
        }

        /// <summary>A collection, and new objects in the space it freed.</summary>
        static object CollectAndAllocate()
        {
            // Collect, run finalizers, then collect again, so objects freed only after
            // finalization are reclaimed before the new allocations.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            // 200,000 pairs of circles with negative radius and speed fill the freed memory.
            // Circles read from a moved or freed block would show these values instead of 5/10 and
            // 3000/2000.
            return Enumerable.Range(0, 200000).Select(i => new[] { new RunCircle { Radius = -1, Speed = -1 }, new RunCircle { Radius = -2, Speed = -2 } }).ToList();
        }

        /// <summary>The study condition the start command makes from the circle rows.</summary>
        static bool Generate(InnerQECStudyViewModel vm, object[] args)
        {
            // GenerateQecStudyCondition is non-public, so it is found by reflection. GetMethod
            // returns null if its name or binding changes, and the call then fails.
            var generate = typeof(InnerQECStudyViewModel).GetMethod("GenerateQecStudyCondition", BindingFlags.Instance | BindingFlags.NonPublic);
            // Invoke writes ref and out results back into args, so the caller reads the filled
            // condition from args[2] and the handle from args[3].
            return (bool)generate.Invoke(vm, args);
        }

        [Fact]
        public void StudyCirclesStayWhereTheConditionPointsThroughACollection()
        {
            Auto auto;
            Monitor monitor;
            ManualApplication app;
            var qec = Ch0Qec(1, out auto, out monitor, out app);
            using (var vm = new InnerQECStudyViewModel(qec.Channel))
            {
                // There are six radius rows and six speed rows, of which two are nonzero, followed
                // by the condition and a null slot for the handle.
                var args = new object[] { new double[] { 5, 10, 0, 0, 0, 0 }, new double[] { 3000, 2000, 0, 0, 0, 0 }, new StudyCondition(), null };
                // The condition is made on a thread of its own, so no stack of this one holds the circles' address
                // while the collector runs.
                bool generated = false;
                // The lambda sets generated on the other thread, and Join makes that write visible
                // before the assert.
                var thread = new System.Threading.Thread(() => generated = Generate(vm, args));
                thread.Start();
                thread.Join();
                Assert.True(generated);
                try
                {
                    // The study reads the circles after a collection.
                    var others = CollectAndAllocate();
                    var circles = ((StudyCondition)args[2]).FixedCircleGroup;
                    // Circle i is read from RunCircles plus i times the marshalled size of one
                    // RunCircle.
                    int size = Marshal.SizeOf(typeof(RunCircle));
                    var read = Enumerable.Range(0, circles.Count)
                        .Select(i => (RunCircle)Marshal.PtrToStructure(new IntPtr(circles.RunCircles.ToInt64() + i * size), typeof(RunCircle))).ToList();
                    // Only the two nonzero rows became circles, in row order.
                    Assert.Equal(new double[] { 5, 10 }, read.Select(c => c.Radius));
                    Assert.Equal(new double[] { 3000, 2000 }, read.Select(c => c.Speed));
                    // This keeps the filler list alive until after the reads, so its memory cannot
                    // be collected again during them.
                    GC.KeepAlive(others);
                }
                finally
                {
                    // The handle from args[3] is freed here whether or not the asserts passed;
                    // otherwise the block it pins stays pinned.
                    var pinned = (GCHandle)args[3];
                    if (pinned.IsAllocated)
                        pinned.Free();
                }
            }
        }

        [Fact]
        public void StudyPadListsShowsAndClearsTheLearntErrors()
        {
            Auto auto;
            Monitor monitor;
            ManualApplication app;
            var qec = Ch0Qec(1, out auto, out monitor, out app);
            // The record and error paths are set before saving, so the two groups below go to the
            // QEC data and error files.
            qec.Study.SetRecordFilePath(qec.QecDataPath);
            qec.Study.SetRecordErrorFilePath(qec.ErrorDataPath);
            // Four identical parameter groups are built, and the same array is saved for both
            // radius and speed pairs.
            var groups = Enumerable.Range(0, 4).Select(i => new QECParamGroup { CompValue = 0.5, Delay = 2, RiseTime = 3, KeepTime = 4 }).ToArray();
            qec.Study.SaveCurParamGroup(10, 1000, groups, new[] { 0.001, 0.002, 0.003, 0.004 });
            qec.Study.SaveCurParamGroup(20, 2000, groups, new[] { 0.001, 0.002, 0.003, 0.004 });
            using (var vm = new InnerQECStudyViewModel(qec.Channel))
            {
                // The view model lists one error row per saved radius, in ascending order, and
                // keeps the largest radius, 20.
                Assert.Equal(new double[] { 10, 20 }, vm.QECErrorList.Select(e => e.Radius));
                Assert.Equal(4, vm.QECErrorList[0].HPosiErr, 9);
                Assert.Equal(20, vm.StudiedMaxRadiu);
                // Showing the list again still leaves two rows, with no duplicates.
                vm.ShowErrorListCommand.Execute(null);
                Assert.Equal(2, vm.QECErrorList.Count);

                // The channel and study state are copied by hand, as the poll would do, before the
                // clear commands run.
                vm.QecChannelState = qec.Channel.State;
                vm.QecStudyState = qec.Study.State;
                vm.ClearArcQuandrantsErrorCommand.Execute(null);
                Assert.Empty(vm.QECErrorList);
                vm.ClearStudyDataCommand.Execute(null);
                Assert.Equal(0, vm.StudiedMaxRadiu);
                // The group for radius 10 at speed 1000 is read back into a fresh array. This
                // checks that clearing reached the stored data, not just the list.
                var read = new QECParamGroup[4];
                qec.Study.GetParamGroup(10, 1000, read);
                Assert.All(read, g => Assert.Equal(0.0, g.CompValue));
            }
        }
    }
}
