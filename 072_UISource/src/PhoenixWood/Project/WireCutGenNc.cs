/*
 * Holds the wire-cut slicing parameters and turns them into an NC program written to a file.
 * Setting PartGuideGenNc to a non-blank path calls GenerateNcFile, which maps PartGuideDir to
 * signs for X and Y, gets the G-code text from GenerateNcPath and writes it as a hidden system
 * ASCII file. The result is recorded in IsGenerateSuccess. Every cutting parameter is read at that
 * moment, so all of them must be set before the path. CutDir chooses whether each cut runs along X
 * with the pieces stepped in Y, or the reverse.
 */
using System;
using System.Globalization;
using System.Text;
using System.Threading;
using Obledex.Phoenix.DeviceManager;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.Wood.UI;

namespace PhoenixWood.Project
{
    /// <summary>
    /// 线切-自动生成NC文件
    /// </summary>
    public class WireCutGenNc : SerializableObjectBase
    {
        /// <summary>
        /// Public fields backing the properties below. Both can be written, but GenerateNcPath
        /// reads only the properties.
        /// </summary>
        public double silkDiameter;
        public int cutPieces;
        public double xLen;
        public double yLen;
        /// <summary>
        /// Feed rates start at 5, the value emitted as the F word until they are configured; the
        /// other numeric parameters start at zero.
        /// </summary>
        public double xSpeed = 5;
        public double ySpeed = 5;
        public double xBDelay;
        public double yBDelay;
        public double retractSpeed = 5;
        public int partGuideDir;
        public int cutDir;
        /// <summary>
        /// Last non-blank path passed to PartGuideGenNc, empty until one is set.
        /// </summary>
        private string partGuideGenNc = string.Empty;        
        public double overCutLen;
        public bool isContinuProcess = false;

        public WireCutGenNc(string name)
            : base(name)
        { }

        /// <summary>
        /// Sets the Load flag inherited from SerializableObjectBase to true.
        /// </summary>
        public void Initialization()
        {
            this.Load = true;
        }

