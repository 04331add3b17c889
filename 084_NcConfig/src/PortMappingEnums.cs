using System;

namespace NcConfig
{
    /// <summary>
    /// 操作类型.
    /// </summary>
    [Flags]
    public enum OperatorType
    {
        /// <summary>
        /// 无操作
        /// </summary>
        Invalid = 0,
        /// <summary>
        /// 增加操作
        /// </summary>
        Add = 1,
        /// <summary>
        /// 删除操作
        /// </summary>
        Remove = 2,
        /// <summary>
        /// 替换操作
        /// </summary>
        Replace = Add | Remove,
        /// <summary>
        /// 移动操作
        /// </summary>
        Move = Add | Remove,

    }

    /// <summary>
    /// 端口类型；与BitPort里的类型不同.
    /// </summary>
    public enum PortType
    {
        Invalid,
        Input,
        Output,
        /// <summary>
        /// 模拟量输入(应该是触摸屏上可以读取的值，如；设置的电位器、编码开关等转换后的数据)；数据由输入改变通过控制器进行转换计算，最终换成逻辑量放到内存区
        /// </summary>
        InputAnalog,
        /// <summary>
        /// 模拟量输出(应该是触摸屏上显示的值，如转速，电流，压力等)
        /// </summary>
        OutputAnalog,
        // Names used by the component plug-ins (Machine, CustomReset) for the same bit ports.
        PortInput = Input,
        PortOutput = Output,
        DI = Input,
        DO = Output,
    }

    /// <summary>
    /// 背板上各个控制器的连接类型.
    /// </summary>
    public enum BusType
    {
        /// <summary>
        /// 不带有总线的控制器.
        /// </summary>
        NonBus,
        /// <summary>
        /// 带有总线的控制器.
        /// </summary>
        Bus,
        // Names used by Machine (encoder type, axis ports, AxisPort.nccfg Type): no bus / the controller bus.
        None = NonBus,
        NTLink = Bus,
    }

    /// <summary>
    /// Which bus a controller is on; None means no bus.
    /// </summary>
    public enum BusLink
    {
        None = 0,
        Bus0,
        Bus1,
        // Names used by Machine (PMCBus, NetworkA, 控制器) and ServoSpindle (LocalBus) for the link that holds
        // the LD controllers: that is Bus0, the controller link (Bus1 is the panel link).
        PMCBus = Bus0,
        NetworkA = Bus0,
        LocalBus = Bus0,
        控制器 = Bus0,
    }

    /// <summary>
    /// 控制器类型.
    /// </summary>
    public enum ControllerCategory
    {
        CONTROLLER = 1,
        BOARDCARD = 2,
        PANEL = 3,
        PS2PANEL = 4,
        EXIO = 5,  
        PANELADAPTOR = 6,
        STANDARDIO = 7
    }

    /// <summary>
    /// 端口防护类型.
    /// </summary>
    public enum ProtectionType
    {
        /// <summary>
        /// None is -1, so Hold is the first value at 0; the following values count up from there.
        /// </summary>
        None = -1,
        /// <summary>
        /// 端口处于保持状态.
        /// </summary>
        Hold,
        /// <summary>
        /// 强制开
        /// </summary>
        Open,
        /// <summary>
        /// 强制关
        /// </summary>
        Close,
        /// <summary>
        /// 跟随
        /// </summary>
        Follow,
        /// <summary>
        /// 反跟随.
        /// </summary>
        RFollow
    }

    /// <summary>
    /// 逻辑地址映射节点信息，这是一个通用端口类型.
    /// </summary>
    public interface ILogicalPortNode
    {
        /// <summary>
        /// 逻辑地址映射信息（逻辑地址、简短注释、控制器名字/控制器类型、控制器ID、背板位置、物理地址）.
        /// </summary>
        MappingPort MappingPort { get; }

        /// <summary>
        /// 控制器里的逻辑地址.
        /// </summary>
        string LogicalPort { get; }

        /// <summary>
        /// 描述符
        /// </summary>
        string Desc { get; }

        /// <summary>
        /// 显示的名字
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// 端口类型（输入端口、模拟输入端口、输出端口、模拟输出端口）
        /// </summary>
        PortType PortType { get; }

        /// <summary>
        /// 拼音字段
        /// </summary>
        string Pinyin { get; }

        /// <summary>
        /// Key used when sorting nodes.
        /// </summary>
        string SortDescription { get; }

        /// <summary>
        /// 是否已进行分组展开
        /// </summary>
        bool IsExpanded { get; set; }

        /// <summary>
        /// 是否系统端口（存储状态，第一扫描有效，3个字节）
        /// </summary>
        bool IsSystemPort { get; }
    }

    /// <summary>
    /// 逻辑地址映射关系的修改类型.
    /// </summary>
    public enum MappingChangedType
    {
        /// <summary>
        /// Kinds of change to a mapping: logic address, physical port, removal or addition.
        /// </summary>
        LogicPortChanged,
        PhysicalPortChanged,
        DeletePortMapping,
        AddPortMapping,
        // A mapping's logic address was changed (OldValue -> NewValue), as PortProtectionViewModelEx follows it.
        Update = LogicPortChanged,
    }
}
