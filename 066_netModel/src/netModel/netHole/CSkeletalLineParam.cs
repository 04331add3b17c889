using System;

namespace netModel.netHole
{
    /// <summary>
    /// 骨骼线 (skeletal line) parameters; ParamObj of CBaseSkeletalLine. CHoleVar holds the current settings and
    /// one set per SkeletalLineStyleEnum.
    /// </summary>
    [Serializable]
    public class CSkeletalLineParam
    {
        /// <summary>True for a straight line; false for the other shapes.</summary>
        public bool IsLine { get; set; } = true;
    }
}