        /// <summary>
        /// 生成NC文件清理
        /// </summary>
        /// <param name="dirMoveX">x轴移动方向</param>
        /// <param name="dirMoveY">y轴移动方向</param>
        /// <returns></returns>
        public string GenerateNcPath(int dirMoveX, int dirMoveY)
        {
            // The program uses absolute coordinates (G90) from the origin. It starts with a rapid
            // G00 move to X0 Y0, and every retract returns to 0 on the cut axis.
            double xPos = 0; double yPos = 0;
            StringBuilder stringBuilder = new StringBuilder();
            CultureInfo previousCulture = Thread.CurrentThread.CurrentCulture;
            // Interpolated numbers follow the thread culture, so the invariant culture is forced
            // to print decimals with a point, as in X12.5 rather than X12,5. The previous culture
            // is put back before returning.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // CutDir 0 cuts along X and steps along Y, and 1 swaps the axes. Any other value
            // produces an empty program.
            if (CutDir == 0)
            {
                stringBuilder.AppendLine($"G90 G00 X{xPos} Y{yPos}");
                // Each pass feeds to XLen, dwells, issues M2002, feeds on by OverCutLen, dwells,
                // issues M2002 again, then retracts to 0 at RetractSpeed. With XLen 100,
                // OverCutLen 5 and dirMoveX -1, the moves are X-100, X-105, then X0.
                stringBuilder.AppendLine($"G90 G01 X{xPos + (XLen * dirMoveX)} F{XSpeed}");
                // The delay properties are in seconds and are scaled by 1000 for the P word, so an
                // XBDelay of 0.5 prints P500.
                stringBuilder.AppendLine($"G04 P{XBDelay * 1000}");
                stringBuilder.AppendLine("M2002");
                stringBuilder.AppendLine($"G90 G01 X{xPos + (XLen + OverCutLen) * dirMoveX} F{XSpeed}");
                stringBuilder.AppendLine($"G04 P{XBDelay * 1000}");
                stringBuilder.AppendLine("M2002");
                stringBuilder.AppendLine($"G90 G01 X{xPos} F{RetractSpeed}");

                // The pass above is piece 0. The loop adds pieces 1 to CutPieces-1, giving
                // CutPieces passes in total, and a count of 1 or less gives only the first pass.
                for (int i = 1; i < CutPieces; i++)
                {
                    // Each piece is offset by its width plus the wire diameter. With YLen 20,
                    // SilkDiameter 0.3 and dirMoveY 1, piece 2 starts at Y40.6.
                    stringBuilder.AppendLine($"G90 G01 Y{yPos + i * (YLen + SilkDiameter) * dirMoveY} F{YSpeed}");
                    stringBuilder.AppendLine($"G04 P{YBDelay * 1000}");
                    stringBuilder.AppendLine($"G90 G01 X{xPos + (XLen * dirMoveX)} F{XSpeed}");
                    stringBuilder.AppendLine($"G04 P{XBDelay * 1000}");
                    stringBuilder.AppendLine("M2002");
                    stringBuilder.AppendLine($"G90 G01 X{xPos + (XLen + OverCutLen) * dirMoveX} F{XSpeed}");
                    stringBuilder.AppendLine($"G04 P{XBDelay * 1000}");
                    stringBuilder.AppendLine("M2002");
                    stringBuilder.AppendLine($"G90 G01 X{xPos} F{RetractSpeed}");
                }
            }
            else if (CutDir == 1)
            {
                // The pass structure is the same with the axes exchanged. The cut runs along Y for
                // XLen plus OverCutLen using the Y speed and delay, and each later piece is offset
                // along X by i times YLen plus SilkDiameter.
                stringBuilder.AppendLine($"G90 G00 X{xPos} Y{yPos}");
                stringBuilder.AppendLine($"G90 G01 Y{yPos + (XLen * dirMoveY)} F{YSpeed}");
                stringBuilder.AppendLine($"G04 P{YBDelay * 1000}");
                stringBuilder.AppendLine("M2002");
                stringBuilder.AppendLine($"G90 G01 Y{yPos + (XLen + OverCutLen) * dirMoveY} F{YSpeed}");
                stringBuilder.AppendLine($"G04 P{YBDelay * 1000}");
                stringBuilder.AppendLine("M2002");
                stringBuilder.AppendLine($"G90 G01 Y{yPos} F{RetractSpeed}");

                for (int i = 1; i < CutPieces; i++)
                {
                    stringBuilder.AppendLine($"G90 G01 X{xPos + (i * (YLen + SilkDiameter) * dirMoveX)} F{XSpeed}");
                    stringBuilder.AppendLine($"G04 P{XBDelay * 1000}");
                    stringBuilder.AppendLine($"G90 G01 Y{yPos + (XLen * dirMoveY)} F{YSpeed}");
                    stringBuilder.AppendLine($"G04 P{YBDelay * 1000}");
                    stringBuilder.AppendLine("M2002");
                    stringBuilder.AppendLine($"G90 G01 Y{yPos + (XLen + OverCutLen) * dirMoveY} F{YSpeed}");
                    stringBuilder.AppendLine($"G04 P{YBDelay * 1000}");
                    stringBuilder.AppendLine("M2002");
                    stringBuilder.AppendLine($"G90 G01 Y{yPos} F{RetractSpeed}");
                }
            }
            // Restoring the caller's culture keeps the invariant setting from carrying over to
            // other code on this thread.
            Thread.CurrentThread.CurrentCulture = previousCulture;
            return stringBuilder.ToString();
        }
        /// <summary>
        /// 生成nc文件
        /// </summary>
        /// <param name="ncfilepath">临时NC文件的路径</param>
        /// <returns></returns>
        public bool GenerateNcFile(string ncfilepath)
        {
            // Zero pieces produce no file and report failure, and any existing file at the path is
            // left untouched.
            if (CutPieces == 0)
            {
                return false;
            }
            var dirMoveX = 0;
            var dirMoveY = 0;
            // PartGuideDir sets the sign of each axis: 0 gives X+ Y+, 1 gives X+ Y-, 2 gives X-
            // Y-, and 3 gives X- Y+. Any other value leaves both signs at 0, so every cut and step
            // move stays at the origin.
            if (PartGuideDir == 0 || PartGuideDir == 1)
            {
                dirMoveX = 1;
            }
            else if (PartGuideDir == 2 || PartGuideDir == 3)
            {
                dirMoveX = -1;
            }
            if (PartGuideDir == 0 || PartGuideDir == 3)
            {
                dirMoveY = 1;
            }
            else if (PartGuideDir == 1 || PartGuideDir == 2)
            {
                dirMoveY = -1;
            }
            // The text is built in full before the file is touched, so generation does not depend
            // on file access.
            string genNc = GenerateNcPath(dirMoveX, dirMoveY);
            try
            {
                // The old file is removed first, so FileMode.Create starts from a fresh file
                // rather than one an earlier write already marked Hidden and System.
                System.IO.File.Delete(ncfilepath);
                using (System.IO.StreamWriter outputFile = new System.IO.StreamWriter(new System.IO.FileStream(ncfilepath, System.IO.FileMode.Create), Encoding.ASCII))
                {
                    outputFile.Write(genNc);
                    outputFile.Close();
                }
                // Hidden and System are added to the new file's existing attributes, which keeps
                // it out of normal directory views.
                System.IO.FileAttributes att = System.IO.File.GetAttributes(ncfilepath);
                System.IO.File.SetAttributes(ncfilepath, att | System.IO.FileAttributes.Hidden | System.IO.FileAttributes.System);
            }
            catch (System.IO.IOException e)
            {
                // Only I/O errors, such as a locked file or a missing directory, are logged with a
                // localized message and turned into false. Any other exception propagates to the
                // caller.
                Log.Error(Localizer.LS("PartGuide.GenerateFailed", "分片向导刀路生成失败!"), e.Message);
                return false;
            }
            catch (Exception)
            {
                throw;
            }
            return true;
        }

