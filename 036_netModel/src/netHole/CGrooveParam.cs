/*
 * Plain data holder for groove settings, with no logic: numbers default to zero and the tool
 * strings to empty.
 */
namespace netHole
{
    /// <summary>
    /// 横槽(分隔槽参数)
    /// </summary>
    public class CGrooveParam
    {
       public double Length;

       public double Depth;

       public int Count;

       public double IntervalSpace;

       public double Offset;

       public string SetToolNum = string.Empty;

       public string ToolNoClearEdge = System.String.Empty;
	}
}
