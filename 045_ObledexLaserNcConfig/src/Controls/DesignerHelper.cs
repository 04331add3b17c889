/*
 * Reports whether the code runs inside a visual designer by reading the default value that the
 * designer-mode property carries for FrameworkElement, and caches it after the first read.
 */
using System.ComponentModel;
using System.Windows;

namespace Obledex.Laser.NcConfig.Controls;

/// <summary>
///		 设计器辅助类
/// </summary>
public static class DesignerHelper
{
	private static bool? _isInDesignMode;

	/// <summary>   
	///     是否是设计模式
	/// </summary>   
	public static bool IsInDesignMode
	{
		get
		{
			if (_isInDesignMode is null)
			{
				_isInDesignMode = (bool?)DependencyPropertyDescriptor.FromProperty(DesignerProperties.IsInDesignModeProperty, typeof(FrameworkElement)).Metadata.DefaultValue;
			}

			return _isInDesignMode.Value;
		}
	}
}
