using netCore;
using netModel.Enum;
using Xunit;

namespace NetCoreTests
{
    public class TextTests
    {
        // Job: the machining list shows each pass by its machine style: vertical holes drilled from
        // the top or bottom carry an Up/Down suffix, side holes and oblique slots their own names.
        [Fact]
        public void GetShowNameFromMachineStyle_NamesPasses()
        {
            Assert.Equal("垂直孔Up", CommonTextShow.GetShowNameFromMachineStyle(MachineStyleEnum.LineHU));
            Assert.Equal("垂直孔Down", CommonTextShow.GetShowNameFromMachineStyle(MachineStyleEnum.LineHD));
            Assert.Equal("侧孔", CommonTextShow.GetShowNameFromMachineStyle(MachineStyleEnum.LineV));
            Assert.Equal("斜槽", CommonTextShow.GetShowNameFromMachineStyle(MachineStyleEnum.SlotObliqueSlot));
        }
    }
}
