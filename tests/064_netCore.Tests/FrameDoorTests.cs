using System.Xml;
using netCore.ParamHelper;
using netModel.netHole;
using netToolLib;
using Xunit;

namespace NetCoreTests
{
    public class FrameDoorTests
    {
        // Job: the L board of a frame door is saved into the order XML and read back with the
        // same sizes, faces and tool, and the board built from it carries the tool and the face.
        [Fact]
        public void SkeletonBoardL_XmlRoundTripAndBoard()
        {
            var param = new CSkeletonDoorBoardLParam
            {
                MachineId = "L1", CurFace = OperatePlaneFlags.Up, Direction = OperatePlaneFlags.Left, ArrowFace = OperatePlaneFlags.Front,
                BoardLen = 500, BoardWidth = 60, BoardSlotWidth = 8, BoardSlotHeight = 10, LineFaceHeight = 12, ToolNo = "6",
            };
            var doc = new XmlDocument();

            XmlElement element = ParamToSkeletalBoardL.GetProcessingParamXmlElementFromParam(doc, param);
            CSkeletonDoorBoardLParam back = ParamToSkeletalBoardL.GetParamFromXmlElement(element, true);

            Assert.Equal("L1", back.MachineId);
            Assert.Equal(new[] { 500d, 60d, 8d, 10d, 12d }, new[] { back.BoardLen, back.BoardWidth, back.BoardSlotWidth, back.BoardSlotHeight, back.LineFaceHeight });
            Assert.Equal(OperatePlaneFlags.Left, back.Direction);
            Assert.Equal("6", back.ToolNo);

            var board = ParamToSkeletalBoardL.GetBoardFromParam(HoleFamilyTests.Panel(600, 400, 18), back);
            Assert.Equal(OperatePlaneFlags.Up, board.OperatePlane);
            Assert.Contains("6", board.ToolsList);
        }
    }
}
