/*
 * One entry of the fixed tool pool kept by EngTools, holding a tool number, an editable modified
 * number, a check flag, a name and the line range of its toolpath. The check, the modified number
 * and the current line numbers raise PropertyChanged only when their value actually changes.
 * EngTools relays check changes as a new selection string. The internal SetCheck and
 * SetModifyToolNo change the stored value with no notification, for bulk updates made by the
 * owner.
 */
namespace Obledex.Wood.EngTool
{
    /// <summary>
    /// EngTools中使用的实体类对象
    /// 负责实现一些UI相关的功能
    /// </summary>
    using Phoenix.Framework;
    using System.ComponentModel;
    public class ToolEntity : Obledex.Phoenix.Framework.SerializableItemBase, INotifyPropertyChanged
    {
        /// <summary>
        /// 刀具是否被选中.
        /// </summary>
        private bool isCheck = false;
        /// <summary>
        /// 修改后的刀具号.
        /// </summary>
        private uint modifyToolNo = 0;
        /// <summary>
        ///开始行号
        /// </summary>
        private int beginLineNo = 0;
        /// <summary>
        /// 结束行号
        /// </summary>
        private int endLineNo = -1;
        public event PropertyChangedEventHandler PropertyChanged;
        public void RaisePropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        /// <summary>
        /// 获取或设置刀具名称.
        /// </summary>
        /// <value>刀具名称.</value>
        [Param("Control")]
        [Attr("ROR", "True")]
        [Attr("Name", ("${LS:EngTool.ToolName,刀具名称}"))]
        [Attr("Desc", "${LS:EngTool.ToolName.Desc, 刀具名称。}")]
        public string ToolName { get; set; } = "";

        /// <summary>
        /// 初始化一个ToolEntity类的新实例.
        /// </summary>
        /// <param name="name">名称.</param>
        /// <param name="owner">所属的刀具集合.</param>
        public ToolEntity(string name, EngTools owner) : base(name, owner) { }
        /// <summary>
        /// 获取或设置选择状态.
        /// </summary>
        /// <value>if 是选中状态 <c>true</c> is ck; otherwise, <c>false</c>.</value>
        [Param("Control")]
        [Attr("ROR", "True")]
        [Attr("Name", ("${LS:EngTool.IsCheck,选中状态}"))]
        [Attr("Desc", "${LS:EngTool.IsCheck.Desc, 当前刀具选中状态。}")]
        public bool IsCheck
        {
            get { return this.isCheck; }
            set
            {
                // Assigning the current value again raises nothing, so EngTools does not rebuild
                // the selection string needlessly.
                if (this.isCheck != value)
                {
                    this.isCheck = value;
                    RaisePropertyChanged("IsCheck");
                }
            }
        }

        /// <summary>
        /// 设置选择状态.
        /// </summary>
        internal void SetCheck(bool check)
        {
            // Skips the notification; SimpleMode uses this to clear every check and then raises a
            // single selection change itself.
            this.isCheck = check;
        }

        /// <summary>
        /// 获取刀具号.
        /// </summary>
        /// <value>刀具号.</value>
        [Param("Control")]
        [Attr("ROR", "True")]
        [Attr("Name", ("${LS:EngTool.ToolNo,刀具号}"))]
        [Attr("Desc", "${LS:EngTool.ToolNo.Desc, 刀具号。}")]
        public uint ToolNo { get; internal set; }

        /// <summary>
        /// 获取或设置一个修改后的刀具号.
        /// </summary>
        /// <value>修改后的刀具号.</value>
        [Param("Control")]
        [Attr("ROR", "True")]
        [Attr("Name", ("${LS:EngTool.ToolModifyNo,修改后的刀具号}"))]
        [Attr("Desc", "${LS:EngTool.ToolModifyNo.Desc, 修改后的刀具号。}")]
        public uint ModifyToolNo
        {
            get { return this.modifyToolNo; }
            set
            {
                if (this.modifyToolNo != value)
                {
                    this.modifyToolNo = value;
                    RaisePropertyChanged("ModifyToolNo");
                }
            }

        }
        /// <summary>
        /// 设置刀具号.
        /// </summary>
        internal void SetModifyToolNo(uint toolno)
        {
            // Same as the ModifyToolNo setter but without a notification.
            this.modifyToolNo = toolno;
        }
        /// <summary>
        /// Begin line as reported by the analysis; BeginLineNo is derived from it and restored from
        /// it by ResetLineNo.
        /// </summary>
        [Param("Control")]
        [Attr("ROR", "True")]
        public int OriginBeginLineNo { get; internal set; }

        /// <summary>
        /// End line as reported by the analysis; EndLineNo is copied from it unchanged.
        /// </summary>
        [Param("Control")]
        [Attr("ROR", "True")]
        public int OriginEndLineNo { get; internal set; }
        /// <summary>
        /// 获取或设置开始行号
        /// </summary>
        [Param("Control")]
        [Attr("ROR", "True")]
        [Attr("Name", ("${LS:EngTool.BeginLineNo,刀具起始行号}"))]
        [Attr("Desc", "${LS:EngTool.BeginLineNo.Desc, 刀具起始行号。}")]
        public int BeginLineNo
        {
            get { return this.beginLineNo; }
            set
            {
                // For eng files this is set to OriginBeginLineNo plus 2, otherwise equal to it.
                if (this.beginLineNo != value)
                {
                    this.beginLineNo = value;
                    RaisePropertyChanged("BeginLineNo");
                }
            }
        }

        /// <summary>
        /// 获取或设置结束行号
        /// </summary>
        [Param("Control")]
        [Attr("ROR", "True")]
        [Attr("Name", ("${LS:EngTool.EndLineNo,刀具终点行号}"))]
        [Attr("Desc", "${LS:EngTool.EndLineNo.Desc, 刀具终点行号。}")]
        public int EndLineNo
        {
            get { return this.endLineNo; }
            set
            {
                if (this.endLineNo != value)
                {
                    this.endLineNo = value;
                    RaisePropertyChanged("EndLineNo");
                }
            }
        }
    }
}
