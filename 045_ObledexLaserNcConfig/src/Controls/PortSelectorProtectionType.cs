/*
 * Holds a protection type and turns it into a display label. ToString looks the label up in a
 * static dictionary of texts, one per ProtectionType value, which is built through Localizer.LS
 * with a resource key for each entry.
 */
using System;
using System.Collections.Generic;
using Obledex.Laser.NcConfig.Data;

namespace Obledex.Laser.NcConfig.Controls
{
    internal class PortSelectorProtectionType
    {
        /// <summary>
        /// Built once, when the type is first used. ToString reads from it and does not call
        /// Localizer again.
        /// </summary>
        internal static Dictionary<ProtectionType, string> protectionTypeDictionary = new Dictionary<ProtectionType, string>
                    {
                        {ProtectionType.None,
                         Localizer.LS("PortSelector.ProtectionMode.None", "无")},
                        {ProtectionType.Hold,
                         Localizer.LS("PortSelector.ProtectionMode.Hold", "保持")},
                        {ProtectionType.Open,
                         Localizer.LS("PortSelector.ProtectionMode.Open", "打开")},
                        {ProtectionType.Close,
                         Localizer.LS("PortSelector.ProtectionMode.Close", "关闭")},
                        {ProtectionType.Follow,
                         Localizer.LS("PortSelector.ProtectionMode.Follow", "跟随")},
                        {ProtectionType.RFollow,
                         Localizer.LS("PortSelector.ProtectionMode.RFollow", "反向跟随")}
                    };
        public string Name { get; set; }
        public ProtectionType Type { get; set; }

        /// <summary>
        /// Returns the label for Type. A value outside the six listed cases, such as an undefined
        /// enum number, throws ArgumentOutOfRangeException.
        /// </summary>
        public override string ToString()
        {
            switch (Type)
            {
                case ProtectionType.None:
                    return protectionTypeDictionary[ProtectionType.None];
                case ProtectionType.Hold:
                    return protectionTypeDictionary[ProtectionType.Hold];

                case ProtectionType.Open:
                    return protectionTypeDictionary[ProtectionType.Open];


                case ProtectionType.Close:
                    return protectionTypeDictionary[ProtectionType.Close];


                case ProtectionType.Follow:
                    return protectionTypeDictionary[ProtectionType.Follow];


                case ProtectionType.RFollow:
                    return protectionTypeDictionary[ProtectionType.RFollow];


                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
