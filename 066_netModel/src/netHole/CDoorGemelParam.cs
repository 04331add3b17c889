using System;
using System.Collections.ObjectModel;
using netToolLib;

namespace netHole;

/// <summary>
/// 门板铰链参数
/// </summary>
[Serializable]
public class CDoorGemelParam
{
    /// <summary>
    /// 机床ID
    /// </summary>
    public string MachineId { get; set; }

    /// <summary>
    /// 大孔铣刀机床ID
    /// </summary>
    public string BigHoleMachineId { get; set; }

    /// <summary>
    /// 小孔铣刀1机床ID
    /// </summary>
    public string SmallHole1MachineId { get; set; }

    /// <summary>
    /// 小孔铣刀2机床ID
    /// </summary>
    public string SmallHole2MachineId { get; set; }

    /// <summary>
    /// 创建时所用的机床列表
    /// </summary>
    public System.Collections.Generic.List<System.Tuple<string, string, string, string>> MachineListForCreate { get; set; }
    /// <summary>
    /// 创建方式，1 传统铰链槽， 2 铰链槽拉直 ，3 铰链暗槽
    /// </summary>
    public int CreateType { get; set; } = 1;

    /// <summary>
    /// A new unique id is made for each instance, in 32-hex-digit form without dashes. A copied or
    /// deserialized object keeps the id it carries.
    /// </summary>
    public string GuId { get; set; } = Guid.NewGuid().ToString("N");

    /// <summary>
    /// 当前操作面
    /// </summary>
    public OperatePlaneFlags CurFace { get; set; } = OperatePlaneFlags.Up;

    /// <summary>
    /// 方向面
    /// </summary>
    public OperatePlaneFlags Direction { get; set; } = OperatePlaneFlags.Back;

    /// <summary>
    /// 箭头面
    /// </summary>
    public OperatePlaneFlags ArrowFace { get; set; } = OperatePlaneFlags.Right;


    /// <summary>
    /// 刀具号
    /// </summary>
    public string ToolNo = string.Empty;

    /// <summary>
    /// 定位孔刀具号
    /// </summary>
    public string GuidedHoleToolNo = string.Empty;

    /// <summary>
    /// 铣刀深度
    /// </summary>
    public double Depth { get; set; } = 6;

    /// <summary>
    /// 铣刀直径
    /// </summary>
    public double Diameter { get; set; } = 15;
    /// <summary>
     /// 与方向面的距离
     /// </summary>
    public double DistanceY { get; set; } = 80;

    /// <summary>
    /// 与箭头面的距离上排孔
    /// </summary>
    public double DistanceXUp { get; set; } = 80;

    /// <summary>
    /// 位置: where the hinge slot sits along the arrow face (reads DistanceXUp)
    /// </summary>
    public double Position => DistanceXUp;

    /// <summary>
    /// 与箭头面的距离下排孔
    /// </summary>
    public double DistanceXDown { get; set; } = 80;

    /// <summary>
    /// 铰链螺丝离侧板Y方向(reg2)
    /// </summary>
    public double DistanceScrewX1 { get; set; } = 20;

    /// <summary>
    /// 铰链螺丝y离边(reg1)
    /// </summary>
    public double DistanceScrewX2 { get; set; } = 20;

    /// <summary>
    /// 铰链螺丝孔深度
    /// </summary>
    public double DepthScrew { get; set; } = 10;

    /// <summary>
    /// 铰链螺丝孔直径
    /// </summary>
    public double ScrewDiameter { get; set; } = 3;

    /// <summary>
    /// 两孔之间的间距
    /// </summary>
    public double SpaceBetweenHole { get; set; } = 200;

    /// <summary>
    /// 自定义的位置坐标信息
    /// </summary>
    public ObservableCollection<BaseCustomerPositionInfo> CustomerPosCoors { get; set; } = new();
    /// <summary>
    /// 自定义的位置坐标信息
    /// </summary>
    public ObservableCollection<BaseCustomerPositionInfo> CustomerDownPosCoors { get; set; } = new();

    /// <summary>
    /// 设置长度信息
    /// </summary>
    public System.Collections.Generic.List<CDoorGemelLengthSetParam> LengthSetBox { get; set; } = new();

    /// <summary>
    /// 孔数
    /// </summary>
    public int HolesAmount { get; set; } = 2;
    /// <summary>
    /// 是否需要加工
    /// </summary>
    public bool IsProcess = true;

    /// <summary>
    /// 是否修改了绑定关系中一致的铰链槽
    /// </summary>
    public bool IsModifySameParent = true;
    /// <summary>
    /// Public field. It is not tied to CustomerDownPosCoors by any shown code.
    /// </summary>
    public bool isDownPos;
    /// <summary>
    /// Explicit coordinates. They are separate from the face-distance placement above.
    /// </summary>
    public double XCoor { get; set; }
    public double YCoor { get; set; }

    /// <summary>
    /// 创建螺钉
    /// </summary>
    public bool CreateScrewHoles { get; set; } = false;
    /// <summary>
    /// 与方向面的距离
    /// </summary>
    public double DistanceScrewY { get; set; }
}
