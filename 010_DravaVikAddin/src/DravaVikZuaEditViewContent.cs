/*
 * Text editor tab for Zua scripts, built on the AvalonEdit view content. On construction and on
 * every save, ParseDocument runs the generated ZuaLexer and ZuaParser over the current text.
 * GenericFold then walks the parse tree and adds fold regions for function bodies, if and loop
 * bodies, and table constructors to a FoldingManager that is installed once. Save writes the
 * editor text and remembers the path. When that path changes, it regenerates the solution and
 * refreshes the Toc views. Every save then clears the loaded DAC files.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using Antlr4.Runtime;
using Antlr4.Runtime.Atn;
using Antlr4.Runtime.Tree;
using ICSharpCode.AvalonEdit.AddIn;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Folding;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.SharpDevelop.Workbench;
using NcConfig;
using Newtonsoft.Json;
using Obledex.Laser.NcConfig.Data;
using Obledex.Laser.NcConfig.Services;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace DravaVik.Addin
{
    /// <summary>
    /// zua编辑器
    /// </summary>
    public class DravaVikZuaEditViewContent : AvalonEditViewContent
    {
        /// <summary>
        /// Created lazily on the first tree node that has children, then reused; each successful
        /// parse clears it before new folds are added.
        /// </summary>
        private FoldingManager foldingManager;

        /// <summary>
        /// Dac设置管理器
        /// </summary>
        public IDacManager DacManager;

        private bool isReadOnly;

        /// <summary>
        /// Path of the last write; Save compares against it to notice a save under a different
        /// name.
        /// </summary>
        private string savedPath;

        /// <summary>
        /// 初始化<see cref="DravaVikZuaEditViewContent"/>
        /// <paramref name="file"/>文件数据
        /// <paramref name="fixedEncodingForLoading"/>编码方式
        /// </summary>
        public DravaVikZuaEditViewContent(OpenedFile file, Encoding fixedEncodingForLoading = null) : base(file, fixedEncodingForLoading)
        {
            // Parsing happens before savedPath and the fonts are set, so a parse error shows its
            // message box while the tab is still being built.
            ParseDocument();
            savedPath = file.FileName.ToString();
            DacManager = LaserNc.GetService<IDacManager>();

            ((CodeEditor)Control).PrimaryTextEditor.FontFamily = new FontFamily("NSimSun");  //设置编辑器内文本字体为NSimSun（宋体(Windows)）
            ((CodeEditor)Control).ActiveTextEditor.FontFamily = new FontFamily("NSimSun");
        }

        public DravaVikZuaEditViewContent(bool isReadOnly, OpenedFile file, Encoding fixedEncodingForLoading = null) : this(file, fixedEncodingForLoading)
        {
            // The flag is set after the other constructor has finished, and the fonts are applied
            // a second time.
            this.isReadOnly = isReadOnly;
            ((CodeEditor)Control).PrimaryTextEditor.FontFamily = new FontFamily("NSimSun");  //设置编辑器内文本字体为NSimSun（宋体(Windows)）
            ((CodeEditor)Control).ActiveTextEditor.FontFamily = new FontFamily("NSimSun");
        }


        public override bool IsReadOnly
        {
            get
            {
                // The getter also makes the primary editor read-only as a side effect, but only
                // when the flag is true; it never sets the editor back to editable.
                if (isReadOnly)
                {
                    if (Control is CodeEditor codeEditor)
                    {
                        codeEditor.PrimaryTextEditor.IsReadOnly = true;
                    }
                }
                return isReadOnly;
            }
        }

        /// <summary>
        /// 保存流程
        /// </summary>
        /// <param name="file">文本内容</param>
        /// <param name="stream">流数据</param>
        public override void Save(OpenedFile file, Stream stream)
        {
            // Re-parsing before the write rebuilds fold markers for the new text; folds from earlier
            // passes are removed, and a syntax error shows a message but the save still goes
            // ahead.
            ParseDocument();



            //It is better to get current text directly from Document.Text
            string text = ((CodeEditor)Control).Document.Text;
            // Written with the encoding the file was loaded with.
            using (StreamWriter sw = new StreamWriter(stream, ((CodeEditor)Control).PrimaryTextEditor.Encoding ?? System.Text.Encoding.Default))
            {
                sw.Write(text);
            }

            // The comparison is case-sensitive, so saving "a.lua" as "A.lua" counts as a new path
            // and triggers the refresh.
            var oldPath = savedPath;
            savedPath = file.FileName.ToString();
            // Updates the tab's tooltip to the path just written.
            SetLocalizedInfoTip((string)file.FileName);
            if (string.Compare(oldPath, file.FileName.ToString()) != 0)
            {
                LaserNc.GetService<ISolutionService>().GeneralSolution();
                //刷新Toc编辑器和页面的数据
                NcConfig.ConfigHelper.Toc.TocService.Instance.CheckViewContent();
            }
            //保存后清除当前加载的dac通道内容
            new NcConfig.Controls.ClearDacFilesWithTipsCommand().Run();
        }

        private void ParseDocument()
        {
            try
            {
                // The build message pad is emptied before each parse.
                TaskService.BuildMessageViewCategory.ClearText();
                var inputStream = CharStreams.fromstring(((CodeEditor)Control).Document.Text);
                var lexer = new ZuaLexer(inputStream);
                var commonTokenStream = new CommonTokenStream(lexer);
                var parser = new ZuaParser(commonTokenStream);

                // chunk is the grammar's entry rule. Errors reported through ANTLR's default
                // listeners do not throw, so a tree is still produced and walked.
                var temp = parser.chunk() as ParserRuleContext;
                if (foldingManager != null)
                {
                    // Old folds are removed only after the parser has returned, so an exception
                    // thrown while parsing leaves the previous folds in place.
                    foldingManager.Clear();
                }
                GenericFold(temp, false);
            }
            catch (ArgumentException)
            {
                // An ArgumentException from parsing or folding shows as a syntax-error warning;
                // any other exception shows its full text.
                MessageBox.Show(Localizer.LS("DravaVik.Addin.InvalidSyntax", "存在语法错误"), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("{0}\n\r Error ：{1}", Localizer.LS("DravaVik.Addin.DravaVikZuaParseDocumentError", "Toc.ncprog出错！"), ex), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Error);
            }

        }

        /// <summary>
        /// Depth-first walk in which each child's subtree is folded before the child itself is
        /// considered. isInternal turns true below a function, if or loop body and stays true for
        /// all of that body's descendants. This decides which kinds of context receive folds.
        /// </summary>
        private void GenericFold(ParserRuleContext context, bool isInternal = false)
        {
            // Leaf rules have no children list, so there is nothing to fold.
            if (context.children == null)
            {
                return;
            }

            if (foldingManager == null)
            {
                // Installed on whichever text area is active at the first fold and kept for later
                // parses.
                foldingManager = FoldingManager.Install(((CodeEditor)Control).ActiveTextEditor.TextArea);
            }

            foreach (var child in context.children)
            {
                if (child is ParserRuleContext)
                {
                    ParserRuleContext c = child as ParserRuleContext;
                    // These three body kinds switch their whole subtree into inner mode; every
                    // other rule inherits the caller's mode.
                    if (c is ZuaParser.FuncbodyContext || c is ZuaParser.IfbodyContext || c is ZuaParser.LoopbodyContext)
                    {
                        GenericFold(c, true);
                    }
                    else
                    {
                        GenericFold(c, isInternal);
                    }

                    // A child with a missing start or stop token ends the walk of this parent, so
                    // its later siblings get no folds.
                    if (c.Start == null || c.Stop == null)
                    {
                        return;
                    }

                    // A context whose first character is also its last is skipped. For example, a
                    // one-character token at offset 10 has start 10 and stop 10.
                    if (c.Start.StartIndex < c.Stop.StopIndex)
                    {
                        //这个是内层的折叠，起始位置是{，结束位置是}
                        if (isInternal)
                        {
                            if (c is ZuaParser.IfbodyContext || c is ZuaParser.LoopbodyContext)
                            {
                                // The fold starts just after the body's first token and ends after
                                // its last character. For example, if the first token ends at 20
                                // and the last ends at 45, offsets 21 to 46 are folded and the
                                // first token stays visible.
                                foldingManager.CreateFolding(c.Start.StopIndex + 1, c.Stop.StopIndex + 1);
                            }
                        }
                        else
                        {
                            //外层的折叠
                            if (c is ZuaParser.FuncbodyContext)
                            {
                                // If the function body has no ")" child, startIndex stays 0 and
                                // the fold starts at the beginning of the document.
                                int startIndex = 0;
                                //获取）结束的位置
                                c.children.ForEach(o =>
                                {
                                    if (o.GetText() == ")")
                                    {
                                        // Each matching child overwrites startIndex, so the last
                                        // ")" wins; the child is cast to a terminal node to read
                                        // its token.
                                        startIndex = (o as Antlr4.Runtime.Tree.TerminalNodeImpl).Payload.StopIndex + 1;
                                    }

                                });
                                var folding = foldingManager.CreateFolding(startIndex,
                                    c.Stop.StopIndex + 1);
                                // The Tag is a NewFolding with the same offsets, flagged as a
                                // definition.
                                folding.Tag = new NewFolding(startIndex, c.Stop.StopIndex + 1) { IsDefinition = true };


                            }
                            else if (c is ZuaParser.TableconstructorContext)
                            {
                                // Applies only outside inner bodies: the fold runs from the first
                                // character of the constructor to just past its last token.
                                foldingManager.CreateFolding(c.Start.StartIndex,
                                     c.Stop.StopIndex + 1);
                            }
                        }
                    }
                }
            }
        }
    }
}
