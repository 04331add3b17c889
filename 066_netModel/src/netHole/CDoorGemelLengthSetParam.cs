/*
 * Plain row of hinge length settings keyed by Id; CDoorGemelParam.LengthSetBox holds a list of
 * them.
 */
namespace netHole;

public partial class CDoorGemelLengthSetParam
{
    public string Id { get; set; }//key
    public double MachingLengthHeight { get; set; }//机床长度
    public string CabinetOpeningMethod { get; set; }//开门方式
    public string Crow { get; set; }//line
    public string ConnectingN { get; set; }//连接和数N
}
