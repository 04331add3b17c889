using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Controls;
using Obledex.Phoenix.Framework;

namespace MatrixControl
{
    public partial class MatrixBoxSolidWood : UserControl
    {
        /// <summary>
        /// Copies the solid-wood settings of the host (Phoenix.G.SolidW) into the map's process parameters under
        /// their own names, which is where the transfer steps and the NC generators read them (WorkingMode,
        /// ToolRadius, LeftSaftyDis ...). The generator's algorithm type is SWGenNcAlgoType; as in
        /// ShowGraphicsConversion, 0 is used when it cannot be read.
        /// </summary>
        private void GetInitialSolidWoodParam()
        {
            object solidW;
            if (Phoenix.TryGetObject("#SolidW", out solidW) && solidW != null)
            {
                if (solidW is IEnumerable<KeyValuePair<string, object>>)
                {
                    foreach (var item in (IEnumerable<KeyValuePair<string, object>>)solidW)
                    {
                        pelviToCtrl.ProcessParams[item.Key] = item.Value;
                    }
                }
                else
                {
                    foreach (PropertyInfo property in solidW.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                    {
                        if (property.CanRead && property.GetIndexParameters().Length == 0)
                        {
                            pelviToCtrl.ProcessParams[property.Name] = property.GetValue(solidW, null);
                        }
                    }
                }
            }
            try
            {
                pelviToCtrl.ProcessParams["GenNcAlgoType"] = Phoenix.G.SolidW.SWGenNcAlgoType;
            }
            catch
            {
                pelviToCtrl.ProcessParams["GenNcAlgoType"] = 0;
            }
        }
    }
}
