/*
 * One address reference found while scanning scripts: matched path, source file, 1-based line and
 * read/write use.
 */
namespace Diagnosis
{
    internal class GInfo
    {
        internal string Path
        {
            get;
            set;
        }

        internal string FilePath
        {
            get;
            set;
        }

        internal int Line
        {
            get;
            set;
        }

        internal UsageType UsageType
        {
            get;
            set;
        }
    }
}
