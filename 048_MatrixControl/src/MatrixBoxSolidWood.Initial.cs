#define NEW

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using netModel;
using netModel.Model;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel;
using netHoleModel;
using netG;
using netDxf;

namespace MatrixControl
{
    public partial class MatrixBoxSolidWood : UserControl
    {
        /// <summary>
        /// Only true runs the setup. Each true value repeats it: another timer starts, another
        /// StateChanged handler is added and FilesPath is prefixed to CurFileName again.
        /// </summary>
        public bool Initial
        {
            set
            {
                if (value)
                {
                    pelviToCtrl.CurrentChanel = Phoenix.G.Ch0;
                    FilesPath = netCore.FileHelper.CurBaseParentPath() + "\\MatrixControl\\SolidWood\\";
                    pelviToCtrl.CurFileName = FilesPath + pelviToCtrl.CurFileName;
                    pelviToCtrl.IsShowOneClickOptimization = true;
                    
                    // In this block and the next, OriginalXPosDir 0 gives the first quadrant and
                    // any other value the second.
                    if (customType == SolidWoodCustomerTypeFlags.MelraNex)
                    {
                        //第一象限
                        pelviToCtrl.CurQuadrant =
                            Phoenix.G.SolidW.OriginalXPosDir == 0
                                ? Quadrant.First
                                : Quadrant.Second;                    
                        // Current U position minus sign position, e.g. 120 - 20 = 100.
                        this.uPushDis = Phoenix.G.SolidW.PlateCurUPos - Phoenix.G.SolidW.PlateSignUPos;
                        //裁切或自动添加引线
                        pelviToCtrl.IsShowAutoAddLeadLine = true;
                    }

                    // These types set the same quadrant rule as above, also show drill
                    // identification, and read the solid-wood parameters.
                    if (customType == SolidWoodCustomerTypeFlags.X1X2YZ || customType == SolidWoodCustomerTypeFlags.MelraNexDrillSlot
                        || customType == SolidWoodCustomerTypeFlags.MelraNex14Axis|| customType == SolidWoodCustomerTypeFlags.MelraNex13Axis
                        || customType == SolidWoodCustomerTypeFlags.ObleDex)
                    {
                        //第一象限
                        pelviToCtrl.CurQuadrant =
                            Phoenix.G.SolidW.OriginalXPosDir == 0
                                ? Quadrant.First
                                : Quadrant.Second;
                        //裁切或自动添加引线
                        pelviToCtrl.IsShowAutoAddLeadLine = true;
                        //钻孔识别
                        pelviToCtrl.IsShowDrillIdentify = true;
                        this.uPushDis = Phoenix.G.SolidW.PlateCurUPos - Phoenix.G.SolidW.PlateSignUPos;

                        GetInitialSolidWoodParam();
                    }

                    MatrixCtrlInitial();

                    CSolidWoodParamHelper csolidWoodParamHelper = new CSolidWoodParamHelper();
                    // These values are passed in. ReadSolidWoodParamXML may overwrite them through
                    // ref before they go into ProcessParams.
                    float fFeedingLen = 4, fRetreatingLen = 4, fMaxToolRadius = 4.5f;
                    csolidWoodParamHelper.ReadSolidWoodParamXML(AppDomain.CurrentDomain.BaseDirectory + @"XML\SolidWoodParam.xml", ref fFeedingLen, ref fRetreatingLen, ref fMaxToolRadius);

                    pelviToCtrl.ProcessParams["FeedingLen"] = fFeedingLen;
                    pelviToCtrl.ProcessParams["RetreatingLen"] = fRetreatingLen;
                    pelviToCtrl.ProcessParams["MaxToolRadius"] = fMaxToolRadius;

                    //固定参数处理区;主要是选择象限的配置
                    if (customType == SolidWoodCustomerTypeFlags.GenTwoAxes)
                    {
                        //第一象限
                        pelviToCtrl.CurQuadrant = Phoenix.G.SolidW.OriginalXPosDir == 0? Quadrant.First: Quadrant.Second;
                        GetInitialSolidWoodParam();
                        pelviToCtrl.ProcessParams["SolidWoodWidth"] = 1000.0;
                    }

                    timer=new System.Windows.Threading.DispatcherTimer();
                    // Ticks every 12 ms. A DispatcherTimer runs Timer_Tick on the UI thread.
                    timer.Interval = new TimeSpan(0,0,0,0,12) ;
                    timer.Tick+=new EventHandler(Timer_Tick) ;
                    timer.Start();

                    ((Channel)Phoenix.G.Ch0).StateChanged += new EventHandler<ChannelStateChangedEventArgs>(Channel_StateChanged);
                }
            }
        }
    }
}
