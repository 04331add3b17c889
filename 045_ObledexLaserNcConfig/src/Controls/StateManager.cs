/*
 * Records, for each open view, the physical GPaths that port selectors have picked since the last
 * save, and derives a port's mapped state from that record and the stored IO map. The
 * SelectPortChanged handler finds the view that owns the selector, adds the new path and removes
 * the old one. It also hooks the view's Disposed event and its view model's SavedEvent, and either
 * one drops that view's record. GetPortState treats a port as mapped when any view holds its path
 * or when the IO map gives it a logical path.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Obledex.Laser.NcConfig.Data;
using Obledex.Laser.NcConfig.Services;
using Obledex.Laser.NcConfig.SharpDevelop;

namespace Obledex.Laser.NcConfig.Controls
{
	internal static class StateManager
	{
		/// <summary>
		///     Dictionary（root element,GPhysical path）
		/// </summary>
		internal static readonly Dictionary<UniversalViewContent, List<string>> RootElementGPathsDic = new();

		/// <summary>
		/// Resolved once, on the first use of the class; when it is null, GetPortState always
		/// returns the default state.
		/// </summary>
		private static readonly ILaserIOMapInfoService _laserIOMapFileService = LaserNc.GetService<ILaserIOMapInfoService>();

		public static void UpdateSingleSelectedGPath(UniversalViewContent rootElement, string newValue, string oldValue)
		{
			if (rootElement == null)
			{
				return;
			}

			List<string> gPhysicalPaths = null;
			if (RootElementGPathsDic.ContainsKey(rootElement))
			{
				gPhysicalPaths = RootElementGPathsDic[rootElement];
			}
			else
			{
				//新建一个List
				gPhysicalPaths = new List<string>();
				RootElementGPathsDic.Add(rootElement, gPhysicalPaths);

				//当rootElement关闭时，移除对应的cache信息
				rootElement.Disposed -= RootElement_Disposed;
				// Because the handler is removed just before, each view keeps a single Disposed
				// handler.
				rootElement.Disposed += RootElement_Disposed;
			}

			if (!string.IsNullOrEmpty(newValue))
			{
				// Adding before removing means that equal new and old values leave the list
				// unchanged; duplicates are allowed, and Remove drops only one occurrence.
				gPhysicalPaths.Add(newValue);
			}

			if (!string.IsNullOrEmpty(oldValue))
			{
				gPhysicalPaths.Remove(oldValue);
			}
		}

		private static void RootElement_Disposed(object sender, System.EventArgs e)
		{
			if (sender is not UniversalViewContent updateRootElement)
			{
				return;
			}

			if (RootElementGPathsDic.ContainsKey(updateRootElement))
			{
				RootElementGPathsDic.Remove(updateRootElement);
			}
		}

		#region 选择端口后更新其他端口的状态

		/// <summary>
		///     端口选择器选择变化时，修改端口状态
		/// </summary>
		/// <param name="sender">端口选择器</param>
		/// <param name="e"></param>
		internal static void PortSelector_SelectPortChanged(object sender, RoutedEventArgs e)
		{
			//Portselector (directly inherit from Control)不存在IViewContent的继承关系
			UniversalViewContent rootElement = LaserNc.ViewContentCollection.FirstOrDefault(x => x.Control == sender) as UniversalViewContent;
			if (rootElement == null)
			{
				return;
			}

			if (e is not SelectPortChangedEventArgs p)
			{
				return;
			}

			if (rootElement.ViewModel != null)
			{
				// Removing first keeps one SavedEvent handler per view model, however many
				// selection changes occur.
				rootElement.ViewModel.SavedEvent -= ConfigViewModel_SavedEvent;
				rootElement.ViewModel.SavedEvent += ConfigViewModel_SavedEvent;
			}

			UpdateSingleSelectedGPath(rootElement, p.NewSelectedGPath, p.OldSelectedGPath);
		}

		private static void ConfigViewModel_SavedEvent(ConfigViewModel configViewModel)
		{
			// Saving discards the view's pending paths, after which GetPortState relies on the IO
			// map for them.
			UniversalViewContent rootElement = RootElementGPathsDic.Keys.FirstOrDefault(x => x.ViewModel == configViewModel);
			if (rootElement == null)
			{
				return;
			}

			if (RootElementGPathsDic.ContainsKey(rootElement))
			{
				RootElementGPathsDic.Remove(rootElement);
			}
		}

		#endregion

		public static PortState GetPortState(PhysicalPort physicalPort)
		{
			if (_laserIOMapFileService == null || physicalPort == null) return PortState.Default;
			IReadOnlyCollection<LaserIOMapItem> ioMapItems = _laserIOMapFileService.Load(false);
			// Both GPaths are formatted with "#" before they are compared, so entries match on
			// their formatted form.
			LaserIOMapItem ioMapItem = ioMapItems?.FirstOrDefault(x => GPathHelper.Format(x.PhysicalGPath, "#") == GPathHelper.Format(physicalPort.GPath, "#"));
			bool isMapped = false;
			object mappingDescription = physicalPort.PhysicalPortProvider.GetMappingDescription(physicalPort);

			// 如果 物理端口 的GPath已经被设置，则显示被映射
			if (RootElementGPathsDic.SelectMany(x => x.Value).Any(x => x == physicalPort.GPath))
			{
				isMapped = true;
			}
			else if (ioMapItem != null && !string.IsNullOrEmpty(ioMapItem.LogicalGPath))
			{
				// 如果物理端口的GPath没有被设置，则对照 ioMap ，如果 物理端口 的GPath已经存在，则显示映射
				isMapped = true;
			}

			// A string-array description is joined with "/", e.g. {"X1","Y2"} becomes "X1/Y2";
			// other values pass through unchanged.
			if (mappingDescription is string[] mappingDescriptionArray)
			{
				mappingDescription = string.Join("/", mappingDescriptionArray);
			}


			return new PortState(isMapped, mappingDescription);
		}
	}
}
