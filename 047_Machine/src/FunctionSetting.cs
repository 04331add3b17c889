/*
 * Holds small model types for machine configuration: a before/after text pair, a command with a
 * display name and a real name, a mapping port with localized and axis-aware descriptions, and
 * MFunction, an interned M-code function binding. Display strings are resolved through
 * StringParser or ResourceService when they are read. Language or axis-name change events raise
 * PropertyChanged so bound views read them again. ComponentMappingPort checks its logical address
 * against IOMap.cfg in the default and OEM folders, and MFunction takes descriptions from
 * MFunctionDescriptions.xml in the default folder. Both files are read on first use and the result
 * is kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.ComponentModel;
using NcConfig;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;
using ICSharpCode.SharpDevelop;
using ICSharpCode.Core;
using System.Xml.Serialization;

namespace Machine
{
	public class Order
	{
		public Order(string before, string after)
		{
			this.Before = before;
			this.After = after;
		}
		
		/// <summary>
		/// 执行前
		/// </summary>
		public string Before { get; private set; }
		/// <summary>
		/// 执行后
		/// </summary>
		public string After { get; private set; }
	}
	
	public class Command : INotifyPropertyChanged
	{
		string showName = "";
		public Command(string showName, string realName)
		{
			this.ShowName = showName;
			this.RealName = realName;
			// A language change raises ShowName's notification without changing the stored text,
			// so bindings read it again and get the newly parsed string.
			SD.ResourceService.LanguageChanged += (obj, e) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ShowName"));
		}
		public event PropertyChangedEventHandler PropertyChanged;

		public string ShowName{
			get
			{
				// The stored text is parsed on every read, so resource tags in it resolve to the
				// current language.
				return StringParser.Parse(showName);
			}
			set{
				// Equality is checked against the raw stored text, not the parsed result.
				if (showName == value)
					return;
				showName = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ShowName"));
			}
		}
		
		public string RealName{get; private set;}
	}
	
	/// <summary>
	/// A mapping port whose description may be resource-tagged text containing an axis placeholder,
	/// resolved each time it is read.
	/// </summary>
	public class ComponentMappingPort : MappingPort
	{
		string description = string.Empty;
		/// <summary>
		/// The base takes the physical address before the port type, which is not the order this
		/// constructor's parameters use.
		/// </summary>
		private ComponentMappingPort(string logicAddr, PortType type, string phyAddr, int? axisIndex)
			: base(logicAddr, phyAddr, type)
		{
			this.AxisIndex = axisIndex;
		}

		public ComponentMappingPort(string logicAddr, string description, PortType type, string phyAddr = "", int? axisIndex = null)
			: this(logicAddr, type, phyAddr, axisIndex)
		{
			this.PortType = type;
			this.Description = description;
			SD.ResourceService.LanguageChanged += (obj, e) => this.RaisePropertyChanged("Description");
			// Only ports bound to an axis react, because only their description embeds that axis
			// name.
			CNC.Instance.RotaryAxisNameChanged +=
				(obj, e) =>
				{
					if (this.AxisIndex != null)
					{
						this.RaisePropertyChanged("Description");
						this.RaisePropertyChanged("Desc");
					}
				};
		}


		/// <summary>
		/// Desc reads the resolved Description but writes the raw text, and writing it raises no
		/// change notification.
		/// </summary>
		public string Desc
		{
			get
			{
				return this.Description;
			}
			set
			{
				description = value;
			}
		}
		
		public string Description
		{
			get
			{
				// With no text of its own, the port falls back to the base class description.
				if (string.IsNullOrEmpty(description))
				{
					return base.Desc;
				}
				var temp = StringParser.Parse(description);
				
				//替换正则表达式的轴名替换
				if (this.AxisIndex != null)
				{
					var axisIndex = this.AxisIndex.Value;
					var rotaryName = CNC.Instance.AxisList[axisIndex]?.Name;
					// The pattern allows spaces around Axis inside the braces, so with axis name A
					// the text 'Rotate { Axis }' becomes 'Rotate A'.
					temp = Regex.Replace(temp, "{ *Axis *}", rotaryName);
				}
				
				return temp;
			}
			private set
			{
				description = value;
			}
		}

		public int? AxisIndex { get; set; }
		
		/// <summary>
		/// 是否与Default、Oem中的IOMap端口相同
		/// </summary>
		public bool IsAtDefaultAndOemMap
		{
			get
			{
				// True when this port's logical address appears in either IOMap.cfg.
				return DefaultAndOemPortLogicAddressList.Contains(this.LogicAddress);
			}
		}
		
		List<string> _defaultPortLogicAddressList;
		private List<string> DefaultAndOemPortLogicAddressList
		{
			get
			{
				if (_defaultPortLogicAddressList == null)
				{
					var defaultPortLogicAddressList = GetLogicAddress(System.IO.Path.Combine(MachineComponentsViewModel.Instance.DefaultPath, "IOMap.cfg"));
					var defaultForEnglishPortLogicAddressList = GetLogicAddress(System.IO.Path.Combine(MachineComponentsViewModel.Instance.OEMPath, "IOMap.cfg"));
					// Enumerable.Union returns each address once, so an address found in both
					// files counts once. The list is built on the first read and cached on the
					// instance.
					_defaultPortLogicAddressList = defaultPortLogicAddressList.Union(defaultForEnglishPortLogicAddressList).ToList();
					_defaultPortLogicAddressList.Distinct();
				}
				return _defaultPortLogicAddressList;
			}
		}
		
		private List<string> GetLogicAddress(string path)
		{
			var resultList = new List<string>();
			// 发布版碰到读取文件异常，崩溃
			try
			{
				// A missing file gives an empty list, not an error.
				if (!File.Exists(path))
				{
					return resultList;
				}
				XmlDocument xd = new XmlDocument();
				xd.Load(path);
				foreach (var item in xd["IO"].ChildNodes)
				{
					var node = item as XmlNode;
					if (node.Name == "I" || node.Name == "O")
					{
						resultList.Add(node.Attributes["L"].Value);
					}
				}
			}
			catch (Exception)
			{
				// Any read or parse failure discards the addresses collected so far, so the caller
				// gets an empty list rather than a partial one.
				resultList.Clear();
			}
			return resultList;
		}
		
		Dictionary<string, MappingPort> _dictionary = null;
		Dictionary<string, MappingPort> Dictionary {
			get{
				if (_dictionary == null) {
					_dictionary = PortMappingViewModel.Instance.PortMappings.ToDictionary(p => p.LogicAddress, p => p);
				}
				return _dictionary;
			}
		}
		
	}
	
	/// <summary>
	/// An M-code function binding made of a type and a path; create it through New so that equal
	/// pairs share one instance.
	/// </summary>
	public class MFunction
	{
		#region static members
		
		/// <summary>
		/// Each (type, path) pair maps to one shared object, so settings such as ShowAsPort or a
		/// changed Path are seen by every holder of it.
		/// </summary>
		static readonly Dictionary<string, MFunction> InnerDictionary = new Dictionary<string, MFunction>();
		
		public static MFunction New()
		{
			return NewImplement(FType.Nil, null);
		}
		
		public static MFunction New(FType type, string path)
		{
			return NewImplement(type, path);
		}
		
		private static MFunction NewImplement(FType type, string path)
		{
			// The key is the type name followed by the path, e.g. PortOpen with 214 gives
			// 'PortOpen214'. The no-argument New uses Nil with a null path, which gives 'Nil'.
			var key = type.ToString() + path;
			if (!InnerDictionary.ContainsKey(key))
			{
				InnerDictionary[key] = new MFunction(type, path);
			}
			return InnerDictionary[key];
		}
		#endregion
		
		public enum FType
		{
			Nil,
			Action,
			PortOpen,
			PortClose,
			// An M code bound to a function value (MCodeConfig's user-defined M codes).
			Mcode
		}
		/// <summary>
		/// 功能方法的类型
		/// PortClose("214")的类型描述：PortClose
		/// Action("103")...的类型描述：Action
		/// </summary>
		FType Type
		{
			get;
			set;
		}
		
		public bool IsAction
		{
			get
			{
				// An Action shown as a port counts as a port and not as an action; Nil and Mcode
				// are neither.
				return this.Type == FType.Action && !ShowAsPort;
			}
		}
		
		public bool IsPort
		{
			get
			{
				return this.Type == FType.PortOpen || this.Type == FType.PortClose || this.Type == FType.Action && ShowAsPort;
			}
		}
		
		/// <summary>
		/// 指示是否以端口方式显示
		/// </summary>
		internal bool ShowAsPort
		{
			get;
			set;
		}
		
		/// <summary>
		/// 功能方法的路径
		/// 例如："103""214""unLockDisk("true")"
		/// </summary>
		public string Path
		{
			get;
			set;
		}

		/// <summary>
		/// 描述
		/// </summary>
		public string Description
		{
			get
			{
				// Nil has no description. A null path, or one missing from the description file,
				// falls back to the path itself.
				if (this.Type == FType.Nil)
				{
					return "";
				}
				if (this.Path == null || !DicPathToDesc.ContainsKey(this.Path))
				{
					return this.Path;
				}
				var result = "";
				// The regex takes the text between the first colon and the next comma, e.g. a Desc
				// of 'x:Some.Key,y' yields Some.Key, which is then looked up as a resource string.
				// With no such match the result is empty.
				var match = Regex.Match(DicPathToDesc[Path],@"(?<=:).*?(?=,)",RegexOptions.None);
				if (match.Success)
				{
					result = DicPathToDesc.ContainsKey(this.Path) ? ResourceService.GetString(match.Value) : this.Path;
				}
				return result;
			}
		}
		
		/// <summary>
		/// 格式列表
		/// </summary>
		public string Format
		{
			get
			{
				string result = "";
				// e.g. PortClose with path 214 gives PortClose("214"); Mcode has no case here, so
				// it formats as an empty string.
				switch (this.Type)
				{
					case FType.PortOpen:
						result = "PortOpen(\"" + this.Path + "\")";
						break;
					case FType.PortClose:
						result = "PortClose(\"" + this.Path + "\")";
						break;
					case FType.Action:
						result = "Action(\"" + this.Path + "\")";
						break;
					case FType.Nil:
						result = "nil";
						break;
				}

				return result;
			}
		}

		MFunction(FType type, string path)
		{
			this.Type = type;
			this.Path = path;
		}
		
		#region 功能方法描述文件描述部分
		/// <summary>
		/// Loaded once per MFunction instance when Description is first used, then cached even when
		/// the file is missing or loading stopped part way.
		/// </summary>
		Dictionary<string, string> _dicPathToDesc;

		Dictionary<string, string> DicPathToDesc
		{
			get
			{
				if (_dicPathToDesc == null)
				{
				
					_dicPathToDesc = new Dictionary<string, string>();
					var path = System.IO.Path.Combine(MachineComponentsViewModel.Instance.DefaultPath, "MFunctionDescriptions.xml");
					if (File.Exists(path))
					{
						try
						{
							XmlDocument xd = new XmlDocument();
							xd.Load(path);
							foreach (var item in xd["Functions"].ChildNodes)
							{
								var node = item as XmlNode;
								// Only Action and Port elements that have both a non-empty Path
								// and a non-empty Desc are kept; a repeated Path overwrites the
								// earlier entry.
								if (node.Name == "Action" || node.Name == "Port")
								{
									var nPath = node.Attributes["Path"]?.Value;
									var desc = node.Attributes["Desc"]?.Value;
									if (!String.IsNullOrEmpty(nPath) && !String.IsNullOrEmpty(desc))
										_dicPathToDesc[nPath] = desc;
								}
							}
						}
						catch (XmlException)
						{
							// Malformed XML is reported in a message box, and any other failure is
							// written to the build message view. In both cases the entries read
							// before the failure stay in the dictionary.
							MessageBox.Show(string.Format(ICSharpCode.Core.ResourceService.GetString("NcConfigAddins.Machine.FileLoadFailed"), path), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Warning);
						}
						catch (Exception e)
						{
							TaskService.BuildMessageViewCategory.AppendLine("Filed to get MFunctionDescriptions in " + path + ":" + e.Message);
						}
					}
				}
				return _dicPathToDesc;
			}
		}
		#endregion
	}
	

}
