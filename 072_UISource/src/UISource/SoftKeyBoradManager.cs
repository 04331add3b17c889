/*
 * Holds the one setting that turns soft keyboard input on or off, and keeps it in persistent
 * storage. The private constructor reads the stored values through Load, so Instance is already
 * loaded when first used. Setting Save to true writes the current values back through the
 * serialization context.
 */
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;

namespace UISource
{
    public class SoftKeyBoradManager : ISerializableObject
    {
        public bool Load
        {
            set
            {
                // Load and Save act as triggers: only true does anything, and no value is stored.
                if (!value)
                    return;
                SerializationContext context = SerializationContext.GetContext(this);
                context.Deserialize(PresistenceService.Load(this));
            }
        }

        public bool Save
        {
            set
            {
                if (!value)
                    return;
                SerializationContext context = SerializationContext.GetContext(this);
                PresistenceService.Save(this, context.Serialize());
            }
        }

        #region 是否启用软键盘输入
        /// <summary>
        /// 是否启用软键盘输入
        /// </summary>
        [Param("Control"), Attr("Name", "${LS:Mod.UseSoftKeyBoradInput, 是否启用软键盘输入}"), Attr("Desc", "${LS:Mod.UseSoftKeyBoradInput_Desc, 是否启用软键盘输入，是: 启用；否: 不启用。}"), Attr("Tag", "Manufacturer")]
        public bool UseSoftKeyBoradInput
        { get; set; }
        #endregion
        public string Name { get; set; } = "SoftKeyBoradManager1";

        private SoftKeyBoradManager() {
            // Running Load from the constructor means the persisted setting is read while Instance
            // is being initialized.
            Load = true;
        }

        public static SoftKeyBoradManager Instance { get; } = new SoftKeyBoradManager();
    }
}
