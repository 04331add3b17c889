/*
 * Reads binding files for the stub upgrade, keeping only lines that start with NC. Each such line
 * is split at '=', and all spaces are stripped from the key and the value; the merge itself is
 * inherited from StubUpgrade.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace CompatibleInstall
{
    class MCodeBindingsUpgrade : StubUpgrade
    {
        public MCodeBindingsUpgrade(string oldPath, string newPath) : base(oldPath, newPath)
        {
        }

        protected override Dictionary<string, string> GetDictionary(string path)
        {
            if (!File.Exists(path))
                return null;

            var res = new Dictionary<string, string>();
            var lines = File.ReadLines(path);
            foreach (var line in lines)
            {
                if (line.StartsWith("NC"))
                {
                    var arr = line.Split('=');
                    if (arr.Length >= 2)
                    {
                        // Only the first two parts of the split are used, so "NC 1 = A = B" gives
                        // key NC1 and value A. A repeated key makes Add throw.
                        res.Add(arr[0].Replace(" ", ""), arr[1].Replace(" ", ""));
                    }
                }
            }
            return res;
        }
    }
}
