/*
 * Declares operations on a configuration file at NoCreateConfigPath: creating it, deleting it, and
 * making a delete tag.
 */
namespace Obledex.Laser.NcConfig.Services
{
    public interface IDacManager
    {
        string NoCreateConfigPath { get; }
        void MakeDeleteTag();

        void MadeNoCreateConfigCfg();

        void DeleteNoCreateConfigCfg();
    }
}
