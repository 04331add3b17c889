/*
 * Wraps a Lua command table, held in cmdTable and filled in by subclasses, and exposes its entries
 * as properties for the UI. Text, IsChecked, IsPortButton, CanExecute and the Execute setter each
 * look up a named entry in that table. Where the entry is a function, they call it with Name as
 * the only argument. Lua failures are logged and end in empty text, false or no action rather than
 * an exception.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.Composition.Hosting;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Obledex.Phoenix.DeviceManager;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using static Obledex.Phoenix.UI.Interactions.Scripts;
using Obledex.Phoenix.Wood.UI;

namespace PhoenixWood.Project
{
    /// <summary>
    /// 用于Entity
    /// </summary>
    public class EntityBase
    {

        /// <summary>
        /// Set by subclasses. While it is null the entity counts as empty, and the lookups below
        /// give empty text, false or no action.
        /// </summary>
        protected object cmdTable;
        private string text;
        private object isChecked;
        private bool isPortButton;
        private object canExecute;
        private object execute;

        /// <summary>
        /// Name is virtual and is set here, so a subclass override that resolves cmdTable from the
        /// name already runs during construction.
        /// </summary>
        public EntityBase(string fname, string inport = "", string outportled = "")
        {
            this.Name = fname;
            this.InPort = inport;
            this.OutPort = outportled;
        }

        /// <summary>
        /// 名称
        /// x30
        /// x94
        /// pump
        /// </summary>
        public virtual string Name { get; set; }

        public virtual bool IsEmpty
        {
            get
            {
                return string.IsNullOrEmpty(this.Name) || this.cmdTable == null;
            }
        }

        public virtual string Text
        {
            get
            {
                if (this.cmdTable == null)
                    return "";
                try
                {
                    // The text is read from the table once and cached, so later changes to the Lua
                    // Text entry are not seen by this instance.
                    if (this.text == null)
                    {
                        object obj = Lua.FindTable(this.cmdTable, (object)"Text");
                        if (obj != null)
                            this.text = (string)obj;
                        else
                            this.text = "";
                    }
                }
                catch (Exception ex)
                {
                    // The empty string is cached, so a failed read is not retried on later gets.
                    this.text = "";
                    Log.Inner(this.Name + ": Text cause an exception", nameof(EntityBase));
                }
                return this.text;
            }
        }
        public virtual bool IsChecked
        {
            get
            {
                if (this.cmdTable == null)
                    return false;
                try
                {
                    // Only the function is cached. It is called on every get, so the checked state
                    // follows the Lua side live.
                    if (this.isChecked == null)
                        this.isChecked = Lua.FindTable(this.cmdTable, (object)"IsChecked");
                    if (this.isChecked != null)
                    {
                        object[] objArray = Lua.CallFunction(this.isChecked, (object)this.Name);
                        // A nil first return value falls through to false. An empty result array
                        // or a non-bool value throws and is caught below, which also gives false.
                        if (objArray[0] != null)
                            return (bool)objArray[0];
                    }
                }
                catch (Exception ex)
                {
                    Log.Inner(this.Name + ": IsChecked cause an exception", nameof(EntityBase));
                }
                return false;
            }
        }
        public virtual bool IsPortButton
        {
            get
            {
                if (this.cmdTable == null)
                    return false;
                try
                {
                    // Unlike Text, this entry is looked up again on every get; the field only
                    // holds the last result.
                    object obj = Lua.FindTable(this.cmdTable, (object)"IsPortButton");
                    if (obj != null)
                        this.isPortButton = (bool)obj;
                    else
                        this.isPortButton = false;
                }
                catch (Exception ex)
                {
                    this.isPortButton = false;
                    Log.Inner(this.Name + ": IsPortButton cause an exception", nameof(EntityBase));
                }
                return this.isPortButton;
            }
        }

        /// <summary>
        /// Returns true only when the table has a CanExecute function whose first return value is
        /// true. Any other outcome, including an exception, gives false.
        /// </summary>
        protected virtual bool CanExecute()
        {
            try
            {
                if (this.canExecute == null)
                    this.canExecute = Lua.FindTable(this.cmdTable, (object)"CanExecute");
                if (this.canExecute != null)
                {
                    object[] objArray = Lua.CallFunction(this.canExecute, (object)this.Name);
                    if (objArray[0] != null)
                        return (bool)objArray[0];
                }
            }
            catch (Exception ex)
            {
                Log.Inner(this.Name + ": CanExecute cause an exception", nameof(EntityBase));
            }
            return false;
        }

        protected virtual void DoExecute()
        {
            if (this.cmdTable == null)
                return;
            try
            {
                if (this.execute == null)
                    this.execute = Lua.FindTable(this.cmdTable, (object)"Execute");
                // A table without an Execute entry makes this a silent no-op.
                if (this.execute == null)
                    return;
                Lua.CallFunction(this.execute, (object)this.Name);
            }
            catch (Exception ex)
            {
                Log.Inner(this.Name + ": Execute cause an exception", nameof(EntityBase));
            }
        }

        /// <summary>
        /// Write-only trigger: assigning true runs DoExecute and assigning false does nothing.
        /// DoExecute itself does not consult CanExecute.
        /// </summary>
        public bool Execute
        {
            set
            {
                if (!value)
                    return;
                this.DoExecute();
            }
        }
        public string OutPort { get; set; }

        public string InPort { get; set; }
    }
}
