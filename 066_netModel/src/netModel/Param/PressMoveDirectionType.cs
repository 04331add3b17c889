/*
 * Press move directions start at 1, so a default zero matches no member.
 */
namespace netModel.Param
{
    public enum PressMoveDirectionType
    {
        N = 1,
        X = 2,
        Y = 3,
        XY = 4
    }
}
