/*
 * Static helpers for the drilling and milling code: they turn station parameters into avoidance
 * coordinates, safe bounds around a CAM object, door station codes and processing modes, and they
 * decide how a milling tool retracts or whether a move leaves the panel. The four Get*ToolSafeCoor
 * methods share one pattern: start at an edge of the object's bounding box, widen it for oblique
 * holes, then push it out by the largest BeamPressSafeDistance entry among its tools. A tool with
 * no entry of its own uses the largest value in that dictionary. Several methods read live
 * controller values through PhoenixHelper, so their results depend on machine state at the time of
 * the call. GetCheckTimeContent keeps shared timestamps in GlobalConst. RunTask spreads a list
 * over a fixed number of worker tasks that drain one shared queue.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading.Tasks;
using DrillService;
using netCore.Model;
using netG;
using netHole;
using netHoleModel;
using netModel;
using netModel.netG;
using netToolLib;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Phoenix = Obledex.Phoenix.LogService.Log;
using netDxf;
using netModel.Enum;
using netModel.netHole;
using System.Text.RegularExpressions;
using EnumFlags = netModel.netHole.EnumFlags;
namespace netCore
{
    /// <summary>
    /// 通用方法
    /// </summary>
    public static class CommonHelper
    {
        /// 获取送钻孔避让位置
        public static double GetSDrillAvoidCoor(GlobalProcessParamUtil paramStation, bool SupportPlateHasDown = false)
        {
            // Quadrants 1 and 2 get a positive coordinate; quadrants 3 and 4, and any other value,
            // get the negated one. When the support plate is already down and its settings are
            // complete (flag set, positive length, and both start and stop codes present), the
            // plate length is taken off the distance toward zero. For example, SDrillAvoidDistance
            // 200 with DownSupportPlateLen 50 gives 150 in quadrant 1 and -150 in quadrant 3.
            if (SupportPlateHasDown && paramStation.DownSupportPlateNeed
                && paramStation.DownSupportPlateLen > 0 && !string.IsNullOrEmpty(paramStation.DownSupportPlateStartCode)
                && !string.IsNullOrEmpty(paramStation.DownSupportPlateStopCode))
            {
                if (paramStation.CoorQuadrant == 1 || paramStation.CoorQuadrant == 2)
                {
                    return paramStation.SDrillAvoidDistance - paramStation.DownSupportPlateLen;
                }
                else
                {
                    return -paramStation.SDrillAvoidDistance + paramStation.DownSupportPlateLen;
                }
            }
            else
            {
                if (paramStation.CoorQuadrant == 1 || paramStation.CoorQuadrant == 2)
                {
                    return paramStation.SDrillAvoidDistance;
                }
                else
                {
                    return -paramStation.SDrillAvoidDistance;
                }
            }
        }
        /// <summary>
        /// Inclusive range test that accepts the two bounds in either order and widens them by
        /// 0.00005 on each side. So IsValueInRange(5, 10, 0) is true, and 10.00004 still counts as
        /// inside 0 to 10.
        /// </summary>
        public static bool IsValueInRange(double value, double range1, double range2)
        {
            if (value >= range1 - 0.00005 && value <= range2 + 0.00005)
            {
                return true;
            }
            // This second test covers callers that pass the larger bound first.
            if (value >= range2 - 0.00005 && value <= range1 + 0.00005)
            {
                return true;
            }
            return false;
        }
       
        /// 获取加密的随机数用于生成ID
        public static int GetRandomForGenId(int randomseed)
        {
            // Next's upper bound is exclusive, so the result always lies in [100000,
            // int.MaxValue). A randomseed of 0 makes the combined seed 0 on every call, so every
            // call then returns the same number.
            return new Random(GetRandomSeed()*randomseed).Next(100000, int.MaxValue);
        }

        #region 私有静态方法
        /// <summary>
        /// Four bytes from the platform's cryptographic generator are read as a signed Int32, so
        /// the seed can be any Int32 value, including negative values and zero.
        /// </summary>
        private static int GetRandomSeed()
        {
            byte[] bytes = new byte[4];
            RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
            rng.GetBytes(bytes);
            return BitConverter.ToInt32(bytes, 0);
        }
        /// <summary>
        /// Copies dictionary entries onto the public properties of T whose names are keys, matched
        /// with the dictionary's key comparer. Properties are listed from typeof(T) rather than
        /// from obj's runtime type, so when T is a base type, properties declared only on a derived
        /// class are never set. Each property is handled on its own: a failed conversion or
        /// assignment is logged and the loop moves on, so one bad value does not stop the rest.
        /// </summary>
        public static void SetPropertyValue<T>(T obj, Dictionary<string, object> dicval, bool allowTypeConvert = false)
        {
            PropertyInfo[] infos = typeof(T).GetProperties();
            string exstring = string.Empty;
            foreach (PropertyInfo cInfo in infos)
            {
                string name = cInfo.Name;
                if (dicval.Keys.Contains(name))
                {

                    try
                    {
                        dynamic value = dicval[name];
                        // With allowTypeConvert, a value whose runtime type differs from the
                        // property type is converted by that type's TypeDescriptor converter, for
                        // example the string "12.5" onto a double property. A null value throws at
                        // GetType and is only logged, so in this mode null is never assigned.
                        if (allowTypeConvert)
                        {
                            var valuetype = cInfo.PropertyType;

                            {
                                if (dicval[name].GetType() != valuetype)
                                {
                                    TypeConverter converter = TypeDescriptor.GetConverter(valuetype);
                                    if (converter != null) value = converter.ConvertFrom(dicval[name]);
                                }
                            }
                        }
                        // Without conversion the raw value goes straight to SetValue. A type
                        // mismatch or a property without a setter throws, and the catch below logs
                        // it.
                        cInfo.SetValue(obj, value);

                    }
                    catch (Exception E)
                    {
                        Phoenix.Information($"{name}\r\n{E.Message}\r\n{E.StackTrace}");
                    }
                }
                else
                {
                    exstring += cInfo.Name + "\r\n";
                }
            }
        }
        /// <summary>
        /// Flattens the CSixDrillNcParam entries into ID-to-Value pairs and applies them without
        /// type conversion. A duplicate ID makes Dictionary.Add throw before any property is set.
        /// </summary>
        public static void SetPropertyValue<T>(T obj, List<CSixDrillNcParam> listval)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            foreach (CSixDrillNcParam param in listval)
            {
                dic.Add(param.ID, param.Value);
            }
            SetPropertyValue<T>(obj, dic);
        }
        /// <summary>
        /// Returns true only when T has a public property with exactly this name and that property
        /// type's TypeConverter reports the string as convertible. An unknown name returns false.
        /// </summary>
        public static bool CanSetPropertyValue<T>(string propertyName, string propertyValue)
        {
            bool bRet = false;
            PropertyInfo[] infos = typeof(T).GetProperties();
            string exstring = string.Empty;
            foreach (PropertyInfo cInfo in infos)
            {
                if (cInfo.Name == propertyName)
                {
                    // Only convertibility is tested; nothing is assigned, and the search stops at
                    // the first property with the name.
                    bRet = TypeDescriptor.GetConverter(cInfo.PropertyType).IsValid(propertyValue);
                    break;
                }
            }
            return bRet;

        }
        /// <summary>
        /// Returns the named property's value as text, or an empty string when T has no such
        /// property.
        /// </summary>
        public static string GetPropertyValue<T>(T obj, string propertyName)
        {
            string retval = "";
            PropertyInfo[] infos = typeof(T).GetProperties();
            string exstring = string.Empty;
            foreach (PropertyInfo cInfo in infos)
            {
                if (cInfo.Name == propertyName)
                {
                    // A property that holds null makes ToString throw a NullReferenceException.
                    retval = cInfo.GetValue(obj).ToString();
                    break;
                }
            }
            return retval;
        }

        /// <summary>
        /// Starts threadCount tasks that each keep taking items from one shared queue until it is
        /// empty. Each item is processed exactly once, but in no fixed order and possibly in
        /// parallel, so action must tolerate concurrent calls. With waitFlag true, Task.WaitAll
        /// rethrows any action exception as an AggregateException. With waitFlag false the method
        /// returns while work may still be running. A threadCount of 0 processes nothing.
        /// </summary>
        public static void RunTask<T>(List<T> list, Action<T> action , int threadCount = 5, bool waitFlag = true)
        {
            // The queue is filled once from list, so later changes to list do not reach the
            // workers.
            ConcurrentQueue<T> queue = new ConcurrentQueue<T>(list);
            Task[] allTask = new Task[threadCount];
            for (int i = 0; i < threadCount; i++)
            {
                allTask[i] = Task.Run(() =>
                {
                    while (true)
                    {
                        // Nothing is added to the queue after the workers start, so the first
                        // failed TryDequeue means the queue is drained and the worker can stop.
                        if (queue.TryDequeue(out T item))
                        {
                            action(item);
                        }
                        else
                        {
                            break;
                        }
                    }
                });
            }
            if (waitFlag)
            {
                Task.WaitAll(allTask);
            }
        }
        /// <summary>
        /// Same worker pattern, but each task collects func's results in its own list, so no shared
        /// list needs locking. The lists are joined task by task after all workers finish, so the
        /// output follows worker grouping rather than input order. For example, with items a, b, c
        /// and two workers the result could be f(a), f(c), f(b).
        /// </summary>
        public static List<T> RunTask<T>(List<T> list,Func<T, T> func,int threadCount =5)
        {
            List<T> relist = new List<T>();
            ConcurrentQueue<T> queue = new ConcurrentQueue<T>(list);
            Task<List<T>>[] allTask = new Task<List<T>>[threadCount];
            for (int i = 0; i < threadCount; i++)
            {
                allTask[i] = Task.Run<List<T>>(() =>
                {
                    List<T> tlist = new List<T>();
                    while (true)
                    {
                        if (queue.TryDequeue(out T item))
                        {
                            tlist.Add(func(item));
                        }
                        else
                        {
                            break;
                        }
                    }
                    return tlist;
                });
            }
            Task<List<T>>[] alltask2 = allTask;
            // All tasks must finish before Result is read. An exception in any func call surfaces
            // here as an AggregateException, and no partial list is returned.
            Task.WaitAll(alltask2);
            for(int i = 0; i < threadCount; i++)
            {
                relist.AddRange(allTask[i].Result);
            }
            return relist;
        }

        /// <summary>
        /// Parameters 2, 3 and 4 map to KyklosB, KyklosC and KyklosD. Parameter 1 and any other
        /// value, such as 0 or 5, fall back to KyklosA.
        /// </summary>
        public static Quadrant GetQuadrantByParams(int param)
        {
            switch (param)
            {
                case 2: return Quadrant.KyklosB;
                case 3: return Quadrant.KyklosC;
                case 4: return Quadrant.KyklosD;
                default: return Quadrant.KyklosA;
            }
        }
        public static double GetCoorAngleByParams(double param)
        {

            // Converts only the four right angles, given in degrees, to radians by exact
            // comparison: 90 gives π/2 and 270 gives 3π/2. Any other input, such as 45 or 89.9999,
            // returns 0, the same as 0 does.
            if (param == 0)
                return 0.0;
            else if (param == 90)
                return Math.PI / 2;
            else if (param == 180)
                return Math.PI;
            else if (param == 270)
                return Math.PI / 2 + Math.PI;
            else
                return 0.0;

        }

        /// <summary>
        /// Profiling helper that does nothing unless needinRealse is true. It measures the time
        /// since the stored checkpoint for level 1, 2 or 3, each held in a process-wide GlobalConst
        /// timestamp, and logs it under checkPositionTag. It then resets that level's checkpoint
        /// and all deeper ones, so a level-1 call also restarts levels 2 and 3. Outer levels must
        /// therefore be marked before inner ones.
        /// </summary>
        public static void GetCheckTimeContent(string checkPositionTag, int level = 1, bool needinRealse = false, bool innerLog = true)
        {           
            if (needinRealse)
            {
                DateTime dtNow = DateTime.Now;
                if (!string.IsNullOrEmpty(checkPositionTag))
                {
                    string exStr = string.Empty;
                    // For a level outside 1 to 3, lastTime stays at about the current time, so the
                    // difference is near zero, nothing is logged, and no checkpoint is reset
                    // below.
                    DateTime lastTime = DateTime.Now;
                    if (level == 1)
                    {
                        lastTime = GlobalConst.PreTimeForCheck;
                    }
                    if (level == 2)
                    {
                        lastTime = GlobalConst.PreTimeForCheck2;
                    }
                    else if (level == 3)
                    {
                        lastTime = GlobalConst.PreTimeForCheck3;
                    }

                    var differtime = dtNow - lastTime;
                    if (innerLog)
                    {
                        // Only intervals with a nonzero seconds component or more than 1 ms are
                        // logged.
                        if (differtime.Seconds > 0 || differtime.Milliseconds > 1)
                        {
                            Log.Inner(differtime.Seconds.ToString() + "." + differtime.Milliseconds.ToString(), checkPositionTag);
                        }
                    }
                }
                // The checkpoints are reset even when checkPositionTag is empty, so an empty tag
                // can simply start a timing window.
                if (level == 1)
                {
                    GlobalConst.PreTimeForCheck = dtNow;
                    GlobalConst.PreTimeForCheck2 = dtNow;
                    GlobalConst.PreTimeForCheck3 = dtNow;
                }
                if (level == 2)
                {
                    GlobalConst.PreTimeForCheck2 = dtNow;
                    GlobalConst.PreTimeForCheck3 = dtNow;
                }
                else if (level == 3)
                {
                    GlobalConst.PreTimeForCheck3 = dtNow;
                }
            }
        }
        /// 这里比较double相等时有精度的问题，所以比较采用这个方法
        public static bool DoubleEqual(Nullable<double> x, Nullable<double> y)
        {
            // Returns false when either side is null, even when both are null. Otherwise the
            // values are equal only when they differ by strictly less than 0.00005, so 1.00004
            // equals 1 but 1.0001 does not.
            if (x is null || y is null)
                return false;
            else if ((x-0.00005)<y && (x + 0.00005) > y) return true;
            return false;
        }


        ///根据钻孔模型的加工面和方向转换为铣刀的加工面和方向
        public static ToolMachineFaceEnum GetMachineFace(OperatePlaneFlags face, OperatePlaneFlags direction = OperatePlaneFlags.NoPlace)
        {
            // Side and Face combine with direction into a directional value, falling back to plain
            // SideEnum or FaceEnum for NoPlace or any other direction. Top, Bottom, Left and Right
            // ignore direction. Every other face value leaves NoneEnum.
            ToolMachineFaceEnum result = ToolMachineFaceEnum.NoneEnum;
            switch (face)
            {
                case OperatePlaneFlags.Side:
                    switch (direction)
                    {
                        case OperatePlaneFlags.Top: result = ToolMachineFaceEnum.SideTopEnum; break;
                        case OperatePlaneFlags.Bottom: result = ToolMachineFaceEnum.SideBottomEnum; break;
                        case OperatePlaneFlags.Left: result = ToolMachineFaceEnum.SideLeftEnum; break;
                        case OperatePlaneFlags.Right: result = ToolMachineFaceEnum.SideRightEnum; break;
                        default: result = ToolMachineFaceEnum.SideEnum; break;
                    }
                    break;
                case OperatePlaneFlags.Face:
                    switch (direction)
                    {
                        case OperatePlaneFlags.Top: result = ToolMachineFaceEnum.FaceTopEnum; break;
                        case OperatePlaneFlags.Bottom: result = ToolMachineFaceEnum.FaceBottomEnum; break;
                        case OperatePlaneFlags.Left: result = ToolMachineFaceEnum.FaceLeftEnum; break;
                        case OperatePlaneFlags.Right: result = ToolMachineFaceEnum.FaceRightEnum; break;
                        default: result = ToolMachineFaceEnum.FaceEnum; break;
                    }
                    break;
                case OperatePlaneFlags.Top:
                    result = ToolMachineFaceEnum.TopEnum; break;
                case OperatePlaneFlags.Bottom:
                    result = ToolMachineFaceEnum.BottomEnum; break;
                case OperatePlaneFlags.Left:
                    result = ToolMachineFaceEnum.LeftEnum; break;
                case OperatePlaneFlags.Right:
                    result = ToolMachineFaceEnum.RightEnum; break;
            }
            return result;
        }


        /// 旋转坐标,point代表要变换的坐标，centerPos为基准点坐标，angle为逆时针旋转角度
        /// <returns></returns>
        public static Vector2 RoteChangePoint(Vector2 point, Vector2 centerPos, double angle)
        {
            // Rotates the offset from centerPos by angle degrees using x' = dx·cos + dy·sin and y'
            // = dy·cos − dx·sin. In a y-up frame a positive angle therefore turns points
            // clockwise: (1, 0) about the origin by 90 gives about (0, −1). The X of that result
            // carries floating-point residue instead of an exact 0.
            Vector2 pos = new Vector2(0, 0);
            pos.X = (point.X - centerPos.X) * Math.Cos(Math.PI * angle / 180) + (point.Y - centerPos.Y) * Math.Sin(Math.PI * angle / 180) + centerPos.X;
            pos.Y = (point.Y - centerPos.Y) * Math.Cos(Math.PI * angle / 180) - (point.X - centerPos.X) * Math.Sin(Math.PI * angle / 180) + centerPos.Y;
            return pos;
        }

        /// 获取侧铣刀沿板件逆时针回刀还是直接抬刀
        /// <returns></returns>
        public static bool GetIsAntiClockForSidePos(Vector3 startPos, Vector3 endpos, double tooldiam,
            double panelMaxX, double panelMinX, double panelMaxY, double panelMinY)
        {
            // Returns true when the move runs along a panel edge in the counter-clockwise sense of
            // a y-up frame: along the bottom edge toward +X, the top edge toward −X, the left edge
            // toward −Y, or the right edge toward +Y. An endpoint counts as on an edge when it is
            // closer than the full tool diameter. The first matching test wins. For example,
            // panelMinY 0, diameter 10, and a move from (100, 3) to (200, 3) gives true. A move
            // near no edge, or along one in the clockwise sense, returns false.
            if ((Math.Abs(startPos.Y - panelMinY) < tooldiam || Math.Abs(endpos.Y - panelMinY) < tooldiam) && endpos.X > startPos.X)
            {
                return true;
            }
            else if ((Math.Abs(startPos.Y - panelMaxY) < tooldiam || Math.Abs(endpos.Y - panelMaxY) < tooldiam) && endpos.X < startPos.X)
            {
                return true;
            }
            else if ((Math.Abs(startPos.X - panelMinX) < tooldiam || Math.Abs(endpos.X - panelMinX) < tooldiam) && endpos.Y < startPos.Y)
            {
                return true;
            }
            else if ((Math.Abs(startPos.X - panelMaxX) < tooldiam || Math.Abs(endpos.X - panelMaxX) < tooldiam) && endpos.Y > startPos.Y)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// 获取侧铣刀沿板件逆时针回刀还是直接抬刀
        /// <param name="face">加工面</param>
        /// <returns></returns>
        public static bool GetIsAntiClockForSideTool(Vector3 startPos, Vector3 endpos, OperatePlaneFlags face, double panelHeight)
        {
            // Only moves whose Z stays within 0.1 are judged; any vertical change returns false.
            // At or above the panel top (Z above panelHeight − 0.1), true means Top moving −X,
            // Bottom moving +X, Left moving +Y or Right moving −Y. Near Z 0 the same direction
            // test is inverted, and a face outside these four also gives true. For example, with
            // panelHeight 18 and face Top, a move from X 100 to X 50 gives true at Z 18 and false
            // at Z 0. Heights between the two return false.
            if (Math.Abs(startPos.Z - endpos.Z) < 0.1)
            {
                //如果z方向不变
                if (startPos.Z - panelHeight > -0.1)
                {
                    //顶铣
                    if ((face == OperatePlaneFlags.Top && startPos.X > endpos.X) ||
                    (face == OperatePlaneFlags.Bottom && startPos.X < endpos.X) ||
                    (face == OperatePlaneFlags.Left && startPos.Y < endpos.Y) ||
                    (face == OperatePlaneFlags.Right && startPos.Y > endpos.Y))
                    {
                        return true;
                    }
                }
                else if (startPos.Z - 0 < 0.1)
                {
                    //底铣
                    if ((face == OperatePlaneFlags.Top && startPos.X > endpos.X) ||
                    (face == OperatePlaneFlags.Bottom && startPos.X < endpos.X) ||
                    (face == OperatePlaneFlags.Left && startPos.Y < endpos.Y) ||
                    (face == OperatePlaneFlags.Right && startPos.Y > endpos.Y))
                    {
                        return false;
                    }
                    return true;
                }
            }
            return false;
        }

        /// 封装获取输入text，用于代码自动选择站位后，根据加工对象，获取text
        /// <param name="deviceType">设备类型</param>
        /// <param name="objtype">板件类型</param>
        /// <returns>text</returns>
        public static string GetSelectTextAuto(DeviceTypeEnum deviceType, CamObjectType objtype)
        {
            //默认显示
            string text = "Auto";
            // On door-wall devices the listed door and check object types get a single space, not
            // an empty string, and every other type keeps "Auto". On other devices only
            // CommonCheckBlock is blanked, and only when the device is not 木门生产线.
            if (DeviceTypeHelper.IsDoorWallDevice(deviceType))
            {
                switch (objtype)
                {
                    case CamObjectType.DoorDoorHandleB:
                    case CamObjectType.DoorHelperHandleB:
                    case CamObjectType.DoorHandleBroken:
                    case CamObjectType.DoorHelperHandleBroken:
                    case CamObjectType.DoorDoorHandle_DoorBody:
                    case CamObjectType.DoorSlot:
                    case CamObjectType.CheckCountersink:
                    case CamObjectType.CheckPedFlag:
                    case CamObjectType.CheckPed:
                    case CamObjectType.DoorUpLine:
                    case CamObjectType.DoorMillingHole:
                    case CamObjectType.DoorMillingArc:
                    case CamObjectType.DoorMillingLine:
                    case CamObjectType.DoorWallMillingHole:
                    case CamObjectType.DoorCoverLine:
                    case CamObjectType.DoorCoverArc:
                    case CamObjectType.LockClipline:
                    case CamObjectType.CheckHolePos:
                    case CamObjectType.CommonCheckBlock:
                    case CamObjectType.CtObliqueHole:
                        //门孔不显示
                        text = " ";
                        break;
                }

            }
            else
            {
                if (deviceType != DeviceTypeEnum.木门生产线 && objtype == CamObjectType.CommonCheckBlock)
                {
                    //非生产线的检验块不显示
                    text = " ";
                }
            }
            return text;
        }

        /// 获取所有刀具中最大的间距
        public static double GetMaxToolSafeDistance(GlobalProcessParamUtil paramStation, BaseCamObject baseCamObject)
        {
            // Takes the largest safe distance over the object's tools, using each tool's own
            // BeamPressSafeDistance entry, or the dictionary's largest value when the tool has
            // none. For example, entries T1=20 and T2=35 with tools T1 and T9 give 35. An empty
            // ToolsList returns 0, while an empty BeamPressSafeDistance makes Max throw an
            // InvalidOperationException.
            double maxSafeParam = paramStation.BeamPressSafeDistance.Max(o => o.Value);
            double maxNoDrillDis = 0;
            foreach (var tool in baseCamObject.ToolsList)
            {
                double tempDis;
                if (paramStation.BeamPressSafeDistance.TryGetValue(tool, out tempDis))
                {
                    maxNoDrillDis = Math.Max(maxNoDrillDis, tempDis);
                }
                else
                {
                    maxNoDrillDis = Math.Max(maxNoDrillDis, maxSafeParam);
                }
            }
            return maxNoDrillDis;
        }

        /// 获取位于下边的刀具位置
        public static double GetMinYToolSafeCoor(GlobalProcessParamUtil paramStation, BaseCamObject baseCamObject)
        {
            // Works out the lowest Y that is still safe below the object. It starts at YMin and
            // lowers it by any oblique-hole adjustment. It then subtracts the largest
            // length-corrected safe distance among tools without their own range, and lets each
            // tool range lower it further from that range's MinY. Finally, it clamps to the
            // thickness-scan line when W-axis measuring is on.
            double baseMinCoor = baseCamObject.YMin;

            double maxSafeParam = paramStation.BeamPressSafeDistance.Max(o => o.Value);
            //下穿优化补偿,打过下穿几个刀基准位置要往下加
            bool needYmove = true;
            // A non-negative value from GetSwitchPress skips the whole per-tool pass.
            // maxSafeParamMinus then stays 0, so the result starts at YMin and each range
            // contributes its bare MinY.
            if (PhoenixHelper.GetSwitchPress() >= 0) needYmove = false;
            double maxSafeParamMinus = 0;
            double maxAdustY = 0;
            if (needYmove)
            {
                foreach (var tool in baseCamObject.ToolsList)
                {
                    // A tool that also appears in ToolsRangeList is skipped here; its distance is
                    // applied to its range's MinY further down.
                    if (!(baseCamObject.ToolsRangeList!=null && baseCamObject.ToolsRangeList.Exists((o) => { return o.ToolNo == tool; })))
                    {
                        double tempDis;
                        var safediameter = paramStation.BeamPressSafeDistance.TryGetValue(tool, out tempDis) ? tempDis : maxSafeParam;
                        // The length correction can shrink the distance to zero or below.
                        // maxSafeParamMinus starts at 0, so such a tool never lowers the
                        // coordinate.
                        var safeYpos = SafeDistanceMinusToolLength(safediameter, tool); 
                        if (maxSafeParamMinus < safeYpos)
                        {
                            maxSafeParamMinus = safeYpos;
                        }
                    }

                    // For an oblique hole on the Top face, each known tool's SafeDist is projected
                    // onto Y through the hole normal, and the largest projection is kept. For
                    // example, SafeDist 10 with normal Y −0.6 moves YMin down by 6.
                    if (baseCamObject.ObjectType == CamObjectType.CtObliqueHole && CTool.Tools.Exists(o => o.Number == tool))
                    {
                        var obliqueHole = (CBaseObliqueHole)baseCamObject;
                        if (obliqueHole.ObliqueFace == OperatePlaneFlags.Top)
                        {
                            var ctool = CTool.Tools.Find(o => o.Number == tool);
                            if (maxAdustY < Math.Abs(ctool.SafeDist * obliqueHole.ObliqueNormal.Y))
                            {
                                maxAdustY = Math.Abs(ctool.SafeDist * obliqueHole.ObliqueNormal.Y);
                            }
                        }
                    }
                }
            }

            if (maxAdustY > 0)
                baseMinCoor = baseMinCoor - maxAdustY;

            // Example: YMin 100, no oblique adjustment, and one tool with entry 30 and no length
            // correction give 70.
            double baseSafeCoor = baseMinCoor - maxSafeParamMinus;
            if (baseCamObject.ToolsRangeList != null && baseCamObject.ToolsRangeList.Count > 0)
            {
                foreach (var crange in baseCamObject.ToolsRangeList)
                {
                    // maxNoDrillDis starts at the dictionary's largest value, so Math.Max always
                    // keeps that value. Each range is therefore offset by the largest configured
                    // distance after length correction. maxSafeParamMinus carries over between
                    // ranges and only grows.
                    double maxNoDrillDis = maxSafeParam;
                    if (needYmove)
                    {
                        double tempDis;
                        if (paramStation.BeamPressSafeDistance.TryGetValue(crange.ToolNo, out tempDis))
                        {
                            maxNoDrillDis = Math.Max(maxNoDrillDis, tempDis);
                        }
                        else
                        {
                            maxNoDrillDis = Math.Max(maxNoDrillDis, maxSafeParam);
                        }
                        var rangeminval = SafeDistanceMinusToolLength(maxNoDrillDis, crange.ToolNo);
                        if (maxSafeParamMinus < rangeminval)
                        {
                            maxSafeParamMinus = rangeminval;
                        }
                    }
                    double tempSafeCoor = crange.MinY - maxSafeParamMinus;
                    if (tempSafeCoor < baseSafeCoor) baseSafeCoor = tempSafeCoor;
                }
            }
            // GetCheckThicknessMinYPosition returns double.MinValue when it does not apply, and
            // the first test filters that out; otherwise the scan line can only lower the result.
            if (paramStation.NeedMeasureForWAxis)
            {
                //打W轴前测厚，要保障扫描线不会超过这个线
                double checkThicknessY = CommonHelper.GetCheckThicknessMinYPosition(paramStation);
                if (checkThicknessY > double.MinValue && checkThicknessY < baseSafeCoor)
                {
                    baseSafeCoor = checkThicknessY;
                }
            }
            return baseSafeCoor;
        }
        /// 获取门孔指定站度
        public static string GetCodesCoorForDoor(int doorwallStationType, int coorQuadrant,
            bool isSymmetryQurant, string codeLeftStation, string codeRightStation, string codeLeftStationSym, string codeRightStationSym)
        {
            // Picks the left or right code from GetStationTypeFoorDoor. The symmetric code wins
            // only when isSymmetryQurant is set and that code is non-empty. For example, station 2
            // with right "G55", symmetric "G56" and the flag set returns "G56". An empty primary
            // code for the chosen side falls back to "G54" even when a symmetric code exists, and
            // so does an unexpected station type.
            int codeStationType = GetStationTypeFoorDoor(coorQuadrant, doorwallStationType);
            switch (codeStationType)
            {
                case 1:
                    {
                        if (!string.IsNullOrEmpty(codeLeftStation))
                        {
                            if (isSymmetryQurant && !string.IsNullOrEmpty(codeLeftStationSym))
                            {
                                return codeLeftStationSym;
                            }
                            else
                            {
                                return codeLeftStation;
                            }
                        }
                        break;
                    }
                case 2:
                    {
                        if (!string.IsNullOrEmpty(codeRightStation))
                        {
                            if (isSymmetryQurant && !string.IsNullOrEmpty(codeRightStationSym))
                            {
                                return codeRightStationSym;
                            }
                            else
                            {
                                return codeRightStation;
                            }
                        }
                        break;
                    }
            }
            return "G54";

        }
        /// <summary>
        /// 获取本次加工是该我加工的站位还是对面才加工的站位
        /// </summary>
        /// <returns>1左站位 2右站位</returns>
        public static int GetStationTypeFoorDoor(int coorQurant, int doorWallStationType)
        {
            // Returns 2 (right) for doorWallStationType 2 and 1 (left) for 1. Otherwise the
            // quadrant decides: quadrants 2 and 3 give 2, quadrants 1 and 4 give 1, and any other
            // quadrant gives 1. The later quadrant checks give the same answers as the type-0
            // blocks, so every station type other than 1 or 2 resolves like 0; for example, type 5
            // in quadrant 3 returns 2.
            int stationType = 1;

            //固化站位走
            if (doorWallStationType == 2) return 2;
            if (doorWallStationType == 1) return 1;

            //自动获取
            if (doorWallStationType == 0)
            {
                //第三象限
                if (coorQurant == 3)
                {
                    return 2;
                }
                //第二象限
                else if (coorQurant == 2)
                {
                    return 2;
                }
            }
            if (doorWallStationType == 0)
            {
                //第四象限
                if (coorQurant == 4)
                {
                    return 1;
                }
                //第一象限
                if (coorQurant == 1)
                {
                    return 1;
                }
            }

            //以前判断原则,其他几个象限都是右站位///
            //第三象限
            if (coorQurant == 3)
            {
                return 2;
            }
            //第二象限
            else if (coorQurant == 2)
            {
                return 2;
            }
            //第四象限
            if (coorQurant == 4)
            {
                return 1;
            }
            //第一象限
            if (coorQurant == 1)
            {
                return 1;
            }


            return stationType;
        }

        // 获取家孔模型镜像的值，原来的1象限对应镜像后的0，进而要跳转到门的0象限，以此类推。
        public static RotatePanelEnum GetSymetryPosition(RotatePanelEnum subPanelkey)
        {
            // Swaps each rotation or mirror value with its Embed form, in both directions, for
            // example Degree90 and EmbedRotate90. Every Descartes value, and any value not listed,
            // returns RemoveNormalPanel.
            RotatePanelEnum returnKey = RotatePanelEnum.RemoveNormalPanel;
            switch (subPanelkey)
            {
                case RotatePanelEnum.No:
                    returnKey = RotatePanelEnum.EmbedNormalPanel;
                    break;
                case RotatePanelEnum.Degree90:
                    returnKey = RotatePanelEnum.EmbedRotate90;
                    break;
                case RotatePanelEnum.Degree180:
                    returnKey = RotatePanelEnum.EmbedRotate180;
                    break;
                case RotatePanelEnum.Degree270:
                    returnKey = RotatePanelEnum.EmbedRotate270;
                    break;
                case RotatePanelEnum.PositiveMirror:
                    returnKey = RotatePanelEnum.EmbedPositiveMirror;
                    break;
                case RotatePanelEnum.PositiveMirrorDegree90:
                    returnKey = RotatePanelEnum.EmbedPositiveMirrorRotate90;
                    break;
                case RotatePanelEnum.PositiveMirrorDegree180:
                    returnKey = RotatePanelEnum.EmbedPositiveMirrorRotate180;
                    break;
                case RotatePanelEnum.PositiveMirrorDegree270:
                    returnKey = RotatePanelEnum.EmbedPositiveMirrorRotate270;
                    break;
                case RotatePanelEnum.EmbedNormalPanel:
                    returnKey = RotatePanelEnum.No;
                    break;
                case RotatePanelEnum.EmbedRotate90:
                    returnKey = RotatePanelEnum.Degree90;
                    break;
                case RotatePanelEnum.EmbedRotate180:
                    returnKey = RotatePanelEnum.Degree180;
                    break;
                case RotatePanelEnum.EmbedRotate270:
                    returnKey = RotatePanelEnum.Degree270;
                    break;
                case RotatePanelEnum.EmbedPositiveMirror:
                    returnKey = RotatePanelEnum.PositiveMirror;
                    break;
                case RotatePanelEnum.EmbedPositiveMirrorRotate90:
                    returnKey = RotatePanelEnum.PositiveMirrorDegree90;
                    break;
                case RotatePanelEnum.EmbedPositiveMirrorRotate180:
                    returnKey = RotatePanelEnum.PositiveMirrorDegree180;
                    break;
                case RotatePanelEnum.EmbedPositiveMirrorRotate270:
                    returnKey = RotatePanelEnum.PositiveMirrorDegree270;
                    break;
                case RotatePanelEnum.DescartesNormalPanel:
                    break;
                case RotatePanelEnum.DescartesRotate90:
                    break;
                case RotatePanelEnum.DescartesRotate180:
                    break;
                case RotatePanelEnum.DescartesRotate270:
                    break;
                case RotatePanelEnum.DescartesPositiveMirror:
                    break;
                case RotatePanelEnum.DescartesPositiveMirrorRotate90:
                    break;
                case RotatePanelEnum.DescartesPositiveMirrorRotate180:
                    break;
                case RotatePanelEnum.DescartesPositiveMirrorRotate270:
                    break;
            }
            return returnKey;
        }

        /// 获取是否是右侧门的内部铰页孔
        public static bool GetRightByAnchorDirection(int coorQurant, OperatePlaneFlags anchorFace)
        {
            // True for eight quadrant and face pairs only: quadrant 1 with Top or Left, 2 with Top
            // or Right, 3 with Bottom or Right, and 4 with Left or Bottom. Anything else, such as
            // a Side face or quadrant 0, is false.
            if ((coorQurant == 1 && anchorFace == OperatePlaneFlags.Top) || (coorQurant == 1 && anchorFace == OperatePlaneFlags.Left) ||
                (coorQurant == 2 && anchorFace == OperatePlaneFlags.Top) || (coorQurant == 2 && anchorFace == OperatePlaneFlags.Right) ||
                (coorQurant == 3 && anchorFace == OperatePlaneFlags.Bottom) || (coorQurant == 3 && anchorFace == OperatePlaneFlags.Right) ||
                (coorQurant == 4 && anchorFace == OperatePlaneFlags.Left) || (coorQurant == 4 && anchorFace == OperatePlaneFlags.Bottom))

            {
                return true;
            }
            return false;
        }

        /// 扫描测量模式1的情况
        public static double GetCheckThicknessMinYPosition(GlobalProcessParamUtil paramStation)
        {
            // Applies only to the WMXHL40_80L1 device in DoorCheckThicknessMode 1, and only when
            // all five controller properties can be read; the && chain stops at the first failed
            // read. In every other case the method returns double.MinValue, which
            // GetMinYToolSafeCoor treats as no limit.
            if (paramStation.DeviceTypeAll == DeviceTypeEnum.WMXHL40_80L1 && paramStation.DoorCheckThicknessMode == 1 &&
                PhoenixHelper.GetProperty("Ch0.Tools.Index", out object toolid) && PhoenixHelper.GetProperty("Ch0.WorkCoor.Current.WorkCoor[1]", out object workcoory)
                && PhoenixHelper.GetProperty("Ch0.Axes[1].Position", out object axisccoory) && PhoenixHelper.GetProperty("ThicknessMeasure.ThicknessMeasureStartYCoor", out object StartYCoor) && PhoenixHelper.GetProperty("ThicknessMeasure.ThicknessMeasureStartYCoor1", out object StartYCoor1))
            {
                //插入计算扫描交点的地方，小板的扫描栈，这里要注意，涉及到设置文件非负数，这点在边缘铣那里实现
                if (CommonHelper.GetStationTypeFoorDoor(paramStation.CoorQuadrant, paramStation.DoorWallStationType) == 2)
                {
                    // The right station (type 2) takes its start Y from the second configured
                    // value.
                    StartYCoor = StartYCoor1;
                }
                // Subtracts the current Y axis position from the start coordinate and adds the Y
                // work offset; for example, start 500, axis 120 and offset 30 give 410.
                double positionofY = Convert.ToDouble(StartYCoor) - Convert.ToDouble(axisccoory) + Convert.ToDouble(workcoory);
                double checkSafeDistance = 0;
                // The active tool is looked up under "T" plus its index, so index 3 becomes "T3".
                // A missing entry falls back to the largest distance, negative entries count as 0,
                // and the result is the position minus that distance.
                if (paramStation.BeamPressSafeDistance.TryGetValue($"T{toolid}", out double val))
                {
                    checkSafeDistance = Math.Max(checkSafeDistance, val);
                }
                else
                {
                    checkSafeDistance = Math.Max(checkSafeDistance, paramStation.BeamPressSafeDistance.Max(o => o.Value));
                }

                return positionofY - checkSafeDistance;
            }
            return double.MinValue;
        }

        //SafeDistance的计算，都要去掉刀长
        public static double SafeDistanceMinusToolLength(double safeDisParam, string tool)
        {
            //最小间距的计算，需要扣除到铰页底下的长度
            bool toollenEnabled = PhoenixHelper.GetProperty("Ch0.MicroSet.ToolLengthEnabled", out object toolbool) && (bool)toolbool;
            // Applies only when the controller's tool-length switch is on, and only to tools whose
            // OperatePlane is Top, Bottom, Left or Right. For those tools, the magazine length
            // stored under the tool's ShowNo is subtracted; for example, safe distance 40 and
            // length 25 give 15. Other planes, unknown tool numbers or an unreadable length leave
            // the distance unchanged. The result can become negative.
            if (toollenEnabled)
            {
                //归属于xy的刀具才需要这么做
                var ctool = CTool.Tools.Find(o => o.Number == tool);
                if (ctool != null)
                {
                    if (ctool.OperatePlane == OperatePlaneFlags.Bottom || ctool.OperatePlane == OperatePlaneFlags.Top
                    || ctool.OperatePlane == OperatePlaneFlags.Left || ctool.OperatePlane == OperatePlaneFlags.Right)
                    {
                        double valueminustoolenlen = toollenEnabled && PhoenixHelper.GetProperty($"ToolMagazine[{ctool.ShowNo}].ToolLength", out object toollenval) ? (double)toollenval: 0;
                        safeDisParam -= valueminustoolenlen;
                    }
                }
            }
            return safeDisParam;
        }

        /// 获取位于上面的刀具位置
        public static double GetMaxYToolSafeCoor(GlobalProcessParamUtil paramStation, BaseCamObject baseCamObject)
        {
            // Upper-side counterpart of GetMinYToolSafeCoor: YMax plus the oblique adjustment plus
            // the largest safe distance. It has no tool-length correction, press-switch check or
            // scan-line clamp.
            double baseMaxCoor = baseCamObject.YMax;

            double maxSafeParam = paramStation.BeamPressSafeDistance.Max(o => o.Value);
            double maxNoDrillDis = 0;
            //Top面刀 和 side面刀需求不同,单孔遍历刀具列表
            double maxAdustY = 0;
            foreach (var tool in baseCamObject.ToolsList)
            {
                if (!(baseCamObject.ToolsRangeList != null && baseCamObject.ToolsRangeList.Exists((o) => { return o.ToolNo == tool; })))
                {
                    double tempDis;
                    if (paramStation.BeamPressSafeDistance.TryGetValue(tool, out tempDis))
                    {
                        maxNoDrillDis = Math.Max(maxNoDrillDis, tempDis);
                    }
                    else
                    {
                        maxNoDrillDis = Math.Max(maxNoDrillDis, maxSafeParam);
                    }
                }

                if (baseCamObject.ObjectType == CamObjectType.CtObliqueHole && CTool.Tools.Exists(o => o.Number == tool))
                {
                    var obliqueHole = (CBaseObliqueHole)baseCamObject;
                    // For an oblique hole on the Bottom face, the YMax edge is pushed up by the
                    // tool's SafeDist projected through the normal's Y component.
                    if (obliqueHole.ObliqueFace == OperatePlaneFlags.Bottom)
                    {
                        var ctool = CTool.Tools.Find(o => o.Number == tool);
                        maxAdustY = Math.Abs(ctool.SafeDist * obliqueHole.ObliqueNormal.Y);
                    }
                }
            }
            if (maxAdustY > 0) baseMaxCoor = baseMaxCoor + maxAdustY;
            // Example: YMax 400, no oblique hole, and two range-free tools with entries 20 and 35
            // give 435.
            double baseSafeCoor = baseMaxCoor + maxNoDrillDis;
            if (baseCamObject.ToolsRangeList != null && baseCamObject.ToolsRangeList.Count > 0)
            {
                // maxNoDrillDis carries over from the loop above and only grows, so each range's
                // offset is at least the largest distance found so far. The coordinate can only
                // move up.
                foreach (var crange in baseCamObject.ToolsRangeList)
                {
                    double tempDis;
                    if (paramStation.BeamPressSafeDistance.TryGetValue(crange.ToolNo, out tempDis))
                    {
                        maxNoDrillDis = Math.Max(maxNoDrillDis, tempDis);
                    }
                    else
                    {
                        maxNoDrillDis = Math.Max(maxNoDrillDis, maxSafeParam);
                    }
                    double tempSafeCoor = crange.MaxY + maxNoDrillDis;
                    if (tempSafeCoor > baseSafeCoor) baseSafeCoor = tempSafeCoor;
                }
            }
            return baseSafeCoor;
        }
        /// 获取位于左边的刀具位置
        public static double GetMinXToolSafeCoor(GlobalProcessParamUtil paramStation, BaseCamObject baseCamObject)
        {
            // Same scheme along X for the left side. XMin moves left by the Left-face oblique
            // projection, using the normal's X component, and by the largest safe distance. A tool
            // range can push it further left from its own MinX.
            double baseMinCoor = baseCamObject.XMin;

            double maxSafeParam = paramStation.BeamPressSafeDistance.Max(o => o.Value);
            double maxNoDrillDis = 0;
            //Top面刀 和 side面刀需求不同

            double maxAdustY = 0;
            foreach (var tool in baseCamObject.ToolsList)
            {
                if (!(baseCamObject.ToolsRangeList != null && baseCamObject.ToolsRangeList.Exists((o) => { return o.ToolNo == tool; })))
                {
                    double tempDis;
                    if (paramStation.BeamPressSafeDistance.TryGetValue(tool, out tempDis))
                    {
                        maxNoDrillDis = Math.Max(maxNoDrillDis, tempDis);
                    }
                    else
                    {
                        maxNoDrillDis = Math.Max(maxNoDrillDis, maxSafeParam);
                    }
                }


                if (baseCamObject.ObjectType == CamObjectType.CtObliqueHole && CTool.Tools.Exists(o => o.Number == tool))
                {
                    var obliqueHole = (CBaseObliqueHole)baseCamObject;
                    if (obliqueHole.ObliqueFace == OperatePlaneFlags.Left)
                    {
                        var ctool = CTool.Tools.Find(o => o.Number == tool);
                        maxAdustY = Math.Abs(ctool.SafeDist * obliqueHole.ObliqueNormal.X);
                    }
                }
            }
            if (maxAdustY > 0) baseMinCoor = baseMinCoor - maxAdustY;
            double baseSafeCoor = baseMinCoor - maxNoDrillDis;
            if (baseCamObject.ToolsRangeList != null && baseCamObject.ToolsRangeList.Count > 0)
            {
                foreach (var crange in baseCamObject.ToolsRangeList)
                {
                    double tempDis;
                    if (paramStation.BeamPressSafeDistance.TryGetValue(crange.ToolNo, out tempDis))
                    {
                        maxNoDrillDis = Math.Max(maxNoDrillDis, tempDis);
                    }
                    else
                    {
                        maxNoDrillDis = Math.Max(maxNoDrillDis, maxSafeParam);
                    }
                    // For example, range MinX 50 with distance 30 gives 20, which replaces a base
                    // of 40.
                    double tempSafeCoor = crange.MinX - maxNoDrillDis;
                    if (tempSafeCoor < baseSafeCoor) baseSafeCoor = tempSafeCoor;
                }
            }
            return baseSafeCoor;
        }
        /// 获取位于右边的刀具位置
        public static double GetMaxXToolSafeCoor(GlobalProcessParamUtil paramStation, BaseCamObject baseCamObject)
        {
            // Right-side counterpart: XMax plus the Right-face oblique projection plus the largest
            // safe distance. Any range whose MaxX plus distance lies beyond that raises the result
            // further.
            double baseMaxCoor = baseCamObject.XMax;

            double maxSafeParam = paramStation.BeamPressSafeDistance.Max(o => o.Value);
            double maxNoDrillDis = 0;
            //Top面刀 和 side面刀需求不同

            double maxAdustY = 0;
            foreach (var tool in baseCamObject.ToolsList)
            {
                if (!(baseCamObject.ToolsRangeList != null && baseCamObject.ToolsRangeList.Exists((o) => { return o.ToolNo == tool; })))
                {
                    double tempDis;
                    if (paramStation.BeamPressSafeDistance.TryGetValue(tool, out tempDis))
                    {
                        maxNoDrillDis = Math.Max(maxNoDrillDis, tempDis);
                    }
                    else
                    {
                        maxNoDrillDis = Math.Max(maxNoDrillDis, maxSafeParam);
                    }
                }


                if (baseCamObject.ObjectType == CamObjectType.CtObliqueHole && CTool.Tools.Exists(o => o.Number == tool))
                {
                    var obliqueHole = (CBaseObliqueHole)baseCamObject;
                    if (obliqueHole.ObliqueFace == OperatePlaneFlags.Right)
                    {
                        var ctool = CTool.Tools.Find(o => o.Number == tool);
                        maxAdustY = Math.Abs(ctool.SafeDist * obliqueHole.ObliqueNormal.X);
                    }
                }
            }
            if (maxAdustY > 0) baseMaxCoor = baseMaxCoor + maxAdustY;
            double baseSafeCoor = baseMaxCoor + maxNoDrillDis;

            if (baseCamObject.ToolsRangeList != null && baseCamObject.ToolsRangeList.Count > 0)
            {
                foreach (var crange in baseCamObject.ToolsRangeList)
                {
                    double tempDis;
                    if (paramStation.BeamPressSafeDistance.TryGetValue(crange.ToolNo, out tempDis))
                    {
                        maxNoDrillDis = Math.Max(maxNoDrillDis, tempDis);
                    }
                    else
                    {
                        maxNoDrillDis = Math.Max(maxNoDrillDis, maxSafeParam);
                    }
                    double tempSafeCoor = crange.MaxX + maxNoDrillDis;
                    if (tempSafeCoor > baseSafeCoor) baseSafeCoor = tempSafeCoor;
                }
            }

            return baseSafeCoor;
        }
        /// 获取边铣刀的避让长度
        public static double GetSideAvoidDistance(CTool tool, GlobalProcessParamUtil paramStation, bool addhalfDiameter = false)
        {
            // Uses the tool's own SafeDistForSide when it is positive, otherwise the station's
            // HandleHasAvoidChipLen when positive, otherwise a minimum of 0.1.
            double settedDistance = 0;
            //一定要优先把
            if (tool.SafeDistForSide > 0)
            {
                settedDistance = tool.SafeDistForSide;
            }
            else if (paramStation.HandleHasAvoidChipLen > 0)
            {
                settedDistance = paramStation.HandleHasAvoidChipLen;
            }

            if (settedDistance <= 0) //如果两种设置都小于等于0
            {
                settedDistance = 0.1;
                // In the 0.1 fallback, addhalfDiameter adds the full diameter and returns at once;
                // a configured distance gets only half the diameter. For example, with diameter
                // 12, a configured 3 gives 9 and an unconfigured one gives 12.1.
                if (addhalfDiameter)
                {
                    settedDistance = settedDistance + tool.Diameter;
                    return settedDistance;
                }
            }
            if (addhalfDiameter)
            {
                settedDistance = settedDistance + tool.Diameter * 0.5;
            }
            return settedDistance;
        }
        /// 获取清边的厚度
        public static double GetClearEdgeThickness(CDoorHandleParam camParam, CTool tool, GlobalProcessParamUtil paramStation)
        {
            double clearEdgeThickness = 0.0;

            // Returns 0 unless NeedClearEdge is exactly 1. A positive ClearEdgeThickness on the
            // handle is returned as it is. Otherwise a positive station HandleMillEdgeThickness
            // below half the diameter is used. If neither is positive, the result is 0.
            if (camParam.NeedClearEdge != 1) return 0;

            if (camParam.ClearEdgeThickness > 0)
            {
                if (camParam.ClearEdgeThickness < tool.Diameter * 0.5)
                {
                    clearEdgeThickness = camParam.ClearEdgeThickness;
                }
                else
                {
                    clearEdgeThickness = camParam.ClearEdgeThickness;
                }
            }
            else if (paramStation.HandleMillEdgeThickness > 0)
            {
                if (paramStation.HandleMillEdgeThickness < tool.Diameter * 0.5)
                {
                    clearEdgeThickness = paramStation.HandleMillEdgeThickness;
                }
                else
                {
                    clearEdgeThickness = camParam.ClearEdgeThickness;
                }
            }
            return clearEdgeThickness;
        }

        /// 获取崩边铣的距离
        public static double GetHandleBrokenLen(CDoorHandleParam camParam, CTool tool, GlobalProcessParamUtil paramStation, bool allowBig = false)
        {
            // Returns 0 only when GetHandleNeedBroken gives 0; any other value, including -1 or 2,
            // counts as needing a broken-edge pass.
            if (GetHandleNeedBroken(camParam, paramStation) == 0)
            {
                return 0;
            }
            else
            {
                // A positive BrokenSkinThickness below half the diameter is used directly; a
                // larger one is used only with allowBig. Every other case, including a thickness
                // equal to the radius or no thickness set, returns half the diameter. For example,
                // with diameter 10, thickness 3 gives 3, and thickness 8 gives 5, or 8 with
                // allowBig.
                if (camParam.BrokenSkinThickness > 0)
                {
                    if (camParam.BrokenSkinThickness < tool.Diameter * 0.5)
                    {
                        return camParam.BrokenSkinThickness;
                    }
                    //碰到那些极端崩边值大的，进行处理
                    else
                    {
                        if (allowBig && camParam.BrokenSkinThickness > tool.Diameter * 0.5)
                        {
                            return camParam.BrokenSkinThickness;
                        }
                    }
                }
            }

            return tool.Diameter * 0.5;
        }
        /// 把小孔都当基本类型看待了
        public static int GetHandleNeedBroken(CDoorHandleParam camParam, GlobalProcessParamUtil paramStation)
        {
            // NeedBrokenSide 1 takes the station's HandleHasAvoidChip, with 0 turned into 1.
            // NeedBrokenSide 2 returns 0 at once. Any other value passes HandleHasAvoidChip
            // through unchanged.
            int needbroken = 0;
            if (camParam.NeedBrokenSide == 1) //需要崩边
            {
                if (paramStation.HandleHasAvoidChip == 0)
                {
                    //表面不崩边
                    needbroken = 1;
                }
                else
                {
                    needbroken = paramStation.HandleHasAvoidChip;
                }
            }
            else if (camParam.NeedBrokenSide == 2)
            {
                needbroken = 0;
                return needbroken;//不崩边
            }
            else
            {
                needbroken = paramStation.HandleHasAvoidChip; //-1 交给铣刀自动判断
            }
            //把小孔那里的逻辑搬到这里，2 是指小孔默认不崩边，碰到这几个孔就崩边，他们都是小孔
            //会有强制崩边的逻辑，如果崩边参数存在，就把他填充了，如果没有就默认插入0.5*刀径的长度。
            if (needbroken == 2)
            {
                // A result of 2 becomes 1 for every handle type outside this list. The listed
                // types keep 2, which GetHandleBrokenLen still treats as non-zero.
                if (camParam.DoorHandleType != EnumFlags.DoorHandlesType.DiSkinnedHandle && camParam.DoorHandleType != EnumFlags.DoorHandlesType.CoreDraw &&
            camParam.DoorHandleType != EnumFlags.DoorHandlesType.StandardWarranty && camParam.DoorHandleType != EnumFlags.DoorHandlesType.DiBodyRecessed &&
            camParam.DoorHandleType != EnumFlags.DoorHandlesType.DiBodyRecessedWarranty && camParam.DoorHandleType != EnumFlags.DoorHandlesType.EmbedWarrantyHinge &&
            camParam.DoorHandleType != EnumFlags.DoorHandlesType.AluminumPull && camParam.DoorHandleType != EnumFlags.DoorHandlesType.MobileTongue &&
            camParam.DoorHandleType != EnumFlags.DoorHandlesType.DummyOrangeHole &&camParam.DoorHandleType != EnumFlags.DoorHandlesType.FloorModuleBall &&
            camParam.DoorHandleType != EnumFlags.DoorHandlesType.FloorModuleHook && camParam.DoorHandleType != EnumFlags.DoorHandlesType.Magnetic &&
            camParam.DoorHandleType != EnumFlags.DoorHandlesType.HangerbarHole )
                {
                    needbroken = 1;
                }
            }
            return needbroken;
        }
         
        /// 获取加排序方式 1不排序 2路径优化 3站位优化
        public static int GetSortStyle(GlobalProcessParamUtil paramStation)
        {
            // Passes HolesSortingStyle through, except that style 3 is kept only when
            // SectionLenForSortingStyle exceeds 10; otherwise it drops to 1. For example, style 3
            // with length 10 gives 1.
            int retVal = (int)paramStation.HolesSortingStyle;
            if (paramStation.HolesSortingStyle == 3)
            {
                if (paramStation.SectionLenForSortingStyle > 10)
                {
                    retVal = 3;
                }
                else
                {
                    retVal = 1;
                }
            }
            return retVal;
        }

        /// 获取双面加工类型
        public static int GetDoublePanelMachingType(int panelDouble, GlobalProcessParamUtil paramStation)
        {
            // In actual mode 1, a panelDouble from 0 to 3 is returned unchanged. Any other
            // panelDouble, or any other actual mode, yields the station's DoublePanelModeType.
            if (paramStation.DoublePanelModeTypeActual == 1)
            {

                switch (panelDouble)
                {
                    case 0:
                    case 3:
                    case 2:
                    case 1:
                        return panelDouble;
                }
            }

            return paramStation.DoublePanelModeType;
        }

        /// 判断铣刀是否运动到板外面了    
        public static bool GetToolMoveIsOutPanel(Vector3 startPos, Vector3 endPos,CTool tool, double panelMaxX, double panelMinX, double panelMaxY, double panelMinY, double panelHeight, OperatePlaneFlags machineFace = OperatePlaneFlags.Side)
        {
            // Only milling tools are tested, matched by the exact VisualType name or by a ToolType
            // that contains "MILLING_TOOL"; any other tool returns false. A move counts as outside
            // only when both endpoints are beyond the same limit, so a move that crosses a
            // boundary is not flagged.
            var eTool = tool;
            if (eTool.ToolType == VisualType.MILLING_TOOL.ToString() || eTool.ToolType.Contains("MILLING_TOOL"))
            {
                // Half the diameter is the allowed overhang, plus a 0.1 margin. For example,
                // diameter 10 and panelHeight 18 flag a Top-face move only when both Z values
                // exceed 23.1.
                double panelerr = eTool.Diameter * 0.5;
                // Each directional face tests one side in the plane, by more than 0.1 and with no
                // radius allowance: Top tests Y below panelMinY, Bottom Y above panelMaxY, Left X
                // below panelMinX, and Right X above panelMaxX. Each face also tests Z above the
                // panel top, or below 0, by more than the radius.
                if(machineFace == OperatePlaneFlags.Top)
                {
                    if ((startPos.Y - panelMinY < -0.1 && endPos.Y - panelMinY < -0.1) ||
                        (startPos.Z - panelHeight > panelerr + 0.1 && endPos.Z - panelHeight > panelerr + 0.1) ||
                        (startPos.Z - 0 < -panelerr - 0.1 && endPos.Z - 0 < -panelerr - 0.1)
                        )
                    {
                        return true;
                    }
                }
                else if (machineFace == OperatePlaneFlags.Bottom)
                {
                    if ((startPos.Y - panelMaxY > 0.1 && endPos.Y - panelMaxY > 0.1) ||
                        (startPos.Z - panelHeight > panelerr + 0.1 && endPos.Z - panelHeight > panelerr + 0.1) ||
                        (startPos.Z - 0 < -panelerr - 0.1 && endPos.Z - 0 < -panelerr - 0.1)
                        )
                    {
                        return true;
                    }
                }
                else if (machineFace == OperatePlaneFlags.Left)
                {
                    if ((startPos.X - panelMinX < -0.1 && endPos.X - panelMinX < -0.1) ||
                        (startPos.Z - panelHeight > panelerr + 0.1 && endPos.Z - panelHeight > panelerr + 0.1) ||
                        (startPos.Z - 0 < -panelerr - 0.1 && endPos.Z - 0 < -panelerr - 0.1)
                        )
                    {
                        return true;
                    }
                }
                else if (machineFace == OperatePlaneFlags.Right)
                {
                    if ((startPos.X - panelMaxX > 0.1 && endPos.X - panelMaxX > 0.1) ||
                        (startPos.Z - panelHeight > panelerr + 0.1 && endPos.Z - panelHeight > panelerr + 0.1) ||
                        (startPos.Z - 0 < -panelerr && endPos.Z - 0 < -panelerr - 0.1)
                        )
                    {
                        return true;
                    }
                }
                else
                {
                    // Side, and any other face, counts as outside when both points lie more than
                    // radius + 0.1 beyond one X or Y edge, or more than 0.1 above the panel top.
                    // Depth below zero is not tested here.
                    if ((startPos.Y - panelMinY < -panelerr - 0.1 && endPos.Y - panelMinY < -panelerr - 0.1) ||
                        (startPos.X - panelMinX < -panelerr - 0.1 && endPos.X - panelMinX < -panelerr - 0.1) ||
                        (startPos.X - panelMaxX > panelerr + 0.1 && endPos.X - panelMaxX > panelerr + 0.1) ||
                        (startPos.Y - panelMaxY > panelerr + 0.1 && endPos.Y - panelMaxY > panelerr + 0.1) ||
                        (startPos.Z - panelHeight > 0.1 && endPos.Z - panelHeight > 0.1)
                        )
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// 保留字符串中的字母和数字
        public static string FilterLettersAndNumbers(string input)
        {
            // Null or empty input gives an empty string.
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }
            // Removes every character outside ASCII A–Z, a–z and 0–9, so accented letters, CJK
            // characters, spaces and underscores all go; for example, "T-12 a_b" becomes "T12ab".
            return Regex.Replace(input, "[^a-zA-Z0-9]", "");
        }
        #endregion

    }
}
