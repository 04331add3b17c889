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
    public class MachiningRuleTests
    {
        // Job: a 12 deep hinge slot on the bottom face, cut in 5 mm layers, is cut from the bottom
        // (Z 5, 10, 12) with the tool lifted below the panel, not at top-face heights.
        [Fact]
        public void DoorHinge_BottomFaceLayersCutFromBelow()
        {
            var slot = new CBaseSlot { OperatePlane = OperatePlaneFlags.Bottom, StartPoint = new Vector3(100, 100, 0), EndPoint = new Vector3(200, 100, 0), Width = 30, Depth = 12, ToolNoClearEdge = "" };
            var tool = new CTool { Number = "5", ToolType = "MILLING_TOOL", Diameter = 10, SafeDist = 10, SingleMaxMachingDepth = 5 };

            var path = DoorHingePos.GetMachiningSpeedPointsForUpDownInvisibleHinge(new CDoorHingeParam(), slot, tool, 18,
                new GlobalProcessParamUtil(1, new Dictionary<string, object>()), false, null);

            Assert.Equal(new[] { -10d, 5, 10, 12 }, path.Select(p => Math.Round(p.Point.Z, 6)).Distinct().OrderBy(z => z).ToArray());
        }

        // Job: with no per-pass depth set anywhere (tool and station 0), a 6 deep contour is cut
        // in one pass at full depth instead of not at all.
        [Fact]
        public void LevelDepth_ZeroPerPassDepthCutsOnePass()
        {
            var station = new GlobalProcessParamUtil(1, new Dictionary<string, object>());
            GlobalProcessParamUtil.SetPropertyValue(station, new Dictionary<string, object> { { "PerCutDepth", 0d } });
            var tool = new CTool { Number = "1", ToolType = "MILLING_TOOL", Diameter = 6 };
            var contour = new List<MachiningSpeedPoint> { new MachiningSpeedPoint(new Vector3(0, 0, 0), SpeedType.Milling), new MachiningSpeedPoint(new Vector3(50, 0, 0), SpeedType.Milling) };

            var layers = CommonPosUtil.GetPosListForLevelDepth(contour, 18, 6, tool, station, OperatePlaneFlags.Up);

            Assert.Single(layers);
            Assert.All(layers[0], p => Assert.Equal(6, p.Point.Z, 6));
        }

        // Job: the press beam (reversed travel) must stay below a feature it has to clear at 300,
        // even when another feature lies past the range (required 800, limits 0..500) and comes
        // first in the list.
        [Fact]
        public void BeamPos_FeaturePastRangeDoesNotOverrideTighterPosition()
        {
            var station = new GlobalProcessParamUtil(1, new Dictionary<string, object>());
            GlobalProcessParamUtil.SetPropertyValue(station, new Dictionary<string, object> { { "PressBeamMoveDirection", 1 }, { "BeamPressSafeDistance", "0" } });
            var objs = new List<BaseCamObject>
            {
                new CBaseHole { OperatePlane = OperatePlaneFlags.Up, CenterPoint = new Vector3(800, 100, 18), Diameter = 0, Depth = 10 },
                new CBaseHole { OperatePlane = OperatePlaneFlags.Up, CenterPoint = new Vector3(300, 100, 18), Diameter = 0, Depth = 10 },
            };
            double wpos = 0;

            Assert.True(BeamPosAlgorithm.GetBeamPosByCamObjs(station, objs, new DoubleRange(0, 500), HoleFamilyTests.Panel(1000, 400, 18), ref wpos));
            Assert.Equal(300, wpos, 6);
        }

        // Job: an NC start code with '<' and '&' in its comment is saved and read back unchanged.
        [Fact]
        public void SixDrillNcParam_StartCodeWithMarkupCharactersRoundTrips()
        {
            string dir = Path.Combine(Path.GetTempPath(), "nc-start-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "ParamsSettingGen.xml");
            var code = new List<string> { "G90 (X<0 & Y>0)", "M30" };
            Assert.True(CParamsFactory.WriteSixDrillNcParam(file, new List<CSixDrillNcParam>(), code, new List<CPressInfo>(), new List<CPressInfo>(),
                new List<CToolSpindleInfo>(), new List<CToolMatchInfo>(), new List<netModel.Param.DustCoverDistableInfo>(), "3"));

            var ncParams = new List<CSixDrillNcParam>();
            var startEnd = new List<string>();
            var presses = new List<CPressInfo>();
            var rollers = new List<CPressInfo>();
            var spindles = new List<CToolSpindleInfo>();
            var matches = new List<CToolMatchInfo>();
            var dust = new List<netModel.Param.DustCoverDistableInfo>();
            Assert.True(CParamsFactory.ReadSixDrillNcParam(new GlobalProcessParamUtil(1, new Dictionary<string, object>()), file, ref ncParams, ref startEnd,
                ref presses, ref rollers, ref spindles, ref matches, ref dust, out string version));
            Directory.Delete(dir, true);

            Assert.Equal(code, startEnd);
        }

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
