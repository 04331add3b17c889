/*
 * Stores the settings for one speed adjustment curve: an enabled flag, a smoothing type number,
 * the curve points and a maximum speed, and each setter raises change notification. The default
 * curve runs from (0,50) to (100,100). Adjust_Str renders the points with ToLuaString and is left
 * out of JSON.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Newtonsoft.Json;

namespace UISource
{
    public class SpeedAdjustModel : NotifyPropertyChangedIMPL
    {
        private bool _enabled;
        private int _smoothType;
        private List<Point> _adjustDatas = new List<Point>()
            {
                new Point(0, 50),
                new Point(100, 100)
            };
        private double _maxSpeed = 3000;
        /// <summary>
        /// Replace makes Json.NET assign a freshly read list instead of adding to the two default
        /// points, so a file holding three points loads three, not five.
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public List<Point> AdjustDatas
        {
            get { return _adjustDatas; }
            set
            {
                _adjustDatas = value;
                NotifyChanged(() => AdjustDatas);
            }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                NotifyChanged(() => Enabled);
            }
        }

        /// <summary>
        /// Holds the integer value of a FitMethod, which the view model casts in both directions.
        /// </summary>
        public int SmoothType
        {
            get { return _smoothType; }
            set
            {
                _smoothType = value;
                NotifyChanged(() => SmoothType);
            }
        }

        public double MaxSpeed
        {
            get { return _maxSpeed; }
            set
            {
                _maxSpeed = value;
                NotifyChanged(() => MaxSpeed);
            }
        }

        [JsonIgnore]
        public string Adjust_Str
        {
            get { return AdjustDatas.ToLuaString(); }
        }

    }
}
