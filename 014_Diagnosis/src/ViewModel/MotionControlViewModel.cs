/*
 * Builds a table in which each row is one axis property and each column is one axis, for live
 * display. The constructor resolves the axes object, takes a fixed map from property names to
 * display labels, and generates C# source for an `AxisPropertyItem` class that has one property
 * per axis, named after that axis. It compiles the source in memory and creates one item per map
 * entry. Each axis-named getter reads the mapped property from that axis by reflection. After
 * `AddTimerTick`, every timer tick calls `Update` on each item, which raises `PropertyChanged` for
 * every axis column so bindings re-read them until `DeleteTimerTick` detaches the handler.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using Diagnosis.Util;
using Microsoft.CSharp;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Core;

namespace Diagnosis.ViewModel
{
    public class MotionControlViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved once in the constructor; when it is null, the data source stays empty and
        /// nothing is compiled.
        /// </summary>
        private Axes axes;
        /// <summary>
        /// The key is the name of a property on the axis object, and the value is the label shown
        /// as the item's `PropertyName`.
        /// </summary>
        private Dictionary<string, string> bindingPropertiesDic;
        private ObservableCollection<object> axisDataSource;
        /// <summary>
        /// The setter swaps the whole collection and raises a change, so bindings pick up the new
        /// instance.
        /// </summary>
        public ObservableCollection<object> AxisDataSource
        {
            get { return axisDataSource; }
            set
            {
                axisDataSource = value;
                this.NotifyPropertyChanged("AxisDataSource");
            }
        }
        public MotionControlViewModel()
        {
            axes = (Axes)CNC.GetObject(CNC.Prefix_Sharp + "Axes");
            // This must run before `GetAxisBindingSource`, which makes one row per entry of this
            // map.
            bindingPropertiesDic = GetRequiredProperties();

            ShowAxisData(this.GetAxisBindingSource());
        }

        public void AddTimerTick()
        {
          GeneralTimer.Instance.Tick += this.RefreshAxisData;
        }

        public void DeleteTimerTick() {
          GeneralTimer.Instance.Tick -= this.RefreshAxisData;
        }

        private void ShowAxisData(List<object> axisDatas)
        {
            AxisDataSource = new ObservableCollection<object>(axisDatas);
        }

        /// <summary>
        /// Each key must name a public property on the axis object's runtime type, because the
        /// generated getter calls `GetProperty(propertyKeyName)`. An unknown key makes
        /// `GetProperty` return null, and reading that cell then throws.
        /// </summary>
        private Dictionary<string, string> GetRequiredProperties() {
          var result = new Dictionary<string, string>();
          result.Add("Index", "轴索引号");
          result.Add("GroupIndex", "分组索引");
          result.Add("EncoderType", "编码器类型");
          result.Add("PerPulse", "脉冲当量");
          result.Add("CommandPPR", "每圈命令脉冲数");
          result.Add("ReducerRatioNum", "机械减速分子");
          result.Add("ReducerRatioDen", "机械减速比分母");
          result.Add("BackLash", "反向间隙--单位（mm）");
          result.Add("EncoderPPR", "每圈编码器脉冲数");
          result.Add("IsCheckLimit", "是否检查限位");
          result.Add("UpperLimit", "工作台行程上限");
          result.Add("LowerLimit", "工作台行程下限");
          result.Add("ActiveUpperLimit", "活动行程上限");
          result.Add("ActiveLowerLimit", "活动行程下限");
          result.Add("IsUpperSoftLimit", "轴正向软限位状态");
          result.Add("IsLowerSoftLimit", "轴负向软限位状态");
          result.Add("IsUpperHardLimit", "轴正向硬限位状态");
          result.Add("IsLowerHardLimit", "轴负向硬限位状态");
          result.Add("Velocity", "当前进给速度");
          result.Add("MaxVelocity", "最大速度");
          result.Add("DeviceMaxVelocity", "硬件支持的最大速度");
          result.Add("MaxPpc", "周期最大脉冲数");
          result.Add("Position", "机械坐标");
          result.Add("FeedBackPulse", "反馈脉冲");
          result.Add("SimuPosition", "仿真坐标");
          result.Add("Feedback", "反馈坐标");
          result.Add("RotateMode", "电机旋转模式");
          result.Add("BaseAbsPulse", "基准脉冲数");
          result.Add("IsBasePulseValid", "当前基准脉冲数是否有效");
          result.Add("Activated", "物理轴的激活状态");
          result.Add("SafeAxis", "是否是安全轴");
          result.Add("IsHomed", "回机械原点标识");
          result.Add("HomePosition", "原点位置");
          result.Add("CommMode", "伺服轴通讯类型");
          result.Add("ThreadPitch", "丝杠螺距");
          result.Add("EncodeDigit", "编码器位数");
          result.Add("GearRatioNum", "电子齿轮比分子");
          result.Add("GearRatioDen", "电子齿轮比分母");
          return result;
        }

        /// <summary>
        /// The source is compiled once per call, and the compiled assembly yields one
        /// `AxisPropertyItem` per map entry.
        /// </summary>
        private List<object> GetAxisBindingSource()
        {
            var result = new List<object>();
            if ((object)axes != null)
            {
                var compilerResults = this.DynamicCompile();
                foreach (var item in bindingPropertiesDic)
                {
                    // The argument order matches the generated constructor `(axes, propertyName,
                    // propertyKeyName)`: the label goes in as `propertyName` and the key as
                    // `propertyKeyName`.
                    var instance = compilerResults.CompiledAssembly.CreateInstance("Diagnosis.ViewModel.AxisPropertyItem", true, BindingFlags.Default, null, new object[] { axes, item.Value, item.Key }, null, null);
                    result.Add(instance);
                }
            }
            return result;
        }

        /// <summary>
        /// The Phoenix assemblies are referenced so the generated code can resolve `Axes`.
        /// `GenerateInMemory` keeps the assembly in memory. On any compile error a generic
        /// exception is thrown, and the details in `compilerResults.Errors` are not passed on.
        /// </summary>
        private CompilerResults DynamicCompile()
        {
            var codeProvider = new CSharpCodeProvider();
            var compileParameters = new System.CodeDom.Compiler.CompilerParameters();
            compileParameters.ReferencedAssemblies.Add("System.dll");
            compileParameters.ReferencedAssemblies.Add("System.Core.dll");
            compileParameters.ReferencedAssemblies.Add("Obledex.Phoenix.MotionControl.Core.dll");
            compileParameters.ReferencedAssemblies.Add("Obledex.Phoenix.Framework.dll");
            compileParameters.GenerateInMemory = true;
            var compilerResults = codeProvider.CompileAssemblyFromSource(compileParameters, GetClassString());
            if (compilerResults.Errors.HasErrors)
            {
                throw new Exception("Compile failed, please check dynamic compile.");
            }
            return compilerResults;
        }

        /// <summary>
        /// Each axis's module `Name` becomes a C# identifier in the generated class. Names must
        /// therefore be valid, distinct identifiers that do not clash with members such as
        /// `PropertyName` or `Update`. For example, axes named X and Y with Index 0 and 1 produce
        /// `Update` raising "X" and "Y", plus properties X and Y that read `axes[0]` and `axes[1]`.
        /// </summary>
        private string GetClassString()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("using System.Collections.Generic;");
            stringBuilder.AppendLine("using System.ComponentModel;");
            stringBuilder.AppendLine("using System.Reflection;");
            stringBuilder.AppendLine("using Obledex.Phoenix.MotionControl.Core;");
            stringBuilder.AppendLine("namespace Diagnosis.ViewModel");
            stringBuilder.AppendLine("{");
            stringBuilder.AppendLine("public class AxisPropertyItem : INotifyPropertyChanged");
            stringBuilder.AppendLine("{");
            stringBuilder.AppendLine("     Axes axes;");
            stringBuilder.AppendLine("     string propertyKeyName;");
            stringBuilder.AppendLine("public AxisPropertyItem(Axes axes, string propertyName, string propertyKeyName)");
            stringBuilder.AppendLine("{");
            stringBuilder.AppendLine("     this.axes = axes;");
            stringBuilder.AppendLine("     this.propertyKeyName = propertyKeyName;");
            stringBuilder.AppendLine("     this.PropertyName = propertyName;");
            stringBuilder.AppendLine("}");
            stringBuilder.AppendLine("public event PropertyChangedEventHandler PropertyChanged;");
            stringBuilder.AppendLine("public string PropertyName { get; private set; }");
            stringBuilder.AppendLine("private void NotifyPropertyChanged(string propertyName)");
            stringBuilder.AppendLine("{");
            stringBuilder.AppendLine("if (PropertyChanged != null)");
            stringBuilder.AppendLine("     PropertyChanged(this, new PropertyChangedEventArgs(propertyName));");
            stringBuilder.AppendLine("}");
            stringBuilder.AppendLine("public void Update()");
            stringBuilder.AppendLine("{");
            // `Update` raises changes only for the axis columns and never for `PropertyName`,
            // which does not change.
            for (int i = 0; i < axes.Length; i++)
            {
                stringBuilder.AppendLine(string.Format("     NotifyPropertyChanged(\"{0}\");", ((ModuleBase)axes[i]).Name));
            }
            // There is no newline here, so the first generated property starts on the same line as
            // this brace, which still compiles.
            stringBuilder.Append("}");
            for (int i = 0; i < axes.Length; i++)
            {
                stringBuilder.AppendLine(string.Format("public object {0}", ((ModuleBase)axes[i]).Name));
                stringBuilder.AppendLine("{");
                stringBuilder.AppendLine("    get{ ");
                // The literal placed in the indexer is the axis's own `Index` value, not the loop
                // counter `i`.
                stringBuilder.AppendLine(string.Format("    var ax = axes[{0}];", axes[i].Index));
                // The value is read by reflection on every get and returned boxed as object, so
                // each cell shows the current value at bind or refresh time.
                stringBuilder.AppendLine(string.Format("    return ax.GetType().GetProperty(propertyKeyName).GetValue(axes[{0}], null); ", axes[i].Index));
                stringBuilder.AppendLine("    }");
                stringBuilder.AppendLine("}");
            }
            // These close the generated class and then the namespace.
            stringBuilder.AppendLine("  }");
            stringBuilder.AppendLine("}");
            return stringBuilder.ToString();
        }

        /// <summary>
        /// The items' type exists only in the compiled assembly, so `Update` is found by
        /// reflection. Objects with no `Update` method are skipped.
        /// </summary>
        private void RefreshAxisData(object sender, EventArgs e)
        {
            foreach (var item in this.axisDataSource) {
                var methodInfo = item.GetType().GetMethod("Update");
                if (methodInfo != null) {
                  methodInfo.Invoke(item, null);
                }
            }
        }
    }
}
