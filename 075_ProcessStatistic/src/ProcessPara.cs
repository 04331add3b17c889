using System;

namespace ProcessStatistic
{
    /// <summary>
    /// 加工记录: one machining run as it is stored and shown in the grid.
    /// </summary>
    public class ProcessPara
    {
        public string BarCode { get; set; }

        /// <summary>加工文件名</summary>
        public string Name { get; set; }

        /// <summary>完成加工 / 异常终止</summary>
        public string Status { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        /// <summary>加工时长: from start to end.</summary>
        public TimeSpan ProcessTimeConsuming
        {
            get { return EndTime - StartTime; }
        }

        /// <summary>加工面积 (㎡)</summary>
        public double Area { get; set; }
    }

    /// <summary>
    /// 产能数据: what the capacity chart needs of a run; the time is in seconds.
    /// </summary>
    public class ProcessParaData
    {
        public DateTime EndTime { get; set; }

        public double ProcessTimeConsuming { get; set; }

        public double Area { get; set; }
    }

    /// <summary>
    /// One chart point: Desc names the series.
    /// </summary>
    public class ChartItem
    {
        public string Desc { get; set; }

        public int xValue { get; set; }

        public double yValue { get; set; }
    }
}
