/*
 * Pairs a tool number with its name as a plain managed value.
 */
namespace Obledex.Wood.EngTool
{
    public struct ToolInfo
    {
        public int toolNo;
        public string toolName;

    }
}
