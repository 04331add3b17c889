/*
 * Plans where suction strips and their blocks sit under a panel so that they stay clear of cuts
 * that go through it. The constructor works only when all four block and strip sizes are positive.
 * It binds the millings built from the panel vertexes, then first- or second-plane millings,
 * slots, side slots, holes and side holes whose depth reaches within 0.1 of the thickness. Each
 * outline is sliced at fixed steps into blocked ranges, stored per slice coordinate in shared
 * dictionaries. Strip positions are then swept along X. At each one, blocked Y ranges of nearby
 * slices are merged and blocks are placed along Y wherever they miss them. The plan ends up in
 * AdsorptionStripResult and the bound outlines in AdsoptionInterVertexes.
 */
using netCore;
using netCore.netMap;
using netCore.Model;
using netDxf;
using netDxf.Entities;
using netHole;
using netModel;
using netModel.Attachment;
using Obledex.Phoenix.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using netModel.netHole;
namespace netCore.Attachment
{
    /// <summary>
    /// 计算吸块位置
    /// 1.判断排版板材的孔和铣，根据CoorX生成以为list，生成字典，纪录 区域对应相应的干涉列表
    /// 2.根据吸块长度从X方向计算出吸块位置，吸块列表对应该X区域的干涉可得出相应的吸块位置
    /// 吸块为了方便，可以设计成都偶数规格。
    /// </summary>
    public class BlockAdsoptionCore
    {
        /// <summary>
        /// Blocked Y ranges keyed by the X of each vertical slice; ranges from different outlines
        /// at the same X are combined through MergeGapList.
        /// </summary>
        Dictionary<double, List<DoubleRange>> DicGapListX = new Dictionary<double, List<DoubleRange>>();

        /// <summary>
        /// Keys of DicGapListX, one per distinct slice X; the constructor sorts it ascending
        /// because GetRangesByPosX picks a contiguous window of it by index.
        /// </summary>
        List<double> ListDiaKeyX = new List<double>();

        /// <summary>
        /// Blocked X ranges keyed by the Y of each horizontal slice, filled the same way as
        /// DicGapListX.
        /// </summary>
        Dictionary<double, List<DoubleRange>> DicGapListY = new Dictionary<double, List<DoubleRange>>();

        /// <summary>
        /// Each bound outline in binding order under a key from MaxVertexKey; it is public, so the
        /// outlines behind the layout stay readable after construction.
        /// </summary>
        public Dictionary<int, List<Vector3>> AdsoptionInterVertexes = new Dictionary<int, List<Vector3>>();

        /// <summary>
        /// Incremented after each use, so keys run 0, 1, 2 and so on.
        /// </summary>
        private int MaxVertexKey = 0;//干涉序列的最大key

        /// <summary>
        /// Supplies every size, spacing and clearance used below; it is only read here.
        /// </summary>
        private GlobalProcessParamUtil paramStation;//站点参数

        /// <summary>
        /// Keys of DicGapListY, sorted by the constructor like ListDiaKeyX.
        /// </summary>
        List<double> ListDiaKeyY = new List<double>();

        /// <summary>  吸块的最小长度吸块的长度的一半</summary>
        private double MinLenUnitX = 10;
        /// <summary>  吸块的最小长度</summary>
        private double MinLenUnitY = 10;
        /// <summary>
        /// Source of the vertex extents that bound the strip and block sweeps.
        /// </summary>
        private CBasePanel Panel;

        List<double> ListAdsortionStripPosY = new List<double>();
        /// <summary>
        /// Panel thickness; a feature counts as cutting through when its depth exceeds this minus
        /// 0.1.
        /// </summary>
        private double PanelHeight = 1;
        private double PanelWidth = 1;
        private double PanelLength = 1;

        /// <summary>
        /// Stays empty unless all four block and strip sizes are positive.
        /// </summary>
        public List<AdsorptionStrip> AdsorptionStripResult = new List<AdsorptionStrip>();

