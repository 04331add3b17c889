/*
 * Builds one G-code file from a single .nc toolpath by repeating it once for each array, mirror or
 * rotation copy, and wraps each copy in Parser command lines. A Lua or UI caller sets ArrayParam
 * and TransFormParam and then calls Generate, which does the work on a worker task.
 * GenerateTaskDefinition fills the paired before/after maps and ItemsCount. PathPreprocess copies
 * the input into a shared temp file without program-end tokens. GeneratePathFile then writes the
 * temp body into the output once per item. Progress, the cancellation source and the running flag
 * are instance fields shared by these steps, and the isRunning check ignores Generate calls while
 * a run is in progress.
 */
using LuaNet;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.UI.Interactions;

namespace PhoenixWood.Project
{
    /// <summary>
    /// Holds the transform settings and per-run state behind a single lazily created instance.
    /// </summary>
    public class AdvProcessGenerator : SerializableObjectBase
    {
        /// <summary>
        /// Matches M30, M2, M02 or O1 as a whole token, together with a bordering semicolon. For
        /// example, "G0 X1;M30" becomes "G0 X1", while "M200" is kept because no word boundary
        /// follows M2.
        /// </summary>
        private static readonly Regex ControlPattern = new Regex(
            @"(^|\b|;)(M30|M2|M02|O1)(\b|;|$)",
            RegexOptions.Compiled | RegexOptions.CultureInvariant);
        /// <summary>
        /// Maps the rotation transform types to the R value written into Parser.RotateOn. Any other
        /// key throws, so it is read only after GenerateTaskDefinition has checked for types 3 to
        /// 5.
        /// </summary>
        private static readonly Dictionary<int, string> RotateDict = new Dictionary<int, string>
        {
            { 3, "-90" },
            { 4, "-180" },
            { 5, "90" }
        };

        private static AdvProcessGenerator instance;
        // 刀路子项个数
        private int ItemsCount = 0;
        /// <summary>
        /// One fixed temp file shared by every run: PathPreprocess writes it, and GeneratePathFile
        /// reads it back once per item and deletes it after a successful write.
        /// </summary>
        private static string TempFilePath = Path.Combine(Path.GetTempPath(), "TempAdvPath.nc");
        // 刀路矩阵入前后定义MAP
        private Dictionary<int, string> BeforeTaskDict;
        // 刀路矩阵出前后定义MAP
        private Dictionary<int, string> AfterTaskDict;
        // 进度百分比
        private int progressValue;
        // 取消操作
        private CancellationTokenSource cancel;
        // 是否已经初始化过
        private bool isInitialized;
        // 运行标识符
        private bool isRunning;
        // 总行数
        private int totalLineCount;
        // 本次生成是否成功
        private bool generateSucceeded;

