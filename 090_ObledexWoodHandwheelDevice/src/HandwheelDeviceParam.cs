/*
 * Holds two manufacturer-tagged switches that choose binary encoding for the handwheel axis and
 * magnification, and ties them to persistent storage. Assigning true to the write-only Load or
 * Save property runs the serialization context against PresistenceService in one direction or the
 * other. The constructor triggers Load, so a new instance starts with the stored values.
 */
using Obledex.Phoenix.Framework;
using AttrAttribute = Obledex.Phoenix.Framework.Attr;

namespace Obledex.Wood.HandwheelDevice
{
    /// <summary>
    /// 手轮设备参数
    /// </summary>
    public class HandwheelDeviceParam : ISerializableObject
    {
        /// <summary>
        /// 构造手轮设备参数
        /// </summary>
        public HandwheelDeviceParam()
        {
            // Name is set first so it is already assigned when the load below runs.
            Name = "HandwheelDeviceParam";
            Load = true;
        }

        /// <summary>
        /// 是否二进制轴选择，是：二进制控制；否：标准控制。
        /// </summary>
        [ParamAttribute("Control")]
        [AttrAttribute("Name", "${LS:Param.IsBinaryAxisSelection, 手轮轴选择档位按二进制控制}")]
        [AttrAttribute("Desc", "${LS:Param.IsBinaryAxisSelection_Desc, 手轮轴选择档位按二进制控制，是：二进制控制；否：标准控制。}")]
        [AttrAttribute("Tag", "Manufacturer")]
        public bool IsBinaryAxisSelection
        {
            get;
            set;
        }

        /// <summary>
        /// 是否二进制倍率，是：二进制控制；否：标准控制。
        /// </summary>
        [ParamAttribute("Control")]
        [AttrAttribute("Name", "${LS:Param.IsBinaryMagnification, 手轮倍率档位按二进制控制}")]
        [AttrAttribute("Desc", "${LS:Param.IsBinaryMagnification_Desc, 手轮倍率档位按二进制控制，是：二进制控制；否：标准控制。}")]
        [AttrAttribute("Tag", "Manufacturer")]
        public bool IsBinaryMagnification
        {
            get;
            set;
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 加载
        /// </summary>
        public bool Load
        {
            set
            {
                // False is ignored and there is no getter, so the property works as a one-shot
                // trigger rather than a stored flag.
                if (!value)
                {
                    return;
                }
                // The stored data is deserialized through this instance's own serialization
                // context.
                SerializationContext serializationContext = SerializationContext.GetContext(this);
                serializationContext.Deserialize(PresistenceService.Load(this));

            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        public bool Save
        {
            set
            {
                if (!value)
                {
                    return;
                }
                // This mirrors Load: the current property values are serialized and passed to
                // PresistenceService for this object.
                SerializationContext serializationContext = SerializationContext.GetContext(this);
                PresistenceService.Save(this, serializationContext.Serialize());

            }
        }

    }
}
