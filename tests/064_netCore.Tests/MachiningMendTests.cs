using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using netCore;
using netCore.Attachment;
using netCore.HolesHelper;
using netCore.MachinePoints;
using netCore.Model;
using netDxf;
using netG;
using netHole;
using netModel;
using netModel.netHole;
using netToolLib;
using Xunit;

namespace NetCoreTests
{
    public class MachiningMendTests
    {
        // Job: suction strips on a 2000 x 600 panel (strip 50 wide, 150 apart, blocks 100) are
        // spread along the whole 2000 length, the last at 1949, not only over its first 600.
        [Fact]
        public void SuctionStrips_SpreadAlongThePanelLength()
        {
            var station = new GlobalProcessParamUtil(1, new Dictionary<string, object>());
            GlobalProcessParamUtil.SetPropertyValue(station, new Dictionary<string, object>
            {
                { "AdsorptionBlockWidth", 100d }, { "AdsorptionBlockLength", 100d }, { "AdsorptionStripWidth", 50d }, { "AdsorptionStripLength", 600d },
                { "AdsorptionStripSpaceX", 150d }, { "AdsorptionBlockSpaceY", 100d },
            });

            var strips = new BlockAdsoptionCore(station, HoleFamilyTests.Panel(2000, 600, 18)).AdsorptionStripResult;

            Assert.Equal(10, strips.Count);
            Assert.Equal(1949, strips.Last().CoorX, 6);
        }
    }
}
