using System;






namespace netHole

{
    /// <summary>
    /// The attribute sits above the doc comment; both still apply to the class.
    /// </summary>
    [Serializable]

    /// <summary>

    /// 显示打孔数据时的单块板对象

    /// </summary>

    public class PanelShowData

    {

        /// <summary>

        /// 是否为空

        /// </summary>

        public bool IsEmpty = true;



        /// <summary>

        /// 板件序号：0.1.2....

        /// </summary>

        public int Number { get; set; }



        /// <summary>

        /// 板件的全局唯一标识

        /// </summary>

        public string PID { get; set; }



        /// <summary>

        /// 板件的全局唯一标识

        /// </summary>

        public string OppositeBarcode { get; set; }

        /// <summary>

        /// 名称

        /// </summary>

        public string Name { get; set; }



        /// <summary>

        /// 路径

        /// </summary>

        public string FilePath { get; set; }



        /// <summary>

        /// 长

        /// </summary>

        public double Length;



        /// <summary>

        /// 宽

        /// </summary>

        public double Width;



        /// <summary>

        /// 厚

        /// </summary>

        public double Thickness;



        /// <summary>

        /// 是否发送工艺

        /// </summary>

        public bool IsProcessed;



        public override string ToString()

        {

            // Outputs a space rather than an empty field for a non-empty board, which keeps three
            // comma-separated fields.
            return PID + "," + (IsEmpty ? "Empty" : " ") + "," + FilePath;

        }

    }

}
