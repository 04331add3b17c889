/*
 * Restores its own persisted state on construction and exposes write-only command properties.
 * ResetPorts reads a list of string arrays from a JSON configuration file and, for each entry,
 * writes false to the object addressed by its second element. Addresses that hold a non-bool value
 * are left unchanged.
 */
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace PhoenixWood.UI
{
    public class ResetPortConfig : ISerializableObject
    {
        /// <summary>
        /// Passed to ConfigPath.ReadData when ResetPorts runs.
        /// </summary>
        string ResetPortJsonFileName = "ResetOutputPorts.json";

        public ResetPortConfig()
        {
            Load = true;
        }

        /// <summary>
        /// 模型插件对象名称
        /// </summary>
        public string Name
        {
            get { return "ResetPortConfig"; }
        }
        /// <summary>
        /// 加载
        /// </summary>
        public bool Load
        {
            set
            {
                if (!value) return;

                SerializationContext context = SerializationContext.GetContext(this);
                context.Deserialize(PresistenceService.Load(this));
            }
        }
        /// <summary>
        /// 保存
        /// </summary>
        public bool Save
        {
            set
            {
                if (!value) return;

                SerializationContext context = SerializationContext.GetContext(this);
                PresistenceService.Save(this, context.Serialize());
            }
        }
        /// <summary>
        /// 重置端口值
        /// </summary>
        public bool ResetPorts
        {
            set
            {
                if (!value) return;
                List<string[]> resetPorts = new List<string[]>();
                resetPorts = ConfigPath.ReadData<List<string[]>>(ResetPortJsonFileName);
                // A missing file result or an empty list resets nothing.
                if (resetPorts == null || resetPorts.Count <= 0)
                {
                    return;
                }
                var value2 = false;
                foreach (var resetPort in resetPorts)
                {

                    // Element 1 of each entry is the object address, so an entry with fewer than
                    // two elements throws.
                    if (!Phoenix.TryGetObject(resetPort[1], out object dataObj))
                    {
                        Log.Warning(Localizer.LS("UI.GPathInvalid", "无效寻址，请检查！"));
                        // The first address that fails to resolve logs a warning and stops the
                        // loop. Earlier entries have already been reset, and later ones are not.
                        return;
                    }
                    // Only addresses whose current value is a bool are written.
                    if (Phoenix.GetObject(resetPort[1]) is bool)
                    {
                        Phoenix.SetObject(resetPort[1], value2);
                    }
                }
            }
        }
    }
}
