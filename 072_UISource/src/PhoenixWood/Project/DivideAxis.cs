/*
 * Reads divide-axis settings from the CNC configuration table once, through a lazily created
 * singleton, and checks before each non-simulated task on a physical device whether the extra
 * slave axes are permitted. The constructor loads each item's master and slave list. CheckDivide
 * runs from a timer tick, attaches the task-start check, then detaches itself so the hookup
 * happens only once. The task-start check aborts the automatic run when the extra slave count
 * exceeds the limit or no matching registration flag is set.
 */
using System;
using System.Collections.Generic;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.MotionControl.Channel.Motions;
namespace PhoenixWood.Project
{
    using Runtime = Obledex.Phoenix.Framework.Runtime;
	public class DivideAxis
	{


		public class DivideAxisItem
		{
			public List<int> Slaves { get; internal set; } = new List<int>();
			public int Master { get; set; }
			public int SlaveCount { get; set; }
		}

		public List<DivideAxisItem> DivideAxisItems { get; private set; } = new List<DivideAxisItem>();


		public bool HasDivideAxis { get; private set; }

		public int Count { get; private set; }

		public int InitSlaveCount { get; private set; }

		public int SlaveCount { get; private set; }

		private readonly Auto auto;
		private static DivideAxis instance;
		private const int MaxSlaveCount = 8;

		public static DivideAxis Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new DivideAxis();
				}
				return instance;
			}
		}

		public DivideAxis()
		{
			// Without this table every property keeps its default and auto stays unset.
			HasDivideAxis = CNC.GetLuaTable("CNC", "DivideAxis") != null;
			if (!HasDivideAxis)
			{
				return;
			}
			auto = Phoenix.GetObject("#Ch0.Auto") as Auto;
			Count = CNC.GetTableValue<int>("CNC.DivideAxis.Count");
			InitSlaveCount = CNC.GetTableValue<int>("CNC.DivideAxis.InitSlaveCount");
			SlaveCount = CNC.GetTableValue<int>("CNC.DivideAxis.SlaveCount");
			for (int i = 0; i < Count; i++)
			{
				var item = new DivideAxisItem();
				item.Master = CNC.GetTableValue<int>($"CNC.DivideAxis[{i}].Master");
				item.SlaveCount = CNC.GetTableValue<int>($"CNC.DivideAxis[{i}].SlaveCount");
				for (int j = 0; j < item.SlaveCount; j++)
				{
					item.Slaves.Add(CNC.GetTableValue<int>($"CNC.DivideAxis[{i}].Slaves[{j}]"));
				}
				DivideAxisItems.Add(item);
			}
		}

		internal void CheckDivide(object o, EventArgs e)
		{
			// Removing before adding keeps a single subscription even if this runs repeatedly.
			auto.TaskStarting -= OnTaskStarting;
			auto.TaskStarting += OnTaskStarting;
			Runtime.Instance.Application.MajorTimer.Tick -= CheckDivide;
		}

		private void OnTaskStarting(bool isSimulation)
		{
			if (isSimulation)
			{
				return;
			}
			if (!(bool)(object)Phoenix.GetObject("Phoenix.G.Device0.IsPhysicalDevice"))
			{
				return;
			}
			// Example: SlaveCount 5 and InitSlaveCount 2 give 3 extra axes.
			var count = SlaveCount - InitSlaveCount;
			if (count <= 0)
			{
				return;
			}
			if (count > MaxSlaveCount)
			{
				Log.Error(string.Format(Localizer.LS("PhoenixWood.OnlySupportDivideMaxSlaveCount", "当前仅支持最大{0}个分流轴!"), MaxSlaveCount), null);
				auto.Abort = true;
				return;
			}
			if (!CheckRegister(count))
			{
				Log.Error(string.Format(Localizer.LS("PhoenixWood.NotRegisterDivide", "[{0}个分流轴功能]未注册!"), count), null);
				auto.Abort = true;
				return;
			}
		}

		bool CheckRegister(int count)
		{
			// A flag for any count from count up to MaxSlaveCount is enough, so count 3 checks
			// indices 346 through 351.
			for (int i = count; i <= MaxSlaveCount; i++)
			{
				if ((bool)(object)Phoenix.GetObject($"Phoenix.G.Spruce.SMX[{343+i}]"))
				{
					return true;
				}
			}
			return false;
		}
	}
}
