/*
 * Declares a ConfigFeature for DravaVikUseCasesViewContent, whose feature name is looked up from
 * the resource service by key.
 */
using DravaVik.Addin.View;
using DravaVik.Addin.ViewModel;
using Obledex.Laser.NcConfig.Data;
using Obledex.Laser.NcConfig.SharpDevelop;

namespace DravaVik.Addin
{
    public class DravaVikUseCasesMenuItem : ConfigFeature<DravaVikUseCasesViewContent>
    {
        protected override string FeatureName => LaserNc.ResourceService.GetString("DravaVik.Addin.DravaVikUseCases");
    }
}
