namespace netG
{
    public partial class SolidWoodNc
    {
    }
}
