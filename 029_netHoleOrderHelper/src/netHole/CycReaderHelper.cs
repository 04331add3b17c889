/*
 * Imports label positions from an .anc text file or an XML cycle file into a panel as hole
 * objects. CycTranslateToHoleList picks a reader by file extension. Each reader builds CBaseHole
 * objects with fixed machining values and maps their coordinates through UpdateActualX and
 * UpdateActualY, using the origin corner taken from the application settings. The collected holes
 * are then shifted by one vector that moves their average position from its source quadrant into
 * the requested one, and only then appended to panel.Holes. A missing file or a failed read adds
 * nothing to the panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using netHoleModel;
using netModel.Enum;
using System.Xml.Linq;
using netDxf;
using Obledex.Phoenix.Framework;
using netToolLib;
using netModel;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;
using netCore;
using System.Text.RegularExpressions;

namespace netHole
{
    public class CycReaderHelper
    {
        /// <summary>
        /// Corner of the panel that label coordinates are measured from; None (-1) leaves
        /// coordinates exactly as read.
        /// </summary>
        public enum OriginLocation
        {
            None = -1,
            LeftDown = 0,
            LeftTop,
            RightTop,
            RightDown,
        }

        public static bool CycTranslateToHoleList(string sourceFilePath, CBasePanel panel, Quadrant destQuadrant)
        {
            List<CBaseHole> holes = new List<CBaseHole>();
            if (!File.Exists(sourceFilePath))
            {
                return false;
            }
            OriginLocation originLocation = OriginLocation.None;
            int oldOriginLocation = -1;
            // The origin comes from the application's LabelPreviewViewOriginLocation when that
            // property exists; otherwise -1 casts to OriginLocation.None.
            if (PhoenixHelper.IsPropertyExist(Phoenix.G.App, "LabelPreviewViewOriginLocation"))
                oldOriginLocation = Phoenix.G.App.LabelPreviewViewOriginLocation;
            originLocation = (OriginLocation)oldOriginLocation;

            bool result = false;
            // The extension is compared case-insensitively; any other extension is read as XML
            // cycle data.
            if (FileHelper.GetExtensionByPath(sourceFilePath).ToLower() == ".anc")
            {
                result = ReadAncToHole(sourceFilePath, panel, holes, originLocation);
            }
            else
            {
                result = ReadCycToHole(sourceFilePath, panel, holes, originLocation);
            }
            if (!result)
            {
                return false;
            }
            //规整化孔位的位置，向原点靠拢
            double sumX = holes.Sum(hole => hole.CenterPoint.X) / holes.Count;
            double sumY = holes.Sum(hole => hole.CenterPoint.Y) / holes.Count;
            Vector3 moveVector = Vector3.Zero;
            Quadrant sourceQuadrant = Quadrant.OriginPoint;
            // Only the three quadrants with a negative coordinate are detected; an average that is
            // positive or zero on both axes stays OriginPoint.
            if (sumX < 0 && sumY > 0) sourceQuadrant = Quadrant.LeftUp;
            else if (sumX < 0 && sumY < 0) sourceQuadrant = Quadrant.LeftDown;
            else if (sumX > 0 && sumY < 0) sourceQuadrant = Quadrant.RightDown;
            // The first switch moves the set into the positive quadrant and the second moves it
            // into destQuadrant. Example: panel 800 x 600, average (-300, -200) gives LeftDown and
            // vector (800, 600); a RightDown destination then subtracts 600 from Y, leaving (800,
            // 0).
            switch (sourceQuadrant)
            {
                case Quadrant.LeftUp:
                    moveVector.X += panel.Length;
                    break;
                case Quadrant.LeftDown:
                    moveVector.X += panel.Length;
                    moveVector.Y += panel.Width;
                    break;
                case Quadrant.RightDown:
                    moveVector.Y += panel.Width;
                    break;
            }
            // Any destination other than these three cases subtracts nothing, so the holes stay in
            // the positive quadrant.
            switch (destQuadrant)
            {
                case Quadrant.LeftUp:
                    moveVector.X -= panel.Length;
                    break;
                case Quadrant.LeftDown:
                    moveVector.X -= panel.Length;
                    moveVector.Y -= panel.Width;
                    break;
                case Quadrant.RightDown:
                    moveVector.Y -= panel.Width;
                    break;
            }
            foreach (var item in holes)
            {
                // Every hole gets the same offset, so their layout relative to each other is kept.
                item.CenterPoint += moveVector;
            }
            panel.Holes.AddRange(holes);
            return true;
        }

        /// <summary>
        /// Parses a line-based text format where an MSG"name" entry is followed by X, Y and
        /// optional R values, either on the same line or on a following line.
        /// </summary>
        private static bool ReadAncToHole(string sourceFilePath, CBasePanel panel, List<CBaseHole> retHoles, OriginLocation originLocation)
        {
            try
            {
                // An empty file returns false before parsing; the text read here is used only for
                // this check, and the stream below reads the file again.
                if (string.IsNullOrEmpty(System.IO.File.ReadAllText(sourceFilePath)))
                {
                    return false;
                }
                string dir = FileHelper.GetFileDirByPath(sourceFilePath);
                //MSG
                Regex regNameGroup = new Regex(@"^MSG""(.*)""");
                //X
                Regex regPositionX = new Regex(@"X([-+]?\d+(?:\.\d+)?) *");
                //Y
                Regex regPositionY = new Regex(@"Y([-+]?\d+(?:\.\d+)?) *");
                //R
                Regex regAngleZ = new Regex(@"R(\d*)");
                //BoardLength
                Regex regLength = new Regex("BoardLength *\"(\\d+)\\.?\\d+?\" *");
                //BoardWidth
                Regex regheight = new Regex("BoardWidth *\"(\\d+)\\.?\\d+?\" *");
                // With these patterns a line such as MSG"A1" X-12.5 Y30 R90 yields name A1, X
                // -12.5, Y 30 and R 90. R captures only unsigned digits.
                using (StreamReader rd = new StreamReader(sourceFilePath, Encoding.Default))
                {
                    // effectiveLine carries a line that was read ahead in one pass, so the next
                    // pass examines it as its current line.
                    string line, effectiveLine = string.Empty;
                    bool isHasStart = false;
                    while ((line = rd.ReadLine()) != null)
                    {
                        // Lines are skipped only while every line so far contains both BoardLength
                        // and BoardWidth; once any line enters, isHasStart lets every later line
                        // in.
                        if (isHasStart || !regLength.IsMatch(line) || !regheight.IsMatch(line))
                        {
                            isHasStart = true;
                            //Match in the same line firstly,there is no match in the different lines.
                            string xyLine = string.Empty;
                            // When a line was carried over, it becomes the line to examine and the
                            // line just read is held as the candidate XY line.
                            if (!string.IsNullOrEmpty(effectiveLine))
                            {
                                xyLine = line;
                                line = effectiveLine;
                            }
                            if (regNameGroup.IsMatch(line))//寻找匹配的MSG字符串
                            {
                                // XY values after the name on the MSG line itself are used first.
                                string restLine = line.Substring(regNameGroup.Match(line).Length);
                                // isSameLine is true when both X and Y appear after the quoted
                                // name on the MSG line itself.
                                bool isSameLine = regPositionX.IsMatch(restLine) && regPositionY.IsMatch(restLine);
                                string pendingLine = xyLine;
                                // Otherwise the coordinates come from the line already read ahead,
                                // or else a fresh line is read; null at end of file skips the
                                // hole.
                                xyLine = isSameLine ? restLine : (string.IsNullOrEmpty(xyLine) ? rd.ReadLine() : xyLine);
                                // If no X and Y are found, the candidate line is kept as the next
                                // line to examine, so a following MSG line is not lost.
                                if (xyLine != null && regPositionX.IsMatch(xyLine) && regPositionY.IsMatch(xyLine))//匹配的数据中有XYR
                                {
                                    CBaseHole hole = new CBaseHole();
                                    hole.LabelName = regNameGroup.Match(line).Groups[1].ToString();
                                    hole.LabelBaseDir = dir;
                                    double xPos, yPos;
                                    // A failed TryParse leaves 0; the raw value is then mapped
                                    // according to the origin corner.
                                    double.TryParse(regPositionX.Match(xyLine).Groups[1].ToString(), out xPos);
                                    hole.CenterPoint.X = UpdateActualX(xPos, panel.Length, originLocation);
                                    double.TryParse(regPositionY.Match(xyLine).Groups[1].ToString(), out yPos);
                                    hole.CenterPoint.Y = UpdateActualY(yPos, panel.Width, originLocation);
                                    // Without an R value the angle is parsed from "0".
                                    double.TryParse(regAngleZ.IsMatch(xyLine) ? regAngleZ.Match(xyLine).Groups[1].ToString() : "0", out hole.RAngle);
                                    // Every imported hole gets the same fixed values: numeric
                                    // machine style, top face at panel thickness, depth 1 and
                                    // diameter 55.55. LabelIndex is 1-based in read order.
                                    hole.MachineStyle = MachineStyleEnum.NUM;
                                    hole.OperatePlane = OperatePlaneFlags.TopFace;
                                    hole.CenterPoint.Z = panel.Thickness;
                                    hole.HoleType = HoleTypeFlags.None;
                                    hole.MachineStyle = MachineStyleEnum.NUM;
                                    hole.Depth = 1;
                                    hole.Diameter = 55.55;
                                    hole.ProcessStatus = ProcessFlags.Normal;
                                    hole.LabelIndex = retHoles.Count + 1;
                                    retHoles.Add(hole);
                                    // When X and Y came from the MSG line, any read-ahead line is
                                    // examined next; otherwise a new line is read, so a separate
                                    // XY line is consumed and not parsed again.
                                    effectiveLine = isSameLine && !string.IsNullOrEmpty(pendingLine) ? pendingLine : rd.ReadLine();
                                }
                                else
                                {
                                    //For the next cycle,as the first line of the next cycle.
                                    effectiveLine = xyLine;
                                }
                            }
                            else
                            {
                                // A non-MSG line is dropped, and any read-ahead line becomes the
                                // next line to examine.
                                effectiveLine = xyLine;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception logs a warning and returns false; holes already added stay in
                // retHoles, but the caller does not add them to the panel.
                Log.Warning(Localizer.LS("MultiFiles.FileInvaild", "文件内容不合法：") + ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reads an XML file whose root holds Cycle elements, each with Field children identified
        /// by a Name attribute and carrying a Value attribute.
        /// </summary>
        private static bool ReadCycToHole(string sourceFilePath, CBasePanel panel, List<CBaseHole> retHoles, OriginLocation originLocation)
        {
            try
            {
                if (string.IsNullOrEmpty(System.IO.File.ReadAllText(sourceFilePath)))
                {
                    return false;
                }
                string dir = FileHelper.GetFileDirByPath(sourceFilePath);
                foreach (var item in XElement.Load(sourceFilePath).Elements("Cycle"))
                {
                    CBaseHole hole = new CBaseHole();
                    // A Field without a Name attribute makes Attribute return null and .Value
                    // throw, which ends the read in the catch.
                    var xElements = item.Elements("Field").Where(item1 => item1.Attribute("Name").Value == "LabelName").ToArray();
                    // A missing LabelName field keeps the hole's default name; when fields are
                    // duplicated, the first match wins.
                    hole.LabelName = xElements.Length == 0 ? hole.LabelName : xElements[0].Attribute("Value").Value;
                    hole.LabelBaseDir = dir;
                    double position;
                    var xPosLocation = item.Elements("Field").Where(item1 => item1.Attribute("Name").Value == "X").ToArray();
                    // A missing X field parses the empty string and leaves 0, which is still
                    // mapped by the origin corner; with a right-side origin, for example, it
                    // becomes the panel length.
                    double.TryParse(xPosLocation.Length == 0 ? "" : xPosLocation[0].Attribute("Value").Value, out position);
                    hole.CenterPoint.X = UpdateActualX(position, panel.Length, originLocation);
                    var yPosLocation = item.Elements("Field").Where(item1 => item1.Attribute("Name").Value == "Y").ToArray();
                    double.TryParse(yPosLocation.Length == 0 ? "" : yPosLocation[0].Attribute("Value").Value, out position);
                    hole.CenterPoint.Y = UpdateActualY(position, panel.Width, originLocation);
                    var rPosLocation = item.Elements("Field").Where(item1 => item1.Attribute("Name").Value == "R").ToArray();
                    double.TryParse(rPosLocation.Length == 0 ? "" : rPosLocation[0].Attribute("Value").Value, out hole.RAngle);
                    hole.MachineStyle = MachineStyleEnum.NUM;
                    hole.OperatePlane = OperatePlaneFlags.TopFace;
                    hole.CenterPoint.Z = panel.Thickness;
                    hole.HoleType = HoleTypeFlags.None;
                    hole.MachineStyle = MachineStyleEnum.NUM;
                    hole.Depth = 1;
                    hole.Diameter = 55.55;
                    hole.ProcessStatus = ProcessFlags.Normal;
                    hole.LabelIndex = retHoles.Count + 1;
                    retHoles.Add(hole);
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
        /// Left origins keep the magnitude of X, and right origins measure from the far edge.
        /// Example: length 800 and X -100 give 100 for LeftDown and 700 for RightTop; None returns
        /// X unchanged, sign included.
        /// </summary>
        private static double UpdateActualX(double oldX, double plateLength, OriginLocation originLocation)
        {
            switch (originLocation)
            {
                case OriginLocation.LeftDown:
                case OriginLocation.LeftTop:
                    return Math.Abs(oldX); ;
                case OriginLocation.RightTop:
                case OriginLocation.RightDown:
                    return plateLength - Math.Abs(oldX);
                case OriginLocation.None:
                default:
                    return oldX;
            }
        }
        /// <summary>
        /// Top origins keep |Y|, and bottom origins give width - |Y|; for example, width 600 and Y
        /// 150 with LeftDown give 450.
        /// </summary>
        private static double UpdateActualY(double oldY, double plateWidth, OriginLocation originLocation)
        {
            switch (originLocation)
            {
                case OriginLocation.LeftTop:
                case OriginLocation.RightTop:
                    return Math.Abs(oldY); ;
                case OriginLocation.LeftDown:
                case OriginLocation.RightDown:
                    return plateWidth - Math.Abs(oldY);
                case OriginLocation.None:
                default:
                    return oldY;
            }
        }
    }
}
