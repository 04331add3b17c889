using System;
using System.Xml.Serialization;
using System.Windows.Forms;
using netCore.Model;


using netModel.Model;
using System.Windows;


namespace netCore.Model
{
    #region  全局机械工艺参数数据结构
    public partial class GlobalProcessParamUtil : GlobalPara
    {
    }
    #endregion
}
