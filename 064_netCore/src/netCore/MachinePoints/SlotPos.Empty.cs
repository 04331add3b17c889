namespace netCore.MachinePoints
{
    public partial class SlotPos
    {
    }
}
