/*
 * Extends CBasePanel with a polygon point list and a list of machining operations, both created
 * empty, so a panel carries its outline and its machining details together.
 */
using System;
using System.Collections.Generic;

using netDxf;
using netDxf.Header;
using netDxf.Entities;
using netDxf.Tables;
using netDxf.Blocks;

using netModel.netBmp;
using netModel.netUiData;
using netModel.netG;
using netModel.netHole;
using netHole;

namespace netModel.netBmp
{
	/// <summary>
	/// Marked serializable; CXHPoint and CMachining, the element types of both lists, carry the
	/// same attribute.
	/// </summary>
	[Serializable]
	public class CPanel : CBasePanel
	{
        #region 新增(为了分割面板)
        /// <summary>
        /// 几边形
        /// </summary>
        public List<CXHPoint> Points = new List<CXHPoint>();
        #endregion 
        #region 属性的访问器

        /// <summary>
        /// 加工的细节,按序号排序后才有实际意义
        /// </summary>
        public List<CMachining> Machines = new List<CMachining>();

        #endregion

       
    }
}
