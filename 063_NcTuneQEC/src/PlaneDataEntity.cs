/*
 * Groups four directional values (horizontal and vertical, positive and negative) with a resource
 * key for the display name. The second constructor takes the raw internal values of a
 * QECDataEntity row, not its converted display strings, so the result holds metric values.
 */
using ICSharpCode.Core;

namespace NcTune.QEC
{
    public class PlaneDataEntity
    {
        private string nameKey;
          
        public PlaneDataEntity(object horizontalPositiveValue, object horizontalNegativeValue, object verticalPositiveValue, object verticalNegativeValue, string nameKey)
        {
            VerticalPositiveValue = verticalPositiveValue;
            HorizontalPositiveValue = horizontalPositiveValue;
            VerticalNegativeValue = verticalNegativeValue;
            HorizontalNegativeValue = horizontalNegativeValue;
            this.nameKey = nameKey;
        } 

        public PlaneDataEntity(QECDataEntity qECDataEntity, string nameKey)
        {
            HorizontalPositiveValue = qECDataEntity.HorizontalPositiveValue;
            HorizontalNegativeValue = qECDataEntity.HorizontalNegativeValue;
            VerticalPositiveValue = qECDataEntity.VerticalPositiveValue;
            VerticalNegativeValue = qECDataEntity.VerticalNegativeValue;
            this.nameKey = nameKey;
        }

        /// <summary>
        /// The name is looked up on every read, so it follows the current language without being
        /// stored.
        /// </summary>
        public string Name { get { return ResourceService.GetString(nameKey); } }

        public object HorizontalPositiveValue { get; set; }

        public object HorizontalNegativeValue { get; set; }

        public object VerticalPositiveValue { get; set; }

        public object VerticalNegativeValue { get; set; }
    }
}
