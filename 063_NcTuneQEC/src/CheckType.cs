/*
 * Enumerates the check kinds, with NULL as its first member.
 */
namespace NcTune.QEC
{
    public enum CheckType
    {
        NULL,
        Check_Enum,
        Check_L_G,
        Check_LE_GE,
        Check_L_GE,
        Check_LE_G
    }
}
