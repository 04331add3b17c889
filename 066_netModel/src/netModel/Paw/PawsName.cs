
/*
 * Four clamp names numbered 0 to 3; the default value is UClampUp.
 */
namespace netModel.Paw
{
    public enum PawsName
    {
        UClampUp = 0,
        UClamp = 1,
        XClamp = 2,
        XClampDown = 3
    }
}
