using System.Runtime.CompilerServices;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Framework.DBC;
using Obledex.Phoenix.Log;
using ControllerApp.Gen;



namespace PhoenixWood.Project
{
    /// <summary>
    /// 线切割的工艺生成Nc数据
    /// x,y单轴来回切割，向直线移动分片
    /// </summary>
    public class WireCutGenNc : SerializableObjectBase
    {        
        /// <summary>
        /// 丝线直径
        /// </summary>
        [Param("Control"), Attr(AttrConst.Name, "${LS:Mod.SilkDiameter,丝线直径}"), Attr(AttrConst.Desc, "${LS:Mod.SilkDiameter_Desc,丝线直径}"), Attr("Tag", "Manufacturer,MC"), Attr(AttrConst.Check, "{LE = 0, GE = 9999}")]
        public double SilkDiameter { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// 切割刀数
        /// </summary>
        [Param("Control"), Attr(AttrConst.Name, "${LS:Mod.CutPieces,切割刀数}"), Attr(AttrConst.Desc, "${LS:Mod.CutPieces_Desc,切割刀数}"), Attr("Tag", "Manufacturer,MC"), Attr(AttrConst.Check, "{LE = 0, GE = 9999}")]
        public int CutPieces { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }   

        /// <summary>
        /// 分片长度        
        /// </summary>
        [Param("Control"), Attr(AttrConst.Name, "${LS:Mod.XLen,分片长度}"), Attr(AttrConst.Desc, "${LS:Mod.XLen_Desc,分片长度}"), Attr("Tag", "Manufacturer,MC"), Attr(AttrConst.Check, "{LE = 0, GE = 9999}"), Attr(AttrConst.Unit, "mm")]
        public double XLen { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// 分片宽度
        /// </summary>
        [Param("Control"), Attr(AttrConst.Name, "${LS:Mod.YLen,分片宽度}"), Attr(AttrConst.Desc, "${LS:Mod.YLen_Desc,分片宽度}"), Attr("Tag", "Manufacturer,MC"), Attr(AttrConst.Check, "{LE = 0, GE = 9999}"), Attr(AttrConst.Unit, "mm")]
        public double YLen { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// 切入时X轴放电速度
        /// </summary>
        [Param("Control"), Attr(AttrConst.Name, "${LS:Mod.XSpeed,X进刀速度}"), Attr(AttrConst.Desc, "${LS:Mod.XSpeed_Desc,X进刀速度}"), Attr("Tag", "Manufacturer,MC"), Attr(AttrConst.Check, "{LE = 0.001, GE = 9999}"), Attr(AttrConst.Unit, "mm/min")]
        public double XSpeed { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// X回退时滞后进刀时间
        /// </summary>
        [Param("Control"), Attr(AttrConst.Name, "${LS:Mod.XBDelay,X回弓延时}"), Attr(AttrConst.Desc, "${LS:Mod.XBDelay_Desc,X回弓延时}"), Attr("Tag", "Manufacturer,MC"), Attr(AttrConst.Check, "{LE = 0, GE = 9999}"), Attr(AttrConst.Unit, "s")]
        public double XBDelay { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// 回退时Y轴放电速度
        /// </summary>
        [Param("Control"), Attr(AttrConst.Name, "${LS:Mod.YSpeed,Y进刀速度}"), Attr(AttrConst.Desc, "${LS:Mod.YSpeed_Desc,Y进刀速度}"), Attr("Tag", "Manufacturer,MC"), Attr(AttrConst.Check, "{LE = 0.001, GE = 9999}"), Attr(AttrConst.Unit, "mm/min")]
        public double YSpeed { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Y回退时滞后进刀时间
        /// </summary>
        [Param("Control"), Attr(AttrConst.Name, "${LS:Mod.YBDelay,Y回弓延时}"), Attr(AttrConst.Desc, "${LS:Mod.YBDelay_Desc,Y回弓延时}"), Attr("Tag", "Manufacturer,MC"), Attr(AttrConst.Check, "{LE = 0, GE = 9999}"), Attr(AttrConst.Unit, "s")]
        public double YBDelay{ [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// 回退时Z轴电极丝退刀速度
        /// </summary>
        [Param("Control"), Attr(AttrConst.Name, "${LS:Mod.RetractSpeed,退刀速度}"), Attr(AttrConst.Desc, "${LS:Mod.RetractSpeed_Desc,退刀速度}"), Attr("Tag", "Manufacturer,MC"),  Attr(AttrConst.Check, "{LE = 0.001, GE = 9999}"), Attr(AttrConst.Unit, "mm/min")]
        public double RetractSpeed{ [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// 分片向导方向
        /// </summary>
        [Param("Control"), Attr(AttrConst.Name, "${LS:Mod.PartGuideDir,分片向导方向}"), Attr(AttrConst.Desc, "${LS:Mod.PartGuideDir_Desc,分片向导方向}"), Attr("Tag", "Manufacturer,MC")]
        public int PartGuideDir { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// 切割向导方向
        /// </summary>        
        [Param("Control"), Attr(AttrConst.Name, "${LS:Mod.CutDir,分片向导方向}"), Attr(AttrConst.Desc, "${LS:Mod.CutDir_Desc,分片向导方向}"), Attr("Tag", "Manufacturer,MC")]
        public int CutDir{ [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }                 

        /// <summary>
        /// 过切长度
        /// </summary>
        [Param("Control"), Attr(AttrConst.Name, "${LS:Mod.OverCutLen,过切长度}"), Attr(AttrConst.Desc, "${LS:Mod.OverCutLen_Desc,过切长度}"), Attr("Tag", "Manufacturer,MC"), Attr(AttrConst.Check, "{LE = 0, GE = 9999}"), Attr(AttrConst.Unit, "mm")]
        public double OverCutLen { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// 是否为连续加工
        /// </summary>
        [Param("Control"), Attr(AttrConst.Name, "${LS:Mod.IsContinuProcess,是否为连续加工}"), Attr(AttrConst.Desc, "${LS:Mod.IsContinuProcess_Desc,是否为连续加工，是，加工不进入暂停，否，加工进入暂停。}"), Attr("Tag", "Manufacturer,MC")]
        public bool IsContinuProcess{ [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set;}

        /// <summary>
        /// 初始化数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Initialization(){}

        /// <summary>
        /// 获取线切割路径
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GenerateNcPath(int dirMoveX, int dirMoveY) { return null; }

        /// <summary>
        /// 生成Nc文件
        /// </summary>
        /// <param name="ncfilepath">文件路径</param>
        /// <returns>是否生成成功</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GenerateNcFile(string ncfilepath) { return true; }

        /// <summary>
        /// 是否生成NC代码
        /// </summary>
        public bool IsGenerateSuccess { [MethodImpl(MethodImplOptions.NoInlining)] get { return true; } [MethodImpl(MethodImplOptions.NoInlining)] set { ;} }

        ///  <summary>
        ///  获取线切割端分片工艺转化出的NC代码
        ///  </summary>
        public string PartGuideGenNc{ [MethodImpl(MethodImplOptions.NoInlining)] get{ return null; } [MethodImpl(MethodImplOptions.NoInlining)] set{;}}               
    }    
}
