/*
 * Abstract serializable base for guide parameter objects; each subclass reports its CAM object
 * type.
 */
using System;
using netModel.netG;

namespace netHole
{
    [Serializable]
    public abstract class BaseGuideParam
    {
        protected BaseGuideParam()
        {
        }

        /// <summary>
        /// 对象类型
        /// </summary>
        public abstract CamObjectType ObjectType { get; }
    }
}
