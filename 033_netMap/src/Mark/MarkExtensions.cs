using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using netCore.Model;
using netDxf;
using netHole;

namespace netMap
{
    /// <summary>
    /// 标注在工艺参数与槽上挂的数据 (类型是 netMap 的, 所以不能放进 netCore/netModel 的类里)
    /// </summary>
    public static class MarkParamExtensions
    {
        private class MarkData
        {
            public List<CMarkInfo> holeListA = new List<CMarkInfo>();
            public List<CMarkInfo> holeListB = new List<CMarkInfo>();
            public List<CMarkInfo> holeListC = new List<CMarkInfo>();
            public List<CMarkInfo> holeListD = new List<CMarkInfo>();
            public CFixedCorner.ObliqueEdgeSetupType DrawType;
            public eMarkInfoType SelectStandard;
        }

        private class SlotData
        {
            public eDogEarType DogEarType;
        }

        /// <summary>
        /// The table holds no strong reference to its key, so an entry lives only as long as the
        /// parameter object it is attached to. GetOrCreateValue adds a default MarkData on first
        /// access, so a read also creates an entry.
        /// </summary>
        private static readonly ConditionalWeakTable<GlobalProcessParamUtil, MarkData> marks = new ConditionalWeakTable<GlobalProcessParamUtil, MarkData>();
        private static readonly ConditionalWeakTable<BaseCamObject, SlotData> slots = new ConditionalWeakTable<BaseCamObject, SlotData>();

        extension(GlobalProcessParamUtil p)
        {
            /// <summary>A/B/C/D 面要标注的孔</summary>
            public ref List<CMarkInfo> holeListA => ref marks.GetOrCreateValue(p).holeListA;
            // These are ref returns, so assigning through them replaces the list stored in
            // MarkData itself, not a local copy.
            public ref List<CMarkInfo> holeListB => ref marks.GetOrCreateValue(p).holeListB;
            public ref List<CMarkInfo> holeListC => ref marks.GetOrCreateValue(p).holeListC;
            public ref List<CMarkInfo> holeListD => ref marks.GetOrCreateValue(p).holeListD;

            /// <summary>标注分面的方式</summary>
            public CFixedCorner.ObliqueEdgeSetupType DrawType
            {
                // Reading before any set gives the enum's default value (0).
                get => marks.GetOrCreateValue(p).DrawType;
                set => marks.GetOrCreateValue(p).DrawType = value;
            }

            /// <summary>尺寸标注的标准</summary>
            public eMarkInfoType SelectStandard
            {
                get => marks.GetOrCreateValue(p).SelectStandard;
                set => marks.GetOrCreateValue(p).SelectStandard = value;
            }
        }

        extension(BaseCamObject slot)
        {
            /// <summary>槽角的特修方式</summary>
            public eDogEarType DogEarType
            {
                // A slot that was never set reads as the default eDogEarType (0).
                get => slots.GetOrCreateValue(slot).DogEarType;
                set => slots.GetOrCreateValue(slot).DogEarType = value;
            }
        }

        /// <summary>
        /// 点绕 (cx, cy) 逆时针转 degree 度
        /// </summary>
        public static Vector3 RotationZ(this Vector3 v, double cx, double cy, double degree)
        {
            // Degrees to radians. For example, rotating (1, 0) by 90 about (0, 0) gives (0, 1). Z
            // is kept as is.
            double a = degree * Math.PI / 180;
            double dx = v.X - cx, dy = v.Y - cy;
            return new Vector3(cx + dx * Math.Cos(a) - dy * Math.Sin(a), cy + dx * Math.Sin(a) + dy * Math.Cos(a), v.Z);
        }
    }
}
