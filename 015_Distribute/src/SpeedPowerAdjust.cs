/*
 * Passes speed and power adjustment settings from C# to a native module, using a private Lua state
 * to carry them. Initialize must run first: it starts the native module, creates the Lua state,
 * sends the initial settings table and wires the three string properties to their handlers.
 * Assigning a non-blank string to FPMapParam, FFMapParam or LaserParam raises its event, and the
 * handler turns the string into a Lua table and sends it with SetParam. Launch sends the laser
 * port addresses. A reset clears the cached strings and sends a Reset flag whenever channel 0
 * returns to Normal or ResetParamFlag is set to true.
 */
using System;
using System.Linq;
using System.Threading;
using LuaNet;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.MotionControl;
using Obledex.Phoenix.MotionControl.Channel;

namespace Distribute
{
  public class SpeedPowerAdjust
  {
    /// <summary>
    /// Static and unnamed, so every instance in the process shares it; only ResetParam takes it, so
    /// Launch and the map handlers run without it.
    /// </summary>
    private static readonly Mutex mutex = new Mutex();

    private string fpMapParam;
    private string ffMapParam;
    private string laserParam;

    /// <summary>
    /// Created in Initialize and used by every other member that talks to native code, so none of
    /// them may run before Initialize.
    /// </summary>
    private CLua settingLua;

    public SpeedPowerAdjust()
    {
     
    }

   
    public bool ResetParamFlag
    {
      // Write-only trigger: true runs a reset and false does nothing.
      set { if (value) ResetParam(); }
    }

    private void ResetParam()
    {
      try
      {
        // These go through the setters, which store null without raising events because blank
        // values are skipped.
        LaserParam = null;
        FPMapParam = null;
        FFMapParam = null;
        mutex.WaitOne();

        // Replacing the global with an empty table drops fields from earlier calls, so the native
        // side sees only Reset and Shield.
        CLuaDLL.DoString(settingLua.LuaState, string.Format("{0} = {{}};", "SpeedPowerAdjust"));
        CLuaDLL.GetGlobal(settingLua.LuaState, "SpeedPowerAdjust");
        settingLua.SetValue("SpeedPowerAdjust.Reset", true);
        settingLua.SetValue("SpeedPowerAdjust.Shield", false);
        NativeMethods.SpeedAdjust_ReadSetting(settingLua.LuaState);
        // Removes the table that GetGlobal pushed, keeping the Lua stack balanced between calls.
        CLuaDLL.Pop(settingLua.LuaState, 1);
      }
      catch (Exception)
      {
        Log.Error(Localizer.LS("SpeedPowerAdjust.Resetfail", "速度功率调节参数复位失败"));
      }
      finally
      {
        mutex.ReleaseMutex();
      }
    }

    public delegate void FPMapParamHandler(string sFPMapParam);
    public string FPMapParam
    {
      set
      {
        
        fpMapParam = value;
        // Null, empty or whitespace values are stored but never reach native code.
        if (!string.IsNullOrWhiteSpace(value))
        {
          if (FPMapEvent != null)
            FPMapEvent(fpMapParam);
        }
      }
    }
    public event SpeedPowerAdjust.FPMapParamHandler FPMapEvent;


    public delegate void FFMapParamHandler(string sFFMapParam);
    public string FFMapParam
    {
      set
      {
        ffMapParam = value;
        if (!string.IsNullOrWhiteSpace(value))
        {
          if (FFMapEvent != null)
            FFMapEvent(ffMapParam);
        }
       
      }
    }
    public event SpeedPowerAdjust.FFMapParamHandler FFMapEvent;

    public delegate void LaserParamHandler(string sLaserParam);
    public string LaserParam
    {
      set
      {
        laserParam = value;
        if (!string.IsNullOrWhiteSpace(value))
        {
          if (LaserParamEvent != null)
            LaserParamEvent(laserParam);
        }

      }
    }
    public event SpeedPowerAdjust.FFMapParamHandler LaserParamEvent;


    #region 接口函数

    ~SpeedPowerAdjust()
    {

    }

