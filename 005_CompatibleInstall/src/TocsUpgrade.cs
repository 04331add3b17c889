/*
 * Upgrades a Lua file that lists TOC entries by merging OEM edits onto the new default file while
 * keeping the new file's line layout. GetDictionary runs a file in a Lua VM after predefining the
 * Phoenix.G.Setting table, and maps each entry of Tocs.__TocFiles from its first item to its
 * second. UpgradeHandling compares the OEM entries with the old defaults to find added, removed
 * and changed ones. It then rewrites the new default file line by line: removed entries are
 * dropped, changed ones are replaced, and added ones are inserted at the CNCPort line. The result
 * overwrites the OEM file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data;
using LuaNet;

namespace CompatibleInstall
{
    class TocsUpgrade : UpgradedFileInformation
    {
        public TocsUpgrade(string oldPath, string newPath): base(oldPath, newPath)
        {
        }

        protected override Dictionary<string, string> GetDictionary(string path)
        {
            if (!File.Exists(path))
                return null;
            //三个路径的内容不变，否则将导致 Toc 文件管理路径失败
            string luaContent =
@"
Phoenix = {
    G = { 
        Setting = { 
            OEMConfigDir = 'oemDir .. '; 
            TocsDir = 'tocsDir .. ';
            BootDir = 'binDir';
            DefaultConfigDir = 'defaultDir .. '
        }
    }
}";
            try
            {
                Dictionary<string, string> result = new Dictionary<string, string>();

                NLua vm = new NLua();

                //加载其他文件前定义所需的表结构
                vm.DoString(luaContent);
                // The file runs as Lua, so it can refer to the Setting values defined just before.
                // Any Lua error, or a missing Tocs table, ends in the catch and gives null.
                vm.DoFile(path);

                // Each entry is itself a table: its first item becomes the key and its second the
                // path expression.
                foreach (var unit in vm.GetTableItems(vm["Tocs.__TocFiles"]).Values)
                {
                    var row = vm.GetTableItems(unit).Values.ToArray();
                    //最后补一个引号 ""，有些路径是以变量结尾，将它去掉
                    string strRight = row[1].ToString().Replace(".. ", ".. \"");
                    // Example: tocsDir .. a.toc becomes tocsDir .. "a.toc" after the replace and
                    // the appended quote. A repeated first item makes Add throw, which the catch
                    // turns into null.
                    result.Add(row[0].ToString(), strRight + "\"");
                }
                vm.Dispose();
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override void UpgradeHandling(StreamWriter logWriter)
        {
            if(!File.Exists(this.OEMConfigFilePath))
            {
                return;
            }
            if(OEMConfigDic == null || OldDefaultConfigDic == null)
            {
                return;
            }
            logWriter.WriteLine(string.Format("{0}\t 开始处理：{1}", DateTime.Now.ToString(), OEMConfigFilePath));

            //比较SetupConfig.lua和ConfigDefault.lua，找到OEM_Config.lua 新增或删除或值改变的项

            //新增的项
            Dictionary<string, string> NewDic = new Dictionary<string, string>();
            //删除的项
            Dictionary<string, string> DelDic = new Dictionary<string, string>();
            //修改的项
            Dictionary<string, string> ModifiedDic = new Dictionary<string, string>();

            //与旧默认配置比较，找出OEM_Config有，旧默认配置中没有的项
            foreach (var pair in OEMConfigDic.Where(p => !OldDefaultConfigDic.ContainsKey(p.Key)))
            {
                NewDic.Add(pair.Key, pair.Value);
                logWriter.WriteLine(string.Format("{0}\t 增加项: {1} - {2}", DateTime.Now.ToString(), pair.Key, pair.Value));
            }
            //OldDic中有，NewDic中没有的项
            foreach (var pair in OldDefaultConfigDic.Where(p => !OEMConfigDic.ContainsKey(p.Key)))
            {
                DelDic.Add(pair.Key, pair.Value);
                logWriter.WriteLine(string.Format("{0}\t 删除项: {1} - {2}", DateTime.Now.ToString(), pair.Key, pair.Value));
            }
            //OldDic与NewDic中都有，但是值不一样的项
            foreach (var pair in OldDefaultConfigDic.Where(p => OEMConfigDic.ContainsKey(p.Key) && p.Value != OEMConfigDic[p.Key]))
            {
                // The stored value is the OEM expression, which replaces the new default's text
                // for that key in the output.
                ModifiedDic.Add(pair.Key, OEMConfigDic[pair.Key]);
                logWriter.WriteLine(string.Format("{0}\t 修改项: {1} - {2}", DateTime.Now.ToString(), pair.Key, OEMConfigDic[pair.Key]));
            }
            // These three header lines come before every line copied from the new default file.
            List<string> res = new List<string>
            {
                "local defaultConfigDir = #Setting.DefaultConfigDir",
                "local oemDir = #Setting.OEMConfigDir",
                "local defaultDir = #Setting.DefaultConfigDir"
            };

            var lines = File.ReadLines(this.NewDefaultFilePath);
            foreach (var line in lines)
            {
                // Only the text between the first pair of double quotes is taken as the entry key,
                // so \t{"CNCPort", x}; gives CNCPort. A line with fewer than two quotes gets an
                // empty key.
                var arr = line.Split(new char[] { '"' });
                string innerVariable = "";
                if (arr.Length > 2)
                {
                    innerVariable = line.Split(new char[] { '"' })[1];
                }
                bool isDeleted = false;
                //1. 如果在删除的项里面就不处理
                foreach (var pair in DelDic)
                {
                    // A line whose key the OEM removed is left out entirely.
                    if (innerVariable.Equals(pair.Key))
                    {
                        isDeleted = true;
                        break;
                    }
                }
                if (!isDeleted)//如果该行不是删除项，则继续处理
                {
                    //2. 如果是已经修改的项，则替换成OEM_Config中的值
                    bool isModified = false;
                    foreach (var pair in ModifiedDic)
                    {
                        if (innerVariable.Equals(pair.Key))
                        {
                            isModified = true;
                            // The whole line is rebuilt as \t{"key", value}; and any other text on
                            // the original line is dropped.
                            res.Add("\t{\"" + pair.Key+"\", " + pair.Value +"};");
                            break;
                        }
                    }
                    //3. 未修改的项保留新默认值，在 CNCPort 行处补充新增项
                    if (!isModified)
                    {
                        // Added entries are written only here, just before the CNCPort line. If
                        // the new file has no CNCPort line, or that line is removed or changed,
                        // they are not written at all.
                        if (innerVariable.Equals("CNCPort"))
                        {
                            foreach (var addLine in NewDic)
                            {
                                string res1 = "\t{\"" + addLine.Key + "\", " + addLine.Value + "};";
                                // If a line with the same quoted key is already in the output, it
                                // is overwritten instead of being added a second time.
                                int index = res.FindIndex(s => { var parts = s.Split(new char[] { '"' }); return parts.Length > 2 && parts[1].Equals(addLine.Key); });
                                if (index != -1)
                                {
                                    res[index] = res1;
                                }
                                else
                                {
                                    res.Add(res1);
                                }
                            }
                        }

                        // 若已存在该项则不再添加
                        if (!NewDic.ContainsKey(innerVariable) || !res.Contains(line))
                        {
                            res.Add(line);
                        }
                    }
                }
            }

            // FileMode.Create truncates the OEM file, so the rebuilt lines fully replace it.
            using (FileStream os = new FileStream(OEMConfigFilePath, FileMode.Create))
            {
                using (StreamWriter writer = new StreamWriter(os))
                {
                    foreach (string line in res)
                    {
                        writer.WriteLine(line);
                    }
                    writer.Close();
                }
            }
            logWriter.WriteLine(string.Format("{0}\t {1}处理完成。", DateTime.Now.ToString(), OEMConfigFilePath));
        }
    }
}
