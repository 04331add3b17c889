using System.Collections.Generic;
using netDxf;
using netDxf.Entities;
using netHole;
using netHoleModel;
using netModel.netHole;
using netToolLib;
using Xunit;

namespace NetCoreTests
{
    public class NetHolePanelTests
    {
        // Job: rotation scoring puts a feature into the collapse bucket by the middle of its Y
        // range: a slot along the front edge (y 50..60, far out at x 495..) of a 400 wide panel
        // lies in the near half. Setting an oblique hole's process status marks the hole itself.
        [Fact]
        public void ObjCollection_CollapseByYMiddle_AndObliqueHoleStatus()
        {
            var panel = HoleFamilyTests.Panel(600, 400, 18);
            var slot = new CBaseSlot { OperatePlane = OperatePlaneFlags.Up, StartPoint = new Vector3(500, 55, 18), EndPoint = new Vector3(560, 55, 18), Width = 10, Depth = 5 };
            panel.ObjCollection.Add(slot);
            bool hasneartop = false;

            var buckets = ObjCollectionUtil.GetRotateScoreTypeObjs(PanelRotateScoreType.Collapse, OperatePlaneFlags.Up, panel, 40, 10, 10, 5, 0, 0, 100, ref hasneartop);
            Assert.Same(slot, Assert.Single(buckets[PanelRotateScoreType.Collapse]));

            var hole = new CBaseObliqueHole { CenterPoint = new Vector3(50, 30, 18), Diameter = 8, Depth = 10 };
            ObjCollectionUtil.EditStatusForCamObject(hole, panel, ProcessFlags.Processed);
            Assert.Equal(ProcessFlags.Processed, hole.ProcessStatus);
        }

        // Job: mirroring a panel top-to-bottom (Z mirror) moves a four-corner top milling to the
        // bottom face and keeps its corners where they are.
        [Fact]
        public void MirrorPanel_ZMirror_MovesMillingToOtherFace()
        {
            var panel = HoleFamilyTests.Panel(600, 400, 18);
            var milling = new CBaseMilling { OperatePlane = OperatePlaneFlags.Up, Depth = 5 };
            milling.Vertexes.AddRange(new[] { new LwPolylineVertex(100, 100), new LwPolylineVertex(200, 100), new LwPolylineVertex(200, 150), new LwPolylineVertex(100, 150) });
            panel.Millings.Add(milling);

            CHoleMath.MirrorPanel(panel, Quadrant.Quadrant4, MirrorPlane.ZAxis);

            var mirrored = Assert.Single(panel.Millings);
            Assert.Equal(OperatePlaneFlags.Down, mirrored.OperatePlane);
            Assert.Equal(new Vector2(200, 150), mirrored.Vertexes[2].Position);
        }
    }
}
