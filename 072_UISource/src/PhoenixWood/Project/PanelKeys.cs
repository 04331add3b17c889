/*
 * Builds a single registry of panel key entities from a Lua table, adjusts them with binding
 * tables loaded from StubCommands.zua scripts, and then starts two timers that poll their ports.
 * The in-port timer runs every 20 ms and watches for rising edges. On an edge it sets the key's
 * Execute flag, and for keys that are not port buttons it pulses the out port for one second. The
 * out-port timer runs every 100 ms and copies IsChecked to the out port of port buttons. Both
 * timers hand their work to the WPF dispatcher, and static busy flags skip a tick while the
 * previous pass is still pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Obledex.Phoenix.Framework;

namespace PhoenixWood.Project {
    using Runtime = Obledex.Phoenix.Framework.Runtime;
    public class PanelKeys{
        /// <summary>
        /// Static timers shared by the singleton; they are created at the end of Initialize and
        /// released by Dispose.
        /// </summary>
        private static Timer inportTimer;
        private static Timer outportTimer;
        /// <summary>
        /// Busy flags are set on the timer thread and cleared at the end of the dispatched pass, so
        /// ticks that arrive while a pass is queued or running are dropped.
        /// </summary>
        private static bool inInportTimer = false;
        private static bool inOutportTimer = false;

        private static PanelKeys instance;
        public static PanelKeys Instance{
            get{
                return instance ?? (instance = new PanelKeys());
            }
        }

        /// <summary>
        /// Maps a key name to its entity; a bound key's entry is later replaced by an MCodeEntity.
        /// </summary>
        private Dictionary<string,EntityBase> keys = new Dictionary<string,EntityBase>();
        /// <summary>
        /// Last sampled level for each port; DoInport polls only ports present here, which lets it
        /// detect edges.
        /// </summary>
        private Dictionary<string, bool> inportState = new Dictionary<string, bool>();

        private PanelKeys(){}

        /// <summary>
        /// keyMap is a Lua table of button name to a positional table whose fields 0, 1 and 2 become the
        /// key's command name, in port and lamp out port (KeyEntity's parameter order).
        /// </summary>
        public void Initialize(object keyMap){
            var items = Obledex.Phoenix.UI.Interactions.Scripts.Lua.GetTableItems(keyMap);
            // With no items the method returns before starting the timers, so no polling takes
            // place.
            if (items == null){
                return;
            }

            foreach (var kv in items){
                var name = kv.Key.ToString();
                var map = Obledex.Phoenix.UI.Interactions.Scripts.Lua.GetTableItems(kv.Value);
                var inPort = "";
                var outPort = "";
                var script = "";
                // Other fields are ignored, and a missing field leaves its value as an empty
                // string.
                foreach (var kvMap in map){
                    var key = kvMap.Key.ToString();
                    if (key == "0"){
                        inPort = kvMap.Value.ToString();
                    } else if (key == "1"){
                        outPort = kvMap.Value.ToString();
                    } else if (key == "2"){
                        script = kvMap.Value.ToString();
                    }

                }

                if (!string.IsNullOrEmpty(name)){
                    // When a name appears twice, the later entry replaces the earlier one.
                    if (keys.ContainsKey(name)){
                        keys.Remove(name);
                    }
                    keys.Add(name, new KeyEntity(inPort, outPort, script));
                    // outPort holds field 1, which KeyEntity takes as its in port: the port DoInport polls.
                    if (!string.IsNullOrEmpty(outPort)){
                        inportState[outPort] = false;
                    }
                }
            }

            // The scripts run in the order default, OEM, active, so a later file can overwrite
            // table entries set by an earlier one.
            string file = Runtime.Instance.Setting.DefaultConfigDir + "StubCommands.zua";
            if (System.IO.File.Exists(file)){
                Obledex.Phoenix.UI.Interactions.Scripts.Lua.DoFile(file); 
            }

            file = Runtime.Instance.Setting.OEMConfigDir + "StubCommands.zua";
            if (System.IO.File.Exists(file)){
                Obledex.Phoenix.UI.Interactions.Scripts.Lua.DoFile(file);  
            }

            file = Runtime.Instance.Setting.ActiveConfigDir + "StubCommands.zua";
            if (System.IO.File.Exists(file)){
                Obledex.Phoenix.UI.Interactions.Scripts.Lua.DoFile(file);  
            }

            // A key is replaced by an MCodeEntity with the same ports only when its flag is true,
            // the key exists and a StubCommandsBinding message is present; a key that is not a
            // string fails the cast.
            var bind = Obledex.Phoenix.UI.Interactions.Scripts.Lua.GetTableItemsByPath("MCodeCommandsBinding");
            foreach (var key in bind.Keys){
                var name = (string)key;
                if (Convert.ToBoolean(bind[key]) && keys.ContainsKey(name)){
                    var message = (string)Obledex.Phoenix.UI.Interactions.Scripts.Lua["StubCommandsBinding." + name];
                    if (message != null){
                        var key1 = keys[name];
                        var mKey = new MCodeEntity(message, key1.InPort, key1.OutPort);
                        keys[name] = mKey;
                    }
                }
            }

            // Each matching key is then renamed to its message, including keys just turned into
            // MCodeEntity.
            var otherBind = Obledex.Phoenix.UI.Interactions.Scripts.Lua.GetTableItemsByPath("StubCommandsBinding");
            foreach (var o in otherBind){
                string name = (string)o.Key;
                string message = o.Value.ToString();
                if (keys.ContainsKey(name)){
                    var currentKey = keys[name];
                    if (currentKey != null && currentKey.Name != message){
                        currentKey.Name = message;
                    }
                }
            }

            // Both timers fire immediately (due time 0), then every 20 ms and every 100 ms.
            inportTimer = new Timer(s => {
                DoInport();
            }, null, 0, 20);

            outportTimer = new Timer(s =>{
                DoOutport();
            },null,0,100);
        }

        /// <summary>
        /// Initialize must have reached timer creation first, otherwise the timer fields are still
        /// null.
        /// </summary>
        public void Dispose(){
            inportTimer.Dispose();
            outportTimer.Dispose();
        }

        private void DoInport(){
            if (inInportTimer){
                return;
            }

            inInportTimer = true;

            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                foreach (var key in keys.Select(k => k.Value)){
                    var inp = key.InPort;
                    if (key.IsEmpty || string.IsNullOrEmpty(inp)|| !inportState.ContainsKey(inp)){
                        continue;
                    }

                    var val = this.GetPortState(inp);
                    // A rising edge is the current level true with the stored level false. For
                    // example, samples false, true, true set Execute once, on the second sample.
                    if (val && !inportState[inp]){
                        key.Execute = true;
                        if (!key.IsPortButton){
                            // The pulse is queued as its own dispatcher action; the await yields
                            // the UI thread for the 1000 ms between writing true and writing
                            // false.
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(async () => {
                                var acc = Phoenix.GetAccessor(key.OutPort);
                                if (acc == null){
                                    return;
                                }

                                acc.SetMemberValue(true);
                                await Task.Delay(1000);
                                acc.SetMemberValue(false);
                            }));
                        }
                    }
                    // The level is stored on every poll, falling edges included, so the next press
                    // triggers again.
                    inportState[inp] = val;
                }
                inInportTimer = false;
            }));
        }

        private void DoOutport(){
            if (inOutportTimer){
                return;
            }

            inOutportTimer = true;
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                
                foreach (var key in keys.Select(k => k.Value)){
                    var op = key.OutPort;
                    if (key.IsEmpty || string.IsNullOrEmpty(op)){
                        continue;
                    }

                    var val1 = this.GetPortState(op);
                    var val2 = key.IsChecked;
                    var acc = Phoenix.GetAccessor(op);
                    // The out port of a port button follows IsChecked and is written only when the
                    // two differ, so a steady state causes no writes.
                    if (acc != null && val1 != val2 && key.IsPortButton){
                        acc.SetMemberValue(val2);
                    }
                }
                inOutportTimer = false;
            }));
        }

        private bool GetPortState(string port){
            var acc = Phoenix.GetAccessor(port);
            // A port with no accessor reads as false; a value that is not a bool fails the cast
            // below.
            if (acc == null){
                return false;
            }

            object val;
            acc.GetMemberValue(out val);
            return (bool)val;
        }
    }
}
