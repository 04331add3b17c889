/*
 * Reads key = value configuration files into dictionaries and merges an OEM configuration onto a
 * new default one. UpgradeHandling sorts the OEM entries, by comparing them with the old defaults,
 * into added, removed and changed sets. It then starts from the new defaults, drops the removed
 * keys, adds the OEM-only keys and writes the result over the OEM file with the changed values
 * applied. It does nothing unless the OEM file exists and both the OEM and the old-default
 * dictionaries are non-null. Each step is logged to the given writer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Data;
using System.Text.RegularExpressions;

namespace CompatibleInstall
{
    class StubUpgrade : UpgradedFileInformation
    {
        public StubUpgrade(string oldPath, string newPath) : base(oldPath, newPath)
        {
        }

        /// <summary>
        /// A missing file gives null rather than an empty dictionary, which makes UpgradeHandling
        /// skip the merge.
        /// </summary>
        protected override Dictionary<string, string> GetDictionary(string path)
        {
            if (!File.Exists(path))
                return null;

            var res = new Dictionary<string, string>();
            var lines = File.ReadLines(path);
            foreach(var line in lines)
            {
                // Only the first match on a line counts. The trailing \b drops trailing
                // punctuation, so "Speed = 100;" gives key Speed and value 100, and a line without
                // '=' is ignored.
                var match = Regex.Match(line, @"\b(\S+)\s*=\s*(\S+)\b");
                if(match.Success)
                {
                    string key = match.Groups[1].Captures[0].Value;
                    string value = match.Groups[2].Captures[0].Value;
                    // A key repeated in the file keeps its last value.
                    res[key] = value;
                }
            }
            return res;
        }

        /// <summary>
        /// Example: old defaults A=1 B=2 C=3, OEM A=1 B=5 D=7 and new defaults A=1 B=2 C=3 E=9 give
        /// D as added, C as removed and B as changed, so the output is A = 1, B = 5, E = 9, D = 7.
        /// </summary>
        public override void UpgradeHandling(StreamWriter logWriter)
        {
            if(!File.Exists(OEMConfigFilePath))
            {
                return;
            }
            if(OEMConfigDic == null || OldDefaultConfigDic == null)
            {
                return;
            }
            logWriter.WriteLine(string.Format("{0}\t 开始处理：{1}", DateTime.Now.ToString(), OEMConfigFilePath));
            
            //原有的OEM_Config.lua中 参数相对 DefaultConfigDic.lua 值不同的项移动到新的OEM_Config.lua中

            //比较 OEM_Config.lua和OldDefaultConfigDic.lua，找到OEM_Config.lua 新增或删除或值改变的项
            //新增的项
            Dictionary<string, string> NewDic  = new Dictionary<string, string>();            
            //删除的项
            Dictionary<string, string> DelDic = new Dictionary<string, string>();            
            //修改的项
            Dictionary<string, string> ModifiedDic = new Dictionary<string, string>();            
            
            //与旧默认配置比较，找出OEM_Config有，旧默认配置中没有的项
            foreach (var pair in OEMConfigDic.Where(p => !OldDefaultConfigDic.ContainsKey(p.Key)))
            {
                NewDic.Add(pair.Key, pair.Value);
                logWriter.WriteLine(string.Format("{0}\t 增加项: {1} = {2}", DateTime.Now.ToString(), pair.Key, pair.Value));
            }
            //OldDic中有，NewDic中没有的项
            foreach (var pair in OldDefaultConfigDic.Where(p => !OEMConfigDic.ContainsKey(p.Key)))
            {
                DelDic.Add(pair.Key, pair.Value);
                logWriter.WriteLine(string.Format("{0}\t 删除项: {1} = {2}", DateTime.Now.ToString(), pair.Key, pair.Value));
            }
            //OldDic与NewDic中都有，但是值不一样的项
            foreach (var pair in OldDefaultConfigDic.Where(p => OEMConfigDic.ContainsKey(p.Key) && p.Value != OEMConfigDic[p.Key]))
            {
                ModifiedDic.Add(pair.Key, OEMConfigDic[pair.Key]);
                logWriter.WriteLine(string.Format("{0}\t 修改项: {1} = {2}", DateTime.Now.ToString(), pair.Key, OEMConfigDic[pair.Key]));
            }

            //都写入OEM_Config.lua
            //用NewDef作为基础+NewDic
            Dictionary<string, string> Res = new Dictionary<string, string>();
            // The new defaults set the key list, so a changed key that is missing from them is not
            // written at all.
            foreach(var pair in NewDefaultConfigDic)
            {
                Res.Add(pair.Key, pair.Value);
            }

            //3. OldDef有的，OEM_Config没有的项，删除
            foreach(var pair in DelDic)
            {
                if(Res.ContainsKey(pair.Key))
                {
                    Res.Remove(pair.Key);
                }
            }

            //5. NewDic都加上
            foreach(var pair in NewDic)
            {
                // If a key is both added by the OEM and present in the new defaults, the new
                // default value is kept.
                if(!Res.ContainsKey(pair.Key))
                {
                    Res.Add(pair.Key, pair.Value);
                }
            }
            // FileMode.Create truncates the OEM file, so the merged lines replace its old contents
            // entirely.
            using (FileStream os = new FileStream(OEMConfigFilePath, FileMode.Create))
            {
                using (StreamWriter writer = new StreamWriter(os))
                {
                    foreach(var pair in Res)
                    {
                        //2. 如果是已经修改的项，则替换成OEM_Config中的值
                        string key = pair.Key;
                        string value = pair.Value;
                        if(ModifiedDic.ContainsKey(key))
                        {
                            value = ModifiedDic[key];
                        }
                        // The output uses the key = value form that GetDictionary's pattern reads
                        // back.
                        writer.WriteLine(key + " = " + value);
                    }
                    writer.Close();
                }
            }
            logWriter.WriteLine(string.Format("{0}\t {1}处理完成。", DateTime.Now.ToString(), OEMConfigFilePath));
        }
    }
}
