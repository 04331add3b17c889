/*
 * Works out where a press beam can sit along one panel axis for a set of machining features.
 * GetLimitAxis narrows the axis travel limits to the panel's vertex extent shifted by the press
 * move bias. GetCanMachineObjs keeps either all features or only those on one half of the panel,
 * depending on whether the most demanding feature would push the beam past that range.
 * GetBeamPosByCamObjs then picks the beam position from the kept features and drops those it
 * cannot serve. PressBeamMoveDirection 1 works on X and 2 on Y, and back-face or
 * custom-angle-front machining switches each feature's requirement from its maximum to its minimum
 * coordinate.
 */
using netHole;
using netModel;
using netToolLib;
using System.Collections.Generic;
using System.Linq;
using System;

using netDxf;
using netG;

using netModel.netHole;

using netModel.netHole.BasePanelHoleSlot;
using netDxf.Entities;
using netCore.Model;
using netModel.Tips;

namespace netCore.HolesHelper
{
    public class BeamPosAlgorithm
    {

        /// <summary>
        /// Returns the axis travel range clipped to the panel. For direction 1 the lower bound
        /// becomes at least the smallest vertex X minus the bias, and the upper bound at most the
        /// largest vertex X minus the bias; direction 2 does the same with Y. Any other direction
        /// returns the given limits unchanged. Min can come out above Max when the panel lies
        /// outside the travel limits, which GetBeamPosByCamObjs reports as failure. An empty vertex
        /// list makes Max throw.
        /// </summary>
        public static DoubleRange GetLimitAxis(CBasePanel panel, GlobalProcessParamUtil paramStation, double axisMinLimit, double axisMaxLimit)
        {
            // Below, xRight (from the largest vertex X) is the upper bound and xLeft (from the
            // smallest) the lower bound. Example: vertices X 0..800 with a move bias of 50 give
            // lower -50 and upper 750.
            double vertexMaxX = panel.Vertexes.Max(o => o.Position.X);
            double vertexMinX = panel.Vertexes.Min(o => o.Position.X);
            double vertexMaxY = panel.Vertexes.Max(o => o.Position.Y);
            double vertexMinY = panel.Vertexes.Min(o => o.Position.Y);
            

            double rMin = axisMinLimit;
            double rMax = axisMaxLimit;
            
            // Back-face and custom-angle-front machining count as reverse; every other
            // ToolMachineDirection value is forward.
            bool bForward = true;
            if (paramStation.ToolMachineDirection == (int)ToolMachineDirectionEnum.BackFaceMachine || paramStation.ToolMachineDirection == (int)ToolMachineDirectionEnum.CustomAngleFront)
            {
                bForward = false;
            }
            if (paramStation.PressBeamMoveDirection == 1)
            {
                double xRight = vertexMaxX - paramStation.DoorWalletPressMoveBias;
                double xLeft = vertexMinX - paramStation.DoorWalletPressMoveBias;
                if (xLeft > rMin) { rMin = xLeft; }
                if (xRight < rMax) { rMax = xRight; }
            }
            if (paramStation.PressBeamMoveDirection == 2)
            {
                
                double yRight = vertexMaxY - paramStation.DoorWalletPressMoveBias;
                double yLeft = vertexMinY - paramStation.DoorWalletPressMoveBias;
                if (bForward)
                {
                    if (yLeft > rMin) { rMin = yLeft; }
                    if (yRight < rMax) { rMax = yRight; }
                }
                else
                {
                    if (yLeft > rMin) { rMin = yLeft; }
                    if (yRight < rMax) { rMax = yRight; }
                }
            }
            return new DoubleRange(rMin, rMax);
        }

