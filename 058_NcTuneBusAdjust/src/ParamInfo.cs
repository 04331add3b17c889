/*
 * Describes one driver parameter by ID, usual flag and name, and keeps a table of
 * DriverParameterInfo entries keyed by string. Unit and Range are read from the first entry of
 * that table and are empty when it has none, and OnPropertyChanged raises the change event for
 * callers.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;

namespace NcTune.BusAdjust
{
	/// <summary>
	/// 驱动器参数信息
	/// </summary>
	public class ParamInfo : INotifyPropertyChanged
	{
		#region 参数
		/// <summary>
		/// 参数ID
		/// </summary>
		public string ID { get; set; }

        /// <summary>
        /// 是否是常用参数
        /// </summary>
        public bool IsUsual { get; set; }

		/// <summary>
		/// 参数名
		/// </summary>
		public string Name { get; set; }

        /// <summary>
        /// 参数单位
        /// </summary>
        public string Unit 
        {
            get 
            { 
                if (this.Params != null && this.Params.Count > 0)
                {
                     // Only the first enumerated entry is consulted; units held by other entries
                     // are never read.
                     return this.Params.First().Value.Unit;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// 参数范围
        /// </summary>
        public string Range 
        {
            get 
            {
                if (this.Params != null && this.Params.Count > 0)
                {
                    return this.Params.First().Value.Range;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// 参数表
        /// </summary>
        public Dictionary<string, DriverParameterInfo> Params { get; private set; }
		#endregion

		#region 构造函数
		public ParamInfo()
		{
			// The table starts empty, so Unit and Range return empty strings until entries are
			// added.
			Params = new Dictionary<string,DriverParameterInfo>();
		}
		#endregion

		#region properties
		public void OnPropertyChanged(string propertyName)
		{
			// The null check skips raising the event when nothing has subscribed.
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
