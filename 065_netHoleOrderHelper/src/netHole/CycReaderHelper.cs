/*
 * Imports hole positions from an external program file into a panel. CycTranslateToHoleList picks
 * a reader by extension: .anc text goes to ReadAncToHole, and any other file is parsed as XML by
 * ReadCycToHole. Each reader turns every record into a CBaseHole with fixed edge-hole settings. It
 * passes the raw X and Y through UpdateActualX and UpdateActualY, which rebase them on the origin
 * corner read from the app's LabelPreviewViewOriginLocation property. The caller then shifts all
 * holes by one offset, from the quadrant their average lies in to destQuadrant, and appends them
 * to panel.Holes only when reading succeeded.
 */
using netCore;
using netDxf;
using netHoleModel;
using netModel.Enum;
using netToolLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;
using netModel.netHole;


namespace netHole
{
    public class CycReaderHelper
    {

        /// <summary>
        /// Corner of the panel that incoming coordinates are measured from. None (-1) leaves
        /// coordinates as read.
        /// </summary>
        public enum OriginLocation
        {
            None = -1,
            LeftDown = 0,
            LeftTop,

            RightTop,
            RightDown,
        }

        /// <summary>
        /// Returns false without touching the panel when the file is missing or its reader fails.
        /// Otherwise it appends the shifted holes after any already in panel.Holes and returns
        /// true.
        /// </summary>
        public static bool CycTranslateToHoleList(string sourceFilePath, CBasePanel panel, Quadrant destQuadrant)
        {

            List<CBaseHole> ret_Holes = new List<CBaseHole>();
            if (!File.Exists(sourceFilePath))
            {
                return false;
            }

            // The origin comes from an app property that may not exist. Without it the value stays
            // -1 and casts to None, and a number outside the enum also reaches the
            // unchanged-coordinate branches.
            OriginLocation originLocation = OriginLocation.None;
            int originValue = -1;
            if (PhoenixHelper.IsPropertyExist(Phoenix.G.App, "LabelPreviewViewOriginLocation"))
            {
                originValue = Phoenix.G.App.LabelPreviewViewOriginLocation;
            }
            originLocation = (OriginLocation)originValue;

            bool blSuccess = false;
            if (FileHelper.GetExtensionByPath(sourceFilePath).ToLower() == ".anc")
            {
                blSuccess = ReadAncToHole(sourceFilePath, panel, ret_Holes, originLocation);
            }
            else
            {
                blSuccess = ReadCycToHole(sourceFilePath, panel, ret_Holes, originLocation);
            }

            if (!blSuccess)
            {
                return false;
            }

            // The mean centre decides which quadrant the holes were drawn in. With no holes both
            // means are NaN, every comparison below fails, and the source stays NoQuadrant.
            double averageX = ret_Holes.Sum(hole => hole.CenterPoint.X) / ret_Holes.Count;
            double averageY = ret_Holes.Sum(hole => hole.CenterPoint.Y) / ret_Holes.Count;

            Vector3 offset = Vector3.Zero;
            Quadrant llqpSI_OutLinePoints = Quadrant.NoQuadrant;
            // Only strictly signed means count. A mean of exactly zero on either axis, or both
            // means positive, is treated as NoQuadrant.
            if (averageX < 0 && averageY > 0)
                llqpSI_OutLinePoints = Quadrant.SecondQuadrant;
            else if (averageX < 0 && averageY < 0)
                llqpSI_OutLinePoints = Quadrant.ThirdQuadrant;
            else if (averageX > 0 && averageY < 0)
                llqpSI_OutLinePoints = Quadrant.FourthQuadrant;
            // This first step moves the holes into the positive quadrant by adding the panel
            // length, the width, or both. With Length 600 and holes averaging (-300, 200), the
            // source is the second quadrant and offset.X becomes 600.
            switch (llqpSI_OutLinePoints)
            {

                case Quadrant.SecondQuadrant:
                    offset.X += panel.Length;
                    break;
                case Quadrant.ThirdQuadrant:
                    offset.X += panel.Length;
                    offset.Y += panel.Width;
                    break;
                case Quadrant.FourthQuadrant:
                    offset.Y += panel.Width;
                    break;
                case Quadrant.NoQuadrant:
                    break;
            }
            // This second step subtracts the same sizes for the requested quadrant, and any
            // unlisted value keeps the positive placement. Continuing the example with
            // ThirdQuadrant and Width 400, the offset becomes (0, -400), so a hole at (-100, 50)
            // goes to (-100, -350).
            switch (destQuadrant)
            {
                case Quadrant.SecondQuadrant:
                    offset.X -= panel.Length;
                    break;
                case Quadrant.ThirdQuadrant:
                    offset.X -= panel.Length;
                    offset.Y -= panel.Width;
                    break;
                case Quadrant.FourthQuadrant:
                    offset.Y -= panel.Width;
                    break;
                default:
                    break;
            }
            foreach (var item in ret_Holes)
            {
                // One offset is applied to every hole, so their layout relative to each other is
                // kept.
                item.CenterPoint += offset;
            }

            panel.Holes.AddRange(ret_Holes);

            return true;
        }
        /// <summary>
        /// Reads .anc text where a MSG"name" line carries X and Y, and optionally R, itself or on
        /// the line after it. Only such labels produce holes. Other lines are skipped.
        /// </summary>
        private static bool ReadAncToHole(string sourceFilePath, CBasePanel panel, List<CBaseHole> retHoles, OriginLocation originLocation)
        {
            try
            {
                string orderNo = Path.GetFileName(Path.GetDirectoryName(sourceFilePath));

                StringBuilder errStr = new StringBuilder(20);

                string text = File.ReadAllText(sourceFilePath);

                // An empty file counts as failure, so the caller adds nothing.
                if (string.IsNullOrEmpty(text))
                {
                    return false;
                }

                string labelBaseDir = FileHelper.GetFileDirByPath(sourceFilePath);

                // The name is the text between MSG" at the start of the line and the last quote on
                // that line, because .* is greedy.
                Regex reMessage = new Regex(@"^MSG\""(.*)\""");
                // X and Y accept an optional sign and an optional decimal part, so X-12.5 gives
                // -12.5. The first match in the text is the one used.
                Regex reX = new Regex(@"X([-+]?\d+(?:\.\d+)?) *");
                Regex reY = new Regex(@"Y([-+]?\d+(?:\.\d+)?) *");
                // R takes only the digits directly after the first R in the text. An R with no
                // digits gives an empty group, which TryParse turns into 0.
                Regex reR = new Regex(@"R(\d*)");

                // The header patterns need at least two digits in the quoted value, such as
                // BoardLength "600".
                Regex reBoardLength = new Regex(@"BoardLength *""(\d+)\.?\d+?"" *");
                Regex reBoardWidth = new Regex(@"BoardWidth *""(\d+)\.?\d+?"" *");


                // The file is read a second time, line by line, with the system default encoding.
                using (StreamReader streamReader = new StreamReader(sourceFilePath, Encoding.Default))
                {
                    string reader;
                    // Holds a line that was already read but not yet handled. When it is set, the
                    // next pass processes it and keeps the freshly read line in nextString as the
                    // line after it.
                    string lastMessageString = string.Empty;
                    bool startReadHole = false;
                    while ((reader = streamReader.ReadLine()) != null)
                    {
                        // A line carrying both BoardLength and BoardWidth is skipped only before
                        // the first other line. Once any other line has been seen, the header test
                        // stops.
                        if (!startReadHole && reBoardLength.IsMatch(reader) && reBoardWidth.IsMatch(reader))
                        {
                           
                        }
                        else
                        {
                            startReadHole = true;
                            string nextString = string.Empty;
                            if (!string.IsNullOrEmpty(lastMessageString))
                            {
                                nextString = reader;
                                reader = lastMessageString;
                            }
                            if (reMessage.IsMatch(reader))
                            {
                                // XY values after the name on the MSG line itself are used first.
                                string restString = reader.Substring(reMessage.Match(reader).Length);
                                // When the MSG line itself carries both X and Y after the name,
                                // those values are used. Otherwise the carried line supplies them,
                                // or if there is none, a newly read line does.
                                bool isSameLine = reX.IsMatch(restString) && reY.IsMatch(restString);
                                // Keeps the carried line so that it is not lost when the MSG
                                // line's own values are used.
                                string pendingString = nextString;
                                nextString = isSameLine ? restString : (string.IsNullOrEmpty(nextString) ? streamReader.ReadLine() : nextString);

                                // At end of file nextString is null, and no hole is made.
                                if (nextString != null && reX.IsMatch(nextString) && reY.IsMatch(nextString))
                                {
                                    CBaseHole item = new CBaseHole();
                                    item.LabelName = reMessage.Match(reader).Groups[1].ToString();
                                    item.LabelBaseDir = labelBaseDir;

                                    double temChar;
                                    double.TryParse(reX.Match(nextString).Groups[1].ToString(), out temChar);
                                    item.CenterPoint.X = UpdateActualX(temChar, panel.Length, originLocation);


                                    double.TryParse(reY.Match(nextString).Groups[1].ToString(), out temChar);
                                    item.CenterPoint.Y = UpdateActualY(temChar, panel.Width, originLocation);

                                    double.TryParse(reR.IsMatch(nextString) ? reR.Match(nextString).Groups[1].ToString() : "0", out item.RAngle);

                                    // Every hole gets the same fixed type, plane, depth, diameter
                                    // and status. Only the label, centre and RAngle come from the
                                    // file.
                                    item.MachineStyle = MachineStyleEnum.OnEdge;
                                    item.OperatePlane = OperatePlaneFlags.All;
                                    item.CenterPoint.Z = panel.Thickness;
                                    item.HoleType = HoleTypeFlags.ConnectHole;
                                    item.MachineStyle = MachineStyleEnum.OnEdge;
                                    item.Depth = 1;
                                    item.Diameter = 55.55;
                                    item.ProcessStatus = ProcessFlags.None;
                                    // LabelIndex is 1-based, in the order the holes are read.
                                    item.LabelIndex = retHoles.Count + 1;
                                    retHoles.Add(item);

                                    // After a hole, the next line to examine is the pending
                                    // carried line if the values came from the MSG line. Otherwise
                                    // it is a newly read line, and a null at end of file counts as
                                    // nothing carried.
                                    lastMessageString = isSameLine && !string.IsNullOrEmpty(pendingString) ? pendingString : streamReader.ReadLine();
                                }
                                else
                                {
                                    // A MSG line without usable values passes the line it looked
                                    // at on, so that line is examined as the next candidate.
                                    lastMessageString = nextString;
                                    continue;

                                }

                            }
                            else
                            {
                                // A non-MSG line is dropped. If it was a carried line, the fresh
                                // line read on this pass becomes the next carried one.
                                lastMessageString = nextString;
                            }

                        }

                    }

                }
            }
            catch (Exception ex)
            {
                // Any read or parse error is logged and reported as failure, so the caller
                // discards every hole read so far.
                Log.Warning(Localizer.LS("MultiFiles.FileInvaild", "文件内容不合法：") + ex.Message);
                return false;

            }

            return true;
        }

        /// <summary>
        /// Reads XML whose root has Cycle children, each holding Field elements with a Name and a
        /// Value attribute. One hole is made per Cycle.
        /// </summary>
        private static bool ReadCycToHole(string sourceFilePath, CBasePanel panel, List<CBaseHole> retHoles, OriginLocation originLocation)
        {
            try
            {
                string orderNo = Path.GetFileName(Path.GetDirectoryName(sourceFilePath));

                StringBuilder errStr = new StringBuilder(20);

                string text = File.ReadAllText(sourceFilePath);

                if (string.IsNullOrEmpty(text))
                {
                    return false;
                }

                string labelBaseDir = FileHelper.GetFileDirByPath(sourceFilePath);

                // Only Cycle elements that are direct children of the root are read.
                XElement el = XElement.Load(sourceFilePath);
                foreach (XElement cycleNode in el.Elements("Cycle"))
                {
                    CBaseHole item = new CBaseHole();
                    // A Field without a Name attribute throws here, and a matched Field without a
                    // Value attribute throws below. The catch turns either case into failure.
                    XElement[] labelName = cycleNode.Elements("Field").Where(delegate (XElement cycleChild)
                    {
                        return cycleChild.Attribute("Name").Value == "LabelName";
                    }).ToArray();
                    // Without a LabelName field, the label keeps the value a new CBaseHole starts
                    // with. When there are several, the first one wins.
                    item.LabelName = (labelName.Length == 0) ? item.LabelName : labelName[0].Attribute("Value").Value;
                    item.LabelBaseDir = labelBaseDir;

                    XElement[] xEl = cycleNode.Elements("Field").Where(delegate (XElement cycleChild)
                    {
                        return cycleChild.Attribute("Name").Value == "X";
                    }).ToArray();
                    double temChar;
                    // A missing or unreadable X becomes 0 before the origin adjustment.
                    double.TryParse(xEl.Length != 0 ? xEl[0].Attribute("Value").Value : "", out temChar);
                    item.CenterPoint.X = UpdateActualX(temChar,panel.Length,originLocation);

                    XElement[] yEl = cycleNode.Elements("Field").Where(delegate (XElement cycleChild)
                    {
                        return cycleChild.Attribute("Name").Value == "Y";
                    }).ToArray();
                    double.TryParse(yEl.Length != 0 ? yEl[0].Attribute("Value").Value : "", out temChar);
                    item.CenterPoint.Y = UpdateActualY(temChar, panel.Width, originLocation);


                    //R
                    XElement[] rEl = cycleNode.Elements("Field").Where(delegate (XElement cycleChild)
                    {
                        return cycleChild.Attribute("Name").Value == "R";
                    }).ToArray();

                    // A missing or unreadable R leaves RAngle at 0.
                    double.TryParse(rEl.Length != 0 ? rEl[0].Attribute("Value").Value : "" , out item.RAngle);


                    item.MachineStyle = MachineStyleEnum.OnEdge;
                    item.OperatePlane = OperatePlaneFlags.All;
                    item.CenterPoint.Z = panel.Thickness;
                    item.HoleType = HoleTypeFlags.ConnectHole;
                    item.MachineStyle = MachineStyleEnum.OnEdge;
                    item.Depth = 1;
                    item.Diameter = 55.55;
                    item.ProcessStatus = ProcessFlags.None;
                    item.LabelIndex = retHoles.Count + 1;
                    retHoles.Add(item);
                }
            }
            catch (Exception ex)
            {
                Log.Warning(Localizer.LS("MultiFiles.FileInvaild", "文件内容不合法：") + ex.Message);
                return false;

            }

            return true;
        }

        /// <summary>
        /// Left-side origins return |X|, and right-side origins return the panel length minus |X|.
        /// For length 600 and X -150 with RightTop, the result is 450. None and unknown values
        /// return X unchanged.
        /// </summary>
        static double UpdateActualX(double oldX, double plateLength,OriginLocation originLocation)
            {
                switch (originLocation)
                {
                    case OriginLocation.LeftDown:
                    case OriginLocation.LeftTop:
                        return Math.Abs(oldX);
                    case OriginLocation.RightTop:
                    case OriginLocation.RightDown:
                        return plateLength - Math.Abs(oldX);
                    default:
                        return oldX;
                }
            }


        /// <summary>
        /// Top origins return |Y|, and bottom origins return the width minus |Y|. For width 400 and
        /// Y 100 with LeftDown, the result is 300. Other values keep Y unchanged.
        /// </summary>
        static double UpdateActualY(double oldY, double plateWidth,OriginLocation originLocation)
        {
            switch (originLocation)
            {
                case OriginLocation.LeftTop:
                case OriginLocation.RightTop:
                    return Math.Abs(oldY);
                case OriginLocation.LeftDown:
                case OriginLocation.RightDown:
                    return plateWidth - Math.Abs(oldY);
                default:
                    return oldY;
            }
        }
    }
}