        /// <summary>
        /// 生成是否成功
        /// </summary>
        public bool IsGenerateSuccess { get; set; }
        /// <summary>
        /// 生成nc文件的路径
        /// </summary>
        public string PartGuideGenNc
        {
            get { return this.partGuideGenNc; }
            // A null or blank path is ignored, leaving the previous path and IsGenerateSuccess
            // unchanged.
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    return;
                }
                this.partGuideGenNc = value;
                // Every accepted assignment, even of the same path, regenerates the file from the
                // current parameters.
                this.IsGenerateSuccess = this.GenerateNcFile(value);
            }
        }
        /// <summary>
        /// 丝线直径
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Mod.SilkDiameter,丝线直径}")]
        [Attr("Desc", "${LS:Mod.SilkDiameter_Desc,丝线直径}")]
        [Attr("Tag", "Manufacturer,MC")]
        [Attr("Check", "{LE = 0, GE = 9999}")]
        public double SilkDiameter
        {
            get
            {
                return silkDiameter;
            }

            set
            {
                silkDiameter = value;
            }
        }

        /// <summary>
        /// 切割刀数
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Mod.CutPieces,切割刀数}")]
        [Attr("Desc", "${LS:Mod.CutPieces_Desc,切割刀数}")]
        [Attr("Tag", "Manufacturer,MC")]
        [Attr("Check", "{LE = 0, GE = 9999}")]
        public int CutPieces
        {
            get
            {
                return cutPieces;
            }

            set
            {
                cutPieces = value;
            }
        }
        /// <summary>
        /// 分片长度
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Mod.XLen,分片长度}")]
        [Attr("Desc", "${LS:Mod.XLen_Desc,分片长度}")]
        [Attr("Tag", "Manufacturer,MC")]
        [Attr("Unit", "mm")]
        [Attr("Check", "{LE = 0, GE = 9999}")]
        public double XLen
        {
            // In either CutDir, XLen is the cut length on the cutting axis and YLen is the piece
            // pitch before SilkDiameter is added.
            get
            {
                return xLen;
            }

            set
            {
                xLen = value;
            }
        }
        /// <summary>
        /// 分片宽度
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Mod.YLen,分片宽度}")]
        [Attr("Desc", "${LS:Mod.YLen_Desc,分片宽度}")]
        [Attr("Tag", "Manufacturer,MC")]
        [Attr("Unit", "mm")]
        [Attr("Check", "{LE = 0, GE = 9999}")]
        public double YLen
        {
            get
            {
                return yLen;
            }

            set
            {
                yLen = value;
            }
        }
        /// <summary>
        /// X进刀速度
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Mod.XSpeed,X进刀速度}")]
        [Attr("Desc", "${LS:Mod.XSpeed_Desc,X进刀速度}")]
        [Attr("Tag", "Manufacturer,MC")]
        [Attr("Unit", "mm/min")]
        [Attr("Check", "{LE = 0.001, GE = 9999}")]
        public double XSpeed
        {
            // The speeds carry a Check range starting at 0.001, while the lengths and delays start
            // at 0.
            get
            {
                return xSpeed;
            }

            set
            {
                xSpeed = value;
            }
        }
        /// <summary>
        /// X回弓延时
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Mod.XBDelay,X回弓延时}")]
        [Attr("Desc", "${LS:Mod.XBDelay_Desc,X回弓延时}")]
        [Attr("Tag", "Manufacturer,MC")]
        [Attr("Unit", "s")]
        [Attr("Check", "{LE = 0, GE = 9999}")]
        public double XBDelay
        {
            get
            {
                return xBDelay;
            }

            set
            {
                xBDelay = value;
            }
        }

        /// <summary>
        /// Y进刀速度
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Mod.YSpeed,Y进刀速度}")]
        [Attr("Desc", "${LS:Mod.YSpeed_Desc,Y进刀速度}")]
        [Attr("Tag", "Manufacturer,MC")]
        [Attr("Unit", "mm/min")]
        [Attr("Check", "{LE = 0.001, GE = 9999}")]
        public double YSpeed
        {
            get
            {
                return ySpeed;
            }

            set
            {
                ySpeed = value;
            }
        }
        /// <summary>
        /// Y回弓延时
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Mod.YBDelay,Y回弓延时}")]
        [Attr("Desc", "${LS:Mod.YBDelay_Desc,Y回弓延时}")]
        [Attr("Tag", "Manufacturer,MC")]
        [Attr("Unit", "s")]
        [Attr("Check", "{LE = 0, GE = 9999}")]
        public double YBDelay
        {
            get
            {
                return yBDelay;
            }

            set
            {
                yBDelay = value;
            }
        }
        /// <summary>
        /// 退刀速度
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Mod.RetractSpeed,退刀速度}")]
        [Attr("Desc", "${LS:Mod.RetractSpeed_Desc,退刀速度}")]
        [Attr("Tag", "Manufacturer,MC")]
        [Attr("Unit", "mm/min")]
        [Attr("Check", "{LE = 0.001, GE = 9999}")]
        public double RetractSpeed
        {
            get
            {
                return retractSpeed;
            }

            set
            {
                retractSpeed = value;
            }
        }
        /// <summary>
        /// 分片向导方向
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Mod.PartGuideDir,分片向导方向}")]
        [Attr("Desc", "${LS:Mod.PartGuideDir_Desc,分片向导方向}")]
        [Attr("Tag", "Manufacturer,MC")]
        public int PartGuideDir
        {
            get
            {
                return partGuideDir;
            }

            set
            {
                partGuideDir = value;
            }
        }
        /// <summary>
        /// 分片去芽方向
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Mod.CutDir,分片向导方向}")]
        [Attr("Desc", "${LS:Mod.CutDir_Desc,分片向导方向}")]
        [Attr("Tag", "Manufacturer,MC")]
        public int CutDir
        {
            get
            {
                return cutDir;
            }

            set
            {
                cutDir = value;
            }
        }

        /// <summary>
        /// 过切长度
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Mod.OverCutLen,过切长度}")]
        [Attr("Desc", "${LS:Mod.OverCutLen_Desc,过切长度}")]
        [Attr("Tag", "Manufacturer,MC")]
        [Attr("Unit", "mm")]
        [Attr("Check", "{LE = 0, GE = 9999}")]
        public double OverCutLen
        {
            get
            {
                return overCutLen;
            }

            set
            {
                overCutLen = value;
            }
        }

        /// <summary>
        /// 是否连续加工
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:Mod.IsContinuProcess,是否为连续加工}")]
        [Attr("Desc", "${LS:Mod.IsContinuProcess_Desc,是否为连续加工，是，加工不进入暂停，否，加工进入暂停。}")]
        [Attr("Tag", "Manufacturer,MC")]
        public bool IsContinuProcess
        {
            get
            {
                return isContinuProcess;
            }

            set
            {
                isContinuProcess = value;
            }
        }
    }
}
