/*
 * Keeps one shared view model for a list of G paths, loaded once from a service and deduplicated
 * by Path, plus a cached view of only the items flagged as used. One background worker marks items
 * as used whenever the service's used-path collection changes. Another applies a typed search key
 * after a short delay, sets IsMatchKey on each item and selects the first visible one. Init must
 * run before SearchKey is set, because Init creates the search worker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Collections.Specialized;

namespace GPathList.AddIn
{
	/// <summary>
	/// GPathList的viewModel
	/// </summary>
	public sealed class GPathListViewModel : NcConfig.Controls.ViewModel
	{
		static GPathListViewModel()
		{
		}
		private static GPathListViewModel instance;

		/// <summary>
		/// Created on first read; creating it does not call Init.
		/// </summary>
		public static GPathListViewModel Instance {
			get {
				if(instance==null){
					instance = new GPathListViewModel();
				}
				return instance;
			}
		}
		
		/// <summary>
		/// 初始化
		/// </summary>
		internal void Init()
		{
			worker = new BackgroundWorker();
			worker.DoWork += SearchGPath;
			// Removing the handler before adding it keeps it attached only once if Init runs
			// again.
			NcConfig.ConfigHelper.Toc.TocService.Instance.UsedGPathList.CollectionChanged -= GPathTags_CollectionChanged;
			NcConfig.ConfigHelper.Toc.TocService.Instance.UsedGPathList.CollectionChanged += GPathTags_CollectionChanged;
			if(NcConfig.ConfigHelper.Toc.TocService.Instance.UsedGPathList.Count>0){
				// If used paths already exist, runs the update at once; the handler ignores its
				// null arguments.
				GPathTags_CollectionChanged(new object(), null);
			}
		}

		void GPathTags_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if(updateUsedGPathWorker == null){
				updateUsedGPathWorker = new BackgroundWorker();
				updateUsedGPathWorker.DoWork += UpdateUsedGPathWorker_DoWork;
			}
			// The flag is set before the IsBusy check, so a worker already running repeats its
			// loop and picks up this change.
			needUpdateUsed = true;
			if(!updateUsedGPathWorker.IsBusy){
				updateUsedGPathWorker.RunWorkerAsync();
			}
		}

		void UpdateUsedGPathWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			while(needUpdateUsed){
				needUpdateUsed=false;
				// Works on a copy of the used paths; items are only ever set to used here, never
				// cleared.
				var usedGPathList = new List<string>(NcConfig.ConfigHelper.Toc.TocService.Instance.UsedGPathList);
				foreach(var gPath in GPathFullList){
					if(usedGPathList.Contains(gPath.Path)){
						gPath.IsUsed = true;
					}
				}
			}
			// Emptying the cache makes GPathList rebuild it from the IsUsed flags on its next
			// read.
			gPathUsedList = new List<GPathViewModel>();
			RaisePropertyChanged("GPathList");
		}
		
		/// <summary>
		/// GPath的完整列表
		/// </summary>
		/// <value>The GPath full list.</value>
		private List<GPathViewModel> GPathFullList {
			get {
				// Loads only while empty, so an empty service result is fetched again on each
				// read; for duplicate paths the first item is kept.
				if(gPathFullList.Count<=0){
					gPathFullList = new List<GPathViewModel>();
					foreach(var item in NcConfig.ConfigHelper.GPathService.Instance.GetGPathList()){
						var gpath = item;
	                if (gpath != null) {
	                    var gvm = new GPathViewModel(gpath);
	                    if(gPathFullList.Find(o=>o.Path==gvm.Path)==null){
							gPathFullList.Add(gvm);
	                    }
	                }
					}
				}
				return gPathFullList;
			}
		}

		/// <summary>
		/// gpath的列表
		/// </summary>
		/// <value>The Gpath list.</value>
		public List<GPathViewModel> GPathList {
			get {
				var list = GPathFullList;
				if(!IsShowAll){
					// An empty cache is rebuilt, so when no item is used the filter runs on every
					// read.
					if(gPathUsedList.Count <= 0){
						gPathUsedList = GPathFullList.FindAll(g => g.IsUsed);
					}
					list = gPathUsedList;
				}
				return list;
			}
		}
		
		/// <summary>
		/// 搜索定位
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Argument</param>
		private void SearchGPath(object sender,DoWorkEventArgs e)
		{
			// The 350 ms wait lets quick keystrokes collapse: SearchKey overwrites pendingKey, and
			// the loop runs again if a newer key arrives during a pass.
			System.Threading.Thread.Sleep(350);
			while(pendingKey!=null){
				var key = pendingKey;
				pendingKey = null;
				foreach (var gvm in GPathList) {
					try {
						bool ignoreCaseSearch = true;
						// Each key character must appear in order in the path, ignoring case. For
						// key "abc" in "xAyBzC", 'a' is found at 1, 'b' from 1 at 3, and 'c' from
						// 3 at 5. Each search resumes at the matched position, so a repeated key
						// character can match the same path character.
						char[] chars = key.ToArray();
						string path = gvm.Path;
						int index=0;
						foreach (var c in chars) {
							index = path.IndexOf(c.ToString(),index,StringComparison.OrdinalIgnoreCase);
							if(index<0){
								ignoreCaseSearch = false;
								break;
							}
						}
						// An empty or null searchKey marks every item as matching.
						if(ignoreCaseSearch || string.IsNullOrEmpty(searchKey)){
							gvm.IsMatchKey = true;
						}else{
							gvm.IsMatchKey = false;
						}
					} catch (Exception) {
					}
				}
			}
			// Selects null if no item is visible.
			SelectedItem = GPathList.FirstOrDefault(g=>g.IsShow == Visibility.Visible);
			RaisePropertyChanged("GPathList");
		}
	
		/// <summary>
		/// 选中项
		/// </summary>
		private GPathViewModel selectedItem;
		
		/// <summary>
		/// 选中项
		/// </summary>
		public GPathViewModel SelectedItem {
			get {
				return selectedItem;
			}
			set {
				selectedItem = value;
				// Clears the old tooltip before the new item shows its own.
				HiddenToolTip();
				RaisePropertyChanged("SelectedItem");
				if(selectedItem != null){
					selectedItem.IsShowToolTip = true;
				}
			}
		}
		
		/// <summary>
		/// 关闭引导
		/// </summary>
		private void HiddenToolTip() {
			foreach (var gpath in GPathList) {
				if(gpath.IsShowToolTip){
					gpath.IsShowToolTip=false;
					// Stops at the first item found showing a tooltip, so this relies on at most
					// one showing at a time.
					return;
				}
			}
		}
		
		/// <summary>
		/// 查找关键词
		/// </summary>
		private string searchKey;
		
		public string SearchKey {
			get {
				return searchKey;
			}
			set {
				searchKey = value;
				RaisePropertyChanged("SearchKey");
				// The worker reads pendingKey; if it is busy, its running loop takes the new key.
				pendingKey = searchKey;
				if(!worker.IsBusy){
					worker.RunWorkerAsync();
				}
			}
		}
		
		/// <summary>
		/// 是否显示所有
		/// </summary>
		public bool IsShowAll {
			get {
				// Has no field of its own; it is always the inverse of IsShowUsed.
				return !IsShowUsed;
			}
			set {
				IsShowUsed = !value;
				RaisePropertyChanged("IsShowAll");
				RaisePropertyChanged("IsShowUsed");
				RaisePropertyChanged("GPathList");
				RaisePropertyChanged("ShowAllToolTip");
			}
		}
		
		/// <summary>
		/// 在全部、已使用之间切换时的ToolTip信息
		/// </summary>
		public string ShowAllToolTip {
			get {
				return IsShowAll?ICSharpCode.Core.ResourceService.GetString("NcConfig.GPath.Tree.ShowUsed"):ICSharpCode.Core.ResourceService.GetString("NcConfig.GPath.Tree.ShowAll");
			}
		}
		
		/// <summary>
		/// 是否只显示已使用
		/// </summary>
		private bool isShowUsed = true;
		
		/// <summary>
		/// 是否只显示已使用
		/// </summary>
		public bool IsShowUsed {
			get {
				return isShowUsed;
			}
			set {
				isShowUsed = value;
				RaisePropertyChanged("IsShowUsed");
				RaisePropertyChanged("IsShowAll");
				UpdateGPathViewModelVisibleStatus();
			}
		}
		
		/// <summary>
		/// 刷新显示状态
		/// </summary>
		private void UpdateGPathViewModelVisibleStatus()
		{
			foreach (var gpath in GPathList) {
				gpath.RefreshShowStatus();
			}
		}

		/// <summary>
		/// 选择下一个
		/// </summary>
		internal void SelectNext()
		{
			try {
				// If nothing is selected, FindIndex gives -1, so the search starts at index 0.
				// Running past the end throws, and the catch leaves the selection unchanged.
				var index = this.GPathList.FindIndex(g=>g==SelectedItem);
				index++;
				var nextItem = this.GPathList[index];
				while(nextItem.IsShow != Visibility.Visible){
					index ++;
					nextItem = this.GPathList[index];
				}
				if(nextItem.IsShow == Visibility.Visible){
					SelectedItem = nextItem;
				}
			} catch (Exception) {
			}
		}

		/// <summary>
		/// 选择上一个
		/// </summary>
		internal void SelectPrevious()
		{
			try {
				// Stepping below index 0 throws and is caught, so the selection stays as it was.
				var index = this.GPathList.FindIndex(g=>g==SelectedItem);
				index--;
				var previousItem = this.GPathList[index];
				while(previousItem.IsShow != Visibility.Visible){
					index --;
					previousItem = this.GPathList[index];
				}
				if(previousItem.IsShow == Visibility.Visible){
					SelectedItem = previousItem;
				}
			} catch (Exception) {
			}
		}

		private BackgroundWorker updateUsedGPathWorker;
		private bool needUpdateUsed;
		private string pendingKey;
		private BackgroundWorker worker;
		/// <summary>
		/// Starts empty so that GPathFullList loads the paths on its first read.
		/// </summary>
		private List<GPathViewModel> gPathFullList = new List<GPathViewModel>();
		private List<GPathViewModel> gPathUsedList = new List<GPathViewModel>();
	}
}
