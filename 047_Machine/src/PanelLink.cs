/*
 * Tracks which panel controller is linked, based on the controller names in the device
 * configuration. It writes that choice into the toc and parameter-view files through
 * MachineComponentsViewModel. SavePanelLink reads the link again before saving, so what is written
 * matches the current device configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NcConfig;

namespace Machine
{
	/// <summary>
	/// 接入面板的类型
	/// </summary>
	public class PanelLink
	{
		public PanelLinkType CurrentLink;
		
		public List<ParamEntity> ParamView;
		
		static PanelLink instance;
		public static PanelLink Instance {
			get {
				if (instance == null)
				{
					instance = new PanelLink();
					return instance;
				}
				return instance;
			}
		}
		public PanelLink()
		{
			var lz = "Phoenix.G.AutoOption.IsGxxFrpAffectsG00Frp";
			var one = "1.1";
			ParamView = new List<ParamEntity>(){new ParamEntity(lz,one,number:11046)};
			InitPanelLink();
		}
		
		/// <summary>
		/// 初始化面板连接
		/// </summary>
		public void InitPanelLink()
		{
			var currentLink = PanelLinkType.NONE;
			var ctrlInst = DeviceConfigViewModel.BusLinks?[BusLink.控制器]?.Controllers;
			if (ctrlInst != null)
			{
				foreach (var item in ctrlInst)
				{
					PanelLinkType temp;
					// TryParse ignores case, so a controller named wh106c matches WH106C, and
					// IsDefined then rejects numeric names that parse to undefined values. The
					// first match wins, and NONE stays when nothing matches.
					if (Enum.TryParse(item.ControllerName, true, out temp))
						if (Enum.IsDefined(typeof (PanelLinkType), temp))
						{
							currentLink = temp;
							break;
						}
				}
			}

			if (CurrentLink == currentLink)
				return;
			CurrentLink = currentLink;
		}

		/// <summary>
		/// 保存 接入面板 选项 到toc.xml 和ParamView.xml
		/// </summary>
		public void SavePanelLink()
		{
			InitPanelLink();
			SaveToc();
			SaveParamView();
		}
		
		public void SaveToc()
		{
			// Every link type except NONE maps to whether it is the current one, so with WH108C
			// current only WH108C is true; with NONE, all are false.
			Dictionary<String,bool> defaultLink = Enum.GetValues(typeof (PanelLinkType))
				.Cast<PanelLinkType>()
				.Where(t=>t!=PanelLinkType.NONE)
				.ToDictionary(t => t.ToString(), t => t == CurrentLink);	
			MachineComponentsViewModel.Instance.SaveTocFun(defaultLink);
		}
		
		public void SaveParamView()
		{
			if(CurrentLink==PanelLinkType.WH106C || CurrentLink==PanelLinkType.WH108C)
				MachineComponentsViewModel.Instance.UpdateParamViewXml(this.ParamView, new List<ParamEntity>() );
			else
				MachineComponentsViewModel.Instance.UpdateParamViewXml(new List<ParamEntity>(), this.ParamView);
		}
	}
}
