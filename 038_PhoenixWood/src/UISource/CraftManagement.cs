using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.UI.Interactions;
using Obledex.Phoenix.Wood.UI.Controls;

namespace UISource
{
	public class CraftManagement : SerializableObjectBase
	{
		[Param("Control")]
		public string Data
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		[Param("Control")]
		public int ApplyIndex
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		[NoCache]
		public string CurCraftName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		[NoCache]
		public Craft Current
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		public override bool Load
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		public override bool Save
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}
	}
}

namespace UISource
{
	public class EnumDescriptionTypeConverter : EnumConverter
	{
		public EnumDescriptionTypeConverter(System.Type type)
			: base(type)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
		{
			// An enum member shows as its [Description] text (a "${LS:key, text}" is localised), else its name.
			if (destinationType == typeof(string) && value is System.Enum)
			{
				var field = value.GetType().GetField(value.ToString());
				var description = field == null ? null : (DescriptionAttribute)System.Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
				return description == null ? value.ToString() : Obledex.Phoenix.Framework.StringParser.Parse(description.Description);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}

// 072_UISource holds the built LuaInputMain_300; this older copy stays out of the build.
#if PHOENIXWOOD_038_LUAINPUTMAIN_300
namespace UISource
{
	public sealed class LuaInputMain_300 : InputWindowBase, IComponentConnector
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BtnOK_Click(object sender, RoutedEventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void HandleClick(object sender, RoutedEventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void inputMethodInit()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnAbsolute_Checked(object sender, RoutedEventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void btnIncrement_Checked(object sender, RoutedEventArgs e)
		{
		}

		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[DebuggerNonUserCode]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void InitializeComponent()
		{
		}

		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[DebuggerNonUserCode]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
		}
	}
}

#endif

namespace UISource
{
	public class SHotKeyManagerEx : SHotKeyManager
	{
		internal bool EnForceChar
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return true;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Window_PreviewKeyDown(object sender, KeyEventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Window_PreviewKeyUp(object sender, KeyEventArgs e)
		{
		}
	}
}
