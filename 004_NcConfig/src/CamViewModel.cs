/*
 * Singleton add-in view model for the CamConnect configuration, built on BasicAddin. It copies the
 * machine's IsCamEnable property into IsEnabled and marks itself modified when a mapping port
 * changes. After the base save, it writes the enabled state as CanCAMEnable under Cam.
 */
using System.IO;
using System.Reflection;
using System.ComponentModel;
using Machine;
using NcConfig;

namespace NcConfig
{
	public partial class CamViewModel : BasicAddin{
		
		private const string CONFIGNAME = "CamConnect";
		
		private static CamViewModel instance;
		
		#region Property
		
		public static CamViewModel Instance
        {
            get
            {
                // The first access creates the instance with the CONFIGNAME key, and later
                // accesses return that same object.
                if (instance == null)
                {
                    instance = new CamViewModel(CONFIGNAME);
                    return instance;
                }
                else
                {
                    return instance;
                }
            }
        }
		
		#endregion
		
		#region Override method
		
        protected override string AssemblyLocation
        {
            get
            {
                return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }
        }
        
        protected override void MachinePropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            if ("IsCamEnable" == e.PropertyName)
            {
                this.IsEnabled = MachineComponentsViewModel.Instance.IsCamEnable;
            }
        }
        
        
        protected override void MappingPortChagngedHandler(object sender, PropertyChangedEventArgs e)
        {
            IsModified = true;
        }

		/// <summary>
		/// 母体クラスのOverridable Verb. 親の Enable/Disable を書き換え
		/// </summary>
		public override bool Save()
		{
            bool result = base.Save();
            // This write runs whatever the base save returned, storing 1 when enabled and 0
            // otherwise; the method still returns the base result.
            MachineComponentsViewModel.Instance.WriteParam("Cam", "CanCAMEnable", IsEnabled ? 1 : 0);
            
            return result;
		}
		
		#endregion
		
	}
}
