/*
 * Models a named port on an owner node and identifies it by a path made of "#", the owner's name,
 * a dot and the port name. Equality, hashing and the == operator all compare that path after
 * GPathHelper.Format with "#", so two separate instances with the same owner name and port name
 * count as equal. Reading the path throws when Owner is null, so ToString, hashing and equality
 * also throw for ownerless ports.
 */
using System;
using Obledex.Laser.NcConfig.Controls;
using Obledex.Laser.NcConfig.Services;

namespace Obledex.Laser.NcConfig.Data;

public  class PhysicalPort
{
    public string Name { get; set; }
    public IPhysicalPortOwner Owner { get; set; }
    public PortTypes Type { get; set; }

    /// <summary>
    /// 是否可以设置输出极性，如果是null就是明确配置表里没有配置这一项，要么可以设置，要么不能设置
    /// </summary>
    public bool? CanSetPolarity { get; set; }

    /// <summary>
    /// 输出极性，如果是null就是没有配置
    /// </summary>
    public bool? Polarity { get; set; }
    /// <summary>
    /// 能不能设置滤波，如果是null，xml没有配置此项
    /// </summary>
    public bool? CanSetFilter { get; set; }
    /// <summary>
    /// 是否有滤波功能
    /// </summary>
    public bool IsFilter { get; set; }
    public int SampleInterval { get; set; } = 1;
    /// <summary>
    /// For an owner named "A" and a port named "X", the path is "#A.X".
    /// </summary>
    public string GPath
    {
        get
        {
            if (Owner == null)
                throw new NullReferenceException(nameof(Owner));
            return "#" + Owner.Name + "." + Name;
        }
    }

    /// <summary>
    /// 是否是对外接口
    /// </summary>
    public bool IsOuterPort => PhysicalPortExtensions.CheckOutsidePort(this);


    public IPhysicalPortProvider PhysicalPortProvider { get; set; }

    internal PortState State { get; set; }

    public override string ToString()
    {
        return GPath;
    }

    public override int GetHashCode()
    {
        return GPathHelper.Format(this.GPath,"#").GetHashCode();
    }
    public override bool Equals(object obj)
    {
        var other=obj as PhysicalPort;
        if (other is null)
            return false;
        return  GPathHelper.Format(other.GPath,"#")==GPathHelper.Format(GPath,"#");
    }

    public static bool operator ==(PhysicalPort a, PhysicalPort b)
    {
        // This catches the same instance and two nulls before any path is read.
        if (ReferenceEquals(a, b))
            return true;

        if(a is null && b is null)
            return true;

        if(a is null || b is null)
            return false;

        return  GPathHelper.Format(a.GPath,"#")== GPathHelper.Format(b.GPath,"#");
    }

    public static bool operator !=(PhysicalPort a, PhysicalPort b)
    {
        return !(a == b);
    }
    /// <summary>
    /// Name is left null, so this port's path is "#", the owner's name and a trailing dot.
    /// </summary>
    public static PhysicalPort Default = new()
    {
        Owner = ControllerNode.Default
    };
}
