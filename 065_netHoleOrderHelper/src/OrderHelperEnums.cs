namespace netHole.OrderHelper
{
    // The readers copy these numbers straight into CMachining.Type and CMachining.Face / CEdge.Face,
    // so each one is the number the ObleDex reader and writer use for the same thing
    // (Type: 1 side drilling, 2 face drilling, 3 milling, 4 slot, 1002 lamello / saw line;
    // Face: the OperatePlaneFlags values, as SetXmlFaceInfomation writes them).

    /// <summary>
    /// 加工类型 (CMachining.Type)
    /// </summary>
    public enum MachiningTypeFlags : ushort
    {
        HORIZONTAL = 1,
        VERTICAL = 2,
        钻孔 = VERTICAL,
        铣削 = 3,
        SLOT_XinTao = 铣削,
        SLOT = 4,
        边加工 = SLOT,
        SPECIAL_OBLIQUE = SLOT,
    }

    /// <summary>
    /// 卫伦加工面 (CMachining.Face): the same numbers as OperatePlaneFlags' names of these faces
    /// </summary>
    public enum PanelFaceType : ushort
    {
        未知 = 0,
        下平面 = 1,
        上平面 = 2,
        内侧面 = 3,
        外侧面 = 4,
        封边前面 = 5,
        封边后面 = 6,
    }

    /// <summary>
    /// 封边面 (CEdge.Face): A to D are the front, back, left and right edges (EdgeFBLR order)
    /// </summary>
    public enum EdgeABCDType : ushort
    {
        A型面 = 1,
        B型面 = 2,
        C型面 = 3,
        D型面 = 4,
    }

    /// <summary>
    /// CMachining.IsGenCode: 2 enables the step (as the ObleDex reader takes it), 0 marks it unprocessed
    /// </summary>
    public enum IsGenCodeFlags : ushort
    {
        机器不生成Gcode = 0,
        开机生成Gcode = 2,
    }

    /// <summary>
    /// PGI machining type (CMachining.Type): a joggle is the lamello cut, type 1002
    /// </summary>
    public enum enumMachingType : ushort
    {
        Joggle = 1002,
    }

    /// <summary>
    /// PGI machining side (CMachining.Face), by the OperatePlaneFlags face of the same name
    /// </summary>
    public enum enumPanelSide : ushort
    {
        front = 1,
        back = 2,
        left = 3,
        right = 4,
        top = 5,
        bottom = 6,
    }
}
