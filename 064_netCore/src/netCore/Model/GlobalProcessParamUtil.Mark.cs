namespace netCore.Model
{
    /// <summary>
    /// 实木门尺寸标注的参数 (netMap 的 DrillDimension 读它们): 门板的尺寸, 各面标注线离板边的距离与各面图在图上的位置, 画哪些面
    /// </summary>
    public partial class GlobalProcessParamUtil
    {
        /// <summary>门板宽 (Y 向)</summary>
        public double PanelWidth { get; set; }

        /// <summary>门板高 (X 向)</summary>
        public double PanelHigh { get; set; }

        /// <summary>门板厚</summary>
        public double DoorPlateThickness { get; set; }

        /// <summary>A/B/C/D 面标注线离板边的距离</summary>
        public double MarkPosA { get; set; } = 30;
        public double MarkPosB { get; set; } = 30;
        public double MarkPosC { get; set; } = 30;
        public double MarkPosD { get; set; } = 30;

        /// <summary>A/B/C/D 面图的左下角在图上的位置</summary>
        public double XMinMovePosA { get; set; }
        public double YMinMovePosA { get; set; }
        public double XMinMovePosB { get; set; }
        public double YMinMovePosB { get; set; }
        public double XMinMovePosC { get; set; }
        public double YMinMovePosC { get; set; }
        public double XMinMovePosD { get; set; }
        public double YMinMovePosD { get; set; }

        /// <summary>正面翻到反面加工 (猫眼槽用翻面的线宽与深度)</summary>
        public bool Front2Overturn { get; set; }

        /// <summary>画 B 面 (背面)</summary>
        public bool isDrawbackPanel { get; set; }

        /// <summary>画 C 面 (侧面一)</summary>
        public bool isDrawSidePancelA { get; set; }

        /// <summary>画 D 面 (侧面二)</summary>
        public bool isDrawSidePancelB { get; set; }
    }
}
