/*
 * Collects per-tool switching data in string-keyed dictionaries and lists. Each collection is
 * created in its initializer, so callers can add entries without first checking for null.
 */
using System.Collections.Generic;
using netG;
using netHole;

namespace netModel.Param
{
    /// <summary>
    /// The dictionaries use string keys. Calling Add with a duplicate key throws ArgumentException,
    /// while indexer assignment replaces the earlier entry, so callers must choose between the two.
    /// Every collection is public and mutable, so any holder of this object can change the shared
    /// tool setup.
    /// </summary>
    public class ParamToolsInfoEntity
    {
        /// <summary>
        /// 用于生产程序单片等焊接组使用的变量信号，需要进行分享判断
        /// </summary>
        public Dictionary<string, List<string>> ViarableSignalShareDic = new Dictionary<string, List<string>>();
       
        /// <summary>
        /// 具体开启铣刀刀头的的m代码信息
        /// </summary>
        public Dictionary<string, string> SpindleToolNumberAndStartMCodeDics = new Dictionary<string, string>();
        
        /// <summary>
        /// 各个钻头开启前动作
        /// </summary>
        public Dictionary<string, SwitchInfo> SpindleStartMCodeSwithInfoDics = new Dictionary<string, SwitchInfo>();

        /// <summary>
        /// 各个钻轴钻孔前动作
        /// </summary>
        public Dictionary<string, SwitchInfo> SpindleSwithInfoes = new Dictionary<string, SwitchInfo>();

        /// <summary>
        /// Tool的头最终可能是一样的，此时可用集合存储一组相同的
        /// </summary>
        public List<string> SameToolHandles = new List<string>();
        
        /// <summary>
        /// 钻头包的切换信息
        /// 0603添加用于三轴机切换时，钻头组为同一个，但不情况下有时会需要切换
        /// 上面dic中发送的信息和该点对应
        /// </summary>
        public List<SwitchInfo> DrillPackagesSwithInfoes = new List<SwitchInfo>();
    }
}