        /// <summary>
        /// Chooses which features the beam position is computed from, returning a new list and
        /// leaving objs as it is. If the most demanding feature needs a position beyond the range,
        /// only features on one half of the panel are kept: for forward machining those whose
        /// centre lies below the panel centre, for reverse those above it. With a
        /// PressBeamMoveDirection other than 1 or 2 the result is empty, and an empty objs makes
        /// Max or Min throw.
        /// </summary>
        public static List<BaseCamObject> GetCanMachineObjs(GlobalProcessParamUtil paramStation, List<BaseCamObject> objs, DoubleRange limitrange, CBasePanel panel)
        {
            List<BaseCamObject> retObjs = new List<BaseCamObject>();
            double mMaxX = panel.MaxX;
            double mMinX = panel.MinX;
            double mMaxY = panel.MaxY;
            double mMinY = panel.MinY;
            
            bool bForward = true;
            if (paramStation.ToolMachineDirection == (int)ToolMachineDirectionEnum.BackFaceMachine || paramStation.ToolMachineDirection == (int)ToolMachineDirectionEnum.CustomAngleFront)
            {
                bForward = false;
            }
            if (paramStation.PressBeamMoveDirection == 1)
            {
                bool calcByNeedObjs = false;
                double panelPressLength = paramStation.DoorWalletPressLengthX;
                double panelCenter = (mMaxX + mMinX) * 0.5;
                if (bForward)
                {
                    // Forward needs the beam at or above each feature's GetMaxXToolSafeCoor value
                    // plus half the press length minus the bias. Example: a value of 720, press
                    // length 200 and bias 50 give 720 + 100 - 50 = 770, which exceeds a range
                    // maximum of 750, so the list is split by centre; a value of 700 gives 750,
                    // which fits, and every feature is kept.
                    if (objs.Max(o => CommonHelper.GetMaxXToolSafeCoor(paramStation, o)) + panelPressLength * 0.5 - paramStation.DoorWalletPressMoveBias > limitrange.Max)
                    {
                        calcByNeedObjs = true;
                    }
                    if (!calcByNeedObjs)
                    {
                        retObjs.AddRange(objs);
                    }
                    else
                    {
                        foreach (var obj in objs)
                        {
                            // A feature whose centre lies exactly on the panel centre is excluded
                            // by both this test and the reverse one.
                            if ((obj.XMin + obj.XMax) * 0.5 < panelCenter)
                            {
                                retObjs.Add(obj);
                            }
                        }
                    }
                }
                else
                {
                    // Reverse mirrors the check: the beam must sit at or below the
                    // GetMinXToolSafeCoor value minus half the press length minus the bias, and a
                    // result under the range minimum triggers the split.
                    if (objs.Min(o => CommonHelper.GetMinXToolSafeCoor(paramStation, o)) - panelPressLength * 0.5 - paramStation.DoorWalletPressMoveBias < limitrange.Min)
                    {
                        calcByNeedObjs = true;
                    }
                    if (!calcByNeedObjs)
                    {
                        retObjs.AddRange(objs);
                    }
                    else
                    {
                        foreach (var obj in objs)
                        {
                            if ((obj.XMin + obj.XMax) * 0.5 > panelCenter)
                            {
                                retObjs.Add(obj);
                            }
                        }
                    }
                }
                
            }
            if (paramStation.PressBeamMoveDirection == 2)
            {
                bool calcByNeedObjs = false;
                // Along Y no press length is applied, so only the coordinate and the bias set each
                // feature's required position.
                double panelPressLength = 0;
                double panelCenter = (mMaxY + mMinY) * 0.5;
                if (bForward)
                {
                    if (objs.Max(o => CommonHelper.GetMaxYToolSafeCoor(paramStation, o)) + panelPressLength * 0.5 - paramStation.DoorWalletPressMoveBias > limitrange.Max)
                    {
                        calcByNeedObjs = true;
                    }
                    if (!calcByNeedObjs)
                    {
                        retObjs.AddRange(objs);
                    }
                    else
                    {
                        foreach (var obj in objs)
                        {
                            if ((obj.YMin + obj.YMax) * 0.5 < panelCenter)
                            {
                                retObjs.Add(obj);
                            }
                        }
                    }
                }
                else
                {
                    if (objs.Min(o => CommonHelper.GetMinYToolSafeCoor(paramStation, o)) - panelPressLength * 0.5 - paramStation.DoorWalletPressMoveBias < limitrange.Min)
                    {
                        calcByNeedObjs = true;
                    }
                    if (!calcByNeedObjs)
                    {
                        retObjs.AddRange(objs);
                    }
                    else
                    {
                        foreach (var obj in objs)
                        {
                            if ((obj.YMin + obj.YMax) * 0.5 > panelCenter)
                            {
                                retObjs.Add(obj);
                            }
                        }
                    }
                }
                
            }
            return retObjs;
        }

