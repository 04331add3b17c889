/*
 * Looks up the machine-axis indices of the major and minor rotary axes set for channel 0,
 * returning -1 for any axis that is unset or has no match.
 */
using System;
using Obledex.Phoenix.Framework;
using netDxf; 
using netDxf.Entities;
using netModel.Model;
using System.Windows.Forms;
using ToolParaManagement;
using Obledex.Phoenix.Localization;
using netDxf.Objects;
using DoorToolManagement;
using Clipper2Lib;

namespace netCore.RTCP
{
        public partial class RTCPUtils
        {            
            /// <summary>
            /// Returns the two axis Index values as (major, minor); each stays -1 unless a matching
            /// axis is found.
            /// </summary>
            private static Tuple<int, int> GetRotIndex()
            {
                int outFirstRot = -1;
                int outSecondRot = -1;
                // The settings are read through dynamic, so these member names are resolved only
                // at run time.
                dynamic phoenix = Phoenix.G;

                if (phoenix.Ch0.AutoOption.MajorRotName > 0) //主旋转轴
                {
                    string majorRotName = GetRotName(phoenix.Ch0.AutoOption.MajorRotName);
                    // The scan never breaks early, so if several activated axes share the name,
                    // the last one's Index wins; inactive axes are skipped.
                    for (int i = 0; i < phoenix.Ch0.Axes.Length; i++)
                    {
                        if (phoenix.Ch0.Axes[i].Activated && phoenix.Ch0.Axes[i].Name == majorRotName)
                        {
                            outFirstRot = phoenix.Ch0.Axes[i].Index;
                        }
                    }
                }
                if (phoenix.Ch0.AutoOption.MinorRotName > 0) //次旋转轴
                {
                    string minorRotName = GetRotName(phoenix.Ch0.AutoOption.MinorRotName);
                    for (int i = 0; i < phoenix.Ch0.Axes.Length; i++)
                    {
                        if (phoenix.Ch0.Axes[i].Activated && phoenix.Ch0.Axes[i].Name == minorRotName)
                        {
                            outSecondRot = phoenix.Ch0.Axes[i].Index;
                        }
                    }
                }
                // With ToolType 3 the minor index is forced back to -1, even if an axis matched
                // above.
                if (phoenix.Pmts.Axis_Ch0.ToolType == 3)
                {
                    outSecondRot = -1;
                }

                return new Tuple<int, int>(outFirstRot, outSecondRot);
            }
         
        }
}
