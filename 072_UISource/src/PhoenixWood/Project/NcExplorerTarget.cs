/*
 * Provides file-explorer actions for NC program files, each driven by assigning a property:
 * setting a path deletes or copies, setting a directory pastes, and Start creates or renames.
 * Outcomes are reported through Log. CreateFileTarget also exposes a Result code and a Cover step
 * that overwrites the file a previous Start found already existing. Deletion and pasting run on a
 * BackgroundWorker, so the setter returns before the work ends. Creating and renaming share
 * NcExplorerCheck, which accepts a name when it contains no character invalid in file names.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Wood.UI.Controls.Interactions;

namespace PhoenixWood.Project
{
    #region 删除文件
    /// <summary>
    /// Setting Path is the only entry point; there is no getter, and the outcome of the deletion is
    /// known only from the log.
    /// </summary>
    public class DeleteFileTarget
    {
        /// <summary>
        /// 设置要删除的文件路径
        /// </summary>
        public string Path
        {
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    Log.Warning(Localizer.LS("UI.Controls.CurFilePathIsNull","当前文件路径为空，请检查！"));
                    return;
                }
                // Directories are tested first: an existing directory is deleted with all its
                // contents. Otherwise the path must be an existing file, or nothing happens except
                // a warning.
                bool isFile = true;
                if (Directory.Exists(value))
                {
                    isFile = false;
                }
                else if (!File.Exists(value))
                {
                    Log.Warning(string.Format(Localizer.LS("UI.Controls.DeleteFileNotExist","删除文件失败！{0}文件不存在。") , value));
                    return;
                }
                Delete(value, isFile);
            }
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="filePath">要删除的文件路径</param>
        /// <param name="isFile"></param>
        private void Delete(string filePath, bool isFile)
        {
            // Captured by both worker handlers: DoWork stores a failure text here and
            // RunWorkerCompleted reads it after the work ends. An empty string means success.
            string msg = string.Empty;
            try
            {
                Log.Information(Localizer.LS("UI.Controls.Deleting","正在删除......"));
                // Deletion runs on a worker thread, so Delete returns at once and the catch below
                // only covers creating and starting the worker.
                System.ComponentModel.BackgroundWorker bk = new System.ComponentModel.BackgroundWorker();
                bk.DoWork += delegate(object o, System.ComponentModel.DoWorkEventArgs e)
                {
                    if (isFile)
                    {
                        DeleteFile(filePath, out msg);
                    }
                    else
                    {
                        DeleteDirectory(filePath, out msg);
                    }
                };
                bk.RunWorkerCompleted += delegate(object o, System.ComponentModel.RunWorkerCompletedEventArgs e)
                {
                    // e.Error is set only by an exception escaping DoWork. DeleteFile and
                    // DeleteDirectory end with a catch-all, so their failures normally arrive
                    // through msg instead.
                    if (e.Error != null)
                    {
                        Log.Warning(string.Format(Localizer.LS("UI.Controls.DelelteFailed","删除操作失败！{0}") , e.Error.Message));
                        return;
                    }
                    if (!string.IsNullOrEmpty(msg))
                    {
                        Log.Warning(string.Format(Localizer.LS("UI.Controls.DelelteFailed","删除操作失败！{0}") , msg));
                        return;
                    }
                    // Success is logged with the requested path only after the worker has finished
                    // and no failure text was set.
                    Log.Information(string.Format(Localizer.LS("UI.Controls.DeleteFinished","{0} 删除完成。") , filePath));
                };
                bk.RunWorkerAsync();
            }
            catch (Exception)
            {
                Log.Inner("执行删除操作失败", "NcExplorerTarget");
            }
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="filePath"></param>
        private void DeleteFile(string filePath, out string msg)
        {
            try
            {
                msg = string.Empty;
                // Existence is checked again because the file may vanish between the Path setter
                // and the worker run. A file already gone leaves msg empty and is logged as
                // deleted.
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
            catch (ArgumentException)
            {
                msg = string.Format(Localizer.LS("UI.Controls.PathEmptyOrInvalid","{0} 路径为空或包含无效字符。") , filePath);
            }
            catch (PathTooLongException)
            {
                msg = string.Format(Localizer.LS("UI.Controls.xxBeyondMaximumLength","{0} 超出了系统定义的最大长度。") , filePath);
            }
            catch (DirectoryNotFoundException)
            {
                msg = string.Format(Localizer.LS("UI.Controls.xxPathNotExist","{0} 路径不存在。") , filePath);
            }
            catch (IOException)
            {
                msg = string.Format(Localizer.LS("UI.Controls.xxIsInUse", "{0} 文件正在使用中！"), filePath);
            }
            catch (UnauthorizedAccessException)
            {
                msg = string.Format(Localizer.LS("UI.Controls.xxReadOnlyOrNoPermission", "{0} 文件为只读文件或没有权限删除。"), filePath);
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
        }

        private void DeleteDirectory(string filePath, out string msg)
        {
            try
            {
                msg = string.Empty;
                if (Directory.Exists(filePath))
                {
                    // Passing true deletes the directory's files and subdirectories as well.
                    Directory.Delete(filePath, true);
                }
            }
            catch (UnauthorizedAccessException)
            {
                msg = string.Format(Localizer.LS("UI.Controls.xxReadOnlyOrNoPermission", "{0} 文件为只读文件或没有权限删除。"), filePath);
            }
            catch (ArgumentException)
            {
                msg = string.Format(Localizer.LS("UI.Controls.PathEmptyOrInvalid","{0} 路径为空或包含无效字符。") , filePath);
            }
            catch (PathTooLongException)
            {
                msg = string.Format(Localizer.LS("UI.Controls.xxBeyondMaximumLength","{0} 超出了系统定义的最大长度。") , filePath);
            }
            catch (DirectoryNotFoundException)
            {
                msg = string.Format(Localizer.LS("UI.Controls.xxPathNotExist","{0} 路径不存在。") , filePath);
            }
            catch (IOException)
            {
                msg = string.Format(Localizer.LS("UI.Controls.xxIsCurrentDirectory","{0} 目录为应用程序的当前工作目录。") , filePath);
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
        }
    }
    #endregion

    #region 新建文件
    /// <summary>
    /// Prepares and creates a new file. Assigning Directory proposes a free default Name, Start
    /// validates and creates the file, and Result tells the caller what happened, including whether
    /// Cover is needed to overwrite an existing file.
    /// </summary>
    public class CreateFileTarget
    {
        /// <summary>
        /// 设置要新建文件的文件目录
        /// </summary>
        public string Directory
        {
            get { return directory; }
            set
            {
                // An empty value clears the directory but keeps Name; the finally blocks below use
                // this to reset the target without losing the last name.
                if (string.IsNullOrEmpty(value))
                {
                    directory = string.Empty;
                    return;
                }
                directory = value;
                // Assigning Directory overwrites Name, so a custom name must be set after the
                // directory.
                Name = GetName(value);
            }
        }
        private string directory = string.Empty;
        /// <summary>
        /// 获取对应目录下的新nc名称
        /// </summary>
        /// <returns></returns>
        private string GetName(string path)
        {
            // Counts upward from 1 until no file of that name exists: with Untitled1.nc and
            // Untitled2.nc present, the result is Untitled3.nc. Only files are tested, not
            // folders. Any exception, such as one from Path.Combine, yields an empty name, which
            // Start later reports as NameNull.
            try
            {
                string name = "Untitled";
                int i = 1;
                while (File.Exists(System.IO.Path.Combine(path, name + i + ".nc")))
                {
                    i++;
                }
                name = name + i + ".nc";
                return name;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 获取或设置新建文件夹名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private string name = string.Empty;

        /// <summary>
        /// 获取或设置新建文件的全路径
        /// </summary>
        public string FullPath
        {
            get { return fullPath; }
            set { fullPath = value; }
        }
        private string fullPath = string.Empty;

        /// <summary>
        /// 新建文件结果枚举
        /// </summary>
        public enum ResultEnum
        {
            /// <summary>
            /// 新建成功
            /// </summary>
            Success = 0,
            /// <summary>
            /// 新建失败
            /// </summary>
            Fail = 1,
            /// <summary>
            /// 同名文件已存在
            /// </summary>
            FileExist = 2,
            /// <summary>
            /// 要创建的名称不符合规则
            /// </summary>
            NameIllegal = 3,
            /// <summary>
            /// 要创建的名称为空
            /// </summary>
            NameNull = 4
        }
        /// <summary>
        /// Set on every path through CreateFile and Cover; callers read it after assigning Start or
        /// Cover.
        /// </summary>
        public ResultEnum Result { get; set; }
        /// <summary>
        /// 开始新建
        /// </summary>
        public bool Start
        {
            set
            {
                if (!value)
                {
                    return;
                }
                CreateFile();
            }
        }

        /// <summary>
        /// 新建文件
        /// </summary>
        private void CreateFile()
        {
            try
            {
                // A missing directory is reported as Fail, so the finally block below clears
                // Directory.
                if (string.IsNullOrEmpty(Directory))
                {
                    Log.Warning(Localizer.LS("UI.Controls.R_CurPathIsNull", "当前路径为空，请检查！"));
                    Result = ResultEnum.Fail;
                    return;
                }
                if (!CheckFileName())
                {
                    return;
                }
                // Names without an extension get .nc: "prog" becomes "prog.nc", while "prog.txt"
                // is kept. Name itself is updated, so callers see the final name.
                if (string.IsNullOrWhiteSpace(System.IO.Path.GetExtension(Name)))
                {
                    Name += ".nc";
                }
                FullPath = System.IO.Path.Combine(Directory, Name);
                // An existing file ends the attempt with FileExist and keeps Directory and
                // FullPath, so the caller can confirm an overwrite by setting Cover.
                if (File.Exists(FullPath))
                {
                    Result = ResultEnum.FileExist;
                    return;
                }
                // FileMode.CreateNew throws IOException if the file appeared after the check
                // above; the IOException clause maps that case to FileExist.
                FileStream fs = new FileStream(FullPath, System.IO.FileMode.CreateNew);
                fs.Close();
                Result = ResultEnum.Success;
            }
            catch (ArgumentException)
            {
                Log.Warning(string.Format(Localizer.LS("UI.Controls.PathInvalid", "{0} 路径中包含非法字符，请检查！"), Directory));
                Result = ResultEnum.Fail;
            }
            catch (DirectoryNotFoundException)
            {
                Log.Warning(string.Format(Localizer.LS("UI.Controls.PathNotExist", "{0} 路径不存在，请检查！"), Directory));
                Result = ResultEnum.Fail;
            }
            catch (PathTooLongException)
            {
                Log.Warning(Localizer.LS("UI.Controls.R_FilePathTooLong", "路径名或文件名长度超过系统定义的最大长度。"));
                Result = ResultEnum.Fail;
            }
            catch (IOException)
            {
                Log.Warning(string.Format(Localizer.LS("UI.Controls.R_CreateFileFail", "创建文件失败！要创建的文件{0}已存在。"), FullPath));
                Result = ResultEnum.FileExist;
            }
            catch (Exception ex)
            {
                Log.Warning(string.Format(Localizer.LS("UI.Controls.CreateFileFail","{0} 新建失败！{1}") , FullPath, ex.Message));
                Result = ResultEnum.Fail;
            }
            finally
            {
                // Only Success and Fail clear Directory. FileExist, NameIllegal and NameNull keep
                // it, so the caller can retry with another name or overwrite.
                if (Result == ResultEnum.Success || Result == ResultEnum.Fail)
                {
                    Directory = string.Empty;
                }
            }
        }

        /// <summary>
        /// 检查创建时的文件名
        /// </summary>
        /// <returns>true：可以正常创建</returns>
        private bool CheckFileName()
        {
            if (string.IsNullOrEmpty(Name))
            {
                Result = ResultEnum.NameNull;
                return false;
            }
            // NcExplorerCheck is used write-then-read: FileName is set, then CheckFileName = true
            // runs the test, then the result is read.
            NcExplorerCheck check = new NcExplorerCheck()
            {
                FileName = Name,
                CheckFileName = true
            };
            if (!check.CheckFileNameResult)
            {
                Result = ResultEnum.NameIllegal;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 设置覆盖操作，true执行覆盖
        /// </summary>
        public bool Cover
        {
            // Cover relies on FullPath from the previous Start. FileMode.Create truncates an
            // existing file to zero length, or creates it if absent. Directory is cleared
            // afterwards whatever the outcome.
            set
            {
                if (!value)
                {
                    return;
                }
                try
                {
                    FileStream fs = new FileStream(FullPath, System.IO.FileMode.Create);
                    fs.Close();
                    Result = ResultEnum.Success;
                }
                catch (Exception ex)
                {
                    Log.Warning(string.Format(Localizer.LS("UI.Controls.CoverFailed","{0} 覆盖操作失败！{1}") , FullPath, ex.Message));
                    Result = ResultEnum.Fail;
                }
                finally
                {
                    Directory = string.Empty;
                }
            }
        }
    }
    #endregion

    #region 重命名
    /// <summary>
    /// Renames a file or directory in place: the target is NewName joined to the source's parent
    /// directory, so the item never moves to another folder.
    /// </summary>
    public class RenameFileTarget
    {
        /// <summary>
        /// 要重命名的源路径
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// 要设置的新名称（该属性为新名称本身不带路径）
        /// </summary>
        public string NewName { get; set; }

        /// <summary>
        /// 开始执行重命名
        /// </summary>
        public bool Start
        {
            set
            {
                if (!value)
                {
                    return;
                }
                Rename();
            }
        }

        /// <summary>
        /// 执行重命名操作
        /// </summary>
        private void Rename()
        {
            try
            {
                // An empty Path only logs a warning, since this class has no result property to
                // set.
                if (string.IsNullOrEmpty(Path))
                {
                    Log.Warning(Localizer.LS("UI.Controls.CurFilePathIsNull","当前文件路径为空，请检查！"));
                    return;
                }

                // GetParent returns null for a root such as C:\, which cannot be renamed.
                DirectoryInfo dir = System.IO.Directory.GetParent(Path);
                if (dir == null)
                {
                    Log.Warning(string.Format(Localizer.LS("UI.Controls.PathIsRoot", @"重命名失败！{0} 路径为根目录，无法进行重命名。"), Path));
                    return;
                }
                // The new name is validated only after the root check. An empty name is logged
                // inside CheckFileName, while a name with invalid characters returns false without
                // a log entry.
                if (!CheckFileName())
                {
                    return;
                }
                // Directories are tested before files. Example: Path D:\nc\a.nc with NewName b.nc
                // moves the file to D:\nc\b.nc.
                if (System.IO.Directory.Exists(Path))
                {
                    string target = System.IO.Path.Combine(dir.FullName, NewName);
                    System.IO.Directory.Move(Path, target);
                }
                else if (File.Exists(Path))
                {
                    string target = System.IO.Path.Combine(dir.FullName, NewName);
                    File.Move(Path, target);
                }
                else
                {
                    Log.Warning(string.Format(Localizer.LS("UI.Controls.RenameFileNotExist","重命名失败！{0}文件不存在。") , Path));
                }
            }
            catch (ArgumentException)
            {
                Log.Warning(string.Format(Localizer.LS("UI.Controls.PathInvalid", "{0} 路径中包含非法字符，请检查！"), Path));
            }
            catch (DirectoryNotFoundException)
            {
                Log.Warning(string.Format(Localizer.LS("UI.Controls.PathNotExist", "{0} 路径不存在，请检查！"), Path));
            }
            catch (IOException)
            {
                // IOException, which covers an existing target, is reported by rebuilding the
                // target path from the parent and NewName.
                var dir = System.IO.Directory.GetParent(Path);
                Log.Warning(string.Format(Localizer.LS("UI.Controls.R_FileExists", @"重命名失败！{0} 文件已经存在。"), System.IO.Path.Combine(dir.FullName, NewName)));
            }
            catch (Exception ex)
            {
                Log.Warning(string.Format(Localizer.LS("UI.Controls.RenameFailed","{0} 重命名失败！{1}") , Path , ex.Message));
            }
        }

        /// <summary>
        /// 检查重命名的文件名是否正确
        /// </summary>
        /// <returns>true：可以正常创建</returns>
        private bool CheckFileName()
        {
            if (string.IsNullOrEmpty(NewName))
            {
                Log.Warning(Localizer.LS("UI.Controls.RenameFileNewNameIsNull", @"重命名名字（NewName）为空，请检查！"));
                return false;
            }
            NcExplorerCheck check = new NcExplorerCheck()
            {
                FileName = NewName,
                CheckFileName = true
            };
            if (!check.CheckFileNameResult)
            {
                return false;
            }
            return true;
        }
    }
    #endregion

    #region 复制
    /// <summary>
    /// Places one existing file or directory on the clipboard as a file drop list, the format
    /// PasteFileTarget reads back and the shell can paste.
    /// </summary>
    public class CopyFileToClipboardTarget
    {
        /// <summary>
        /// 设置要复制的文件路径（设置后自动复制）
        /// </summary>
        public string Path
        {
            set
            {
                CopyFile(value);
            }
        }

        /// <summary>
        /// 复制文件
        /// </summary>
        /// <param name="filePath">要复制的文件路径</param>
        private void CopyFile(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                Log.Warning(Localizer.LS("UI.Controls.R_PathIsNull", @"复制的文件路径为空，请检查！"));
                return;
            }
            // Both files and directories pass this check, since either can be put in a drop list.
            if (!File.Exists(filePath) && !Directory.Exists(filePath))
            {
                Log.Warning(string.Format(Localizer.LS("UI.Controls.CopyFileNotExist"," 复制失败！{0}文件不存在。") , filePath));
                return;
            }
            //将要复制的文件名放到集合中
            StringCollection col = new StringCollection();
            col.Add(filePath);

            try
            {
                //将文件以复制的形式放置到剪贴板中
                System.Windows.Clipboard.Clear();
                // The list holds only this path and replaces whatever was on the clipboard; any
                // clipboard exception is logged as a copy failure.
                System.Windows.Clipboard.SetFileDropList(col);
                Log.Information(string.Format(Localizer.LS("UI.Controls.CopyFileToClipboardSuccess", @"{0} 复制成功。"), filePath));
            }
            catch (Exception ex)
            {
                Log.Warning(string.Format(Localizer.LS("UI.Controls.CopyFileToClipboardFild", @"{0} 复制失败！{1}"), filePath, ex.Message));
            }
        }
    }
    #endregion

    #region 粘贴
    /// <summary>
    /// Pastes the first clipboard file-drop entry into a directory, choosing a copy name when the
    /// target name is taken, and runs the copy on a worker.
    /// </summary>
    public class PasteFileTarget
    {
        /// <summary>
        /// True while no paste is running. It is cleared just before the worker starts and set
        /// again in the completed handler, so one instance copies one item at a time.
        /// </summary>
        private bool isPasting = true;
        /// <summary>
        /// 设置粘贴的目录（设置后自动执行）
        /// </summary>
        public string Directory
        {
            set
            {
                PasteFile(value);
            }
        }

        /// <summary>
        /// 执行文件粘贴
        /// </summary>
        /// <param name="pasteDirectory">粘贴到的目录</param>
        private void PasteFile(string pasteDirectory)
        {
            string pastePath = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(pasteDirectory))
                {
                    Log.Warning(Localizer.LS("UI.Controls.PasteDirectoryIsNull", "粘贴目录路径为空，请检查！"));
                    return;
                }
                if (!System.IO.Directory.Exists(pasteDirectory))
                {
                    Log.Warning(string.Format(Localizer.LS("UI.Controls.PasteDirectoryNotExis", @"{0} 粘贴目录不存在，请检查！"), pasteDirectory));
                    return;
                }
                // Only the first entry of the drop list is used; any further entries are ignored.
                if (System.Windows.Clipboard.GetFileDropList().Count == 0)
                {
                    Log.Warning(Localizer.LS("UI.Controls.ClipboardIsNull", "剪贴板中可粘贴文件列表为空，请检查！"));
                    return;
                }
                //文件路径
                string file = System.Windows.Clipboard.GetFileDropList()[0];
                if (string.IsNullOrEmpty(file))
                {
                    Log.Warning(Localizer.LS("UI.Controls.PasteContentNull", @"粘贴内容为空，请检查！"));
                    return;
                }
                //是否为文件夹
                bool isDir = false;
                FileInfo fInfo = new FileInfo(file);
                // The attribute flag decides between file and folder; existence is then checked
                // with the matching API below.
                if ((fInfo.Attributes & FileAttributes.Directory) != 0)
                {
                    isDir = true;
                }
                // A file failing File.Exists, or a folder failing Directory.Exists, stops the
                // paste with a warning.
                if (!isDir && !File.Exists(file))
                {
                    Log.Warning(string.Format(Localizer.LS("UI.Controls.PasteFileNotExist", @"{0} 粘贴文件不存在，请检查！"), file));
                    return;
                }
                else if (isDir && !System.IO.Directory.Exists(file))
                {
                    Log.Warning(string.Format(Localizer.LS("UI.Controls.PasteFolderNotExist", @"{0} 粘贴文件夹不存在，请检查！"), file));
                    return;
                }

                pastePath = System.IO.Path.Combine(pasteDirectory, System.IO.Path.GetFileName(file));
                // File name clash: a.nc becomes a-副本.nc, where the copy word comes from Localizer
                // and this is its fallback. If that name is taken too, numbering starts at 0: a-副本
                // (0).nc, a-副本 (1).nc, and so on.
                if (!isDir && File.Exists(pastePath))
                {
                    int i = 0;
                    string ext = System.IO.Path.GetExtension(pastePath);
                    string name = System.IO.Path.GetFileNameWithoutExtension(pastePath) + "-" + Localizer.LS("UI.Controls.FileCopy", "副本");
                    if (File.Exists(System.IO.Path.Combine(pasteDirectory, name + ext)))
                    {
                        while (File.Exists(System.IO.Path.Combine(pasteDirectory, name + " (" + i + ")" + ext)))
                        {
                            i++;
                        }
                        pastePath = System.IO.Path.Combine(pasteDirectory, name + " (" + i + ")" + ext);
                    }
                    else
                    {
                        pastePath = System.IO.Path.Combine(pasteDirectory, name + ext);
                    }
                }
                // A folder clash follows the same scheme without an extension, but
                // GetFileNameWithoutExtension still strips the last dot part, so a folder named
                // v1.2 yields v1-副本.
                if (isDir && System.IO.Directory.Exists(pastePath))
                {
                    int i = 0;
                    string name = System.IO.Path.GetFileNameWithoutExtension(pastePath) + "-" + Localizer.LS("UI.Controls.FileCopy", "副本");
                    if (System.IO.Directory.Exists(System.IO.Path.Combine(pasteDirectory, name)))
                    {
                        while (System.IO.Directory.Exists(System.IO.Path.Combine(pasteDirectory, name + " (" + i + ")")))
                        {
                            i++;
                        }
                        pastePath = System.IO.Path.Combine(pasteDirectory, name + " (" + i + ")");
                    }
                    else
                    {
                        pastePath = System.IO.Path.Combine(pasteDirectory, name);
                    }
                }
                // A paste requested while a copy is running is refused here, after its source and
                // target were already worked out.
                if (!isPasting)
                {
                    Log.Warning(Localizer.LS("UI.Controls.PasteFileProcessing", "粘贴失败！正在粘贴文件，请粘贴完成后再进行。"));
                    return;
                }
                isPasting = false;
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += delegate(object o, DoWorkEventArgs e)
                    {
                        //执行拷贝和粘贴操作
                        ShellFileOperationEx.Copy(file, pastePath);
                    };
                    worker.RunWorkerAsync(file);
                    worker.RunWorkerCompleted += delegate(object o, RunWorkerCompletedEventArgs e)
                    {
                        //粘贴完成
                        isPasting = true;
                        if (e.Error != null)
                        {
                            Log.Warning(string.Format(Localizer.LS("UI.Controls.PasteFailed", @"{0} 粘贴失败！{1}"), pastePath, e.Error.Message));
                            return;
                        }
                        Log.Information(string.Format(Localizer.LS("UI.Controls.PasteSuccessed", @"{0} 粘贴完成。"), pastePath));
                    };
                }
            }
            catch (Exception ex)
            {
                // pastePath is still empty in this message when the failure came before the target
                // path was computed.
                Log.Warning(string.Format(Localizer.LS("UI.Controls.PasteFailed", @"{0} 粘贴失败！{1}"), pastePath, ex.Message));
            }
        }
    }
    #endregion

    /// <summary>
    /// Validates a file name through properties: set FileName, assign true to CheckFileName, then
    /// read CheckFileNameResult. The result keeps its previous value, false initially, until a
    /// check runs.
    /// </summary>
    public class NcExplorerCheck
    {
        /// <summary>
        /// 要判断的文件名称
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 设置是否检查文件名合适，设置为true执行判断
        /// </summary>
        public bool CheckFileName
        {
            set
            {
                if (!value)
                {
                    return;
                }
                CheckFileNameResult = CheckFileNameFuc(FileName);
            }
        }

        /// <summary>
        /// 获取文件名称检查结果,true：检查正常
        /// </summary>
        public bool CheckFileNameResult { get; set; }

        /// <summary>
        /// 检查创建时的文件名
        /// </summary>
        /// <param name="filename">文件名</param>
        /// <returns>true：检查正常，可以正常创建</returns>
        private bool CheckFileNameFuc(string filename)
        {
            // Only characters invalid in file names are rejected, such as the ? in "a?.nc"; length
            // and reserved names are not tested. A null FileName throws NullReferenceException
            // here, so callers check for empty first.
            if (filename.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
            {
                return false;
            }
            return true;
        }
    }
}
