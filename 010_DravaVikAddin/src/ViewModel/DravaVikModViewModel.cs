/*
 * Generic base for view models that edit a list of mod models, holding an NLua interpreter, the
 * default and OEM mod file paths, and the member being edited. Setting EditingMember or
 * EditingModNodeProperty can mark the view model as modified. Every assignment to IsModified
 * raises EditingItemIsChanged, so listeners learn of edits without watching each property.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using DravaVik.Addin.Model;
using Obledex.Laser.NcConfig;
using Obledex.Laser.NcConfig.Services;

namespace DravaVik.Addin.ViewModel
{
    public class DravaVikModViewModel<TModel> : NotifyModel where TModel : DravaVikModModel, new()
    {
        /// <summary>
        /// Both paths are fixed in the constructor: the default one is resolved by
        /// FileHelper.GetDefaultPath, and the OEM one uses the same relative path under the OEM
        /// config directory.
        /// </summary>
        public readonly string defaultDravaVikModPath;
        public readonly string oemDravaVikModPath;

        public NLua.Lua Lua { get; set; }

        public ObservableCollection<TModel> DataList { get; set; }

        public Dictionary<DataType, ObservableCollection<ModNodeProperty>> dicProperties;

        public IModFileManager _modFileManager;

        private bool isModified;
        public bool IsModified
        {
            get { return isModified; }
            set
            {
                // Assigned without a change check or PropertyChanged, so EditingItemIsChanged
                // fires on every set, even when the value stays the same.
                isModified = value;

                this.EditingItemIsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private object selectedItem;
        public object SelectedItem
        {
            get { return selectedItem; }
            set { this.SetProperty(ref selectedItem, value, nameof(SelectedItem)); }
        }

        private TModel editingMember;
        public TModel EditingMember
        {
            get { return this.editingMember; }
            set
            {
                if (this.SetProperty(ref editingMember, value, nameof(EditingMember)))
                {
                    // Switching to null, or to a member already flagged IsChanged, marks the view
                    // model as modified. Switching to an unchanged member leaves IsModified as it
                    // was and never resets it.
                    if (value == null || this.editingMember.IsChanged)
                    {
                        IsModified = true;
                    }
                }
                // Raised on every assignment, changed or not, because EditingAttrs is derived from
                // EditingMember.
                this.OnPropertyChanged(nameof(EditingAttrs));
            }
        }

        private ModNodeProperty editingModNodeProperty;
        public ModNodeProperty EditingModNodeProperty
        {
            get { return this.editingModNodeProperty; }
            internal set
            {
                if (this.SetProperty(ref editingModNodeProperty, value, nameof(EditingModNodeProperty)))
                {
                    if (value == null || this.editingModNodeProperty.IsChanged)
                    {
                        IsModified = true;
                    }
                }
            }
        }

        public ObservableCollection<ModNodeProperty> EditingAttrs
        {
            get
            {
                var modModel = this.EditingMember as DravaVikModModel;
                // Returns null while no member is being edited.
                if (modModel == null)
                    return null;

                return modModel.Properties;
            }
        }

        public event EventHandler EditingItemIsChanged;

        protected DravaVikModViewModel()
        {
            this.Lua = new NLua.Lua();
            defaultDravaVikModPath = FileHelper.GetDefaultPath(@"Tocs\DravaVik\DravaVik.mod");
            oemDravaVikModPath = Path.Combine(NcConfig.Phoenix.Instance.OEMConfigDir, @"Tocs\DravaVik\DravaVik.mod");
        }
    }
}
