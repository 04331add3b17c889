// Stand-in for ToolParaManagement (the controller's tool-parameter database, not available): the tool list
// lives in memory (ToolManagement.Instance.AllTools); a host or test fills it. Empty means "not used".
using System.Collections.Generic;

namespace ToolParaManagement
{
    public enum ToolType
    {
        Drill,
        Mill,
        Slot,
        Saw,
        ToolAngleModify_Big,
        ToolAngleModify_Small,
    }

    /// <summary>Face a tool works on.</summary>
    public enum ProcessingSide
    {
        正面,
        背面,
        左侧,
        右侧,
        加工侧面,
        DownSide,
    }

    public class ToolData
    {
        public string ToolNo { get; set; }
        public ToolType Type { get; set; }
        public ProcessingSide ProcessingSide { get; set; }
        public bool IsEnable { get; set; }
        public bool IsCRotate { get; set; }
        public bool IsToolMagazineCT { get; set; }
        public double HeadSwingingAngle { get; set; }
        public string SpindleStartCode { get; set; }
        public string SpindleStartDetectionCode { get; set; }
        public string SpindleStopCode { get; set; }
        public string SpindleStopDetectionCode { get; set; }
        public string SpindlePreRunMCode { get; set; }
        public string SpindleRunMCode { get; set; }
        public string SpindleRunCheckMCode { get; set; }
        public string SpindleStopMCode { get; set; }
    }

    public class ToolManagement
    {
        public static ToolManagement Instance { get; } = new ToolManagement();

        public List<ToolData> AllTools { get; set; } = new List<ToolData>();
    }
}
