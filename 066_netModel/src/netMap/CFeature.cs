using System;
using netMapModel;
using MapEnum = netMapModel.MapEnum;

namespace netMap
{
    /// <summary>
    /// Selectable item wrapping one geometry and its process settings. Shape is null until it is
    /// assigned.
    /// </summary>
    [Serializable]
	public class CFeature
	{
		public IGeometry Shape = null;
        public bool IsSelected { get; set; } = false;

        public bool IsDashedLine { get; set; } = false;

        public bool IsProcessDir = true;
        public MapEnum.ProcessTypeEnum ProcessType = MapEnum.ProcessTypeEnum.AreaClear;

        public bool IsMarkLine { get; set; }
    }
}
