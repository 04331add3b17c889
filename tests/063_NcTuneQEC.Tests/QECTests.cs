using ICSharpCode.Core;
using NcTune.QEC;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Core;
using TestSupport;
using Xunit;

namespace NcTune.QEC.Tests
{
    /// <summary>The pads' condition; the pads' view models are run in QECPadTests (with the WPF stand-in).</summary>
    public class QECTests
    {
        [Fact]
        public void PadsAreThereOnlyWhenThePathValueIsNonZero()
        {
            // The motion core registers the MCC object as Mcc; the .addin's condition reads #Mcc.ControllerType.
            ProgramRuntime.Start(null);
            var props = new Properties();
            var condition = new Condition("PadEnable", props);
            var pad = new PadEnable();
            Assert.False(pad.IsValid(null, condition));

            props["path"] = "#Mcc.ControllerType";
            MCC.Instance.ControllerType = MccType.Physical;
            Assert.True(pad.IsValid(null, condition));
            MCC.Instance.ControllerType = MccType.Simumlaion;
            Assert.False(pad.IsValid(null, condition));
            MCC.Instance.ControllerType = MccType.Physical;
        }
    }
}
