namespace netOrder
{
    /// <summary>
    /// Members after NormalXml take implicit consecutive values, so inserting or reordering entries
    /// shifts every later value that may be stored or compared as an integer.
    /// </summary>
    public enum HoleDrillXmlTypeFlags
    {
        /// <summary>
        /// 普通的Xml
        /// </summary>
        NormalXml = 0,

        /// <summary>
        /// 钻孔Xml
        /// </summary>
        YiMuXml,

        /// <summary>
        /// Xml2.0-加钻格式
        /// </summary>
        SWJXml,

        /// <summary>
        /// Xml2.0格式
        /// </summary>
        KDTXml,

        /// <summary>
        /// Xml2.0-橱柜格式
        /// </summary>
        ProgramXml,

        /// <summary>
        /// Xml2.0格式
        /// </summary>
        ObleDexXml,

        AerFaJiaXml,

        /// <summary>
        /// Xml版
        /// </summary>
        HaiXunXml,

        /// <summary>
        /// Json格式
        /// </summary>
        ObvoVikJson,

        /// <summary>
        /// Xml格式
        /// </summary>
        WeiLunXml,

        /// <summary>
        /// Xml格式
        /// </summary>
        BazisXml,

        NormalScx,

        /// <summary>
        /// Xml2.0-钻孔
        /// </summary>
        PGIXml
    }

    /// <summary>
    /// Values run 0 to 5 in declaration order; new formats should be appended to keep existing
    /// numbers stable.
    /// </summary>
    public enum PanelFileTypeFlags
    {
        Mpr = 0,
        Cix,
        Ban,
        Xml,
        Json,
        HoleDrillDxf
    }
}
