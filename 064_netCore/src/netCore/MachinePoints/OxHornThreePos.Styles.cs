using netModel.Enum;

namespace netCore.MachinePoints
{
    public partial class OxHornThreePos
    {
        // The lock styles GetMachingPoints dispatches on, as the machine styles of door-handle passes:
        // the flush-edge ("new") lock is the clear-edge pass, the centre-opening locks the narrow and
        // wide passes. The "project" variants take the same path as their standard ones, so they are
        // the same styles.
        private const MachineStyleEnum NewLockMachineStyle = MachineStyleEnum.DoorHandleClearEdge;
        private const MachineStyleEnum MidNarrrowLockMachineStyle = MachineStyleEnum.DoorHandleNarrow;
        private const MachineStyleEnum MidNarrrowProjectLockMachineStyle = MachineStyleEnum.DoorHandleNarrow;
        private const MachineStyleEnum MidWideLockMachineStyle = MachineStyleEnum.DoorHandleWide;
        private const MachineStyleEnum MidWideProjectLockMachineStyle = MachineStyleEnum.DoorHandleWide;
    }
}
