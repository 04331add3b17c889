using System;
using System.Text;

namespace NcConfig
{
    class MachineModel
    {
        #region 属性

        public string MachineModelValue { get; set; } = "";//“机床型号”下拉框列表项的值，许多东西都可由此文件名构造出路径

        public string ChineseName { get; set; } = "";//“机床型号”下拉框的列表项，中文版
        public string EnglishName { get; set; } = "";//“机床型号”下拉框的列表项，英文版

        public string ConfigPath { get; set; } = "";//路径：加工中心/铣床、车削中心/车床

        /// <summary>
        /// 是否已启用
        /// </summary>
        public bool IsMachineModelActive { get; set; }

        #endregion

        #region 构造

        public MachineModel()
        {
        }
        #endregion

        #region 方法

        public override bool Equals(object obj)
        {
            MachineModel other = obj as MachineModel;
            if (other == null)
                return false;

            // Value is compared only when both entries are active. If either is inactive, both
            // display names must match.
            if (IsMachineModelActive && other.IsMachineModelActive)
            {
                // Throws NullReferenceException if MachineModelValue was set to null.
                return MachineModelValue.Equals(other.MachineModelValue);
            }
            else
            {
                return ChineseName.Equals(other.ChineseName) && EnglishName.Equals(other.EnglishName);
            }
        }

        public override int GetHashCode()
        {
            // Equals compares by value or by names depending on active state, so equal objects
            // can differ in every field; only a constant hash code stays consistent with Equals.
            return 0;
        }

        /// <summary>
        /// Sums the ASCII bytes, so character order is ignored: "AB" and "BA" both give 65+66=131.
        /// Every non-ASCII character, such as Chinese text, encodes as '?' (63), so only its length
        /// affects the result. Throws if str is null.
        /// </summary>
        private int GetAsciiCode(string str)
        {
            int result = 0;
            byte[] ascii = System.Text.Encoding.ASCII.GetBytes(str);  //str内文字的字符数组
            for (int i = 0; i < ascii.Length; i++)
            {
                result += ascii[i];
            }
            return result;
        }



        #endregion
    }
}
