/*
 * Gives display text for each VertexLineDirectionEnum member, keyed by the member name that
 * ToString returns, with the text taken from Localizer.LS. The six entries are built on the first
 * read of Definitions.
 */
using System;
using System.Collections.Generic;
using Obledex.Phoenix.Localization;

namespace netModel.Enum
{
    /// <summary>
    /// 顶点 连线方向 集合
    /// </summary>
    public class VertexLineDirectionEnumDic
    {

        private static Dictionary<string, string> _DefinitionsdDic = new Dictionary<string, string>();
        /// <summary>
        /// 连线方向集合
        /// </summary>
        public static Dictionary<string, string> Definitions
        {
            get
            {
                // The fill runs only while the shared dictionary is empty, so the texts stay as
                // they were localized at first access. Any change a caller makes through the
                // returned instance is seen by every later reader.
                if (_DefinitionsdDic.Count == 0)
                {
                    _DefinitionsdDic.Add(VertexLineDirectionEnum.AxisX.ToString(), Localizer.LS("MatrixControl.UI.DirectionX", "X方向"));
                    _DefinitionsdDic.Add(VertexLineDirectionEnum.AxisY.ToString(), Localizer.LS("MatrixControl.UI.DirectionY", "Y方向"));
                    _DefinitionsdDic.Add(VertexLineDirectionEnum.PreJoin.ToString(), Localizer.LS("MatrixControl.UI.DirectionFromPrePoint", "上点连线方向"));
                    _DefinitionsdDic.Add(VertexLineDirectionEnum.NextJoin.ToString(), Localizer.LS("MatrixControl.UI.DirectionFromNextPoint", "下点连线方向"));
                    _DefinitionsdDic.Add(VertexLineDirectionEnum.PreArcTangent.ToString(), Localizer.LS("MatrixControl.UI.DirectionFromPreArcTangent", "上点切线方向"));
                    _DefinitionsdDic.Add(VertexLineDirectionEnum.NextArcTangent.ToString(), Localizer.LS("MatrixControl.UI.DirectionFromNextArcTangent", "下点切线方向"));
                }

                return _DefinitionsdDic;
            }
        }


    }
}
