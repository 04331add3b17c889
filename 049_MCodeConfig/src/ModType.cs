/*
 * Kinds a config tree node reports through IModModel.ModType.
 */
namespace MCodeConfig
{
    public enum ModType
    {
        
        Mod,
        Member,
        Items,
    }
}
