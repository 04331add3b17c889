namespace Obledex.Laser.NcConfig.Data
{
	/// <summary>
	/// 流程编辑的步骤
	/// </summary>
	public interface IFlowEditProcess
	{
		/// <summary>
		/// 目标GPath
		/// </summary>
		string Target { get; set; }

		/// <summary>
		/// 步骤标题
		/// </summary>
		/// <remarks>
		/// 一般是步骤编号（相当于章节号）和步骤介绍两部分组成
		/// </remarks>
		string Title { get; set; }

		/// <summary>
		/// 自定义步骤标题
		/// </summary>
		string CustomTitle { get; set; }

		/// <summary>
		/// 步骤分类
		/// </summary>
		string Catalog { get; set; }
	}
}
