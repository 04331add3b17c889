/*
 * Holds the settings of one axis entry owned by a MultiZManager: an activation flag, the bound
 * Axis, a channel axis index and a home offset. The two setters with logic drive notification.
 * Assigning Activated raises AxisActivatedChanged with the old and new values. Assigning
 * HomeOffset calls back into the owning manager through OnAntiParaChanged. Listeners therefore
 * learn of either change at the moment it is set.
 */
using System;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Core;

namespace Obledex.PhoenixWood.MultiZManager
{
    public class MultiAxes : SerializableItemBase
    {
		/// <summary>
		/// Owning manager, kept so that HomeOffset changes can be reported back to it; the
		/// constructor also hands it to the base constructor.
		/// </summary>
		private MultiZManager mzManager;
        private double homeOffset;
        /// <summary>
        /// Starts true, so a new entry counts as activated until it is set otherwise.
        /// </summary>
        private bool activated = true;

		public MultiAxes(string name, MultiZManager mzManager)
			: base(name, mzManager)
		{
			this.mzManager = mzManager;
		}

        #region --Performance--

        [Param("Control")]
        [Attr("ROR", "False")]
        [Attr("Name", "${LS:Param.MultiAxesManager.Activated,轴有效性}")]
        [Attr("Desc", "${LS:Param.MultiAxesManager.Activated.Desc,表明对应轴是否激活。是: 激活; 否: 禁用。}")]
        public bool Activated
        {
            get { return this.activated; }
            set 
            {
                // The old value is captured before overwriting so handlers get both values. The
                // event fires on every assignment, even when the value does not change.
                bool oldValue = this.activated;
                this.activated = value;
                this.OnRaiseAxisActivatedChanged(this, oldValue, value);
            }
        }

        public Axis Axis { get; set; }

        [Param("Control")]
        [Attr("ROR", "False")]
        [Attr("Name", "${LS:Param.MultiAxesManager.ChAxisIndex,通道轴索引}")]
        [Attr("Desc", "${LS:Param.MultiAxesManager.ChAxisIndex.Desc,通道轴索引。轴从属于该通道的索引。}")]
        public int ChAxisIndex { get; set; }

        [Param("Control")]
        [Attr("ROR", "False")]
        [Attr("Name", "${LS:Param.MultiAxesManager.HomeOffset,轴机械原点偏置}")]
        [Attr("Desc", "${LS:Param.MultiAxesManager.HomeOffset.Desc,轴机械原点偏置，当前轴心相对于前一个轴心原点间偏置，当前轴在前一个轴正向，则为正；反之为负。}")]
        [Attr("Tag", "Operator,Manufacturer,AX")]
        [Attr("Unit", "mm")]
        [Attr("Format", "%f3")]
        [Attr("Check", "{ LE = -99999, GE = 99999 }")]
        public double HomeOffset
        {
            get { return this.homeOffset; }
            set 
            {
                this.homeOffset = value;
				// The manager is notified on every assignment, an unchanged value included, so it
				// can react to the new offset.
				this.mzManager.OnAntiParaChanged(new EventArgs());
			}
        }

		#endregion

		#region --Events--

        public event EventHandler<AxisActivatedChangedEventArgs> AxisActivatedChanged;
        public void OnRaiseAxisActivatedChanged(MultiAxes axes, bool oldValue, bool newValue)
        {
            // Copying the delegate to a local means a handler unsubscribing on another thread
            // cannot leave a null between the check and the call.
            var handler = this.AxisActivatedChanged;
            if (handler != null)
            {
                AxisActivatedChangedEventArgs e = new AxisActivatedChangedEventArgs() 
                {
                    Axes = axes, 
                    OldValue = oldValue, 
                    NewValue = newValue
                };
                // The sender is always this entry, while Axes carries whatever entry the caller
                // passed in.
                handler(this, e);
            }
        }

		#endregion
	}
}
