/*
 * Defines serializable, bindable records for a six-axis drilling machine: tool-number matches,
 * spindle M codes per tool, and press cylinders. CPressInfo is the main type. It holds the
 * cylinder's rectangle in panel coordinates, its M codes and delays, safety distances and
 * collision-check filters. CheckHeterotypicPointsStr turns the outline text into HeterotypicPoints
 * and checks them against that rectangle. The IsDown setter keeps IsCheckedAfterBack in step with
 * the cylinder's state. The copy constructor copies most settings from another instance field by
 * field.
 */
using netDxf;
using netModel;
using System;
using System.Collections.Generic;
using System.Linq;
using netCore.netMap;

namespace netCore
{
    [Serializable]
    public class CToolMatchInfo : System.ComponentModel.INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }
        /// <summary>
        /// Each new instance gets its own id of 32 hex digits with no hyphens ("N" format).
        /// </summary>
        public string GuId { get; set; } = Guid.NewGuid().ToString("N");
        public string OriginToolNum { get; set; } = "";
        public string OriginToolName { get; set; } = "";
        public string MatchSysToolNum { get; set; } = "";
        public string MatchSysToolDiameter { get; set; } = "";
        public override string ToString()
        {
            // Uses the fixed labels OldNum, OldName, NewNum and NewDia, mainly for display and
            // logs.
            return "OldNum:" + OriginToolNum + " OldName:" + OriginToolName + " NewNum:" + MatchSysToolNum + " NewDia:" + MatchSysToolDiameter;
        }
    }
    [Serializable]
    public class CToolSpindleInfo : System.ComponentModel.INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }
        public string GuId { get; set; } = Guid.NewGuid().ToString("N");
        /// <summary>
        /// ToolNo defaults to "T1" and SpindleRunMCode to "M03"; the other M codes stay null until
        /// they are set.
        /// </summary>
        public string ToolNo { get; set; } = "T1";
        public string SpindleRunMCode { get; set; } = "M03";
        public string SpindleRunCheckMCode { get; set; }
        public string SpindlePreRunMCode { get; set; }
        public string SpindleStopMCode { get; set; }
        public string CylindleOpenMCode { get; set; }
        public string CylindleOpenCheckMCode { get; set; }
        public string CylindleCloseMCode { get; set; }
        public string CylindleCloseCheckMCode { get; set; }

        public override string ToString()
        {
            return ToolNo;
        }
    }
    /// <summary>
    /// 六轴钻孔机压机参数信息
    /// </summary>
    [Serializable]
    public class CPressInfo : System.ComponentModel.INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }
        /// <summary>
        /// 缸体ID
        /// </summary>
        public string PackageID { get; set; }
        /// <summary>
        /// 缸体node guid
        /// </summary>
        public string PressGuCode = Guid.NewGuid().ToString("N");
        /// <summary>
        /// 缸体类型
        /// </summary>
        public netToolLib.PressTypeEnum Type { get; set; }
        /// <summary>
        /// 是否可出板件外
        /// </summary>
        public bool CanOutPanelSide { get; set; }
        /// <summary>
        /// 是否出板件外的条件
        /// </summary>
        public string CanOutSide { get; set; } = "";
        private string pressID;
        /// <summary>
        /// 控制器内部缸体ID 
        /// </summary>
        public string PressID
        {
            get { return pressID; }
            set { pressID = value; this.RaisePropertyChanged("PressID"); }
        }
        /// <summary>
        /// 缸体描述
        /// </summary>
        public string Description { get; set; }
        private string descriptionCustom;
        /// <summary>
        /// 缸体自定义描述
        /// </summary>
        public string DescriptionCustom
        {
            get { return descriptionCustom; }
            set { descriptionCustom = value; this.RaisePropertyChanged("DescriptionCustom"); }
        }

        private double length;
        /// <summary>
        /// 缸体长（panel坐标系）
        /// </summary>
        public double Length
        {
            get { return length; }
            set { length = value; this.RaisePropertyChanged("Length"); }
        }
        private double width;
        /// <summary>
        /// 缸体宽（panel坐标系）
        /// </summary>
        public double Width
        {
            get { return width; }
            set { width = value; this.RaisePropertyChanged("Width"); }
        }
        private double centerX;

        /// <summary>
        /// 缸体中心点X值（panel坐标系）
        /// </summary>
        public double CenterX
        {
            get { return centerX; }
            set { centerX = value; this.RaisePropertyChanged("CenterX"); }
        }
        /// <summary>
        /// 压板或是气弹簧所占的实际空间
        /// </summary>
        public double PressSelfMinX { get; set; }
        /// <summary>
        /// 压板或是气弹簧所占的实际空间
        /// </summary>
        public double PressSelfMaxX { get; set; }

        private double centerY;
        /// <summary>
        /// 缸体中心点Y值（panel坐标系）
        /// </summary>
        public double CenterY
        {
            get { return centerY; }
            set { centerY = value; this.RaisePropertyChanged("CenterY"); }
        }
        private string heterotypicPointsStr = string.Empty;
        /// <summary>
        /// 异形轮角点坐标集（字符串）
        /// 为空时为矩形顶部
        /// </summary>
        public string HeterotypicPointsStr
        {
            get { return heterotypicPointsStr; }
            // Trim on a null value throws NullReferenceException, so clear the outline with an
            // empty string. Only the text is stored here; HeterotypicPoints is rebuilt only when
            // CheckHeterotypicPointsStr runs.
            set { heterotypicPointsStr = value.Trim(); this.RaisePropertyChanged("HeterotypicPointsStr"); }
        }
        /// <summary>
        /// 检查异形轮角点坐标集，非法返回错误信息，合法返回string.Empty
        /// </summary>
        /// <returns></returns>
        public string CheckHeterotypicPointsStr()
        {
            // The method returns string.Empty when the outline is valid and a localized message
            // when it is not. HeterotypicPoints is replaced only once parsing has succeeded.
            string msg = string.Empty;
            // An empty outline means a plain rectangular top. The point list is cleared and the
            // outline counts as valid.
            if (string.IsNullOrEmpty(HeterotypicPointsStr))
            {
                HeterotypicPoints.Clear();
                return msg;
            }
            // [18.5,26.556],[100,200]
            var points = HeterotypicPointsStr.Replace('[', ' ').Split(']');
            List<Vector2> pts = new List<Vector2>();
            Vector2 preV = Vector2.NaN;
            foreach (var point2DStr in points)
            {
                // Trace for "[18.5,26.556],[100,200]": replacing '[' and splitting on ']' gives "
                // 18.5,26.556", ", 100,200" and an empty tail. Each piece is trimmed and its
                // leading comma removed before it is split on ','.
                var p = point2DStr.Trim().TrimStart(',').Split(',');
                // Pieces that do not give exactly two fields are skipped silently, such as the
                // empty tail or "[1,2,3]".
                if (p.Length != 2)
                {
                    continue;
                }
                Vector2 point = default(Vector2);
                double x, y;
                // Parsing uses the current culture's number format. One bad number aborts the
                // whole check, and HeterotypicPoints stays unchanged.
                if (!double.TryParse(p[0], out x) || !double.TryParse(p[1], out y))
                {
                    msg = Obledex.Phoenix.Localization.Localizer.LS("NcMatrix.UI.HeterotypicPointsStrErrMsg", "异形轮廓点集数据非法");
                    return msg;
                }
                point.X = x;
                point.Y = y;
                // Only the first pair is absolute; each later pair is an offset added to the
                // running point. For example, [10,10],[20,0],[0,5] gives (10,10), (30,10) and
                // (30,15).
                if (Vector2.IsNaN(preV)) preV = point;
                else preV = preV + point;
                pts.Add(preV);
            }
            // Fewer than three usable points cannot form an outline, so the message is returned
            // and the list is left untouched.
            if (pts.Count < 3)
            {
                msg = Obledex.Phoenix.Localization.Localizer.LS("NcMatrix.UI.HeterotypicPointsStrErrMsg", "异形轮廓点集数据非法");
                return msg;
            }
            // The outline is closed by repeating the first point when the last point is more than
            // 0.1 away. In the example, (30,15) is far from (10,10), so (10,10) is appended and
            // four points result.
            if (Vector2.Distance(pts[0], pts[pts.Count - 1]) > 0.1)
            {
                pts.Add(pts[0]);
            }
            // A clockwise list is reversed, so the stored outline always runs anticlockwise
            // whatever order the user typed.
            if (!GeoMathUtil.IsPolygonAntiClockWise(pts)) // 逆时针
            {
                pts.Reverse();
            }
            // The points are stored before the bounds checks, so an outline that is out of bounds
            // is still kept while its message is returned.
            HeterotypicPoints = pts;
            double minX = this.HeterotypicPoints.Min(v => v.X);
            double maxX = this.HeterotypicPoints.Max(v => v.X);
            double minY = this.HeterotypicPoints.Min(v => v.Y);
            double maxY = this.HeterotypicPoints.Max(v => v.Y);
            // The allowed area is the rectangle centred on (CenterX, CenterY), Length along X and
            // Width along Y. With CenterX 50 and Length 40, X must lie in [30,70]; the example's
            // minX of 10 gives "...minX(10) < 30". The checks run as minX, maxX, minY, maxY, and
            // only the first failure is reported.
            if (minX < (this.CenterX - this.Length / 2))
            {
                msg = Obledex.Phoenix.Localization.Localizer.LS("NcMatrix.UI.HeterotypicPointsOut", "异形轮廓超出边界") + "minX(" + minX + ") < " + (this.CenterX - this.Length / 2);
                return msg;
            }
            if (maxX > (this.CenterX + this.Length / 2))
            {
                msg = Obledex.Phoenix.Localization.Localizer.LS("NcMatrix.UI.HeterotypicPointsOut", "异形轮廓超出边界") + "maxX(" + maxX + ") > " + (this.CenterX + this.Length / 2);
                return msg;
            }
            if (minY < (this.CenterY - this.Width / 2))
            {
                msg = Obledex.Phoenix.Localization.Localizer.LS("NcMatrix.UI.HeterotypicPointsOut", "异形轮廓超出边界") + "minY(" + minY + ") < " + (this.CenterY - this.Width / 2);
                return msg;
            }
            if (maxY > (this.CenterY + this.Width / 2))
            {
                msg = Obledex.Phoenix.Localization.Localizer.LS("NcMatrix.UI.HeterotypicPointsOut", "异形轮廓超出边界") + "maxY(" + maxY + ") > " + (this.CenterY + this.Width / 2);
                return msg;
            }
            // Reaching here means all four bounds hold, and the empty message signals that the
            // outline is valid.
            return msg;
        }
        /// <summary>
        /// 异形轮角点坐标集 (panel坐标系) 单位：毫米
        /// </summary>
        public List<Vector2> HeterotypicPoints { get; set; } = new List<Vector2>();

        private double pressedZ;
        /// <summary>
        /// 当前压板接触板件Z轴值(0轴默认为顶部0轴)
        /// </summary>
        public double PressedZ
        {
            get { return pressedZ; }
            set { pressedZ = value; this.RaisePropertyChanged("PressedZ"); }
        }
        private string upMCode = string.Empty;
        /// <summary>
        /// 缸上升MC代码
        /// </summary>
        public string UpMCode
        {
            get { return upMCode; }
            // The M-code setters trim their input, so a null value throws here. Each M code
            // defaults to empty.
            set { upMCode = value.Trim(); this.RaisePropertyChanged("UpMCode"); }
        }
        private string upCheckMCode = string.Empty;
        /// <summary>
        /// 缸上升检查MC代码
        /// </summary>
        public string UpCheckMCode
        {
            get { return upCheckMCode; }
            set { upCheckMCode = value.Trim();  this.RaisePropertyChanged("UpCheckMCode"); }
        }
        private string downMCode = string.Empty;
        /// <summary>
        /// 缸下降MC代码
        /// </summary>
        public string DownMCode
        {
            get { return downMCode; }
            set { downMCode = value.Trim(); this.RaisePropertyChanged("DownMCode"); }
        }
        private string highPressMCode = string.Empty;
        /// <summary>
        /// 压机高压气源打开MC代码
        /// </summary>
        public string HighPressMCode
        {
            get { return highPressMCode; }
            set { highPressMCode = value.Trim(); this.RaisePropertyChanged("HighPressMCode"); }
        }
        private double upDelay;
        /// <summary>
        /// 缸上升延时
        /// </summary>
        public double UpDelay
        {
            get { return upDelay; }
            set { upDelay = value; this.RaisePropertyChanged("UpDelay"); }
        }
        private double downDelay;
        /// <summary>
        /// 缸下降延时
        /// </summary>
        public double DownDelay
        {
            get { return downDelay; }
            set { downDelay = value; this.RaisePropertyChanged("DownDelay"); }
        }

        private bool isDown;
        /// <summary>
        /// 缸是否下降
        /// </summary>
        public bool IsDown
        {
            get { return isDown; }
            set
            {
                // This condition is true unless the old and the new value are both false. Any
                // change, or any set while the cylinder is down, clears IsCheckedAfterBack;
                // setting false on a cylinder already up keeps it.
                if (this.isDown != value || (this.isDown == value && isDown))
                {
                    this.IsCheckedAfterBack = false;
                }
                // An up-check code that does not start with "M", including the empty default,
                // forces IsCheckedAfterBack to true. For example, going from down to up with
                // UpCheckMCode "M20" leaves it false. IsDown itself raises no notification.
                if (!UpCheckMCode.StartsWith("M"))
                {
                    IsCheckedAfterBack = true;
                }
                isDown = value;
            }
        }
        /// <summary>
        /// 指定缸不下降，不影响z轴活动区域
        /// </summary>
        public bool IsZAxisDisabled { get; set; }
        /// <summary>
        /// 当压机下降时,仿真能压机钻孔屏蔽判断 
        /// </summary>
        public bool CanPressWhenDownHole { get; set; }
        /// <summary>
        /// 实际加工上升后是否已检查
        /// </summary>
        public bool IsCheckedAfterBack { get; set; } = true;
        /// <summary>
        /// 运动轴正方向安全点（相对于X轴待定,该压板能上升到板上最高位置）
        /// </summary>
        public double SafeDistanceXPlus { get { return safeDistanceXPlus; } set { safeDistanceXPlus = value; RaisePropertyChanged("SafeDistanceXPlus"); } }
        /// <summary>
        /// 运动轴负方向安全点（相对于X轴待定，该压板能上升到板上最低位置）
        /// </summary>
        public double SafeDistanceXMinus { get { return safeDistanceXMinus; } set { safeDistanceXMinus = value; RaisePropertyChanged("SafeDistanceXMinus"); } }
        /// <summary>
        /// 运动轴负方向安全点（相对于Y轴待定,该压板能上升到板上最高位置）
        /// </summary>
        public double SafeDistanceYPlus { get { return safeDistanceYPlus; } set { safeDistanceYPlus = value; this.RaisePropertyChanged("SafeDistanceYPlus"); } }
        /// <summary>
        /// 运动轴负方向安全点（相对于Y轴待定，该压板能上升到板上最低位置）
        /// </summary>
        public double SafeDistanceYMinus { get { return safeDistanceYMinus; } set { safeDistanceYMinus = value; this.RaisePropertyChanged("SafeDistanceYMinus"); } }
        /// <summary>
        /// 是否该位置开关
        /// </summary>
        public bool Disable { get; set; }
        /// <summary>
        /// 开关端口
        /// </summary>
        public string Port { get; set; } = string.Empty;
        /// <summary>
        /// 碰撞检查时，检查的位置limitCam,多个以|分隔
        /// </summary>
        public string LimitCamObjs { get; set; } = string.Empty;
        /// <summary>
        /// 碰撞检查时，检查的工具limitTools,多个以|分隔
        /// </summary>
        public string LimitTools { get; set; } = string.Empty;
        /// <summary>
        /// These are the backing fields for the four SafeDistance properties; the copy constructor
        /// reads and writes them directly.
        /// </summary>
        private double safeDistanceXPlus;
        private double safeDistanceXMinus;
        private double safeDistanceYPlus;
        private double safeDistanceYMinus;
        /// <summary>
        /// 特殊：运动方向
        /// </summary>
        public string MoveDirection { get; set; } = string.Empty;

        public CPressInfo() { }
        /// <summary>
        /// The constructor writes backing fields directly, so only PressID and DescriptionCustom
        /// pass through setters, and the new object has no subscribers yet. HeterotypicPoints is
        /// the same List instance as the source's, so edits to it show in both objects.
        /// CanOutPanelSide, PressSelfMinX and PressSelfMaxX keep their defaults, and PressGuCode
        /// keeps this instance's own new GUID. A null argument throws NullReferenceException.
        /// </summary>
        public CPressInfo(CPressInfo pressInfo)
        {
            this.PackageID = pressInfo.PackageID;
            this.Type = pressInfo.Type;
            this.CanOutSide = pressInfo.CanOutSide;
            this.PressID = pressInfo.PressID;
            this.Description = pressInfo.Description;
            this.DescriptionCustom = pressInfo.DescriptionCustom;
            this.length = pressInfo.Length;
            this.width = pressInfo.Width;
            this.centerX = pressInfo.CenterX;
            this.centerY = pressInfo.CenterY;
            this.safeDistanceXMinus = pressInfo.safeDistanceXMinus;
            this.safeDistanceXPlus = pressInfo.safeDistanceXPlus;
            this.safeDistanceYMinus = pressInfo.safeDistanceYMinus;
            this.safeDistanceYPlus = pressInfo.safeDistanceYPlus;
            this.pressedZ = pressInfo.pressedZ;
            this.upMCode = pressInfo.upMCode;
            this.upCheckMCode = pressInfo.upCheckMCode;
            this.downMCode = pressInfo.downMCode;
            this.highPressMCode = pressInfo.highPressMCode;
            this.upDelay = pressInfo.upDelay;
            this.downDelay = pressInfo.downDelay;
            // The text is copied without calling Trim and without re-parsing; the parsed points
            // come from the shared list below.
            this.heterotypicPointsStr = pressInfo.heterotypicPointsStr;
            this.HeterotypicPoints = pressInfo.HeterotypicPoints;
            this.isDown = pressInfo.isDown;
            this.IsCheckedAfterBack = pressInfo.IsCheckedAfterBack;
            this.Port = pressInfo.Port;
            LimitCamObjs = pressInfo.LimitCamObjs;
            LimitTools = pressInfo.LimitTools;
            this.MoveDirection = pressInfo.MoveDirection;
            this.IsZAxisDisabled = pressInfo.IsZAxisDisabled;
            this.CanPressWhenDownHole = pressInfo.CanPressWhenDownHole;
            this.Disable = pressInfo.Disable;
        }
        public override string ToString()
        {
            // Shows the cylinder type, the custom description and the package ID, separated by
            // spaces.
            return this.Type + " " + DescriptionCustom + " " + PackageID;
        }
    }
}
