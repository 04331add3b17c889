/*
 * Extends FileItem for a line that pairs a labelling machine with a cutting machine. Each item
 * carries its own StateType for each machine plus a cutting file path, while the start-button
 * enable flags for both machines are static and so shared by every instance. The state setters log
 * a change once Index is nonzero, then ignore values that are not defined StateType members, so
 * only defined states reach the fields and notifications.
 */
using System;

namespace MultiFilesBasic
{
    /// <summary>
    /// LabelState	(0 初始状态? 等待加工 1 加工完成 2 AssemblyBossState.Abnormal 3 AssemblyBossState.Processing 4 AssemblyBossState.UL_Complete 5 AssemblyBossState.Loading 6 AssemblyBossState.NoProce)	int
    /// =SIGNAL"(0 Bereit 1 EinheitOK 2 AutomatikAbbruch 3 Bearbeitung 4 AntriebEinbauFertig 5 eintakten aktiv 6 EinheitWird Eingebaut)=	32-Bit-Signalwert	64	32-Bit-Signalwert	64	0	ausschalten	nicht	ausschalten	stromloses	0,00000	-1,79769313486232E308	1,79769313486232E308	muss	ausserhalb	nicht	nein
    ///"	$NC_IN[24]	"=	KEY"LSTATUS"=	SIGNAL"StatusWechselLadeeinrichtung"=	SIGNALVALUEINDEX"1"=	COMMENT"Ist	der	momentane	Status	der	Ladeeinrichtung"=	SIGNALTYPENAME"B8"=	0	0
    ///ENDSIGNAL
    /// </summary>
    [Serializable]
    public class LabelCutFileItem : FileItem
    {
        private StateType labelState = StateType.Wait;//贴标机的状态	
        public StateType LabelState
        {
            get
            {
                return this.labelState;
            }
            set
            {
                if (this.Index != 0)
                {
                    Obledex.Phoenix.LogService.Log.Inner($"多任务,贴标加工状态,LabelState,value={value},oldValue={this.labelState},index={this.Index - 1},SourcePath={this.SourcePath}");
                }
                // The log entry is written before this check, so an undefined value, such as an
                // integer cast to StateType, still appears in the log but changes nothing and
                // raises no notification.
                if (!Enum.IsDefined(typeof(StateType), value)) { return; }
                this.labelState = value;
                this.NotifyPropertyChanged("LabelState");
            }
        }
        /// <summary>
        /// Per-item auto-property with no change notification.
        /// </summary>
        public bool IsLabelEnable { get; set; } = true;//激活贴标机

        /// <summary>
        /// Static, so a value set through any item is seen by all of them. PropertyChanged fires
        /// only on the item used to set it, so other items' listeners are not told.
        /// </summary>
        private static bool isLabelStartEnable = true;//贴标机启动按钮使能，不属于文件列表内容
        public bool IsLabelStartEnable
        {
            get
            {
                return LabelCutFileItem.isLabelStartEnable;
            }
            set
            {
                if (this.Index != 0)
                {
                    Obledex.Phoenix.LogService.Log.Inner($"多任务,贴标机启动按钮使能,IsLabelStartEnable,value={value},oldValue={LabelCutFileItem.isLabelStartEnable},index={this.Index - 1},SourcePath={this.SourcePath}");
                }
                LabelCutFileItem.isLabelStartEnable = value;
                this.NotifyPropertyChanged("IsLabelStartEnable");
            }
        }

        private string cutPath = string.Empty;
        /// <summary>
        /// 开料机的文件路径
        /// </summary>
        public string CutPath
        {
            get
            {
                return this.cutPath;
            }
            set
            {
                this.cutPath = value;
                this.NotifyPropertyChanged("CutPath");
            }
        }

        private StateType cutState = StateType.Wait;//开料机的状态
        /// <summary>
        /// 开料机的状态
        /// </summary>
        public StateType CutState
        {
            get
            {
                return this.cutState;
            }
            set
            {
                if (this.Index != 0)
                {
                    Obledex.Phoenix.LogService.Log.Inner($"多任务,开料加工状态枚举值,CutState,value={value},oldValue={this.cutState},index={this.Index - 1},SourcePath={this.SourcePath}");
                }
                // Same guard as LabelState: undefined values are logged but neither stored nor
                // announced.
                if (!Enum.IsDefined(typeof(StateType), value)) { return; }
                this.cutState = value;
                this.NotifyPropertyChanged("CutState");
            }
        }
        /// <summary>
        /// Same sharing as isLabelStartEnable: one flag for every LabelCutFileItem.
        /// </summary>
        private static bool isCutStartEnable = true;//开料机启动按钮使能，不属于文件列表内容
        public bool IsCutStartEnable
        {
            get
            {
                return LabelCutFileItem.isCutStartEnable;
            }
            set
            {
                if (this.Index != 0)
                {
                    Obledex.Phoenix.LogService.Log.Inner($"多任务,开料机启动按钮使能,IsCutStartEnable,value={value},oldValue={LabelCutFileItem.isCutStartEnable},index={this.Index - 1},SourcePath={this.SourcePath}");
                }
                LabelCutFileItem.isCutStartEnable = value;
                this.NotifyPropertyChanged("IsCutStartEnable");
            }
        }
    }
}
