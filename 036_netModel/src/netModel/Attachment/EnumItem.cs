namespace netModel.Attachment
{
   public class EnumItem
    {
        /// <summary>
        /// Code is the stored value and Name is the display text.
        /// </summary>
        public string Code { get; set; }

        public string Name { get; set; }

        public EnumItem()
        {
        }

        /// <summary>Callers of one version build an item from its code and display name.</summary>
        public EnumItem(string code, string name)
        {
            Code = code;
            Name = name;
        }
    }
}
