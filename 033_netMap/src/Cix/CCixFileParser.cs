/*
 * Works from CIX text toward machinings on a CPanel. Two static regular expressions pull name and
 * value pairs out of parameter text, written either in a short name=value form or in a
 * PARAM,NAME=...,VALUE=... form. Each CIXElement holds a block tag, a macro tag, a
 * string-to-string parameter map and a list of child elements. The private methods take these
 * elements, together with string maps of main and macro parameters, and produce CMachining lists,
 * direction vectors and face numbers for the panel.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using netDxf;
using netDxf.Entities;
using netDxf.Tables;
using netCore.Util;
using netCore;
using netCore.Model;
using netHole;
using netModel.netBmp;
using Line = netDxf.Entities.Line;
using Vector3 = netDxf.Vector3;

namespace netMap.Cix
{
    public class CCixFileParser
    {
        #region

        /// <summary>
        /// Parameter keys kept as static strings, each holding its own member name, for example
        /// CIXParam.LPX is "LPX". They are static fields rather than constants, so assigning one at
        /// run time changes the key that every reader of it sees.
        /// </summary>
        public class CIXParam
        {
            public static string LPX = "LPX";
            public static string LPY = "LPY";
            public static string LPZ = "LPZ";
            public static string SIDE = "SIDE";
            public static string CRN = "CRN";
            public static string X = "X";
            public static string Y = "Y";
            public static string Z = "Z";
            public static string XE = "XE";
            public static string YE = "YE";
            public static string ZE = "ZE";
            public static string L = "L";
            public static string DP = "DP";
            public static string DIA = "DIA";
            public static string THR = "THR";
            public static string RTY = "RTY";
            public static string DX = "DX";
            public static string DY = "DY";
            public static string R = "R";
            public static string A = "A";
            public static string DA = "DA";
            public static string NRP = "NRP";
            public static string ISO = "ISO";
            public static string OPT = "OPT";
            public static string AZ = "AZ";
            public static string AR = "AR";
            public static string AP = "AP";
            public static string CKA = "CKA";
            public static string XRC = "XRC";
            public static string YRC = "YRC";
            public static string ARP = "ARP";
            public static string LRP = "LRP";
            public static string ER = "ER";
            public static string MD = "MD";
            public static string COW = "COW";
            public static string A21 = "A21";
            public static string TOS = "TOS";
            public static string VTR = "VTR";

            public static string S21 = "S21";
            public static string ID = "ID";
            public static string AZS = "AZS";
            public static string MAC = "MAC";
            public static string TNM = "TNM";
            public static string TTP = "TTP";
            public static string TCL = "TCL";
            public static string RSP = "RSP";
            public static string IOS = "IOS";
            public static string WSP = "WSP";
            public static string SPI = "SPI";
            public static string DDS = "DDS";
            public static string DSP = "DSP";
            public static string BFC = "BFC";
            public static string SHP = "SHP";
            public static string EA21 = "EA21";
            public static string CEN = "CEN";
            public static string AGG = "AGG";
            public static string LAY = "LAY";
            public static string PRS = "PRS";
            public static string ETB = "ETB";
            public static string KDT = "KDT";
            public static string TH = "TH";
        }
        #endregion
        #region enum
        /// <summary>
        /// Block ID
        /// </summary>
        public enum BlockFlagCix
        {
            /// <summary>
            /// First member, so it is the default(BlockFlagCix) value.
            /// </summary>
            ID,

            MAINDATA,

            MACRO,

            VB
        }

        /// <summary>
        /// MACRO NAMES
        /// </summary>
        public enum MacroFlagCix
        {
            /// <summary>
            /// Has the value zero, so an element whose macro tag is never assigned reads as None
            /// rather than as a real macro.
            /// </summary>
            None,

            CUT_X,

            BG,

            BH,

            ROUT,

            START_POINT,

            LINE_EP,

            ENDPATH
        }

        /// <summary>
        /// region type
        /// </summary>
        public enum MacroRegionType
        {
            FullSelf,
  
            HasRegion,

            IsRegion,

            Unkown
          
        }
        #endregion

        #region field
        /// <summary>
        /// Short form: optional spaces, then a name of non-space characters taken lazily up to the
        /// next '=', then any run of spaces, quotes or '|' characters, the value, and more such
        /// characters after it. Traced on  X = "125.5" it yields name X and val 125.5. The value
        /// stops at the first space or quote, so an unquoted value cannot hold a space, and D=
        /// still matches with an empty val. IgnoreCase only relaxes matching; the captured name
        /// keeps the casing written in the text.
        /// </summary>
        static Regex RegParamShort = new Regex("[ ]{0,}(?'name'[^ ]+?)[ ]{0,}=[ |\"]{0,}(?'val'[^\" ]{0,})[ |\"]{0,}", RegexOptions.IgnoreCase);
        /// <summary>
        /// Long form: a literal PARAM,NAME= in any case, then a name that may hold any characters,
        /// commas and line breaks included, taken lazily up to the first ,VALUE=, then optional
        /// quotes or spaces, the value and at most one closing quote. Traced on
        /// PARAM,NAME=LPX,VALUE="600" it yields name LPX and val 600; as in the short form, the
        /// value ends at the first space or quote.
        /// </summary>
        static Regex RegParamLong = new Regex("PARAM,NAME=(?'name'[\\s\\S]+?),VALUE=[\" ]{0,}(?'val'[^\" ]{0,})[\\\"]{0,1}", RegexOptions.IgnoreCase);
 

        #endregion

        #region parser
        /// <summary>
        /// Receives the same Dictionary&lt;string, object&gt; shape that ReadCix takes as
        /// proParams.
        /// </summary>
        private void Initialize(Dictionary<string, object> proParams)
        {  
        }


        
        /// <summary>
        /// Read File
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="proParams"></param>
        /// <param name="panel"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ReadCix(string fileName, Dictionary<string, object> proParams, ref CPanel panel)
        {
  
        }

        #endregion
        #region CixEntity 钻铣座模型

        /// <summary>
        /// One parsed record: a block tag passed to the constructor, a macro tag, a string
        /// parameter map and child records in ElementRegion, so records can nest to any depth.
        /// </summary>
        internal class CIXElement
        {
            /// <summary>
            /// The setter is private, so code outside CIXElement cannot change the tag once the
            /// record exists.
            /// </summary>
            internal BlockFlagCix BlockTag { [MethodImpl(MethodImplOptions.NoInlining)] get { return blockTag; } [MethodImpl(MethodImplOptions.NoInlining)] private set { blockTag = value; } }
            internal string BlockName { [MethodImpl(MethodImplOptions.NoInlining)] get { return blockName; } [MethodImpl(MethodImplOptions.NoInlining)] set { blockName = value; } }
            internal MacroFlagCix MacroName { [MethodImpl(MethodImplOptions.NoInlining)] get { return macroName; } [MethodImpl(MethodImplOptions.NoInlining)] set { macroName = value; } }
            /// <summary>
            /// The setter is private, but the getter hands out the dictionary object itself, so
            /// callers can still add or change entries in it.
            /// </summary>
            internal Dictionary<string, string> ItemAndValues { [MethodImpl(MethodImplOptions.NoInlining)] get { return itemAndValues; } [MethodImpl(MethodImplOptions.NoInlining)] private set { itemAndValues = value; } }
            /// <summary>
            /// Settable from anywhere in the assembly; because it holds CIXElement items, a record
            /// can own nested records.
            /// </summary>
            internal List<CIXElement> ElementRegion { [MethodImpl(MethodImplOptions.NoInlining)] get { return elementRegion; } [MethodImpl(MethodImplOptions.NoInlining)] set { elementRegion = value; } }
            private BlockFlagCix blockTag;
            private string blockName;
            private MacroFlagCix macroName;
            private Dictionary<string, string> itemAndValues;
            private List<CIXElement> elementRegion;
          
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal CIXElement(BlockFlagCix blockID)
            { 
            } 
             
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void AddParam(string itemstr)
            {
              
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override string ToString()
            {
                return null;
            }
        }

        #endregion

        #region

        /// <summary>
        /// 计算机横坐标方向
        /// </summary>
        /// <param name="cixElements"></param>
        /// <param name="panel"></param>
        /// <param name="ParamMain"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<CMachining> GetMachinings(List<CIXElement> cixElements, CPanel panel, Dictionary<string, string> ParamMain)
        {
            return null;
        }


        /// <summary>
        /// Transfer design elements to CIXElement
        /// </summary>
        /// <param name="cixElement"></param>
        /// <param name="valuePairs"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Dictionary<string, string> GetVariables(CIXElement cixElement, Dictionary<string, string> valuePairs)
        {
            return null;
        }

        /// <summary>
        /// 解析Cix便利elements列表
        /// </summary>
        /// <param name="strtext"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<CIXElement> GetCIXElements(string strtext)
        {
            return null;
        }
        /// <summary>
        /// 设置板件长宽高
        /// </summary>
        /// <param name="cixElement"></param>
        /// <param name="valuePairs"></param>
        /// <param name="panel"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetPanelLenWidthHeight(CIXElement cixElement, Dictionary<string, string> valuePairs, CPanel panel)
        {

        }

        /// <summary>
        /// 设置板件名字
        /// </summary>
        /// <param name="cixElement"></param>
        /// <param name="panel"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetPanelName(CIXElement cixElement, CPanel panel)
        {
           
        }

        /// <summary>
        /// 返回实体的工艺单元与板件x,y,z断坐标是否同向
        /// </summary>
        /// <param name="side"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Vector3 ConvertToEntityObjectNoraml(string side)
        {
            // Static, unlike the two GetVec methods below, so it reads no instance state and maps
            // the side string alone to a Vector3.
            return default(Vector3);
        }

        /// <summary>
        /// api.Data中的
        /// crn, cixlongxstr, cixwidthystr, cixheightzstr, cixxstr, cixystr, cixzstr
        /// LPX, LPY, LPZ, X,Y,Z (设计图纸的数据)
        /// 设置实体的Entity.AP 的朝向
        /// </summary>
        /// <param name="side"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Vector3 GetVecFromCRN(string side, string crn, string cixlongxstr, string cixwidthystr, string cixheightzstr, string cixxstr, string cixystr, string cixzstr)
        {
            // Every input is a string, the text form the regexes capture, so callers pass values
            // as read rather than as numbers.
            return default(Vector3);
        }
         
           /// <summary>
        /// api.Data中的
        /// crn, cixlongxstr, cixwidthystr, cixheightzstr, cixxstr, cixystr, cixzstr
        /// LPX, LPY, LPZ, X,Y,Z (设计图纸的数据)
        /// 设置实体的Entity.AP 的朝向
        /// </summary>
        /// <param name="side"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Vector3 GetVecFromCix(string side, string crn, string cixlongxstr, string cixwidthystr, string cixheightzstr, string cixxstr, string cixystr, string cixzstr)
        {
            // Has the same parameter list as GetVecFromCRN, and likewise returns a Vector3 from
            // side, crn and six dimension and position strings.
            return default(Vector3);
        }

        /// <summary>
        /// 识别出上下面给cPenel设置deskTop
        /// </summary>
        /// <param name="side"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ushort GetFaceFromSide(string side)
        {
            // The face number comes back as a ushort, so no result can be negative.
            return 0;
        }

        /// <summary>
        /// 键值同步
        /// </summary>
        /// <param name="DicTarget"></param>
        /// <param name="DicSource"></param>
        /// <param name="keylist"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DictionaryTrans(Dictionary<string, string> DicTarget, Dictionary<string, string> DicSource, List<string> keylist)
        {  
        }

        /// <summary>
        /// 参数重装载
        /// </summary>
        /// <param name="machining"></param>
        /// <param name="cixElement"></param>
        /// <param name="ParamMacro"></param>
        /// <param name="ParamMain"></param>
        /// <param name="panel"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<CMachining> UpdateMachining(CMachining machining, CIXElement cixElement, Dictionary<string, string> ParamMacro
            , Dictionary<string, string> ParamMain, CPanel panel)
        {
            // Takes one machining with a CIXElement and both parameter maps and returns a list, so
            // one input machining can yield several machinings.
            return null;
        }
        #endregion
    }
}
