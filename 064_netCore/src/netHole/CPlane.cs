/*
 * Serializable panel type that adds edge, hole and code text fields, a double flag and an integer
 * size to CBasePanel.
 */
using netDxf;
using System;

namespace netHole
{
    [Serializable]
    public class CPlane : CBasePanel
    {
        public String EdgeInfo { get; set; }//新增：三向板孔位标记;
        public Boolean IsDouble { get; set; }
        public String HoleInfo { get; set; }
        public String CodeU { get;set; }
        public String CodeD { get; set; }
        public int  PlaneSize { get; set; }
    }
}
