/*
 * Process-wide mutable static switches; every reader shares the same values, and any assignment
 * changes them for all readers.
 */
namespace netCore.Model
{
    public class GlobalAuxiliaryTest
    {
        public static bool NcErrorAllowEmptyPanel = false;
        public static bool MachinePositionNc = true;

        public static bool NeedWriteTimeLog = true;

        public static bool BackRotate = true;
    }
}
