using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Obledex.Wood.EngTool
{
    /// <summary>
    /// ENG文件签名: the 4-byte flag "ENG\0" and the format version (0x0550 is 5.50).
    /// </summary>
    [StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)]
    public struct ENG_SIGNATURE
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] szFlag;
        public ushort nVersion;
    }

    /// <summary>
    /// What the header of an ENG file tells: its signature and its tools in library order.
    /// </summary>
    public struct EngHeaderInfo
    {
        public ENG_SIGNATURE Signature;
        public List<ToolInfo> Tools;
    }

    /// <summary>
    /// Reads the header of an ENG file: ENG_SIGNATURE, then JD_TOOL_HEADER, then at byte nFilePos the
    /// nNumofTool JD_TOOL records; a tool's number is its place in the library (from 1).
    /// </summary>
    internal static class EngHeader
    {
        public const string Flag = "ENG";

        public static bool GetToolInfo(string path, out EngHeaderInfo info)
        {
            info = default(EngHeaderInfo);
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return false;
            }
            try
            {
                using (var br = new BinaryReader(File.OpenRead(path)))
                {
                    ENG_SIGNATURE signature;
                    JD_TOOL_HEADER toolHeader;
                    if (!br.ReadToStuct(out signature)
                        || Encoding.ASCII.GetString(signature.szFlag).TrimEnd('\0') != Flag
                        || !br.ReadToStuct(out toolHeader))
                    {
                        return false;
                    }
                    br.BaseStream.Seek(toolHeader.nFilePos, SeekOrigin.Begin);
                    var tools = new List<ToolInfo>();
                    for (int i = 0; i < toolHeader.nNumofTool; i++)
                    {
                        JD_TOOL tool;
                        if (!br.ReadToStuct(out tool))
                        {
                            return false;
                        }
                        tools.Add(new ToolInfo { toolNo = i + 1, toolName = tool.szToolName });
                    }
                    info.Signature = signature;
                    info.Tools = tools;
                    return true;
                }
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
