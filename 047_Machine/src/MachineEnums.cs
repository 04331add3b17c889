namespace Machine
{
    /// <summary>
    /// 刀库类型 (the magazine choices of the machine components page; None when the machine has no magazine).
    /// </summary>
    public enum MagazineType
    {
        None,
        Liner,
        Disk,
        Servo,
        Cylinder
    }

    /// <summary>
    /// 轴的类型, as CNC.lua numbers it in CNC.Axes[i].Type: 0 a linear (physical) axis, 1 a rotary axis, 2 a spindle.
    /// </summary>
    public enum AxisType
    {
        Physical = 0,
        Rotary = 1,
        Spindle = 2
    }

    /// <summary>
    /// 轴名称类型, as CNC.lua numbers it in CNC.Axes[i].AxisNameType: 0, 1 and 2 are X, Y and Z, then the rotary
    /// names; NONE when the axis has none.
    /// </summary>
    public enum AxisNameType
    {
        NONE = -1,
        X = 0,
        Y,
        Z,
        A,
        B,
        C,
        U,
        V,
        W
    }

    /// <summary>
    /// 接入面板的类型: the panel controllers by name (PanelLink parses controller names into it); NONE when no
    /// panel controller is connected.
    /// </summary>
    public enum PanelLinkType
    {
        NONE,
        WH106C,
        WH108C,
        标准面板,
        Panel300,
        PANEL_i,
        FANUC0i
    }

    /// <summary>
    /// 机床类型, from the system flags of CNC.lua (IsNcEditor: the laser cutter, IsCCD: the vision cutter); Normal otherwise.
    /// </summary>
    public enum MachineType
    {
        Normal,
        激光切割机,
        CCD视觉定位切割机
    }
}
