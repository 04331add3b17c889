// Stand-in for DoorToolManagement.ToolManagementViewModel (door tool screen, not available): the tool list
// it holds; a host or test fills it. Empty means "not used".
using System.Collections.Generic;

namespace DoorToolManagement
{
    public class DoorTool
    {
        public string ToolNo { get; set; }
        public bool IsEnable { get; set; }
    }

    public class ToolManagementViewModel
    {
        public static ToolManagementViewModel Instance { get; } = new ToolManagementViewModel();

        public List<DoorTool> Tools { get; set; } = new List<DoorTool>();
    }
}
