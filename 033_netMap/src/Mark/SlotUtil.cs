using System;
using netDxf;
using netHole;
using netToolLib;

namespace netMap
{
    /// <summary>
    /// 槽的标注信息: 板的中线与槽相对于它的位置
    /// </summary>
    public abstract class BaseSlotUtil
    {
        protected readonly CBasePanel panel;

        /// <summary>板中心 (X 为长向一半, Y 为宽向一半); CalculationCenterTransverseLength 算出</summary>
        protected Vector2 panelCenter;

        protected BaseSlotUtil(CBasePanel panel)
        {
            this.panel = panel;
        }

        /// <summary>
        /// 算板的横向与纵向中线
        /// </summary>
        public void CalculationCenterTransverseLength()
        {
            // panelCenter stays (0, 0) until this runs, and CalculationPanelPointInformation
            // compares against it. Call this first, and again if the panel size changes.
            panelCenter = new Vector2(panel.Length / 2, panel.Width / 2);
        }

        /// <summary>
        /// 一条槽的标注信息
        /// </summary>
        public abstract CMarkInfo CalculationPanelPointInformation(CBaseSlot slot, bool isDown);
    }

    /// <summary>
    /// 猫眼槽 (窗口槽): 标注点在槽左边那条线 (宽 lineWidth) 的中间, 再移 offset
    /// </summary>
    public class SlotUtilWindow : BaseSlotUtil
    {
        private readonly bool overturn;
        private readonly double lineWidth;
        private readonly double offset;

        public SlotUtilWindow(CBasePanel panel, bool overturn, double lineWidth, double offset) : base(panel)
        {
            this.overturn = overturn;
            this.lineWidth = lineWidth;
            this.offset = offset;
        }

        public override CMarkInfo CalculationPanelPointInformation(CBaseSlot slot, bool isDown)
        {
            var center = new Vector3((slot.XMin + slot.XMax) / 2, (slot.YMin + slot.YMax) / 2, 0);
            // A slot exactly on a centre line counts as right and top, because the test is >=.
            bool right = center.X >= panelCenter.X, top = center.Y >= panelCenter.Y;
            // 翻面加工时从背面看, 左右对调
            if (overturn)
                right = !right;
            // Index by quadrant, after the overturn swap: top-right 2, top-left 4, bottom-right 5,
            // bottom-left 3. Diameter is the shorter side of the slot's box; for example, a 20 by
            // 6 slot gives 6.
            return new CMarkInfo
            {
                Center = center,
                CenterPoint = new Vector3(slot.XMin + lineWidth / 2 + offset, center.Y, 0),
                Depth = slot.Depth,
                Diameter = Math.Abs(slot.YMax - slot.YMin) > Math.Abs(slot.XMax - slot.XMin) ? Math.Abs(slot.XMax - slot.XMin) : Math.Abs(slot.YMax - slot.YMin),
                OperatePlane = OperatePlaneFlags.A,
                IsCreateDownPos = isDown,
                Operate = new CMarkOperate { Index = top ? (right ? 2 : 4) : (right ? 5 : 3) },
            };
        }
    }
}
