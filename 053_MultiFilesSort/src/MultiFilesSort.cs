/*
 * Reorders a machining task's file list in place, using flags in the file names, work coordinate
 * systems or area numbers. SortFilesSingleArea classifies each extension-less name as a front
 * (positive) file, a back (negative) file or an unrecognized file. It uses a flag at the start or
 * end of the name or, when a flag is blank, the presence of a partner file. It then writes
 * back/front pairs by head name, followed by the unrecognized files. SortFilesDoubleArea runs that
 * sort first and continues only when it succeeds: it groups adjacent partners, balances the groups
 * between areas 1 and 2, stamps AreaNumber and interleaves the two areas. SortFilesInPairs
 * interleaves files by two coordinate systems, SortFilesInAreaNumbe interleaves by existing
 * AreaNumber and renumbers Index, and every warning is logged before anything is written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;

using MultiFilesBasic;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;

namespace MultiFilesSort
{
    /// <summary>
    /// 将任务列表中的刀路文件按照装卡顺序（或正反面）进行排序
    /// </summary>
    public class MultiFilesSort
    {
        /// <summary>
        /// 判断某一文件是否是正面对应的刀路
        /// </summary>
        /// <param name="task">任务对象</param>
        /// <param name="fileName">该刀路文件的全名（无扩展名）</param>
        /// <param name="posFlag">正面标识</param>
        /// <param name="negFlag">反面标识</param>
        /// <param name="flagPlace">标识的位置：1为后缀，2为前缀</param>
        private Boolean IsPositiveFile(Task task, String fileName, String posFlag, String negFlag, int flagPlace)
        {
            // Ends up equal to posFlag.Length, because parsing the string of a length always
            // succeeds.
            int posFlagLength = 0;
            int.TryParse(posFlag.Length.ToString(), out posFlagLength);
            // 如果正(负)面标识为空，则必定存在一个文件名与某个文件名的其他字母都相同
            if (String.IsNullOrWhiteSpace(posFlag))
            {
                // With a blank front flag, a file counts as front when some other file's name,
                // with every occurrence of negFlag removed, equals this name; e.g. with negFlag
                // "_F", "A01" is front because "A01_F" exists.
                foreach (FileItem fi in task.Files)
                {
                    // 计算该文件的文件名（无扩展名）
                    string oneFileName = Path.GetFileNameWithoutExtension(fi.Name);
                    // The inequality skips the file itself, which would otherwise match whenever
                    // negFlag does not occur in its name.
                    if (oneFileName != fileName && oneFileName.Replace(negFlag, "").Equals(fileName)) return true;
                }
                return false;
            }
            else
            {
                if (flagPlace == 1)
                {
                    // Suffix test: the name must be strictly longer than the flag, so a name that
                    // is only the flag gives false; e.g. with posFlag "_Z", "A01_Z" has length 5
                    // and Substring(3, 2) is "_Z", so the result is true.
                    if (fileName.Length > posFlagLength && fileName.Substring(fileName.Length - posFlagLength, posFlagLength) == posFlag) return true;
                }
                else if (flagPlace == 2)
                {
                    // Prefix test with the same strict length rule; any flagPlace other than 1 or
                    // 2 falls through to false.
                    if (fileName.Length > posFlagLength && fileName.Substring(0, posFlagLength) == posFlag) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 判断某一文件是否是负面对应的刀路
        /// </summary>
        /// <param name="task">任务对象</param>
        /// <param name="fileName">该刀路文件的全名（无扩展名）</param>
        /// <param name="posFlag">正面标识</param>
        /// <param name="negFlag">反面标识</param>
        /// <param name="flagPlace">标识的位置：1为后缀，2为前缀</param>
        private Boolean IsNegativeFile(Task task, String fileName, String posFlag, String negFlag, int flagPlace)
        {
            int negFlagLength = 0;
            int.TryParse(negFlag.Length.ToString(), out negFlagLength);
            // 如果正(负)面标识为空，则必定存在一个文件名与某个文件名的其他字母都相同
            if (String.IsNullOrWhiteSpace(negFlag))
            {
                // Mirror of the front check: with a blank back flag, a file is back when another
                // file's name minus every posFlag occurrence equals its name; e.g. with posFlag
                // "_Z", "A01" is back because "A01_Z" exists.
                foreach(FileItem fi in task.Files)
                {
                    // 计算该文件的文件名（无扩展名）
                    string oneFileName = Path.GetFileNameWithoutExtension(fi.Name);
                    if (oneFileName != fileName && oneFileName.Replace(posFlag, "").Equals(fileName)) return true;
                }
                return false;
            }
            else
            {
                if (flagPlace == 1)
                {
                    // Same strict-length suffix and prefix tests as the front check, applied to
                    // negFlag.
                    if (fileName.Length > negFlagLength && fileName.Substring(fileName.Length - negFlagLength, negFlagLength) == negFlag) return true;
                }
                else if (flagPlace == 2)
                {
                    if (fileName.Length > negFlagLength && fileName.Substring(0, negFlagLength) == negFlag) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 将刀路或文件按装卡顺序进行排序：同一个编号的正反面刀路相邻排列（反面在前，正面在后），未识别的刀路排在最后。
        /// </summary>
        public bool SortFilesSingleArea(Task task, String negFlag, String posFlag, int flagPlace)
        {
            // Every false return, including this one for an empty list, happens before the merge,
            // so task.Files is only rewritten when all checks pass.
            int fileNumber = task.Files.Count;
            if (fileNumber <= 0) return false;
            //
            List<FileItemWithHead> arrayNegativeListFiles = new List<FileItemWithHead>();
            List<FileItemWithHead> arrayPositiveListFiles = new List<FileItemWithHead>();
            List<FileItemWithHead> arrayUnrecognizedFile = new List<FileItemWithHead>();
            // Both tables are keyed by head name, the file name with its flag removed; they reject
            // duplicate heads and let each back file be paired with its front file.
            Hashtable negativeTable = new Hashtable();
            Hashtable positiveTable = new Hashtable();
            // 分类，分为正面、负面、未识别的
            for (int iIndex = 0; iIndex < fileNumber; iIndex++)
            {
                // 去掉扩展名
                string fileName = Path.GetFileNameWithoutExtension(task.Files[iIndex].Name);
                // 如果是正面的文件
                if (IsPositiveFile(task, fileName, posFlag, negFlag, flagPlace))
                {
                    // The front test runs first, so a name that would pass both tests is treated
                    // as front. A blank flag keeps the whole name as head; otherwise "A01_Z" with
                    // suffix "_Z" gives "A01". The head stays empty if flagPlace is neither 1 nor
                    // 2.
                    string peakFileName = "";
                    if (flagPlace == 1) // 后缀
                    {
                        peakFileName = String.IsNullOrWhiteSpace(posFlag) ? fileName : fileName.Substring(0, fileName.Length - posFlag.Length);
                    }
                    else if(flagPlace == 2) // 前缀
                    {
                        peakFileName = String.IsNullOrWhiteSpace(posFlag) ? fileName : fileName.Substring(posFlag.Length, fileName.Length - posFlag.Length);
                    }
                    // 检查文件名是否重复
                    if (!positiveTable.Contains(peakFileName)) positiveTable.Add(peakFileName, task.Files[iIndex]);
                    else
                    {
                        // Two front files with the same head abort the whole sort, and the list
                        // keeps its old order.
                        Log.Warning(Localizer.LS("MultiFilesTask.SameFileHead", "存在相同的文件名称的刀路，请检查。"), Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                        return false;
                    }
                    FileItemWithHead oneItem;
                    oneItem.fileHead = peakFileName; // 文件刀头名
                    oneItem.fileItem = task.Files[iIndex];
                    arrayPositiveListFiles.Add(oneItem);
                }
                // 如果是负面的文件
                else if (IsNegativeFile(task, fileName, posFlag, negFlag, flagPlace))
                {
                    string peakFileName = "";
                    if (flagPlace == 1) // 后缀
                    {
                        peakFileName = String.IsNullOrWhiteSpace(negFlag) ? fileName : fileName.Substring(0, fileName.Length - negFlag.Length);
                    }
                    else if (flagPlace == 2) // 前缀
                    {
                        peakFileName = String.IsNullOrWhiteSpace(negFlag) ? fileName : fileName.Substring(negFlag.Length, fileName.Length - negFlag.Length);
                    }
                    // 检查文件名是否重复
                    if (!negativeTable.Contains(peakFileName)) negativeTable.Add(peakFileName, task.Files[iIndex]);
                    else
                    {
                        // Two back files with the same head abort the sort in the same way.
                        Log.Warning(Localizer.LS("MultiFilesTask.SameFileHead", "存在相同的文件名称的刀路，请检查。"), Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                        return false;
                    }
                    FileItemWithHead oneItem;
                    oneItem.fileHead = peakFileName; // 文件刀头名
                    oneItem.fileItem = task.Files[iIndex];
                    arrayNegativeListFiles.Add(oneItem);
                }
                // 如果是未识别的文件
                else
                {
                    // Unrecognized files keep their full extension-less name as head, but they are
                    // ordered by FileItem.Name instead.
                    FileItemWithHead oneItem;
                    oneItem.fileHead = fileName; // 文件刀头名
                    oneItem.fileItem = task.Files[iIndex];
                    arrayUnrecognizedFile.Add(oneItem);
                }
            }
            //
            foreach(String key in negativeTable.Keys)
            {
                // Every back head needs a front file with the same head, because the merge writes
                // back files only in front of a matching front file. Front files without a back
                // partner are allowed.
                if(!positiveTable.Contains(key))
                {
                    Log.Warning(Localizer.LS("MultiFilesTask.NoZFile", "存在只有反面没有正面的刀路，请检查。"), Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                    return false;
                }
            }
            // 分别对正面、负面两种文件列表按照刀头名称进行排序
            arrayPositiveListFiles.Sort(delegate (FileItemWithHead a, FileItemWithHead b)
            {
                // 比较刀头名称来排序
                return a.fileHead.CompareTo(b.fileHead);
            });
            // Both lists use the same comparison on the head. As a result, the n-th back file
            // lines up with the n-th front file whose head is in negativeTable, and the merge
            // relies on this alignment.
            arrayNegativeListFiles.Sort(delegate (FileItemWithHead a, FileItemWithHead b)
            {
                // 比较刀头名称来排序
                return a.fileHead.CompareTo(b.fileHead);
            });
            // Unrecognized files are ordered by full name, including the extension.
            arrayUnrecognizedFile.Sort(delegate (FileItemWithHead a, FileItemWithHead b)
            {
                // 比较文件名称来排序
                return a.fileItem.Name.CompareTo(b.fileItem.Name);
            });
            // 合并，先从正面列表的顺序开始
            UiDispatcher.Invoke(new Action(delegate
            {
                // ii, jj and kk index the front, back and unrecognized lists, and m is the write
                // position. Each file sits in exactly one list, so m reaches Count exactly. The
                // lists were filled before this loop, so overwriting task.Files in place loses no
                // item.
                int ii = 0;
                int jj = 0;
                int kk = 0;
                int m = 0;
                while (m < task.Files.Count)
                {
                    // For each front file, its back partner is written first; e.g. fronts A_Z and
                    // B_Z, back A_F and unrecognized X give A_F, A_Z, B_Z, X.
                    if (ii < arrayPositiveListFiles.Count)
                    {
                        // 正反面全有的刀路，反面放在正面的前面
                        if (negativeTable.Contains(arrayPositiveListFiles[ii].fileHead))
                            task.Files[m++] = arrayNegativeListFiles[jj++].fileItem;
                        task.Files[m++] = arrayPositiveListFiles[ii++].fileItem;
                    }
                    else
                    {
                        // Unrecognized files come only after all front files, and therefore after
                        // all back files too.
                        task.Files[m++] = arrayUnrecognizedFile[kk++].fileItem;
                    }
                }
            }));
            return true;
        }

        /// <summary>
        /// 将刀路或文件按装卡顺序进行排序：先分为area1和area2，再按照area1，area2:area1，area2...的形式排列
        /// </summary>
        public void SortFilesDoubleArea(Task task, String negFlag, String posFlag, int flagPlace)
        {
            if (task == null) return;
            if (task.Files.Count <= 0) return;
            // 第一步，先按照正反面标志进行排序
            if (!SortFilesSingleArea(task, negFlag, posFlag, flagPlace)) return;
            // 第二步，进行area的标志，先将任务中的刀路分成组，每组可能为1个或2个，每个独享是一个GroupItem  
            GroupItem oneGroupItem = new GroupItem();
            // allGroups collects runs of consecutive files that share a stripped name. The two
            // counters hold the number of files already assigned to each area and drive the
            // balancing.
            List<GroupItem> allGroups = new List<GroupItem>();
            List<FileItem> area1Files = new List<FileItem>();
            List<FileItem> area2Files = new List<FileItem>();
            int area1FileNumber = 0;
            int area2FileNumber = 0;
            // Runs over the order produced by SortFilesSingleArea, in which a back file directly
            // precedes its front file, so partners are adjacent.
            for (int ii = 0; ii < task.Files.Count; ii++)
            {
                // 去掉扩展名的文件名
                string fileName = Path.GetFileNameWithoutExtension(task.Files[ii].Name);
                // 判断正反面标识是否为空
                if(String.IsNullOrWhiteSpace(negFlag))
                {
                    // fileName仅含有标识，没有文件名
                    if (fileName.Contains(posFlag)) fileName = fileName.Replace(posFlag, "");
                }
                else
                {
                    // Replace removes every occurrence of a flag anywhere in the name, not only at
                    // the prefix or suffix position. When both flags are set, negFlag is tried
                    // first.
                    if (String.IsNullOrWhiteSpace(posFlag))
                    {
                        // fileName中仅含有标识，没有文件名
                        if (fileName.Contains(negFlag)) fileName = fileName.Replace(negFlag, "");
                    }
                    else
                    {
                        if (fileName.Contains(negFlag)) fileName = fileName.Replace(negFlag, "");
                        else if (fileName.Contains(posFlag)) fileName = fileName.Replace(posFlag, "");
                    }
                }
                // The first file opens a group. Each later file either joins the group when its
                // stripped name matches, or closes the group and opens a new one.
                if (oneGroupItem.IsEmpty())
                {
                    oneGroupItem.AddFirstFile(fileName, ii);
                    continue;
                }
                // 判断其组名是否与当前的组名相同
                if (oneGroupItem.GroupName == fileName)
                {
                    oneGroupItem.AddSecondFile(ii);
                }
                // 如果不同则当前组已经创建完成，另一个开新组
                else
                {
                    // A closed group goes to area 1 while area 1 holds no more files than area 2,
                    // and otherwise to area 2; e.g. group sizes 2, 1, 2 go to area 1 (0 ≤ 0, now
                    // 2), area 2 (2 > 0, now 1) and area 2 (2 > 1, now 3).
                    if (area1FileNumber == area2FileNumber || area1FileNumber < area2FileNumber)
                    {
                        {
                            // 继续设置为第1区域
                            oneGroupItem.WorkArea = 1;
                            area1FileNumber += oneGroupItem.FilesNumber;
                        }
                    }
                    else
                    {
                        // 设置为第2区域
                        oneGroupItem.WorkArea = 2;
                        area2FileNumber += oneGroupItem.FilesNumber;
                    }
                    // A copy is stored because oneGroupItem is reset and reused for the next
                    // group.
                    allGroups.Add(oneGroupItem.DeepCopy());
                    oneGroupItem.Reset();
                    oneGroupItem.AddFirstFile(fileName, ii);
                }
            }
            // 注意：这里的逻辑判断有些繁琐啰嗦，但是相对好理解
            if (!oneGroupItem.IsEmpty())
            {
                // The last group is never closed inside the loop, so it is assigned here with the
                // same balancing rule.
                if (area1FileNumber == area2FileNumber || area1FileNumber < area2FileNumber)
                {
                    {
                        // 继续设置为第1区域
                        oneGroupItem.WorkArea = 1;
                        area1FileNumber += oneGroupItem.FilesNumber;
                    }
                }
                else
                {
                    // 设置为第2区域
                    oneGroupItem.WorkArea = 2;
                    area2FileNumber += oneGroupItem.FilesNumber;
                }
                allGroups.Add(oneGroupItem.DeepCopy());
                oneGroupItem.Reset();
            }
            // 将刀路中的文件按照分组的区域设为1和2（这种分配不够高效，但容错能力强，比如1区的排在了2区后面）
            for (int ii = 0; ii < allGroups.Count; ii++)
            {
                // Stamps AreaNumber on each file of the group and collects the file for its area,
                // keeping group order. Only FileIndex[0] is read, plus FileIndex[1] for two-file
                // groups.
                if (allGroups[ii].WorkArea == 1)
                {
                    FileItem peakFileItem = task.Files[allGroups[ii].FileIndex[0]];
                    peakFileItem.AreaNumber = 1;
                    area1Files.Add(peakFileItem);
                    // 文件数为1和2都要判断下
                    if (allGroups[ii].FilesNumber == 2)
                    {
                        peakFileItem = task.Files[allGroups[ii].FileIndex[1]];
                        peakFileItem.AreaNumber = 1;
                        area1Files.Add(peakFileItem);
                    }
                }
                else if(allGroups[ii].WorkArea == 2)
                {
                    FileItem peakFileItem = task.Files[allGroups[ii].FileIndex[0]];
                    peakFileItem.AreaNumber = 2;
                    area2Files.Add(peakFileItem);
                    // 文件数为1和2都要判断下
                    if (allGroups[ii].FilesNumber == 2)
                    {
                        peakFileItem = task.Files[allGroups[ii].FileIndex[1]];
                        peakFileItem.AreaNumber = 2;
                        area2Files.Add(peakFileItem);
                    }
                }
            }
            // 最后合并文件
            UiDispatcher.Invoke(new Action(delegate
            {
                // Alternates one area-1 file and one area-2 file, then runs out the longer area;
                // e.g. area 1 [A_F, A_Z] and area 2 [B, C_F, C_Z] give A_F, B, A_Z, C_F, C_Z.
                int m = 0;
                int jj = 0;
                int kk = 0;
                while (m < task.Files.Count)
                {
                    if (jj < area1Files.Count) task.Files[m++] = area1Files[jj++];
                    if (kk < area2Files.Count) task.Files[m++] = area2Files[kk++];
                }
            }));
        }

        /// <summary>
        /// 根据刀路文件的坐标系成对排序
        /// </summary>
        public void SortFilesInPairs(Task task, string sortType)
        {
            if (task == null) return;
            // Only these two exact strings are accepted. The first three characters name the
            // coordinate system written first in each pair, and the next three name the second.
            if (!sortType.Equals("G54G55") && !sortType.Equals("G55G54"))
            {
                Log.Warning(Localizer.LS("MultiFilesTask.FalutParamInInvokeFunc", "内部函数调用中参数错误。"), Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                return;
            }
            int fileCount = task.Files.Count;
            String firstCoor = sortType.Substring(0, 3);
            String secondCoor = sortType.Substring(3, 3);
            if (fileCount <= 0) return;
            List<FileItem> firstListFiles = new List<FileItem>();
            List<FileItem> secondListFiles = new List<FileItem>();
            //
            for (int ii = 0; ii < fileCount; ii++)
            {
                // Files are matched on the text of WorkCoor. Any file that uses neither system
                // aborts the sort with a warning before anything is written.
                if (task.Files[ii].WorkCoor.ToString().Equals(firstCoor))
                {
                    firstListFiles.Add(task.Files[ii]);
                }
                else if (task.Files[ii].WorkCoor.ToString().Equals(secondCoor))
                {
                    secondListFiles.Add(task.Files[ii]);
                }
                else
                {
                    Log.Warning(Localizer.LS("MultiFilesTask.CheckWorkCoor", "请检查刀路文件的坐标系。"), Localizer.LS("MultiFilesTask.PromptMessage", "提示信息"));
                    return;
                }
            }
            // The sign of delta tells which list is longer. After minCount pairs, the rest of that
            // list fills the tail; with equal counts the pairs fill the whole list.
            int delta = firstListFiles.Count - secondListFiles.Count;
            int minCount = Math.Min(firstListFiles.Count, secondListFiles.Count);
            UiDispatcher.Invoke(new Action(delegate
            {
                for (int ii = 0; ii < minCount; ii++)
                {
                    task.Files[2 * ii] = firstListFiles[ii];
                    task.Files[2 * ii + 1] = secondListFiles[ii];
                }
                if (delta < 0)
                {
                    // Positions from 2*minCount onward take the longer list's items starting at
                    // index minCount; e.g. first [a, b, c] and second [x] give a, x, b, c.
                    for (int ii = 2 * minCount; ii < fileCount; ii++)
                    {
                        task.Files[ii] = secondListFiles[ii - minCount];
                    }
                }
                else if (delta > 0)
                {
                    for (int ii = 2 * minCount; ii < fileCount; ii++)
                    {
                        task.Files[ii] = firstListFiles[ii - minCount];
                    }
                }
            }));
        }
        /// <summary>
        /// 根据刀路文件的加工区域成对排序
        /// </summary>
        public void SortFilesInAreaNumbe(Task task)
        {
            // Interleaves area-1 and area-2 files, appends all other files, and sets each file's
            // Index to its new 1-based position.
            if (task == null) return;
            List<FileItem> area1Files = new List<FileItem>();
            List<FileItem> area2Files = new List<FileItem>();
            List<FileItem> otherFiles = new List<FileItem>();
            foreach(FileItem fi in task.Files)
            {
                // Files whose AreaNumber is neither 1 nor 2 go after the interleaved ones.
                if (fi.AreaNumber == 1) area1Files.Add(fi);
                else if (fi.AreaNumber == 2) area2Files.Add(fi);
                else otherFiles.Add(fi);
            }
            // 合并文件
            int ii = 0;
            int jj = 0;
            int kk = 0;
            // Each pass writes at most one area-1 file and one area-2 file. Once both area lists
            // are used up, it writes one of the other files instead.
            while(ii < task.Files.Count)
            {
                if (jj < area1Files.Count)
                {
                    task.Files[ii] = area1Files[jj];
                    task.Files[ii].Index = ii + 1;
                    jj++;
                    ii++;
                }
                if (kk < area2Files.Count)
                {
                    task.Files[ii] = area2Files[kk];
                    task.Files[ii].Index = ii + 1;
                    kk++;
                    ii++;
                }
                // The ii < Count check stops a write past the end when the area lists already fill
                // the list.
                if (jj >= area1Files.Count && kk >= area2Files.Count && ii < task.Files.Count)
                {
                    // Once both area lists are exhausted, ii - jj - kk counts the other files
                    // already written; e.g. with 2 area-1, 1 area-2 and 2 other files, positions 3
                    // and 4 take otherFiles[0] and otherFiles[1].
                    task.Files[ii] = otherFiles[ii - jj - kk];
                    task.Files[ii].Index = ii + 1;
                    ii++;
                }
            }
        }

        /// <summary>
        /// Assigns AreaNumber by position only, without reordering: even indices get 1 and odd
        /// indices get 2, so four files get 1, 2, 1, 2.
        /// </summary>
        public void OrderSortArea(Task task)
        {
            if (task == null) return;
            for (int ii = 0; ii < task.Files.Count; ii++)
            {
                task.Files[ii].AreaNumber = ((ii%2) == 0) ? 1:2;
            }
        }

    }

    /// <summary>
    /// 文件名带有刀头名的文件条目，比原本的FileItem类多存储一个刀头名
    /// </summary>
    struct FileItemWithHead
    {
        /// <summary>
        /// 包含文件的信息，如文件名、路径
        /// </summary>
        public FileItem fileItem;
        /// <summary>
        /// 文件去掉前后标识后的名称（去掉扩展名）
        /// </summary>
        public String fileHead;
    }
}
