namespace SystemFunction
{
    /// <summary>
    /// The datum setting's confirmation state: DatumSetDialog sets IsCancelDatum when it closes (false only when
    /// the user confirmed), and the datum setting reads it afterwards.
    /// </summary>
    public class WoodSetDatum
    {
        private static readonly WoodSetDatum instance = new WoodSetDatum();

        /// <summary>One instance: the runtime reaches it through Instance.</summary>
        private WoodSetDatum()
        {
        }

        public static WoodSetDatum Instance
        {
            get { return instance; }
        }

        public bool IsCancelDatum { get; set; }
    }
}
