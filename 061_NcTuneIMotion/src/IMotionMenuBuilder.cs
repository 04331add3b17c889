/*
 * Builds the plugin's submenu of form commands for the workbench. The list is built on the first
 * call to BuildItems and cached in _menuItems, and later calls return that cached list. A language
 * change rebuilds the list so the headers pick up the new language's resource strings. Each item
 * carries a new command instance, so a rebuild also gives every entry a fresh command that
 * remembers no view.
 */
using ICSharpCode.Core;
using System.Collections.Generic;
using System.Text;
using System.Windows.Controls;

namespace NcTune.IMotion{
	public class IMotionMenuBuilder : ICSharpCode.Core.IMenuItemBuilder {

        IEnumerable<object> _menuItems;
		public IMotionMenuBuilder()
		{
            // The handler is attached once per builder instance and is not detached, so the
            // rebuild runs on every language change.
            ICSharpCode.SharpDevelop.SD.ResourceService.LanguageChanged += (s, e) =>
            {
                _menuItems = GetSubMenuItems();
            };

		}

        public IEnumerable<object> BuildItems(Codon codon, object parameter)
        {
            // The cache is null until the first build or the first language change, so the first
            // call fills it.
            if (_menuItems != null)
            {
                return _menuItems;
            }
            else
            {
                var items = GetSubMenuItems();
                _menuItems = items;
                return items;
            }
        }

        private List<MenuItem> GetSubMenuItems()
        {

            // Every item is plain: unchecked and not checkable. Headers are looked up with the
            // form names as resource keys. The mechanical analysis, parameter and soft reboot
            // commands have no entry in this list.
            List<MenuItem> items = new List<MenuItem>() { 
                new MenuItem(){ IsChecked = false,IsCheckable = false,Header =ResourceService.GetString("NcTune.IMotion.AlarmForm") ,Command = new AlarmFormCommand()},
                new MenuItem(){ IsChecked = false,IsCheckable = false,Header = ResourceService.GetString("NcTune.IMotion.AxisNameForm") ,Command = new AxisNameFormCommand()},
                new MenuItem(){ IsChecked = false,IsCheckable = false,Header = ResourceService.GetString("NcTune.IMotion.DeviceInfoForm")   ,Command = new DeviceInfoFormCommand()},
                new MenuItem(){ IsChecked = false,IsCheckable = false,Header = ResourceService.GetString("NcTune.IMotion.FFTAnalyzeForm"),Command = new FFTAnalysisFormCommand()},
                new MenuItem(){ IsChecked = false,IsCheckable = false,Header = ResourceService.GetString("NcTune.IMotion.GainForm3")   ,Command = new GainFormCommand()},
                new MenuItem(){ IsChecked = false,IsCheckable = false,Header = ResourceService.GetString("NcTune.IMotion.IOFuncForm")  ,Command = new IOFuncFormCommand()},
                new MenuItem(){ IsChecked = false,IsCheckable = false,Header = ResourceService.GetString("NcTune.IMotion.LogJournal"),Command = new LogJournalFormCommand()},
                new MenuItem(){ IsChecked = false,IsCheckable = false,Header = ResourceService.GetString("NcTune.IMotion.ResetEncoderForm"),Command = new ResetEncoderFormCommand()},
                new MenuItem(){ IsChecked = false,IsCheckable = false,Header = ResourceService.GetString("NcTune.IMotion.SpeedCompensationForm"),Command = new SpeedCompensationFormCommand()},
                new MenuItem(){ IsChecked = false,IsCheckable = false,Header = ResourceService.GetString("NcTune.IMotion.MonitorForm"),Command = new MonitorFormCommand()},
                new MenuItem(){ IsChecked = false,IsCheckable = false,Header = ResourceService.GetString("NcTune.IMotion.WaveForm"),Command = new WaveFormCommand()}                
            };
            return items;
        }
	}
}
