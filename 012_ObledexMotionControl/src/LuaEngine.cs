/*
 * Declares three enums with implicit values: the first member of each is zero and each later one
 * counts up by one, so reordering members changes their numbers.
 */
namespace Obledex.MotionControl
{
    public enum luaresult_t
    {
        LUARESULT_OK_NO_RESULT = 0,
        LUARESULT_OK_NUMBER_RESULT,
        LUARESULT_OK_BOOL_RESULT,
        LUARESULT_OK_STRING_RESULT,
        LUARESULT_OK_OTHER_RESULT,
        LUARESULT_ERRRUN,
        LUARESULT_ERRSYNTAX,
        LUARESULT_ERRMEM,
        LUARESULT_ERRGCMM,
        LUARESULT_ERRERR,
        LUARESULT_ERROTHER
    };

    internal enum cmd_t
    {
        raw = 0,
        machine,
        fillRotary,
    };

    internal enum blend_t
    {
        NA = 0,
        ADD,
        MAX,
        MIN,
    };
}