        /// <summary>
        /// Binding must finish and ListDiaKeyX must be sorted before GetStripPosListFromX runs,
        /// since its lookups rely on ascending keys.
        /// </summary>
        public BlockAdsoptionCore(GlobalProcessParamUtil paramglobal, CBasePanel panel)
        {

            if (paramglobal.AdsorptionBlockLength > 0)
            {
                // Half the block length is the slice step along X in BindInDic and the neighbour
                // gap tested in GetRangesByPosX.
                MinLenUnitX = paramglobal.AdsorptionBlockLength * 0.5;
            }
            if (paramglobal.AdsorptionBlockWidth > 0)
            {
                // Half the block width is the slice step along Y and the creep step of both
                // placement sweeps.
                MinLenUnitY = paramglobal.AdsorptionBlockWidth * 0.5;
            }
            PanelHeight = panel.Thickness;
            PanelLength = panel.Length;
            PanelWidth = panel.Width;
            Panel = panel;
            paramStation = paramglobal;
            // Without all four sizes no ranges are bound and no strips are planned.
            if (paramStation.AdsorptionBlockWidth > 0 && paramStation.AdsorptionBlockLength > 0 && paramStation.AdsorptionStripLength > 0 && paramStation.AdsorptionStripWidth > 0)
            {
                // The millings built from the panel vertexes are bound like any other milling.
                BindForMilling(CMillingUtil.PanelVertexesToMillings(panel, paramglobal, true));
                BindForMilling(panel.Millings);
                BindForSlot(panel.Slots);
            BindForObliqueSlot(panel.ObliqueSlots);
            BindForHole(panel.Holes);
                BindForObliqueHole(panel.ObliqueHoles);
                // Keys were appended in binding order; sorting gives the ascending order
                // GetRangesByPosX relies on.
                ListDiaKeyX.Sort();

                ListDiaKeyY.Sort();

                AdsorptionStripResult = GetStripPosListFromX();
            }
        }
        /// <summary>
        /// Sweeps candidate strip X positions from the left inset to the right inset. A position is
        /// kept only if GetBlockPosList finds at least one free block there; otherwise the sweep
        /// creeps by MinLenUnitY and tries again. After a kept strip the next try is one pitch
        /// ahead, where the pitch spreads the span evenly and is never below strip width plus
        /// AdsorptionStripSpaceX.
        /// </summary>
        private List<AdsorptionStrip> GetStripPosListFromX()
        {
            double X0Pos = Panel.Vertexes.Min(o => o.Position.X);
            // Despite its name, maxY holds the largest vertex X, the right end of the sweep.
            double maxY = Panel.Vertexes.Max(o => o.Position.X);

            double SafeHalfWidth = paramStation.AdsorptionStripWidth * 0.5;

            // Inset from each panel side is half the strip width plus this. Example: strip width
            // 30, block width 40 and AdsorptionBlockToPanelSide 10 give 15 + 5 + 10 = 30.
            double SpaceBetweenBlock = (paramStation.AdsorptionBlockWidth - paramStation.AdsorptionStripWidth) * 0.5 + paramStation.AdsorptionBlockToPanelSide;

            X0Pos = X0Pos + SafeHalfWidth + SpaceBetweenBlock;

            maxY = maxY - SafeHalfWidth - SpaceBetweenBlock;

            double tempStep = X0Pos;

            // double.MinValue marks that no strip has been placed yet.
            double TempXPre = double.MinValue;

            List<AdsorptionStrip> listReturn = new List<AdsorptionStrip>();//返回的列表

            double AdStripLengthAndSpace = paramStation.AdsorptionStripWidth + paramStation.AdsorptionStripSpaceX;

            // Whole minimum pitches that fit in the span; it is raised to at least 1 below before
            // it is used as a divisor.
            int PartCount = (int)((maxY - X0Pos) / (paramStation.AdsorptionStripWidth + paramStation.AdsorptionStripSpaceX));

            if (maxY < X0Pos)
            {
                return listReturn;
            }
            if (PartCount == 0)
            {
                PartCount = 1;
            }
            // Spreads the span minus 0.2 over PartCount pitches, so the last step stays at or
            // below maxY. It is floored when that still leaves it above the minimum pitch and
            // never drops below it. Example: span 940 and minimum pitch 100 give 9 parts, 939.8 /
            // 9 = 104.42, floored to 104.
            AdStripLengthAndSpace = (maxY - X0Pos - 0.2) / PartCount;
            if (Math.Floor(AdStripLengthAndSpace) > paramStation.AdsorptionStripWidth + paramStation.AdsorptionStripSpaceX)
            {
                AdStripLengthAndSpace = Math.Floor(AdStripLengthAndSpace);
            }
            if (AdStripLengthAndSpace < paramStation.AdsorptionStripWidth + paramStation.AdsorptionStripSpaceX)
            {
                AdStripLengthAndSpace = paramStation.AdsorptionStripWidth + paramStation.AdsorptionStripSpaceX;
            }

            // Inclusive end: a position exactly at the right inset can still get a strip.
            while (tempStep <= maxY)
            {
                // Y ranges from slices within half a block length plus AvoidDistanceForAdsorption
                // of this X.
                List<DoubleRange> listGap = GetRangesByPosX(tempStep);
                List<AdsorptionBlock> blocklist = GetBlockPosList(tempStep, listGap);
                if(blocklist.Count>0)
                {
                    AdsorptionStrip Strip = new AdsorptionStrip();
                    Strip.CoorX = tempStep;
                    Strip.Blocks = blocklist;
                    Strip.Width = paramStation.AdsorptionStripWidth;
                     Strip.Length = paramStation.AdsorptionStripLength;
                    listReturn.Add(Strip);
                    if (TempXPre == double.MinValue)
                    {
                        TempXPre = tempStep;
                        tempStep += AdStripLengthAndSpace;
                    }
                    else if (Math.Abs(tempStep - TempXPre - AdStripLengthAndSpace) < 0.00005)
                    {
                        // Reached exactly one pitch after the previous strip (within 0.00005), so
                        // the even spacing carries on unchanged.
                        TempXPre = tempStep;
                        tempStep += AdStripLengthAndSpace;
                    }
                    else
                    {
                        // Reached after one or more MinLenUnitY creeps, so the pitch is recomputed
                        // to spread the span left from here. With one part or none left, it steps
                        // by the minimum pitch.
                        TempXPre = tempStep;
                        PartCount = (int)((maxY - tempStep) / (paramStation.AdsorptionStripWidth + paramStation.AdsorptionStripSpaceX));
                        if (PartCount > 1)
                        {
                            AdStripLengthAndSpace = (maxY - tempStep - 0.2) / PartCount;
                            if (Math.Floor(AdStripLengthAndSpace) > paramStation.AdsorptionStripWidth + paramStation.AdsorptionStripSpaceX)
                            {
                                AdStripLengthAndSpace = Math.Floor(AdStripLengthAndSpace);
                            }
                            tempStep += AdStripLengthAndSpace;
                        }
                        else
                        {
                            tempStep += paramStation.AdsorptionStripWidth + paramStation.AdsorptionStripSpaceX;
                        }

                    }
                }
                else
                {
                    // No block fits at this X; creep forward by half the block width and retry.
                    tempStep += MinLenUnitY;
                }
            }

            return listReturn;
        }
        /// <summary>
        /// Places blocks along Y at X posx between the bottom and top insets and skips any position
        /// whose block plus clearance overlaps rangelist. It uses the same pitch logic as the strip
        /// sweep, with block width plus AdsorptionBlockSpaceY as minimum pitch. Example: panel Y 0
        /// to 1000, block width 40, side clearance 10 and spacing 60 give a span of 30 to 970,
        /// pitch 104 and blocks at 30, 134, … 966 when nothing blocks.
        /// </summary>
        private List<AdsorptionBlock> GetBlockPosList(double posx, List<DoubleRange> rangelist)
        {
            List<AdsorptionBlock> result = new List<AdsorptionBlock>();

            double minY = Panel.Vertexes.Min(o => o.Position.Y);
            double maxY = Panel.Vertexes.Max(o => o.Position.Y);

            double SafeHalfWidth = paramStation.AdsorptionBlockWidth * 0.5;
            // Inset is half a block width plus AdsorptionBlockToPanelSide, measured from the
            // vertex extent rather than Panel.Width.
            minY = minY + SafeHalfWidth + paramStation.AdsorptionBlockToPanelSide;

            maxY = maxY - SafeHalfWidth - paramStation.AdsorptionBlockToPanelSide;

            double tempStep = minY;

            // Despite its name, TempXPre holds the Y of the last placed block; double.MinValue
            // means none yet.
            double TempXPre = double.MinValue;

            double AdBlockLengthAndSpace = paramStation.AdsorptionBlockWidth + paramStation.AdsorptionBlockSpaceY;

            double AdSpace = AdBlockLengthAndSpace;

            int PartCount = (int)((maxY - minY) / AdBlockLengthAndSpace);
            // Span too short for even one block centre.
            if(maxY<minY)
            {
                return result;
            }
            if (PartCount == 0)
            {
                PartCount = 1;
            }
            AdSpace = (maxY - minY - 0.2) / PartCount;
            if (Math.Floor(AdSpace) > AdBlockLengthAndSpace)
            {
                AdSpace = Math.Floor(AdSpace);
            }
            if (AdSpace < AdBlockLengthAndSpace)
            {
                AdSpace = AdBlockLengthAndSpace;
            }

            while (tempStep <= maxY)
            {
                if (!GetPosYIsInInter(tempStep, rangelist))
                {
                    AdsorptionBlock mBlockPos = new AdsorptionBlock();
                    mBlockPos.CoorX = posx;
                    mBlockPos.CoorY = tempStep;
                    mBlockPos.Length = paramStation.AdsorptionBlockLength;
                    mBlockPos.Width = paramStation.AdsorptionBlockWidth;

                    result.Add(mBlockPos);
                    if (TempXPre == double.MinValue)
                    {
                        TempXPre = tempStep;
                        tempStep += AdSpace;
                    }
                    else if (Math.Abs(tempStep - TempXPre - AdSpace) < 0.00005)
                    {
                        TempXPre = tempStep;
                        tempStep += AdSpace;
                    }
                    else
                    {
                        // Same restart as in the strip sweep: the remaining span is divided again
                        // and floored when that stays above the minimum pitch.
                        TempXPre = tempStep;
                        PartCount = (int)((maxY - tempStep) / AdBlockLengthAndSpace);
                        if(PartCount>1)
                        {
                            AdSpace = (maxY - tempStep - 0.2) / PartCount;
                            if (Math.Floor(AdSpace) > AdBlockLengthAndSpace)
                            {
                                AdSpace = Math.Floor(AdSpace);
                            }
                            tempStep += AdSpace;
                        }
                        else
                        {
                            tempStep += AdBlockLengthAndSpace;
                        }
                    }
                }
                else
                {
                    // Blocked position: move up by half a block width and test again.
                    tempStep += MinLenUnitY;
                }
            }

            return result;
        }
        /// <summary>
        /// Binds each first- or second-plane milling whose depth exceeds the thickness less 0.1;
        /// shallower ones are ignored. The outline is flattened with LwPolylineToPolyline and
        /// passed with its bounding box to BindInDic. A null or empty list binds nothing.
        /// </summary>
        private void BindForMilling(List<CBaseMilling> listCamObjs)
        {
            if (listCamObjs != null && listCamObjs.Count > 0)
            {
                foreach (CBaseMilling item in listCamObjs)
                {
                    if (item.OperatePlane == netToolLib.OperatePlaneFlags.FIRST || item.OperatePlane == netToolLib.OperatePlaneFlags.SECOND)
                    {
                        if (item.Depth > PanelHeight - 0.1)
                        {
                            List<Vector3> vertex = item.Vertexes.LwPolylineToPolyline( false, true);
                            double minX = vertex.Min(o => o.X);
                            double minY = vertex.Min(o => o.Y);
                            double maxX = vertex.Max(o => o.X);
                            double maxY = vertex.Max(o => o.Y);

                            BindInDic(minX, minY, maxX, maxY, vertex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same filter and binding as BindForMilling, applied to slots.
        /// </summary>
        private void BindForSlot(List<CBaseSlot> listCamObjs)
        {
            if (listCamObjs != null && listCamObjs.Count > 0)
            {
                foreach (CBaseSlot item in listCamObjs)
                {
                    if (item.OperatePlane == netToolLib.OperatePlaneFlags.FIRST || item.OperatePlane == netToolLib.OperatePlaneFlags.SECOND)
                    {
                        if (item.Depth > PanelHeight - 0.1)
                        {
                            List<Vector3> vertex = item.Vertexes.LwPolylineToPolyline(  false, true);
                            double minX = vertex.Min(o => o.X);
                            double minY = vertex.Min(o => o.Y);
                            double maxX = vertex.Max(o => o.X);
                            double maxY = vertex.Max(o => o.Y);

                            BindInDic(minX, minY, maxX, maxY, vertex);
                        }
                    }
                }
            }
        }

        /// <summary>  侧槽</summary>
        private void BindForObliqueSlot(List<CBaseObliqueSlot> listCamObjs)
        {
            if (listCamObjs != null && listCamObjs.Count > 0)
            {
                foreach (CBaseObliqueSlot item in listCamObjs)
                {
                    if (item.OperatePlane == netToolLib.OperatePlaneFlags.FIRST || item.OperatePlane == netToolLib.OperatePlaneFlags.SECOND)
                    {
                        // A side slot counts when its depth plus SideSlotMachineProLen exceeds the
                        // thickness less 0.1. Example: thickness 18, depth 15 and
                        // SideSlotMachineProLen 3 give 18 > 17.9, so it is bound.
                        if (item.Depth + paramStation.SideSlotMachineProLen > PanelHeight - 0.1)
                        {
                            List<Vector3> vertex = item.Vertexes.LwPolylineToPolyline(  false, true);
                            double minX = vertex.Min(o => o.X);
                            double minY = vertex.Min(o => o.Y);
                            double maxX = vertex.Max(o => o.X);
                            double maxY = vertex.Max(o => o.Y);

                            BindInDic(minX, minY, maxX, maxY, vertex);
                        }
                    }
                }
            }
        }

        /// <summary>  侧孔  </summary>
        private void BindForObliqueHole(List<CBaseObliqueHole> listCamObjs)
        {
            if (listCamObjs != null && listCamObjs.Count > 0)
            {
                foreach (CBaseObliqueHole item in listCamObjs)
                {
                    if (item.OperatePlane == netToolLib.OperatePlaneFlags.FIRST || item.OperatePlane == netToolLib.OperatePlaneFlags.SECOND)
                    {
                        if (item.Depth > PanelHeight - 0.1)
                        {
                            // The round hole becomes its bounding square, Diameter on each side,
                            // written as a closed five-vertex polyline so BindInDic slices it like
                            // any outline. Example: centre (100, 50) and diameter 8 give corners
                            // (96, 46) to (104, 54).
                            double HalfR = item.Diameter * 0.5;
                            List<Vector3> vertex = new List<LwPolylineVertex>{
                            new LwPolylineVertex(item.CenterPoint.X - HalfR,item.CenterPoint.Y + HalfR),
                            new LwPolylineVertex(item.CenterPoint.X - HalfR,item.CenterPoint.Y - HalfR),
                            new LwPolylineVertex(item.CenterPoint.X + HalfR,item.CenterPoint.Y - HalfR),
                            new LwPolylineVertex(item.CenterPoint.X + HalfR,item.CenterPoint.Y + HalfR),
                            new LwPolylineVertex(item.CenterPoint.X - HalfR,item.CenterPoint.Y + HalfR),

                            }.LwPolylineToPolyline(  false, true);
                            double minX = vertex.Min(o => o.X);
                            double minY = vertex.Min(o => o.Y);
                            double maxX = vertex.Max(o => o.X);
                            double maxY = vertex.Max(o => o.Y);

                            BindInDic(minX, minY, maxX, maxY, vertex);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Ordinary holes get the same square as BindForObliqueHole, under the same plane and depth
        /// filter.
        /// </summary>
        private void BindForHole(List<CBaseHole> avoidHoles)
        {
            if (avoidHoles != null && avoidHoles.Count > 0)
            {
                foreach (CBaseHole item in avoidHoles)
                {
                    if (item.OperatePlane == netToolLib.OperatePlaneFlags.FIRST || item.OperatePlane == netToolLib.OperatePlaneFlags.SECOND)
                    {
                        if (item.Depth > PanelHeight - 0.1)
                        {
                            double HalfR = item.Diameter * 0.5;
                            List<Vector3> vertex = new List<LwPolylineVertex>{
                            new LwPolylineVertex(item.CenterPoint.X - HalfR,item.CenterPoint.Y + HalfR),
                            new LwPolylineVertex(item.CenterPoint.X - HalfR,item.CenterPoint.Y - HalfR),
                            new LwPolylineVertex(item.CenterPoint.X + HalfR,item.CenterPoint.Y - HalfR),
                            new LwPolylineVertex(item.CenterPoint.X + HalfR,item.CenterPoint.Y + HalfR),
                            new LwPolylineVertex(item.CenterPoint.X - HalfR,item.CenterPoint.Y + HalfR),

                            }.LwPolylineToPolyline(  false, true);
                            double minX = vertex.Min(o => o.X);
                            double minY = vertex.Min(o => o.Y);
                            double maxX = vertex.Max(o => o.X);
                            double maxY = vertex.Max(o => o.Y);

                            BindInDic(minX, minY, maxX, maxY, vertex);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Records an outline and slices it twice. Vertical lines from Math.Floor(minX) in
        /// MinLenUnitX steps fill DicGapListX with Y spans. Horizontal lines from Math.Floor(minY)
        /// in MinLenUnitY steps fill DicGapListY with X spans. Vertices within 0.1 of the start and
        /// end slice add edge spans. Per-outline results are merged into the shared dictionaries,
        /// and new keys are appended to the key lists.
        /// </summary>
        private void BindInDic(double minX, double minY, double maxX, double maxY, List<Vector3> vertexForUpOutLine)
        {
           
            // Keys come from MaxVertexKey++, so each outline gets a fresh key even if outlines
            // repeat.
            AdsoptionInterVertexes.Add(MaxVertexKey++, vertexForUpOutLine);
            #region Y方向字典
            // A zero-width outline gets no vertical slices.
            if (maxX > minX)
            {
                double TempXPre = Math.Floor(minX);

                List<double> ListKeyForY = new List<double>();
                Dictionary<double, List<DoubleRange>> DicGapList1 = new Dictionary<double, List<DoubleRange>>();

                // Left edge span: the min and max Y of every vertex with X below floor(minX) +
                // 0.1, stored at the first slice X.
                if (vertexForUpOutLine.Exists(o => o.X < TempXPre + 0.1))
                {
                    List<Vector3> TempList = vertexForUpOutLine.FindAll(o => o.X < TempXPre + 0.1);
                    double minVY = TempList.Min(o => o.Y);
                    double maxVX = TempList.Max(o => o.Y);
                    DicGapList1.Add(TempXPre, new List<DoubleRange> { new DoubleRange(minVY, maxVX) });

                    ListKeyForY.Add(TempXPre);
                }


                //两个线切面的家截得干涉 __ 
                double TempX = TempXPre;//切面的x轴坐标

                //位于Y平行于x 线上的一个点
                List<Vector3> tempLIst = new List<Vector3>();

                // The probe segment spans Y from -10000 to 10000; only its X moves.
                Vector3 tempP = new Vector3(TempX, -10000, 0);
                Vector3 tempChuiP = new Vector3(TempX, 10000, 0);
                //干涉点和它的位置索引
                List<Tuple<int, Vector2>> ListIntersec = new List<Tuple<int, Vector2>>();

                // Example: minX 12.3, maxX 60 and step 25 give slices at 12 and 37; then 62 is
                // clamped to 60 and the loop breaks, so the last slice lands on maxX.
                while (TempX < maxX + MinLenUnitX)
                {
                    //x边界对齐
                    if (TempX > maxX)
                    {
                        TempX = maxX;
                    }

                    tempLIst.Clear();
                    tempLIst.Add(tempP);
                    tempLIst.Add(tempChuiP);

                    ListIntersec = GeoMathUtil.LineIntersect(vertexForUpOutLine, tempLIst);

                    double gapmin = 0, gapmax = 0;
                    // Only the outermost of two or more intersections are used, so a concave
                    // outline blocks its whole span at this slice.
                    if (ListIntersec.Count > 1)
                    {
                        if (ListIntersec[0].Item2.Y > ListIntersec[ListIntersec.Count - 1].Item2.Y)
                        {
                            gapmin = ListIntersec[ListIntersec.Count - 1].Item2.Y;
                            gapmax = ListIntersec[0].Item2.Y;
                        }
                        else
                        {
                            gapmax = ListIntersec[ListIntersec.Count - 1].Item2.Y;
                            gapmin = ListIntersec[0].Item2.Y;
                        }
                        // The first slice shares its X with the left edge span, so an existing key
                        // is merged rather than added again.
                        if (!DicGapList1.ContainsKey(TempX))
                        {
                            DicGapList1.Add(TempX, new List<DoubleRange> { new DoubleRange(gapmin, gapmax) });
                            ListKeyForY.Add(TempX);
                        }
                        else
                        {
                            DicGapList1[TempX] = MergeGapList(DicGapList1[TempX], new List<DoubleRange> { new DoubleRange(gapmin, gapmax) });
                        }
                    }

                    TempXPre = TempX;
                    if (TempX >= maxX) { break; }
                    tempP.X += MinLenUnitX;
                    tempChuiP.X += MinLenUnitX;
                    TempX += MinLenUnitX;

                }


                // TempX now equals maxX; vertices within 0.1 of it add the right edge span.
                if (vertexForUpOutLine.Exists(o => o.X > TempX - 0.1))
                {
                    List<Vector3> TempList = vertexForUpOutLine.FindAll(o => o.X > TempX - 0.1);
                    double maxVY = TempList.Min(o => o.Y);
                    double minVX = TempList.Max(o => o.Y);
                    if (!DicGapList1.ContainsKey(TempX))
                    {
                        DicGapList1.Add(TempX, new List<DoubleRange> { new DoubleRange(maxVY, minVX) });
                        ListKeyForY.Add(TempX);
                    }
                    else
                    {
                        DicGapList1[TempX] = MergeGapList(DicGapList1[TempX], new List<DoubleRange> { new DoubleRange(maxVY, minVX) });
                    }

                }

                // Folds this outline's slices into DicGapListX; a new X also goes to ListDiaKeyX,
                // which stays unsorted until the constructor sorts it.
                for (int i = 0; i < ListKeyForY.Count; i++)
                {
                    double TempOne = ListKeyForY[i];
                    if (!DicGapListX.ContainsKey(TempOne))
                    {
                        DicGapListX.Add(TempOne, DicGapList1[TempOne]);
                        ListDiaKeyX.Add(TempOne);
                    }
                    else
                    {
                        DicGapListX[TempOne] = MergeGapList(DicGapListX[TempOne], DicGapList1[TempOne]);
                    }
                }
            }

            #endregion
            #region X方向字典
            // Same slicing turned 90 degrees: horizontal lines stepped by MinLenUnitY store X
            // spans under slice Y.
            if (maxY > minY)
            {
                double TempXPre = Math.Floor(minY);

                List<double> ListKeyForY = new List<double>();

                Dictionary<double, List<DoubleRange>> DicGapList1 = new Dictionary<double, List<DoubleRange>>();
                //两个线切面的家截得干涉 __ 
                double TempX = TempXPre;//切面的y轴坐标



                if (vertexForUpOutLine.Exists(o => o.Y < TempX + 0.1))
                {
                    List<Vector3> TempList = vertexForUpOutLine.FindAll(o => o.Y < TempX + 0.1);
                    double minVY = TempList.Min(o => o.X);
                    double maxVX = TempList.Max(o => o.X);
                    DicGapList1.Add(TempX, new List<DoubleRange> { new DoubleRange(minVY, maxVX) });

                    ListKeyForY.Add(TempX);
                }


                //位于X平行于x 线上的一个点
                List<Vector3> tempLIst = new List<Vector3>();

                Vector3 tempP = new Vector3(-10000, TempX, 0);
                Vector3 tempChuiP = new Vector3(10000, TempX, 0);
                //干涉点和它的位置索引
                List<Tuple<int, Vector2>> ListIntersec = new List<Tuple<int, Vector2>>();

                // Unlike the vertical sweep there is no clamp, so TempX leaves the loop at or past
                // maxY.
                while (TempX < maxY)
                {
                    tempLIst.Clear();
                    tempLIst.Add(tempP);
                    tempLIst.Add(tempChuiP);

                    ListIntersec = GeoMathUtil.LineIntersect(vertexForUpOutLine, tempLIst);

                    double gapmin = 0, gapmax = 0;
                    if (ListIntersec.Count > 1)
                    {
                        if (ListIntersec[0].Item2.X > ListIntersec[ListIntersec.Count - 1].Item2.X)
                        {
                            gapmin = ListIntersec[ListIntersec.Count - 1].Item2.X;
                            gapmax = ListIntersec[0].Item2.X;
                        }
                        else
                        {
                            gapmax = ListIntersec[ListIntersec.Count - 1].Item2.X;
                            gapmin = ListIntersec[0].Item2.X;
                        }

                        if (!DicGapList1.ContainsKey(TempX))
                        {
                            DicGapList1.Add(TempX, new List<DoubleRange>());
                            ListKeyForY.Add(TempX);
                            DicGapList1[TempX].Add(new DoubleRange(gapmin, gapmax));
                        }
                        else
                        {
                            DicGapList1[TempX] = MergeGapList(DicGapList1[TempX], new List<DoubleRange> { new DoubleRange(gapmin, gapmax) });
                        }
                    }

                    TempXPre = TempX;
                    tempP.Y += MinLenUnitY;
                    tempChuiP.Y += MinLenUnitY;
                    TempX += MinLenUnitY;

                }


                // The end edge span takes vertices above TempX - 0.1, where TempX is the first
                // step at or past maxY.
                if (vertexForUpOutLine.Exists(o => o.Y > TempX - 0.1))
                {
                    List<Vector3> TempList = vertexForUpOutLine.FindAll(o => o.Y > TempX - 0.1);
                    double maxVY = TempList.Min(o => o.X);
                    double minVX = TempList.Max(o => o.X);
                    if (!DicGapList1.ContainsKey(TempX))
                    {
                        DicGapList1.Add(TempX, new List<DoubleRange> { new DoubleRange(maxVY, minVX) });
                        ListKeyForY.Add(TempX);
                    }
                    else
                    {
                        DicGapList1[TempX] = MergeGapList(DicGapList1[TempX], new List<DoubleRange> { new DoubleRange(maxVY, minVX) });
                    }

                }

                // Merged into DicGapListY and ListDiaKeyY like the vertical results.
                for (int i = 0; i < ListKeyForY.Count; i++)
                {
                    double TempOne = ListKeyForY[i];
                    if (!DicGapListY.ContainsKey(TempOne))
                    {
                        DicGapListY.Add(TempOne, DicGapList1[TempOne]);
                        ListDiaKeyY.Add(TempOne);
                    }
                    else
                    {
                        DicGapListY[TempOne] = MergeGapList(DicGapListY[TempOne], DicGapList1[TempOne]);
                    }
                }
            }

            #endregion

        }

        /// <summary>
        /// True when a block centred at posY, widened by half its width and
        /// AvoidDistanceForAdsorption each way, strictly overlaps a range; touching ends do not
        /// count. Example: width 40, avoid 5 and posY 100 test (75, 125); a range 120 to 130
        /// blocks, 125 to 130 does not.
        /// </summary>
        private bool GetPosYIsInInter(double posY, List<DoubleRange> rangelist)
        {
            double harflength = paramStation.AdsorptionBlockWidth * 0.5;
            double minY = posY - harflength - paramStation.AvoidDistanceForAdsorption;
            double maxY = posY + harflength + paramStation.AvoidDistanceForAdsorption;
            if (rangelist.Exists(o => o.Min < maxY && o.Max > minY))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Gathers blocked Y ranges for a strip at tempX from slice keys strictly inside tempX ±
        /// (half block length + AvoidDistanceForAdsorption), plus one neighbour each side when it
        /// is no more than one slice step away. Example: length 50, avoid 5 and tempX 100 give
        /// window (70, 130); keys 60, 85, 110 and 135 all count, the outer two being 25 from their
        /// neighbours.
        /// </summary>
        private List<DoubleRange> GetRangesByPosX(double tempX)
        {
            List<DoubleRange> listreturn = new List<DoubleRange>();
            double harflength = paramStation.AdsorptionBlockLength * 0.5;
            double safedistance = paramStation.AvoidDistanceForAdsorption;
            if (ListDiaKeyX.Count > 0)
            {
                int startIndex = ListDiaKeyX.FindIndex(o => o > tempX - harflength - safedistance);

                int endIndex = ListDiaKeyX.FindLastIndex(o => o < tempX + harflength + safedistance);
                // No key above the lower bound, or none below the upper bound, means nothing
                // nearby.
                if (endIndex == -1 || startIndex == -1)
                {
                    return listreturn;
                }
                if (endIndex < ListDiaKeyX.Count - 1 && ListDiaKeyX[endIndex + 1] - ListDiaKeyX[endIndex] < MinLenUnitX + 0.00005)
                {
                    endIndex++;
                }
                if (startIndex > 0 && ListDiaKeyX[startIndex] - ListDiaKeyX[startIndex - 1] < MinLenUnitX + 0.00005)
                {
                    startIndex -= 1;
                }
                // With no key inside the window, startIndex is endIndex + 1, so the range is empty
                // unless a neighbour was added.
                foreach (double item in ListDiaKeyX.GetRange(startIndex, endIndex - startIndex + 1))
                {
                    if (DicGapListX.ContainsKey(item))
                    {
                        listreturn = MergeGapList(listreturn, DicGapListX[item]);
                    }

                }
            }

            return listreturn;
        }



        /// <summary>
        /// Merges two lists, each expected ordered by Min, into a new ascending list by taking the
        /// larger Min from the tails and inserting it at the front; FusionGapList then joins
        /// overlaps. An empty side just copies the other, and the input lists are not changed.
        /// Example: [1,5],[10,12] with [4,8] gives [1,5],[4,8],[10,12], fused to [1,8],[10,12].
        /// </summary>
        private List<DoubleRange> MergeGapList(List<DoubleRange> gaplist1, List<DoubleRange> gaplist2)
        {
            List<DoubleRange> ResultList = new List<DoubleRange>();
            if (gaplist1.Count == 0)
            {
                ResultList.AddRange(gaplist2);
            }
            else if (gaplist2.Count == 0)
            {
                ResultList.AddRange(gaplist1);
            }
            else
            {
                int i = gaplist1.Count - 1;
                int j = gaplist2.Count - 1;
                while (i >= 0 && j >= 0)
                {
                    if (gaplist1[i].Min > gaplist2[j].Min)
                    {
                        ResultList.Insert(0, gaplist1[i]);
                        i--;
                    }
                    else if (gaplist1[i].Min < gaplist2[j].Min)
                    {
                        ResultList.Insert(0, gaplist2[j]);
                        j--;
                    }
                    else
                    {
                        // Equal Min keeps only the range with the larger Max; on equal Max
                        // gaplist1's is kept.
                        if (gaplist1[i].Max < gaplist2[j].Max)
                        {
                            ResultList.Insert(0, gaplist2[j]);

                        }
                        else
                        {
                            ResultList.Insert(0, gaplist1[i]);
                        }
                        i--;
                        j--;
                    }
                }
                // Whatever is left in one list has smaller Mins than everything inserted, so it
                // goes in front as a block.
                if (i >= 0)
                {
                    ResultList.InsertRange(0, gaplist1.GetRange(0, i + 1));
                }
                if (j >= 0)
                {
                    ResultList.InsertRange(0, gaplist2.GetRange(0, j + 1));
                }
            }
            FusionGapList(ResultList);
            return ResultList;
        }
        /// <summary>
        /// 对列表进行排序
        /// </summary>
        private void SortGapList(List<DoubleRange> gaplist1)
        {
            // Runs Count - 1 passes of in-place neighbour swaps, exchanging entries j - 1 and j
            // when entry j starts before entry j - 1 ends.
            for (int i = 0; i < gaplist1.Count - 1; i++)
            {
                for (int j = 1; j < gaplist1.Count - 1; j++)
                {
                    if (gaplist1[j].Min < gaplist1[j - 1].Max)
                    {
                        DoubleRange c = gaplist1[j];
                        gaplist1[j] = gaplist1[j - 1];
                        gaplist1[j - 1] = c;
                    }
                }
            }
        }
        /// <summary>融合 列表中的干涉区域</summary>
        private void FusionGapList(List<DoubleRange> gaplist1)
        {
            // Walks from the end so RemoveAt does not shift unvisited items. Only strict overlap
            // fuses. Ranges that just touch stay separate. The earlier range is replaced by a new
            // range with the widened Max.
            for (int i = gaplist1.Count - 1; i > 0; i--)
            {
                if (gaplist1[i - 1].Max > gaplist1[i].Min)
                {
                    // A later range lying fully inside the earlier one is just dropped; the
                    // earlier keeps its Max.
                    if (gaplist1[i].Max > gaplist1[i - 1].Max)
                    {
                        gaplist1[i - 1] = new DoubleRange(gaplist1[i - 1].Min, gaplist1[i].Max);
                    }
                    gaplist1.RemoveAt(i);
                }

            }
        }

    }
}