        public ArrayProcessParam ArrayParam { get; set; }
        public TransFormProcessParam TransFormParam { get; set; }
        // 刀路长度最大值 默认1G
        public long MaxFileSize { get; set; } = 1024 * 1024 * 1024;
        /// <summary>
        /// Creates the object on first access with the name "AdvProcessGenerator", without locking.
        /// The constructor is private, so this is the only way to get an instance.
        /// </summary>
        public static AdvProcessGenerator Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AdvProcessGenerator("AdvProcessGenerator");
                }
                return instance;
            }
        }

        private bool enable;
        /// <summary>
        /// The Param and Attr attributes carry localization keys with fallback text for the name
        /// and description. Generate, Cancel and ResetProgress never read Enable.
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:AdvProcessGenerator.Enable,高级加工是否生成G码}")]
        [Attr("Desc", "${LS:AdvProcessGenerator.Enable_Desc,是否开启高级加工生成G码文件功能。是：高级加工中开启生成加工G码文件功能；否：使用默认高级加工。}")]
        [Attr("Tag", "Manufacturer,MC")]
        public bool Enable
        {
            get { return enable; }
            set
            {
                if (value != enable)
                {
                    enable = value;
                }
            }
        }

        // 进度 
        public int ProgressValue
        {
            // Clamps what readers see to 0–100, because the worker writes progressValue directly
            // rather than through this setter.
            get
            {
                if (progressValue < 0)
                    return 0;
                if (progressValue > 100)
                    return 100;
                return progressValue;
            }
            private set
            {
                if (value != progressValue)
                {
                    progressValue = value;
                }
            }
        }

        // 生成完毕后触发
        public event EventHandler Generated;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name"></param>
        private AdvProcessGenerator(string name) : base(name)
        {
            // Starts with empty item maps and default parameter objects; ItemsCount stays 0 until
            // GenerateTaskDefinition runs.
            BeforeTaskDict = new Dictionary<int, string>();
            AfterTaskDict = new Dictionary<int, string>();
            ArrayParam = new ArrayProcessParam();
            TransFormParam = new TransFormProcessParam();
            progressValue = 0;
            ItemsCount = 0;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Initialize()
        {
            // Repeat calls return here, so registration happens only once.
            if (isInitialized)
                return;
            // Hands this type and the singleton to LUA_CLR under the AdvProcessGenerator tag; the
            // LuaFunction-marked Generate, Cancel and ResetProgress are the members meant for Lua.
            LUA_CLR.RegistFunctionsWithTag(Scripts.Lua, typeof(AdvProcessGenerator), Instance, "AdvProcessGenerator");
            Load = true;
            isInitialized = true;
        }

        //G码生成文件，并生成矩阵加工后的文件
        /// <summary>
        /// 生成G码文件
        /// </summary>
        /// <param name="inputFilePath"></param>
        /// <param name="outputFilePath"></param>
        [LuaFunction]
        public async void Generate(string inputFilePath, string outputFilePath, bool isDeleteInputFile = false)
        {
            // A call made while a run is active is ignored without any log entry. The flag is
            // cleared in finally whatever the outcome.
            if (isRunning)
            {
                return;
            }
            isRunning = true;
            // A new source is created for each run. Cancel reaches it through this field, and the
            // worker polls cancel.Token directly.
            cancel = new CancellationTokenSource();
            try
            {
                // The token passed to Task.Run only stops the delegate from starting; after that,
                // cancellation is seen only through polling in the two line loops. Because this
                // method is async void, callers cannot await it and learn the result from
                // Generated and ProgressValue.
                await Task.Run(() =>
                {
                    GenerateAsync(inputFilePath, outputFilePath);
                }, cancel.Token);
                // The input is deleted only after a run that produced the output file.
                if (isDeleteInputFile && generateSucceeded && File.Exists(inputFilePath))
                {
                    File.Delete(inputFilePath);
                }
            }
            catch (OperationCanceledException)
            {
                // Reached if the token is cancelled before Task.Run starts the delegate, or during
                // the read/write loops, where PathPreprocess and GeneratePathFile rethrow it.
                progressValue = 0;
                // Resetting progressValue makes a cancelled run report 0.
                Log.Information(Localizer.LS("AdvProcessGenerator.CancelGenerate", "取消生成成功。"));
            }
            finally
            {
                isRunning = false;
                // Disposed and nulled, so a later Cancel finds no source and does nothing.
                cancel?.Dispose();
                cancel = null;
            }
        }

        // 操作取消
        [LuaFunction]
        public void Cancel()
        {
            // Without an active run, or after the first cancel request, this does nothing and logs
            // nothing.
            if (cancel != null && !cancel.IsCancellationRequested)
            {
                cancel?.Cancel();
                Log.Information(Localizer.LS("AdvProcessGenerator.Cancel", "取消生成刀路。"));
            }
        }

        // 进度重置
        [LuaFunction]
        public void ResetProgress()
        {
            // Writes the field directly; a running worker can overwrite it on its next progress
            // step.
            progressValue = 0;
        }

        /// <summary>
        /// 生成器启动线程
        /// </summary>
        /// <param name="inputFilePath"></param>
        /// <param name="outputFilePath"></param>
        private void GenerateAsync(string inputFilePath, string outputFilePath)
        {
            // Item definitions must be built first, because PathPreprocess uses ItemsCount for the
            // size limit and the progress scale, and GeneratePathFile loops over both maps.
            // generateSucceeded becomes true only after both steps succeed, and Generate checks it
            // before deleting the input.
            progressValue = 0;
            generateSucceeded = false;
            GenerateTaskDefinition();
            if (!PathPreprocess(inputFilePath))
            {
                Log.Warning(Localizer.LS("AdvProcessGenerator.FileFailed", "处理输入刀路失败！"));
                return;
            }
            if (!GeneratePathFile(TempFilePath, outputFilePath))
            {
                Log.Warning(Localizer.LS("AdvProcessGenerator.GenerateFailed", "生成刀路失败！"));
                return;
            }
            generateSucceeded = true;
        }

        /// <summary>
        /// 预处理输入刀路
        /// </summary>
        /// <param name="inputFilePath"></param>
        /// <returns></returns>
        private bool PathPreprocess(string inputFilePath)
        {
            // A null, empty or missing path fails before anything is written to the temp file.
            if (string.IsNullOrEmpty(inputFilePath) || !File.Exists(inputFilePath))
            {
                Log.Warning(Localizer.LS("Channel.FilePathNotExist", "文件路径不存在！"));
                return false;
            }
            // The extension is compared in lowercase, so ".NC" passes and every other extension is
            // rejected.
            string extension = Path.GetExtension(inputFilePath).ToLower();
            if (extension != ".nc")
            {
                Log.Warning(Localizer.LS("UI.FileTypeError1", "该文件类型不支持！"));
                return false;
            }
            FileInfo fileInfo = new FileInfo(inputFilePath);
            // Estimates the output size as input length times the number of copies. For example, a
            // 10 MB file with 4 items needs 40 MB against the default 1,073,741,824-byte limit.
            // Lines added around each copy are not counted.
            if (fileInfo.Length * ItemsCount > MaxFileSize)
            {
                Log.Warning(Localizer.LS("AdvProcessGenerator.OverLimit", "生成文件大小超出限制！"));
                progressValue = 0;
                return false;
            }
            try
            {
                // FileShare.ReadWrite lets the input open even while another handle has it open
                // for writing. The temp file is overwritten, not appended.
                using (FileStream fs = new FileStream(inputFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (StreamReader sr = new StreamReader(fs))
                using (StreamWriter sw = new StreamWriter(TempFilePath, false))
                {
                    string content;
                    int lineCount = 0;
                    totalLineCount = 0;
                    // The first pass only counts lines for the progress scale. The seek needs
                    // DiscardBufferedData, because otherwise StreamReader would return its
                    // read-ahead data instead of restarting at the file start.
                    while ((content = sr.ReadLine()) != null) { totalLineCount++; }
                    sr.BaseStream.Seek(0, SeekOrigin.Begin);
                    sr.DiscardBufferedData();
                    while ((content = sr.ReadLine()) != null)
                    {
                        // Polled once per line. The throw leaves the using blocks, which close
                        // both streams, and the catch below rethrows it to Generate.
                        if (cancel.Token.IsCancellationRequested)
                        {
                            cancel.Token.ThrowIfCancellationRequested();
                        }
                        // 以O开头的程序行不支持
                        foreach (char c in content)
                        {
                            // Only the first non-whitespace character is checked. An uppercase O
                            // fails the whole preprocessing and deletes the partial temp file; any
                            // other character breaks out and keeps the line, and an empty line
                            // skips the loop.
                            if (char.IsWhiteSpace(c))
                            {
                                continue;
                            }
                            if (c == 'O')
                            {
                                sw.Close();
                                sr.Close();
                                if (File.Exists(TempFilePath))
                                {
                                    File.Delete(TempFilePath);
                                }
                                progressValue = 0;
                                return false;
                            }
                            break;
                        }
                        // Lines left empty or whitespace after the tokens are removed are dropped,
                        // so the temp file can have fewer lines than totalLineCount.
                        string newContent = ControlPattern.Replace(content, "");
                        if (!string.IsNullOrWhiteSpace(newContent))
                        {
                            sw.WriteLine(newContent);
                        }
                        lineCount++;
                        // Preprocessing counts as one share in ItemsCount + 1. For example, 200
                        // lines and 3 items give a denominator of 800, so the last line reports
                        // 25. The comparison keeps progress from going backwards.
                        var newProgress = (int)(((double)lineCount / (totalLineCount * (ItemsCount + 1))) * 100);
                        if (newProgress > progressValue)
                        {
                            progressValue = newProgress;
                        }
                    }
                    sw.Close();
                    sr.Close();
                }
            }
            catch (IOException)
            {
                // Each failure logs, resets progress and returns false, so GenerateAsync adds its
                // own warning and stops before any output is written.
                Log.Error(Localizer.LS("Channel.LoadFailed", "文件加载失败！"));
                progressValue = 0;
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                Log.Error(Localizer.LS("AdvProcessGenerator.Unauthorized", "没有权限访问文件或目录"));
                progressValue = 0;
                return false;
            }
            catch (OperationCanceledException)
            {
                // Placed before the general Exception catch, so cancellation reaches Generate
                // instead of being logged as a processing error.
                throw;
            }
            catch (Exception)
            {
                Log.Error(Localizer.LS("AdvProcessGenerator.OtherError", "处理过程中发生错误！"));
                progressValue = 0;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 生成矩阵刀路
        /// </summary>
        /// <param name="tempPath"></param>
        /// <param name="outputFilePath"></param>
        private bool GeneratePathFile(string tempPath, string outputFilePath)
        {
            try
            {
                string content;
                int lineCount = 0;
                int newProgress;
                using (StreamReader sr = new StreamReader(tempPath))
                using (StreamWriter sw = new StreamWriter(outputFilePath, false))
                {
                    // For each item this writes its before line, the safe-height call, the whole
                    // temp body, a G926 line between items but not after the last, its after line,
                    // the transform-cancel call and a blank line. In the untransformed case the
                    // before and after lines are empty.
                    for (int i = 0; i < ItemsCount; i++)
                    {
                        // Keys run from 0 to ItemsCount − 1 without gaps, because GenerateTaskItem
                        // uses the running count as the key.
                        sw.WriteLine(BeforeTaskDict[i]);
                        sw.WriteLine("%%Parser.MoveToSafeHeight()");

                        // Rewinds the temp file for each copy; without DiscardBufferedData, the
                        // reader would keep returning stale buffered text.
                        sr.BaseStream.Seek(0, SeekOrigin.Begin);
                        sr.DiscardBufferedData();
                        while ((content = sr.ReadLine()) != null)
                        {
                            if (cancel.Token.IsCancellationRequested)
                            {
                                cancel.Token.ThrowIfCancellationRequested();
                            }
                            sw.WriteLine(content);
                            lineCount++;
                            // Lines accumulate until they are worth at least one percent; that
                            // amount is then added and the counter restarts. With a denominator of
                            // 800, every 8 lines add 1, so 3 copies of 200 lines add 75 on top of
                            // the 25 from preprocessing.
                            newProgress = (int)(((double)lineCount / (totalLineCount * (ItemsCount + 1))) * 100);
                            if (newProgress >= 1)
                            {
                                lineCount = 0;
                                progressValue += newProgress;
                            }
                        }
                        if (i < (ItemsCount - 1))
                        {
                            sw.WriteLine("G926");
                        }
                        sw.WriteLine(AfterTaskDict[i]);
                        sw.WriteLine("%%Parser.CancelTransform()");
                        sw.WriteLine();
                    }
                }
                // Set to 100 outright, because floored increments and dropped lines can leave the
                // sum short.
                progressValue = 100;
                Log.Information(string.Format(Localizer.LS("AdvProcessGenerator.SucessGenerate", "成功生成刀路至{0}"), outputFilePath));
                // Raised on the worker thread with null event args, before the temp file is
                // deleted, and only on this success path.
                Generated?.Invoke(this, null);
                if (File.Exists(tempPath))
                {
                    File.Delete(tempPath);
                }
            }
            catch (IOException)
            {
                Log.Error(Localizer.LS("Channel.LoadFailed", "文件加载失败！"));
                progressValue = 0;
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                Log.Error(Localizer.LS("AdvProcessGenerator.Unauthorized", "没有权限访问文件或目录"));
                progressValue = 0;
                return false;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception)
            {
                Log.Error(Localizer.LS("AdvProcessGenerator.OtherError", "处理过程中发生错误！"));
                progressValue = 0;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 生成矩阵刀路的前后处理字典
        /// </summary>
        private void GenerateTaskDefinition()
        {
            // Both builders start with "%%", the prefix that the later Insert at index 2 relies
            // on; transform helpers append their commands after it.
            StringBuilder beforeStr = new StringBuilder("%%", 100);
            StringBuilder afterStr = new StringBuilder("%%", 100);
            // ItemsCount and both maps are reset on every run, so keys restart at 0.
            ItemsCount = 0;
            BeforeTaskDict.Clear();
            AfterTaskDict.Clear();

            // Rotation takes precedence, with any array nested inside it. Mirror and rotation
            // exclude each other because both come from the single Type value. With no transform
            // and no array, one item with empty before and after lines is added.
            if (TransFormParam.Type == 3 || TransFormParam.Type == 4 || TransFormParam.Type == 5)      // 旋转
            {
                DoGenerateRotate(ref beforeStr, ref afterStr);
            }
            else if (TransFormParam.Type == 1 || TransFormParam.Type == 2)  // 镜像
            {
                DoGenerateMirror(ref beforeStr, ref afterStr);
            }
            else if (ArrayParam.Type != 0)          // 阵列
            {
                DoGenerateArray(ref beforeStr, ref afterStr, false, false);
            }
            else
            {
                GenerateTaskItem("", "");           // 原始刀路
            }
        }

        /// <summary>
        /// 生成旋转后的刀路前后函数
        /// </summary>
        private void DoGenerateRotate(ref StringBuilder before, ref StringBuilder after)
        {
            // Invariant culture keeps a decimal point in the coordinates, and doubled braces print
            // literal braces. For example, type 3 with centre (12.5, 0) appends
            // "Parser.RotateOn{X=12.5,Y=0,R=-90} ".
            before.Append(string.Format(CultureInfo.InvariantCulture, "Parser.RotateOn{{X={0},Y={1},R={2}}} ", TransFormParam.CenterX, TransFormParam.CenterY, RotateDict[TransFormParam.Type]));
            after.Append("Parser.RotateOff() ");
            // With an array, every item inherits the rotate prefix and suffix already in these
            // builders.
            if (ArrayParam.Type != 0)
            {
                DoGenerateArray(ref before, ref after, false, false);
            }
            else
            {
                GenerateTaskItem(before.ToString(), after.ToString());
            }
        }

        /// <summary>
        /// 生成阵列刀路前后定义
        /// </summary>
        /// <param name="before"></param>
        /// <param name="after"></param>
        private void DoGenerateArray(ref StringBuilder before, ref StringBuilder after, bool hasMirror, bool hasMirrorGap)
        {
            // Array types other than 1 or 2 add no items. Direction and Order pick one of four
            // visiting orders, and any other combination also adds nothing.
            if (ArrayParam.Type == 1)       // 矩形阵列
            {
                if (ArrayParam.Direction == 0 && ArrayParam.Order == 0)     // 行优先
                {
                    for (int y = 0; y < ArrayParam.RowCount; y++)
                    {
                        for (int x = 0; x < ArrayParam.ColumnCount; x++)
                        {
                            ArrayItemDefine(x, y, ref before, ref after, hasMirror, hasMirrorGap);
                        }
                    }
                }
                else if (ArrayParam.Direction == 0 && ArrayParam.Order == 1)       // 行优先往复
                {
                    // Rows alternate direction. For example, 2 rows by 3 columns visit
                    // (0,0),(1,0),(2,0),(2,1),(1,1),(0,1), so each row starts next to where the
                    // previous one ended.
                    for (int y = 0; y < ArrayParam.RowCount; y++)
                    {
                        if (y % 2 == 0)
                        {
                            for (int x = 0; x < ArrayParam.ColumnCount; x++)
                            {
                                ArrayItemDefine(x, y, ref before, ref after, hasMirror, hasMirrorGap);
                            }
                        }
                        else
                        {
                            for (int x = ArrayParam.ColumnCount - 1; x >= 0; x--)
                            {
                                ArrayItemDefine(x, y, ref before, ref after, hasMirror, hasMirrorGap);
                            }
                        }
                    }
                }
                else if (ArrayParam.Direction == 1 && ArrayParam.Order == 0)       // 列优先
                {
                    for (int x = 0; x < ArrayParam.ColumnCount; x++)
                    {
                        for (int y = 0; y < ArrayParam.RowCount; y++)
                        {
                            ArrayItemDefine(x, y, ref before, ref after, hasMirror, hasMirrorGap);
                        }
                    }
                }
                else if (ArrayParam.Direction == 1 && ArrayParam.Order == 1)       // 列优先往复
                {
                    // The same back-and-forth pattern runs along columns; it is the default
                    // because Direction and Order both default to 1.
                    for (int x = 0; x < ArrayParam.ColumnCount; x++)
                    {
                        if (x % 2 == 0)
                        {
                            for (int y = 0; y < ArrayParam.RowCount; y++)
                            {
                                ArrayItemDefine(x, y, ref before, ref after, hasMirror, hasMirrorGap);
                            }
                        }
                        else
                        {
                            for (int y = ArrayParam.RowCount - 1; y >= 0; y--)
                            {
                                ArrayItemDefine(x, y, ref before, ref after, hasMirror, hasMirrorGap);
                            }
                        }
                    }
                }
            }
            else if (ArrayParam.Type == 2)  // 角度阵列
            {
                // Copies fill one turn: a 30-degree step gives 12 items at 0, 30, … 330, and a
                // 45-degree step gives 8. A step that does not divide 360 drops the remainder.
                var maxCount = (int)Math.Floor(360 / ArrayParam.ArrayAngle);
                for (int i = 0; i < maxCount; i++)
                {
                    var angle = i * ArrayParam.ArrayAngle;
                    AngleArrayItemDefine(angle, ref before, ref after, hasMirror, hasMirrorGap);
                }
            }
        }

        /// <summary>
        /// 生成阵列子项
        /// </summary>
        /// <param name="xIndex"></param>
        /// <param name="yIndex"></param>
        /// <param name="before"></param>
        /// <param name="after"></param>
        private void ArrayItemDefine(int xIndex, int yIndex, ref StringBuilder before, ref StringBuilder after, bool hasMirror, bool hasMirrorGap)
        {
            // Offsets grow from the first cell, which stays at 0. For example, column 2 with
            // spacing 50 gives dx = 100.
            var dx = xIndex * ArrayParam.ColumnSpacing;
            var dy = yIndex * ArrayParam.RowSpacing;
            // The gap is added before the sign flip. So column 2, spacing 50 and gap 10 on an X
            // mirror give dx = 110 in the unmirrored pass and −110 in the mirrored one.
            if (hasMirrorGap)
            {
                if (TransFormParam.Type == 1)
                {
                    dx += TransFormParam.MirrorGap;
                }
                if (TransFormParam.Type == 2)
                {
                    dy += TransFormParam.MirrorGap;
                }
            }
            if (hasMirror)
            {
                if (TransFormParam.Type == 1)
                {
                    dx = -1 * dx;
                }
                if (TransFormParam.Type == 2)
                {
                    dy = -1 * dy;
                }
            }
            string beforeCommand = string.Format(CultureInfo.InvariantCulture, "Parser.ShiftOn{{X={0},Y={1},Z=0}} ", dx, dy);
            string afterCommand = "Parser.ShiftOff() ";
            if (hasMirror)
            {
                // MirrorOn goes before the shift, and Insert at index 2 puts the off commands
                // right after "%%", ahead of any inherited RotateOff, so transforms are undone in
                // reverse order.
                beforeCommand = GetMirrorOnFun() + beforeCommand;
                afterCommand = "Parser.ShiftOff() Parser.MirrorOff() ";
            }
            GenerateTaskItem(before.ToString() + beforeCommand, after.ToString().Insert(2, afterCommand));
        }

        /// <summary>
        /// 生成角度阵列子项
        /// </summary>
        /// <param name="angle"></param>
        /// <param name="before"></param>
        /// <param name="after"></param>
        private void AngleArrayItemDefine(double angle, ref StringBuilder before, ref StringBuilder after, bool hasMirror, bool hasMirrorGap)
        {
            // Angular items share one shift, which is zero unless a mirror gap applies. Each item
            // then moves ArrayParam.AngleAxis to its angle; the defaults give, for example,
            // "Parser.MoveTo{[-1]=30} ".
            double dx = 0, dy = 0;
            if (hasMirrorGap)
            {
                if (TransFormParam.Type == 1)
                {
                    dx = TransFormParam.MirrorGap;
                }
                if (TransFormParam.Type == 2)
                {
                    dy = TransFormParam.MirrorGap;
                }
            }
            if (hasMirror)
            {
                if (TransFormParam.Type == 1)
                {
                    dx = -1 * dx;
                }
                if (TransFormParam.Type == 2)
                {
                    dy = -1 * dy;
                }
            }
            string beforeCommand = string.Format(CultureInfo.InvariantCulture, "Parser.ShiftOn{{X={0},Y={1},Z=0}} ", dx, dy);
            string afterCommand = "Parser.ShiftOff() ";
            beforeCommand += string.Format(CultureInfo.InvariantCulture, "Parser.MoveTo{{[{0}]={1}}} ", ArrayParam.AngleAxis, angle);
            if (hasMirror)
            {
                beforeCommand = GetMirrorOnFun() + beforeCommand;
                afterCommand = "Parser.ShiftOff() Parser.MirrorOff() ";
            }
            GenerateTaskItem(before.ToString() + beforeCommand, after.ToString().Insert(2, afterCommand));
        }

        /// <summary>
        /// 生成镜像刀路前后函数
        /// </summary>
        /// <param name="before"></param>
        /// <param name="after"></param>
        private void DoGenerateMirror(ref StringBuilder before, ref StringBuilder after)
        {
            // With an array and IsMirrorCopy, the array is generated twice: first unmirrored but
            // offset by the gap, then mirrored, which doubles ItemsCount. Without copy, only the
            // mirrored set is produced.
            if (ArrayParam.Type != 0)           // 存在阵列
            {
                if (TransFormParam.IsMirrorCopy)
                {
                    DoGenerateArray(ref before, ref after, false, true);
                    DoGenerateArray(ref before, ref after, true, true);
                }
                else
                {
                    DoGenerateArray(ref before, ref after, true, false);
                }
            }
            else
            {
                if (TransFormParam.IsMirrorCopy)
                {
                    // The copy case adds the original as an item with empty lines, then a mirrored
                    // item shifted by the negative gap. An X mirror with gap 10 gives before
                    // "%%Parser.MirrorOn{X=0} Parser.ShiftOn{X=-10,Y=0,Z=0} " and after
                    // "%%Parser.ShiftOff() Parser.MirrorOff() ".
                    double dx = 0, dy = 0;
                    if (TransFormParam.Type == 1)
                    {
                        dx = -1 * TransFormParam.MirrorGap;
                    }
                    if (TransFormParam.Type == 2)
                    {
                        dy = -1 * TransFormParam.MirrorGap;
                    }
                    GenerateTaskItem("", "");
                    string mirrorOnCommand = GetMirrorOnFun();
                    string mirrorOffCommand = "Parser.MirrorOff() ";
                    string beforeCommand = string.Format(CultureInfo.InvariantCulture, "Parser.ShiftOn{{X={0},Y={1},Z=0}} ", dx, dy);
                    string afterCommand = "Parser.ShiftOff() ";
                    before.Append(mirrorOnCommand);
                    after.Append(afterCommand);
                    GenerateTaskItem(before.ToString() + beforeCommand, after.ToString() + mirrorOffCommand);
                }
                else
                {
                    before.Append(GetMirrorOnFun());
                    after.Append("Parser.MirrorOff() ");
                    GenerateTaskItem(before.ToString(), after.ToString());
                }
            }
        }

        /// <summary>
        /// 得到镜像命令
        /// </summary>
        private string GetMirrorOnFun()
        {
            // Callers reach this only for types 1 and 2; any other type returns an empty string.
            if (TransFormParam.Type == 1)
            {
                return "Parser.MirrorOn{X=0} ";
            }
            else if (TransFormParam.Type == 2)
            {
                return "Parser.MirrorOn{Y=0} ";
            }
            return string.Empty;
        }

        /// <summary>
        /// Stores the pair under the current count and then increments it, which keeps keys
        /// contiguous from 0. Dictionary.Add throws on a repeated key, so the maps must be cleared
        /// and the count reset before each rebuild.
        /// </summary>
        private void GenerateTaskItem(string before, string after)
        {
            BeforeTaskDict.Add(ItemsCount, before);
            AfterTaskDict.Add(ItemsCount, after);
            ItemsCount++;
        }
    }

    /// <summary>
    /// DoGenerateArray reads RowCount, ColumnCount, the spacings, Direction and Order only for Type
    /// 1, and AngleAxis and ArrayAngle only for Type 2.
    /// </summary>
    public class ArrayProcessParam
    {
        //阵列：0不阵列 1矩阵 2角度
        public int Type { get; set; }
        //行数 垂直方向个数，Y轴
        public int RowCount { get; set; }
        //列数 水平方向个数，X轴
        public int ColumnCount { get; set; }
        //行间距 垂直方向间距，Y轴
        public double RowSpacing { get; set; }
        //列间距 水平方向间距，X轴
        public double ColumnSpacing { get; set; }
        //阵列排布：0行优先 1列优先
        public int Direction { get; set; } = 1;
        //阵列时序：0顺序 1往复
        public int Order { get; set; } = 1;
        //阵列旋转轴：-1延长线 轴(0～4)
        public int AngleAxis { get; set; } = -1;
        //阵列旋转间隔
        public double ArrayAngle { get; set; } = 30;
    }

    /// <summary>
    /// CenterX and CenterY are read only for rotation types; IsMirrorCopy and MirrorGap are read
    /// only for mirror types.
    /// </summary>
    public class TransFormProcessParam
    {
        //变换：0不变换 1X镜像 2Y镜像 3顺90 4顺180 5逆90
        public int Type { get; set; }
        //镜像时：true原刀路保留 false原刀路删除
        public bool IsMirrorCopy { get; set; }
        //旋转中心X，
        public double CenterX { get; set; }
        //旋转中心Y
        public double CenterY { get; set; }
        //镜像时间隔Gap
        public double MirrorGap { get; set; }
    }
}