    public void Initialize(IntPtr lua, string path)
    {
      SpeedAdjust_Initialize(lua, path.ToArray());
      settingLua = new CLua();
      CLuaDLL.DoString(settingLua.LuaState, string.Format("{0} = {{}};", "SpeedPowerAdjust"));
      CLuaDLL.GetGlobal(settingLua.LuaState, "SpeedPowerAdjust");
      NativeMethods.SpeedAdjust_ReadSetting(settingLua.LuaState);
      CLuaDLL.Pop(settingLua.LuaState, 1);

      (Phoenix.G.Ch0 as Channel).StateChanged += delegate(object sender, ChannelStateChangedEventArgs args)
      {
        if (args.NewValue == ChannelState.Normal)
          ResetParam();
      };
      FFMapEvent += FFMapStrParam;
      FPMapEvent += FPMapStrParam;
      LaserParamEvent += LaserStrParam;
    }

    public void Launch()
    {
      
      try
      {
        CLuaDLL.DoString(settingLua.LuaState, string.Format("{0} = {{}};", "SpeedPowerAdjust"));
        CLuaDLL.GetGlobal(settingLua.LuaState, "SpeedPowerAdjust");
        // In the default unchecked context, addresses above int.MaxValue arrive negative; for
        // example, 0x80000000 becomes -2147483648.
        settingLua.SetValue("SpeedPowerAdjust.FrequencyPortAddr",
          (int)Convert.ToUInt32(Phoenix.G.LaserSpindle.Frequency_PortMapping.Target.Address));
        settingLua.SetValue("SpeedPowerAdjust.DutyCyclePortAddr",
          (int)Convert.ToUInt32(Phoenix.G.LaserSpindle.DutyCycle_PortMapping.Target.Address));
        NativeMethods.SpeedAdjust_ReadSetting(settingLua.LuaState);
        CLuaDLL.Pop(settingLua.LuaState, 1);
      }
      catch (Exception)
      {
        // A missing mapping or a non-numeric address ends up here, and the native side keeps its
        // earlier ports.
        Log.Error(Localizer.LS("SpeedPowerAdjust.LaunchFail", "速度功率调节Launch失败，请检查端口配置是否正确"));
      }
    }

    public void FPMapStrParam(string sFPMap)
    {
      // For example, "1,2,3" produces "FPMap = {1,2,3};", so the argument must be valid contents
      // for a Lua table constructor.
      string fPMapSetting = string.Format("{0} = {{{1}}};", "FPMap", sFPMap);
      CLuaDLL.DoString(settingLua.LuaState, fPMapSetting);
      CLuaDLL.GetGlobal(settingLua.LuaState, "FPMap");
      // The native call reads the table from the top of the stack, so GetGlobal must come first;
      // the type value tells it which map this is.
      NativeMethods.SpeedAdjust_SetParam(settingLua.LuaState, SpeedPowerParaType.FPMapStrParam);
      CLuaDLL.Pop(settingLua.LuaState, 1);
    }

    public void FFMapStrParam(string sFFMap)
    {
      string fPMapSetting = string.Format("{0} = {{{1}}};", "FFMap", sFFMap);
      CLuaDLL.DoString(settingLua.LuaState, fPMapSetting);
      CLuaDLL.GetGlobal(settingLua.LuaState, "FFMap");
      NativeMethods.SpeedAdjust_SetParam(settingLua.LuaState, SpeedPowerParaType.FFMapStrParam);
      CLuaDLL.Pop(settingLua.LuaState, 1);
    }

    public void LaserStrParam(string sLaserParam)
    {
      string laserParaSetting = string.Format("{0} = {{{1}}};", "LaserMap", sLaserParam);
      CLuaDLL.DoString(settingLua.LuaState, laserParaSetting);
      CLuaDLL.GetGlobal(settingLua.LuaState, "LaserMap");
      NativeMethods.SpeedAdjust_SetParam(settingLua.LuaState, SpeedPowerParaType.LaserStrParam);
      CLuaDLL.Pop(settingLua.LuaState, 1);
    }

    private void SpeedAdjust_Initialize(IntPtr pLua, char[] sparams)
    {
     NativeMethods.SpeedAdjust_Initialize(pLua, new string(sparams));
    }
    #endregion


  }
}
