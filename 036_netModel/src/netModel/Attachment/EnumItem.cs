namespace netModel.Attachment
{
   public class EnumItem
    {
        /// <summary>
        /// Code is the stored value and Name is the display text.
        /// </summary>
        public string Code { get; set; }

        public string Name { get; set; }
    }
}
