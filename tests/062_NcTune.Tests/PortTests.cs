using NcTune;
using Obledex.Phoenix.DeviceManager;
using Xunit;

namespace NcTune.Port.Tests
{
    /// <summary>
    /// The port table's rows on stand-in ports. (PortViewModel and its commands hold WPF types - Window,
    /// CollectionViewSource - and cannot be loaded under Mono; they only hand the selected rows to these setters.)
    /// </summary>
    public class PortTests
    {
        [Fact]
        public void PortTestForcesTheStandInPortOnAndOffAndCancelGivesItBack()
        {
            var manager = new BitPortManager();
            var input = manager.Add(new BitPortInfo("#Device0.Bus0.Controller1.In03", "door switch", false));
            input.LogicMap["X3"] = "door";
            input.LogicMap["X4"] = "door closed";
            var unmapped = manager.Add(new BitPortInfo("#Device0.Bus0.Controller1.Out00", "spare", true));

            var row = new PortEntity(input);
            Assert.Equal("Device0.Bus0.Controller1.In03", row.Path);
            Assert.Equal("X3/X4", row.MappingPortString);
            Assert.Equal(PortType.InPort, row.IOString);
            // the table hides rows without mapped pins (PortViewModel.PredicateFilter)
            Assert.Equal(string.Empty, new PortEntity(unmapped).MappingPortString);
            Assert.Equal(PortType.OutPort, new PortEntity(unmapped).IOString);

            row.Test = true;
            Assert.True(input.Value);
            row.Test = false;
            Assert.False(input.Value);
            input.RawValue = true;
            row.Test = null;
            Assert.True(row.Value);

            // exchange polarity (ExchangePolarity on a row that allows it)
            row.Polarity = true;
            Assert.Equal("-", row.PolarityString);
            Assert.False(row.Value);

            // input filter and sample interval (what SetBitPortWaveFilterWindow hands back)
            row.IsFilter = true;
            row.SampleInterval = 8;
            Assert.Equal("8", row.SampleString);
        }
    }
}
