/*
 * Process-wide singleton that holds the servo-spindle items read from ServoSpindle.nccfg and the
 * combined port mapping list the view binds to. LoadAddin finds the file, creates one item per
 * Item element, and subscribes to each item's enabled change, which re-announces MappingPorts.
 * MappingPorts is rebuilt on every read from the current items.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using ICSharpCode.Core;
using Machine;
using NcConfig.Controls;
using System;
using System.ComponentModel;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using System.Windows;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Gui;
using Microsoft.Win32;

namespace NcConfig
{
    public class ServoSpindleViewModel: INotifyPropertyChanged
    {
        public static ServoSpindleViewModel Instance {
            get;
        } = new ServoSpindleViewModel();
        private ServoSpindleViewModel()
        {
        }

        private const string TOCNAME = "ServoSpindle";
        private const string CONFIGNAME = "ServoSpindle.nccfg";

        public List<ServoSpindleItemViewModel> ServoSpindleItems {
            get;
        } = new List<ServoSpindleItemViewModel>();

        private string tocPath = string.Empty;
        private ObservableCollection<MappingPort> mappingPorts = new ObservableCollection<MappingPort>();
        
        /// <summary>
        /// Looks for the file under the Tocs folder two levels above the application directory and
        /// takes the first match; with none, nothing is loaded. New items are added to the existing
        /// list without clearing it.
        /// </summary>
        internal void LoadAddin()
        {
            string exePath = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..\\.."));
            var tocpath_files = Directory.GetFiles(Path.Combine(exePath, "Tocs"), CONFIGNAME, SearchOption.AllDirectories);
            if (tocpath_files.Length == 0) {
                return;
            }
            try {
                tocPath = Path.GetDirectoryName(tocpath_files[0]);
                var xItems = XElement.Load(tocpath_files[0]).Elements("Item");
                foreach (var item in xItems) {
                    var dv = new ServoSpindleItemViewModel(item.Attribute("Name").Value, item);
                    dv.tocPath = tocPath;
                    dv.IsEnabledChanged += Dv_IsEnabledChanged;
                    ServoSpindleItems.Add(dv);
                }
                OnPropertyChanged("MappingPorts");
            }
            catch (System.Xml.XmlException) {
                MessageBox.Show(string.Format(ResourceService.GetString("NcConfigAddins.ServoSpindle.FileLoadFailed"), tocpath_files[0]), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Warning);
            } catch (Exception ex) {
                TaskService.BuildMessageViewCategory.AppendLine(@"Failed to load nccfg " + tocpath_files[0] + ": " + ex.Message);
            }
        }

        void Dv_IsEnabledChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("MappingPorts");
        }
        
        /// <summary>
        /// With exactly one item, the list is that item's own collection, whether or not it is
        /// enabled. Otherwise the shared collection is cleared and refilled with the ports of
        /// enabled items only, so it is empty when there are no items.
        /// </summary>
        public ObservableCollection<MappingPort> MappingPorts {
            get {
                if (ServoSpindleItems.Count == 1) {
                    mappingPorts = ServoSpindleItems[0].PrivatePortMappings;
                } else {
                    mappingPorts.Clear();
                    foreach (var item in ServoSpindleItems) {
                        if (item.IsEnabled) {
                            foreach (var i in item.PrivatePortMappings) {
                                mappingPorts.Add(i);
                            }
                        }
                    }
                }
                return mappingPorts;
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string pName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(pName));
        }
    }
}
