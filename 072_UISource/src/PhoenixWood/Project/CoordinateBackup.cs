/*
 * Holds a named backup of work coordinate offsets: one public offset array, plus one offset array
 * per coordinate system for G54 to G59 and for the extended systems G54P1 onward. The constructor
 * only records the name, and Initialization must follow: it sizes every array to the axis count
 * and then loads the stored values. Setting Load or Save to true reads from or writes to the
 * persistence service through the serialization context, and setting Clear to true zeroes the
 * values in memory. IsValid depends only on Time being non-empty.
 */
using System;
using System.Collections.Generic;
using Obledex.Phoenix.Framework;
using System.Dynamic;
using Obledex.Phoenix.MotionControl;

namespace PhoenixWood.Project
{
    /// <summary>
    /// 坐标系备份
    /// </summary>
#pragma warning disable 618
    public class CoordinateBackup : DynamicObject, ISerializableObject
#pragma warning restore 618
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="name"></param>
        public CoordinateBackup(string name)
        {
            // The name prefixes every coordinate system's name; for example, a backup named "A"
            // creates "A.G54" and "A.G54P1".
            if (string.IsNullOrEmpty(name))
            { throw new ArgumentNullException("name"); }
            this.Name = name;
            this.Coors = new Dictionary<string, Coor>();
        }

        /// <summary>
        /// Calling this a second time throws from Dictionary.Add, because keys such as "G54"
        /// already exist.
        /// </summary>
        public void Initialization(int axisLength, int numOfExCoor)
        {
            this.Length = axisLength;
            this.NumOfExCoor = numOfExCoor;
            this.PublicOffset = new double[axisLength];
            this.Coors.Add("G54", new Coor(Name + ".G54", axisLength, this));
            this.Coors.Add("G55", new Coor(Name + ".G55", axisLength, this));
            this.Coors.Add("G56", new Coor(Name + ".G56", axisLength, this));
            this.Coors.Add("G57", new Coor(Name + ".G57", axisLength, this));
            this.Coors.Add("G58", new Coor(Name + ".G58", axisLength, this));
            this.Coors.Add("G59", new Coor(Name + ".G59", axisLength, this));
            // For example, numOfExCoor = 3 adds G54P1, G54P2 and G54P3, while 0 or a negative
            // count adds none.
            for (int i = 1; i <= numOfExCoor; i++)//扩展坐标系G54 P1~P10，这里根据配置数量往后增加
            {
                string jd = "G54P" + i.ToString();
                this.Coors.Add(jd, new Coor(Name + "." + jd, axisLength, this));
            }
            // Load runs last, after PublicOffset and every Coor have been created with zeroed
            // arrays.
            this.Load = true;
        }

        /// <summary>
        /// 坐标备份实例名
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// 轴数量
        /// </summary>
        public int Length { get; private set; }

        /// <summary>
        /// 拓展坐标数量
        /// </summary>
        public int NumOfExCoor { get; private set; }

        #region 工作坐标系

        /// <summary>
        /// 对刀时间
        /// </summary>
        [Obledex.Phoenix.Framework.Param("Control")]
        public string Time { get; set; }

        /// <summary>
        /// 对刀位置文件
        /// </summary>
        [Obledex.Phoenix.Framework.Param("Control")]
        public string FileName { get; set; }

        /// <summary>
        /// 公共偏置
        /// </summary>
        [Obledex.Phoenix.Framework.Param("Control")]
        public double[] PublicOffset { get; set; }

        /// <summary>
        /// 坐标系偏置
        /// </summary>
        [SerializableCollection]
        public Dictionary<string, Coor> Coors { get; private set; }
        #endregion

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsValid { get { return !string.IsNullOrEmpty(this.Time); } }

        /// <summary>
        /// Clear
        /// </summary>
        public bool Clear
        {
            set
            {
                // Offsets are zeroed in place, keeping their lengths, and Time becomes empty so
                // IsValid turns false; nothing is saved unless Save is set afterwards. Setting
                // this before Initialization fails, because PublicOffset is still null.
                if (value)
                {
                    this.Time = "";
                    this.FileName = "";
                    Array.Clear(PublicOffset, 0, PublicOffset.Length);
                    foreach (var item in Coors)
                    {
                        var coor = item.Value;
                        Array.Clear(coor.CoorOffset, 0, coor.CoorOffset.Length);
                    }
                }
            }
        }

        /// <summary>
        /// 从外部介质读取参数
        /// </summary>
        public virtual bool Load
        {
            set
            {
                // Setting false does nothing, and the same holds for Save and Clear.
                if (!value) { return; }
                SerializationContext ctx = SerializationContext.GetContext(this);
                ctx.Deserialize(PresistenceService.Load(this));
            }
        }

        /// <summary>
        /// 保存参数到外部介质
        /// </summary>
        public virtual bool Save
        {
            set
            {
                if (!value) { return; }
                SerializationContext ctx = SerializationContext.GetContext(this);
                PresistenceService.Save(this, ctx.Serialize());
            }
        }

        /// <summary>
        /// 坐标系
        /// </summary>
        public class Coor : SerializableItemBase
        {
            /// <summary>
            /// 坐标系长度
            /// </summary>
            public int Length { get; private set; }

            /// <summary>
            /// 坐标系
            /// </summary>
            /// <param name="name"></param>
            /// <param name="len"></param>
            /// <param name="owner"></param>
            public Coor(string name, int len, ISerializableObject owner)
                : base(name, owner)
            {
                this.Name = name;
                this.Length = len;
                // Each coordinate system starts with zeroed offsets, one per axis.
                this.CoorOffset = new double[len];
            }

            /// <summary>
            /// 坐标系偏置
            /// </summary>
            [Obledex.Phoenix.Framework.Param("Control")]
            public double[] CoorOffset { get; set; }
        }
    }
}
