/*
 * Holds one layer's display settings and its drilling and slotting parameters as a serializable
 * item. Every property setter stores a new value and raises PropertyChanged only when the value
 * actually changes. The two brush properties are computed from the integer colors, so the color
 * setters also announce the matching display property. LayerName falls back to the Description
 * attribute text of the current TechnicType, passed through StringParser.Parse. Visible is worked
 * out from this layer's position in the shared Layers.Instance list. CloneToCLayer copies the
 * display settings into a new CLayer.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Drawing;
using netMap;
using Obledex.Phoenix.Framework;
namespace MatrixControl.SolidWood
{
    public class LayerParam : SerializableItemBase, INotifyPropertyChanged
    {

        /// <summary>
        /// Only forwards name and owner to SerializableItemBase. Every starting value comes from
        /// the field initializers below, so a new layer is a Drill layer with Switch on, spindle
        /// speed 12000 and both colors taken from LayerColors[0].
        /// </summary>
        public LayerParam(string name, SerializableObjectBase owner)
            : base(name, owner)
        {

        }

        /// <summary>
        /// Public, static and writable. Only element 0 is read in this class, as the initial fill
        /// and outline color. It is read when an instance is constructed, so writing to
        /// LayerColors[0] affects only layers created afterwards.
        /// </summary>
        public static int[] LayerColors = new int[] { 16777215, 16776960, 65280, 8388608 };

        #region 基本属性

        /// <summary>
        /// Starts empty, which makes LayerName report DefaultLayerName until a non-blank name is
        /// stored.
        /// </summary>
        private string _layerName = string.Empty;
        /// <summary>
        /// 图层的名称
        /// </summary>
        [Attr("Name", "${LS:SolidWood.LayerName, 图层名称}")]
        [Attr("Desc", "${LS:SolidWood.LayerName.Desc, 图层名称}")]
        [Attr("Tag", "Manufacturer,Operator")]
        [Param("Control")]
        public string LayerName
        {
            get
            {
                // A stored name that is empty or whitespace-only counts as unset, so the result
                // follows TechnicType. For example, with no name stored and TechnicType Drill,
                // this returns the DefaultLayerName computed for Drill.
                if (!string.IsNullOrWhiteSpace(_layerName))
                {
                    return _layerName;
                }
                return DefaultLayerName;
            }
            set
            {
                // Null, empty or whitespace input is ignored and raises no event, so this setter
                // can never clear the name back to the default. Once a real name is stored, the
                // name no longer follows TechnicType.
                if (value != _layerName && !string.IsNullOrWhiteSpace(value))
                {
                    _layerName = value;                    
                    OnPropertyChanged("LayerName");
                }
            }
        }

        private TechnicType _technicType = TechnicType.Drill;
        /// <summary>
        /// 加工工艺
        /// </summary>
        [Param("Control")]
        public TechnicType TechnicType
        {
            get { return _technicType; }
            set
            {
                // Assigning the current value does nothing. When no name is stored, a change here
                // also changes what LayerName returns, but only the TechnicType event is raised.
                if (value != _technicType)
                {
                    _technicType = value;
                    OnPropertyChanged("TechnicType");
                }
            }
        }

        private int spindleSpeed = 12000;
        /// <summary>
        /// 指定主轴转速 12000。
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.SpindleS,主轴转速}")]
        [Attr("Desc", "${LS:SolidWood.SpindleS.Desc, 主轴的默认转速。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        [Attr("Unit", "r/min")]
        [Attr("Check", "{LE = 1, GE = 120000}")]
        public int SpindleSpeed
        {
            get { return spindleSpeed; }
            set
            {
                // The Check attribute is only metadata on the property. This setter stores any int
                // it is given, including zero or negative values.
                if (value != spindleSpeed)
                {
                    spindleSpeed = value;
                    OnPropertyChanged("SpindleSpeed");
                }
            }
        }

        /// <summary>
        /// Copied into CLayer.IsVisible by CloneToCLayer. It has no effect on the Visible property,
        /// which depends only on the layer's position in Layers.Instance.
        /// </summary>
        private bool _switch = true;
        /// <summary>
        /// 图层是否打开
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.Switch,开/关}")]
        [Attr("Desc", "${LS:SolidWood.Switch.Desc, 图层开/关。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        public bool Switch
        {
            get { return _switch; }
            set
            {
                if (value != _switch)
                {
                    _switch = value;
                    OnPropertyChanged("Switch");
                }
            }
        }
        /// <summary>
        /// Frozen, Locked and FillCheck all start false. CloneToCLayer copies them one-to-one into
        /// IsFrozen, IsLocked and IsFilled.
        /// </summary>
        private bool _frozen;
        /// <summary>
        /// 图层是否冻结
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.Frozen,冻结}")]
        [Attr("Desc", "${LS:SolidWood.Frozen.Desc, 图层是否冻结。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        public bool Frozen
        {
            get { return _frozen; }
            set
            {
                if (value != _frozen)
                {
                    _frozen = value;
                    OnPropertyChanged("Frozen");
                }
            }
        }
        private bool _locked;
        /// <summary>
        /// 图层是否锁定
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.Locked,锁定}")]
        [Attr("Desc", "${LS:SolidWood.Locked.Desc, 图层是否锁定。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        public bool Locked
        {
            get { return _locked; }
            set
            {
                if (value != _locked)
                {
                    _locked = value;
                    OnPropertyChanged("Locked");
                }
            }
        }
        private bool _fillCheck;
        /// <summary>
        /// 图层是否填充
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.FillCheck,填充}")]
        [Attr("Desc", "${LS:SolidWood.FillCheck.Desc, 图层是否填充。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        public bool FillCheck
        {
            get { return _fillCheck; }
            set
            {
                if (value != _fillCheck)
                {
                    _fillCheck = value;
                    OnPropertyChanged("FillCheck");
                }
            }
        }
        /// <summary>
        /// 图层的填充颜色，（默认）
        /// </summary>
        private int fillColor = LayerColors[0];

        /// <summary>
        /// 图层的填充颜色，（默认）
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.FillColor, 填充色}")]
        [Attr("Desc", "${LS:SolidWood.FillColor.Desc, 填充色。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        [Attr("Editor", "ColorEditor")]
        public int FillColor
        {
            get
            {
                return fillColor;
            }

            set
            {
                if (value != fillColor)
                {
                    // FillColorDisplay has no setter and is computed from FillColor, so its change
                    // can only be announced here. Without the second event, anything bound to the
                    // brush would keep showing the old color.
                    fillColor = value;
                    OnPropertyChanged("FillColor");
                    OnPropertyChanged("FillColorDisplay");
                }
            }
        }
        /// <summary>
        /// Read-only, and a new brush is built on every read, so the brush holds no state of its
        /// own and nothing is kept between reads.
        /// </summary>
        [NoCache]
        public System.Windows.Media.SolidColorBrush FillColorDisplay
        {
            get
            {
                // Color.FromArgb(int) splits the value into bytes: alpha from the top byte, then
                // red, green and blue. For example, 0x00FF8000 gives R 255, G 128 and B 0.
                System.Drawing.Color c = System.Drawing.Color.FromArgb(this.FillColor);
                // FromRgb drops the alpha byte, so this brush is always opaque whatever
                // FillColor holds.
                return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(c.R, c.G, c.B));
            }
        }
        /// <summary>
        /// 图层的轮廓颜色
        /// </summary>
        private int outLineColor = LayerColors[0];

        /// <summary>
        /// 图层的轮廓颜色
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.OutLineColor, 轮廓色}")]
        [Attr("Desc", "${LS:SolidWood.OutLineColor.Desc, 轮廓色。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        [Attr("Editor", "ColorEditor")]
        public int OutLineColor
        {
            get
            {
                return outLineColor;
            }

            set
            {
                if (value != outLineColor)
                {
                    // Same pairing as FillColor: OutLineColorDisplay is derived from this value,
                    // so both property names are raised after a change.
                    outLineColor = value;
                    OnPropertyChanged("OutLineColor");
                    OnPropertyChanged("OutLineColorDisplay");
                }
            }
        }
        [NoCache]
        public System.Windows.Media.SolidColorBrush OutLineColorDisplay
        {
            get
            {
                System.Drawing.Color c = System.Drawing.Color.FromArgb(this.OutLineColor);
                // FromRgb drops the alpha byte, so this brush is always opaque whatever
                // OutLineColor holds, like FillColorDisplay.
                return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(c.R, c.G, c.B));
            }
        }
        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value. CloneToCLayer passes its name
        /// as text.
        /// </summary>
        private Linetype linetype;
        /// <summary>
        /// 轮廓线的线型
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.Linetype, 线型}")]
        [Attr("Desc", "${LS:SolidWood.Linetype.Desc, 线型。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        public Linetype Linetype
        {
            get { return linetype; }
            set
            {
                if (value != linetype)
                {
                    linetype = value;
                    OnPropertyChanged("Linetype");
                }
            }
        }
        /// <summary>
        /// CloneToCLayer copies the enum name, produced by ToString, into CLayer.Lineweight rather
        /// than a number.
        /// </summary>
        private Lineweight lineweight = Lineweight.Default;
        /// <summary>
        /// 轮廓线的线宽
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.Lineweight, 线宽}")]
        [Attr("Desc", "${LS:SolidWood.Lineweight.Desc, 线宽。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        public Lineweight Lineweight
        {
            get { return lineweight; }
            set
            {
                if (value != lineweight)
                {
                    lineweight = value;
                    OnPropertyChanged("Lineweight");
                }
            }
        }
        /// <summary>
        /// CloneToCLayer parses this value's Description text with short.Parse. That text must
        /// therefore be a whole number within short range, or the clone throws.
        /// </summary>
        private Transparency transparency = Transparency.Transparency0;
        /// <summary>
        /// 透明度
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.Transparency, 透明度}")]
        [Attr("Desc", "${LS:SolidWood.Transparency.Desc, 透明度。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        public Transparency Transparency
        {
            get { return transparency; }
            set
            {
                if (value != transparency)
                {
                    transparency = value;
                    OnPropertyChanged("Transparency");
                }
            }
        }
        /// <summary>
        /// Has no setter and raises no change event of its own; it is recomputed each time it is
        /// read.
        /// </summary>
        [NoCache]
        public Visibility Visible
        {
            get
            {
                // The layers at positions from LayerCount upward are collapsed. For example, with
                // eight entries and LayerCount 4, the entries at indexes 4 to 7 collapse and 0 to
                // 3 show. If IndexOf returns -1 for a layer not in the list, that layer stays
                // Visible as long as LayerCount is not negative.
                if (Layers.Instance.LayerParams.IndexOf(this) >= Layers.Instance.LayerCount)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }
        #endregion
        #region CLayer
        public string DefaultLayerName
        {
            get
            {
                string enumName = this.TechnicType.ToString();
                // Looks up the enum member by its name. A TechnicType value not declared in the
                // enum turns into a number from ToString, so fd is null and the next call throws.
                var fd = typeof(TechnicType).GetField(enumName);
                object[] attrs = fd.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
                // Uses the first Description attribute if the member has one. Otherwise it uses
                // the raw member name, and either string then goes through StringParser.Parse.
                return StringParser.Parse(attrs.Length > 0 ? ((System.ComponentModel.DescriptionAttribute)attrs[0]).Description : enumName);
            }
        }
        /// <summary>
        /// Keeps the subscriber delegates out of serialization. A deserialized layer therefore
        /// starts with no handlers, and listeners must subscribe again.
        /// </summary>
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string name)
        {
            OnPropertyChanged(this, name);
        }

        /// <summary>
        /// The event is always raised with this instance as the sender.
        /// </summary>
        public void OnPropertyChanged(LayerParam target, string name)
        {
            // With no subscribers the event is null, and the notification is skipped.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        public CLayer CloneToCLayer()
        {
            // Builds a separate snapshot: later changes to this LayerParam are not carried into a
            // CLayer that already exists. IsReserved and IsPlot are always false. Unlike the
            // display brushes, both colors keep their alpha byte. short.Parse throws
            // FormatException or OverflowException when the Transparency description is not a
            // number that fits in a short.
            CLayer clayer = new CLayer
            {
                Name = this.LayerName,
                IsFrozen = this.Frozen,
                IsLocked = this.Locked,
                IsReserved = false,
                IsVisible = this.Switch,
                IsFilled = this.FillCheck,
                Linetype = this.Linetype.ToString(),
                Lineweight = this.Lineweight.ToString(),
                IsPlot = false,
                Transparency = short.Parse(EnumDescriptionTypeConverter.ConvertToDescriptionString(this.Transparency)),
                Color = System.Drawing.Color.FromArgb(OutLineColor),
                FilledColor = System.Drawing.Color.FromArgb(FillColor),                    
            };
            return clayer;
        }
        #endregion
        #region 钻孔信息
        /// <summary>
        /// Drilling parameters start at height 20, speed 50, single maximum depth 10, tolerance 0.1
        /// and working depth 100. R height, overcut depth and order start at zero.
        /// </summary>
        private double drillHeight = 20;
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.DrillHeight,钻孔高度}")]
        [Attr("Desc", "${LS:SolidWood.DrillHeight.Desc, 钻孔高度，钻孔起始高度、距离工件表面的钻孔起始高度。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        [Attr("Unit", "mm")]
        [Attr("Format", "%f3")]
        [Attr("Check", "{LE = 0, GE = 100000}")]
        public double DrillHeight
        {
            get { return drillHeight; }
            set
            {
                // Doubles are compared with !=, so assigning NaN raises the event every time,
                // because NaN never equals itself.
                if (value != drillHeight)
                {
                    drillHeight = value;
                    OnPropertyChanged("DrillHeight");
                }
            }
        }
        /// <summary>
        /// 钻孔速度，孔加工时相关速度设置。单位：mm/s
        /// </summary>
        private double drillSpeed = 50;
        /// <summary>
        /// Stored exactly as given. The Unit, Format, Multiple and Check attributes do not change
        /// the value anywhere in this class.
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.DrillSpeed,钻孔速度}")]
        [Attr("Desc", "${LS:SolidWood.DrillSpeed.Desc, 钻孔速度。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        [Attr("Unit", "mm/min")]
        [Attr("Format", "%f3")]
        [Attr("Multiple", "60")]
        [Attr("Check", "{LE = 0, GE = 48000}")]
        public double DrillSpeed
        {
            get { return drillSpeed; }
            set
            {
                if (value != drillSpeed)
                {
                    drillSpeed = value;
                    OnPropertyChanged("DrillSpeed");
                }
            }
        }
        /// <summary>
        /// No initializer, so the R plane height starts at 0.
        /// </summary>
        private double drillRHeight;
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.DrillRHeight,钻孔R点平面高度}")]
        [Attr("Desc", "${LS:SolidWood.DrillRHeight.Desc, 钻孔R点平面高度，R点平面又叫做R参考平面，这个平面是刀具下刀时自快进转为工进的高度平面，距工件表面的距离，主要考虑工件表面尺寸的变化，一般可取2~5mm。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        [Attr("Unit", "mm")]
        [Attr("Format", "%f3")]
        [Attr("Check", "{LE = 0, GE = 1000}")]
        public double DrillRHeight
        {
            get { return drillRHeight; }
            set
            {
                if (value != drillRHeight)
                {
                    drillRHeight = value;
                    OnPropertyChanged("DrillRHeight");
                }
            }
        }
        /// <summary>
        /// 单次切割深度，用于控制每次的钻孔深度
        /// </summary>
        private double drillSingleMaxDepth = 10;
        /// <summary>
        /// Only stores the per-pass limit. Splitting a hole into passes is not done in this class.
        /// </summary>
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.DrillSingleMaxDepth,钻孔单次下刀最大深度}")]
        [Attr("Desc", "${LS:SolidWood.DrillSingleMaxDepth.Desc, 钻孔单次下刀最大深度,用于分段钻孔。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        [Attr("Unit", "mm")]
        [Attr("Format", "%f3")]
        [Attr("Check", "{LE = 0, GE = 100000}")]
        public double DrillSingleMaxDepth
        {
            get { return drillSingleMaxDepth; }
            set
            {
                if (value != drillSingleMaxDepth)
                {
                    drillSingleMaxDepth = value;
                    OnPropertyChanged("DrillSingleMaxDepth");
                }
            }
        }
        /// <summary>
        /// Starts at 0, so by default no extra depth is added beyond the working depth.
        /// </summary>
        private double drillOvercutDepth;
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.DrillOvercutDepth,钻孔过切深度}")]
        [Attr("Desc", "${LS:SolidWood.DrillOvercutDepth.Desc, 钻孔过切深度,钻孔加深深度。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        [Attr("Unit", "mm")]
        [Attr("Format", "%f3")]
        [Attr("Check", "{LE = 0, GE = 100000}")]
        public double DrillOvercutDepth
        {
            get { return drillOvercutDepth; }
            set
            {
                if (value != drillOvercutDepth)
                {
                    drillOvercutDepth = value;
                    OnPropertyChanged("DrillOvercutDepth");
                }
            }
        }
        private double drillTolerance = 0.1;
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.DrillTolerance,钻孔容差}")]
        [Attr("Desc", "${LS:SolidWood.DrillTolerance.Desc, 钻孔容差,钻孔的容差，比如直径R的孔可以用直径小于等于(R+-钻孔容差)的刀加工。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        [Attr("Unit", "mm")]
        [Attr("Format", "%f3")]
        [Attr("Check", "{LE = 0, GE = 100000}")]
        public double DrillTolerance
        {
            get { return drillTolerance; }
            set
            {
                if (value != drillTolerance)
                {
                    drillTolerance = value;
                    OnPropertyChanged("DrillTolerance");
                }
            }
        }
        /// <summary>
        /// Starts at 0, which the description gives as small holes first. The setter stores values
        /// outside 0 and 1 without complaint.
        /// </summary>
        private int drillOrder;
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.DrillOrder,钻孔顺序}")]
        [Attr("Desc", "${LS:SolidWood.DrillOrder.Desc, 钻孔顺序。0：顺序，先加工小孔后加工大孔； 1：倒序，先加工大孔后加工小孔。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        [Attr("Check", "{LE = 0, GE = 1}")]
        public int DrillOrder
        {
            get { return drillOrder; }
            set
            {
                if (value != drillOrder)
                {
                    drillOrder = value;
                    OnPropertyChanged("DrillOrder");
                }
            }
        }
        private double drillWorkingDepth = 100;
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.DrillWorkingDepth,钻孔加工深度}")]
        [Attr("Desc", "${LS:SolidWood.DrillWorkingDepth.Desc, 钻孔加工深度。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        [Attr("Unit", "mm")]
        [Attr("Format", "%f3")]
        [Attr("Check", "{LE = 0, GE = 100000}")]
        public double DrillWorkingDepth
        {
            get { return drillWorkingDepth; }
            set
            {
                if (value != drillWorkingDepth)
                {
                    drillWorkingDepth = value;
                    OnPropertyChanged("DrillWorkingDepth");
                }
            }
        }
        #endregion
        #region 开槽信息
        /// <summary>
        /// Sink-slot cutting and plain slotting each keep their own tool number, starting at 2 and
        /// 1. The 1 to 32 Check range is metadata, and these setters do not enforce it.
        /// </summary>
        private int sinkSlotToolNo = 2;
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.SinkSlotToolNo,刀具号}")]
        [Attr("Desc", "${LS:SolidWood.SinkSlotToolNo.Desc, 指定刀具号。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        [Attr("Check", "{LE = 1, GE = 32}")]
        public int SinkSlotToolNo
        {
            get { return sinkSlotToolNo; }
            set
            {
                if (value != sinkSlotToolNo)
                {
                    sinkSlotToolNo = value;
                    OnPropertyChanged("SinkSlotToolNo");
                }
            }
        }

        /// <summary>
        /// Sink-slot working depth starts at 5 and overlap distance at 0.1. Both are plain stored
        /// values that raise their own change event.
        /// </summary>
        private double sinkSlotWorkingDepth = 5;
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.SinkSlotWorkingDepth,加工深度}")]
        [Attr("Desc", "${LS:SolidWood.SinkSlotWorkingDepth.Desc, 加工深度。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        [Attr("Unit", "mm")]
        [Attr("Format", "%f3")]
        [Attr("Check", "{LE = 0, GE = 100000}")]
        public double SinkSlotWorkingDepth
        {
            get { return sinkSlotWorkingDepth; }
            set
            {
                if (value != sinkSlotWorkingDepth)
                {
                    sinkSlotWorkingDepth = value;
                    OnPropertyChanged("SinkSlotWorkingDepth");
                }
            }
        }


        private double sinkSlotWorkingOverlapDistance = 0.1;
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.SinkSlotWorkingOverlapDistance,加工重叠距离}")]
        [Attr("Desc", "${LS:SolidWood.SinkSlotWorkingOverlapDistance.Desc, 加工重叠距离。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        [Attr("Unit", "mm")]
        [Attr("Format", "%f3")]
        [Attr("Check", "{LE = 0, GE = 100000}")]
        public double SinkSlotWorkingOverlapDistance
        {
            get { return sinkSlotWorkingOverlapDistance; }
            set
            {
                if (value != sinkSlotWorkingOverlapDistance)
                {
                    sinkSlotWorkingOverlapDistance = value;
                    OnPropertyChanged("SinkSlotWorkingOverlapDistance");
                }
            }
        }

        private int slotToolNo = 1;
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.SlotToolNo,刀具号}")]
        [Attr("Desc", "${LS:SolidWood.SlotToolNo.Desc, 指定刀具号。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        [Attr("Check", "{LE = 1, GE = 32}")]
        public int SlotToolNo
        {
            get { return slotToolNo; }
            set
            {
                if (value != slotToolNo)
                {
                    slotToolNo = value;
                    OnPropertyChanged("SlotToolNo");
                }
            }
        }



        /// <summary>
        /// The slotting safe height starts at 20, plunge speed at 10 and cutting speed at 20.
        /// </summary>
        private double slotSafeHeight = 20;
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.SlotSafeHeight,安全高度}")]
        [Attr("Desc", "${LS:SolidWood.SlotSafeHeight.Desc, 加工的安全高度，刀具距离工件表面的安全距离。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        [Attr("Unit", "mm")]
        [Attr("Format", "%f3")]
        [Attr("Check", "{LE = 0, GE = 100000}")]
        public double SlotSafeHeight
        {
            get { return slotSafeHeight; }
            set
            {
                if (value != slotSafeHeight)
                {
                    slotSafeHeight = value;
                    OnPropertyChanged("SlotSafeHeight");
                }
            }
        }

        private double slotSpeedZ = 10;
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.SlotSpeedZ,下刀速度}")]
        [Attr("Desc", "${LS:SolidWood.SlotSpeedZ.Desc, 加工的刀具下刀速度。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        [Attr("Unit", "mm/min")]
        [Attr("Format", "%f3")]
        [Attr("Multiple", "60")]
        [Attr("Check", "{LE = 0, GE = 48000}")]
        public double SlotSpeedZ
        {
            get { return slotSpeedZ; }
            set
            {
                if (value != slotSpeedZ)
                {
                    slotSpeedZ = value;
                    OnPropertyChanged("SlotSpeedZ");
                }
            }
        }

        private double slotSpeed = 20;
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.SlotSpeed,加工速度}")]
        [Attr("Desc", "${LS:SolidWood.SlotSpeed.Desc, 指定加工速度。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        [Attr("Unit", "mm/min")]
        [Attr("Format", "%f3")]
        [Attr("Multiple", "60")]
        [Attr("Check", "{LE = 0, GE = 48000}")]
        public double SlotSpeed
        {
            get { return slotSpeed; }
            set
            {
                if (value != slotSpeed)
                {
                    slotSpeed = value;
                    OnPropertyChanged("SlotSpeed");
                }
            }
        }

        /// <summary>
        /// Only stores the per-layer cutting limit used for slotting. The split into layers that
        /// the description mentions is not computed here.
        /// </summary>
        private double slotSingleMaxDepth = 10;
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.SlotSingleMaxDepth,单次切割最大深度}")]
        [Attr("Desc", "${LS:SolidWood.SlotSingleMaxDepth.Desc, 单次切割最大深度,分层参数，根据此参数进行分层（比如12，就分两层，一层10，一层2）。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        [Attr("Unit", "mm")]
        [Attr("Format", "%f3")]
        [Attr("Check", "{LE = 0, GE = 100000}")]
        public double SlotSingleMaxDepth
        {
            get { return slotSingleMaxDepth; }
            set
            {
                if (value != slotSingleMaxDepth)
                {
                    slotSingleMaxDepth = value;
                    OnPropertyChanged("SlotSingleMaxDepth");
                }
            }
        }

        /// <summary>
        /// Starts at 0, the lower-left corner of the bounding rectangle according to the
        /// description. The setter accepts any int, not only 0 to 3.
        /// </summary>
        private int slotWorkingStartPoint;
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.SlotWorkingStartPoint,加工起点}")]
        [Attr("Desc", "${LS:SolidWood.SlotWorkingStartPoint.Desc, 指定加工的起点，外接矩形的某个方位。0：左下角； 1：左上角； 2：右上角； 3：右下角。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        [Attr("Check", "{LE = 0, GE = 3}")]
        public int SlotWorkingStartPoint
        {
            get { return slotWorkingStartPoint; }
            set
            {
                if (value != slotWorkingStartPoint)
                {
                    slotWorkingStartPoint = value;
                    OnPropertyChanged("SlotWorkingStartPoint");
                }
            }
        }

        /// <summary>
        /// Starts true, which the description gives as clockwise. False selects counter-clockwise.
        /// </summary>
        private bool slotWorkingDirection = true;
        [Param("Control")]
        [Attr("Name", "${LS:SolidWood.SlotWorkingDirection,加工方向}")]
        [Attr("Desc", "${LS:SolidWood.SlotWorkingDirection.Desc, 加工方向，是否顺时针。是: 顺时针；否: 逆时针。}")]
        [Attr("Tag", "Manufacturer, Operator")]
        public bool SlotWorkingDirection
        {
            get { return slotWorkingDirection; }
            set
            {
                if (value != slotWorkingDirection)
                {
                    slotWorkingDirection = value;
                    OnPropertyChanged("SlotWorkingDirection");
                }
            }
        }
        #endregion
    }


}
