namespace NcConfig
{
    /// <summary>
    /// The workbench service (SD.GetService) that builds the solution of the loaded configuration again after the
    /// configuration changed (MachineComponentsViewModel's reload). Provided by the Toc project add-in.
    /// </summary>
    public interface ISolutionService
    {
        void GeneralSolution();
    }
}