        /// <summary>
        /// Computes the beam position wpos for the features in objs and returns whether one was
        /// found; on failure wpos is set to -10000. objs is changed in place: features whose
        /// required position lies on the unreachable side of the range are removed, so afterwards
        /// the caller's list holds only the features the returned position serves.
        /// </summary>
        public static bool GetBeamPosByCamObjs(GlobalProcessParamUtil paramStation, List<BaseCamObject> objs, DoubleRange limitrange, CBasePanel panel, ref double wpos)
        {            
            // An inverted range, as GetLimitAxis can produce, leaves no position to choose.
            if (limitrange.Max < limitrange.Min)
            {
                wpos = -10000;
                return false;
            }
            double mMaxX = panel.MaxX;
            double mMinX = panel.MinX;
            double mMaxY = panel.MaxY;
            double mMinY = panel.MinY;
            
            bool bForward = true;
            if (paramStation.ToolMachineDirection == (int)ToolMachineDirectionEnum.BackFaceMachine || paramStation.ToolMachineDirection == (int)ToolMachineDirectionEnum.CustomAngleFront)
            {
                bForward = false;
            }
            double lastPos = wpos;
            if (paramStation.PressBeamMoveDirection == 1)
            {
                double panelPressLength = paramStation.DoorWalletPressLengthX;
                if (bForward)
                {
                    lastPos = Double.MinValue;
                    // Walking backwards keeps the indices of unvisited items valid when RemoveAt
                    // drops the current one.
                    for (int i = objs.Count - 1; i >= 0; i--)
                    {
                        BaseCamObject obj = objs[i];
                        // Forward takes the largest required position. Example: range 0..750,
                        // press length 200, bias 50 and GetMaxXToolSafeCoor values 300, 500 and
                        // 900 give 350, 550 and 1000; 1000 is above the range so that feature is
                        // removed, and wpos ends at 550.
                        double curLimitPos = CommonHelper.GetMaxXToolSafeCoor(paramStation, obj) + panelPressLength * 0.5 - paramStation.DoorWalletPressMoveBias;
                        if (curLimitPos <= limitrange.Max && curLimitPos >= limitrange.Min)
                        {
                            if (lastPos < curLimitPos)
                            {
                                lastPos = curLimitPos;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else if (curLimitPos < limitrange.Min && curLimitPos < limitrange.Max)
                        {
                            // A feature whose required position is below the range is satisfied
                            // anywhere, so the lower limit is used unless a larger value has
                            // already been found.
                            if (lastPos < limitrange.Min)
                            {
                                lastPos = limitrange.Min;
                            }
                            continue;
                        }
                        else
                        {
                            // A required position above the range cannot be reached, so the
                            // feature is dropped instead of failing the whole call.
                            objs.RemoveAt(i);
                            continue;
                        }
                    }
                    // Every remaining feature has set lastPos to its own value or to the range
                    // minimum, so any feature left means a position was found.
                    if (objs.Count > 0 && lastPos > Double.MinValue)
                    {
                        wpos = lastPos;
                        return true;
                    }
                }
                else
                {
                    lastPos = Double.MaxValue;
                    for (int i = objs.Count - 1; i >= 0; i--)
                    {
                        BaseCamObject obj = objs[i];
                        // Reverse keeps the smallest required position instead; with the same
                        // numbers, GetMinXToolSafeCoor values 400 and 600 give 250 and 450, so
                        // wpos is 250.
                        double curLimitPos = CommonHelper.GetMinXToolSafeCoor(paramStation, obj) - panelPressLength * 0.5 - paramStation.DoorWalletPressMoveBias;
                        if (curLimitPos <= limitrange.Max && curLimitPos >= limitrange.Min)
                        {
                            if (lastPos > curLimitPos)
                            {
                                lastPos = curLimitPos;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else if (curLimitPos > limitrange.Max && curLimitPos > limitrange.Min)
                        {
                            // A feature above the range is satisfied anywhere, so the upper limit
                            // is used unless a smaller value has already been found.
                            if (lastPos > limitrange.Max)
                            {
                                lastPos = limitrange.Max;
                            }
                            continue;
                        }
                        else
                        {
                            // In reverse the unreachable side is below the range.
                            objs.RemoveAt(i);
                            continue;
                        }
                    }
                    if (objs.Count > 0 && lastPos < Double.MaxValue)
                    {
                        wpos = lastPos;
                        return true;
                    }
                }
            }
            if (paramStation.PressBeamMoveDirection == 2)
            {
                // The Y branches repeat the X logic with GetMaxYToolSafeCoor and
                // GetMinYToolSafeCoor and a zero press length, so only the bias shifts each
                // coordinate.
                double panelPressLength = 0;
                if (bForward)
                {
                    lastPos = Double.MinValue;
                    for (int i = objs.Count - 1; i >= 0; i--)
                    {
                        BaseCamObject obj = objs[i];
                        double curLimitPos = CommonHelper.GetMaxYToolSafeCoor(paramStation, obj) + panelPressLength * 0.5 - paramStation.DoorWalletPressMoveBias;
                        if (curLimitPos <= limitrange.Max && curLimitPos >= limitrange.Min)
                        {
                            if (lastPos < curLimitPos)
                            {
                                lastPos = curLimitPos;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else if (curLimitPos < limitrange.Min && curLimitPos < limitrange.Max)
                        {
                            if (lastPos < limitrange.Min)
                            {
                                lastPos = limitrange.Min;
                            }
                            continue;
                        }
                        else
                        {
                            objs.RemoveAt(i);
                            continue;
                        }
                    }
                    if (objs.Count > 0 && lastPos > Double.MinValue)
                    {
                        wpos = lastPos;
                        return true;
                    }
                }
                else
                {
                    lastPos = Double.MaxValue;
                    for (int i = objs.Count - 1; i >= 0; i--)
                    {
                        BaseCamObject obj = objs[i];
                        double curLimitPos = CommonHelper.GetMinYToolSafeCoor(paramStation, obj) - panelPressLength * 0.5 - paramStation.DoorWalletPressMoveBias;
                        if (curLimitPos <= limitrange.Max && curLimitPos >= limitrange.Min)
                        {
                            if (lastPos > curLimitPos)
                            {
                                lastPos = curLimitPos;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        else if (curLimitPos > limitrange.Max && curLimitPos > limitrange.Min)
                        {
                            if (lastPos > limitrange.Max)
                            {
                                lastPos = limitrange.Max;
                            }
                            continue;
                        }
                        else
                        {
                            // As on X, removal here shrinks the caller's list.
                            objs.RemoveAt(i);
                            continue;
                        }
                    }
                    if (objs.Count > 0 && lastPos < Double.MaxValue)
                    {
                        wpos = lastPos;
                        return true;
                    }
                }
            }
            // Reached when every feature was removed, objs was empty, or PressBeamMoveDirection is
            // neither 1 nor 2.
            wpos = -10000;
            return false;
        }
        
    }
}
