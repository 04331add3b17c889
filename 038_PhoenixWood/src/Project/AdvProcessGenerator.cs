/*
 * Holds the settings for producing an output G-code file from an input file: array and transform
 * parameters, a maximum file size and a progress value. ControlPattern recognises program-end and
 * program-number words, and TempFilePath names one temporary file for the whole type. The private
 * steps pass pairs of StringBuilders named before and after by ref.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using LuaNet;
using Obledex.Phoenix.Framework;

namespace PhoenixWood.Project
{
	public class AdvProcessGenerator : SerializableObjectBase
	{
		/// <summary>
		/// Matches M30, M2, M02 or O1 as a whole token bounded by line start or end, a word
		/// boundary or a semicolon. For example "G0 X0;M30" matches, but "M300" and "O10" do not,
		/// because a word character follows the token.
		/// </summary>
		private static readonly Regex ControlPattern = new Regex("(^|\\b|;)(M30|M2|M02|O1)(\\b|;|$)", RegexOptions.Compiled | RegexOptions.CultureInvariant);

		/// <summary>
		/// Only the codes 3, 4 and 5 have angle text; indexing with any other code throws
		/// KeyNotFoundException.
		/// </summary>
		private static readonly Dictionary<int, string> RotateDict = new Dictionary<int, string>
		{
			{ 3, "-90" },
			{ 4, "-180" },
			{ 5, "90" }
		};

		/// <summary>
		/// Built once when the type initialises, so every instance and every call share this one
		/// file name in the user's temp folder.
		/// </summary>
		private static readonly string TempFilePath = Path.Combine(Path.GetTempPath(), "TempAdvPath.nc");

		/// <summary>
		/// Name and Desc are "${LS:key,text}" strings whose key is localised.
		/// </summary>
		[Param("Control")]
		[Attr("Name", "${LS:AdvProcessGenerator.Enable,高级加工是否生成G码}")]
		[Attr("Tag", "Manufacturer,MC")]
		[Attr("Desc", "${LS:AdvProcessGenerator.Enable_Desc,是否开启高级加工生成G码文件功能。是：高级加工中开启生成加工G码文件功能；否：使用默认高级加工。}")]
		public bool Enable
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

		/// <summary>
		/// Get-only and static, so only a static initializer or static constructor of this class
		/// can assign it.
		/// </summary>
		public static AdvProcessGenerator Instance
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
		}

		public long MaxFileSize
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		public ArrayProcessParam ArrayParam
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		public TransFormProcessParam TransFormParam
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		public int ProgressValue
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			private set;
		}

		public event EventHandler Generated
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			add
			{
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			remove
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Initialize()
		{
		}

		/// <summary>
		/// Generate, Cancel and ResetProgress are the only members here marked LuaFunction; an
		/// omitted isDeleteInputFile is false.
		/// </summary>
		[LuaFunction]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Generate(string inputFilePath, string outputFilePath, bool isDeleteInputFile = false)
		{
		}

		[LuaFunction]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Cancel()
		{
		}

		[LuaFunction]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ResetProgress()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GenerateAsync(string inputFilePath, string outputFilePath)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool PathPreprocess(string inputFilePath)
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool GeneratePathFile(string tempPath, string outputFilePath)
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GenerateTaskDefinition()
		{
		}

		/// <summary>
		/// Passed by ref, so the method may replace either builder and the caller then holds the
		/// new instance; the array, item and mirror steps take the pair the same way.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DoGenerateRotate(ref StringBuilder before, ref StringBuilder after)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DoGenerateArray(ref StringBuilder before, ref StringBuilder after, bool hasMirror, bool hasMirrorGap)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ArrayItemDefine(int xIndex, int yIndex, ref StringBuilder before, ref StringBuilder after, bool hasMirror, bool hasMirrorGap)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AngleArrayItemDefine(double angle, ref StringBuilder before, ref StringBuilder after, bool hasMirror, bool hasMirrorGap)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DoGenerateMirror(ref StringBuilder before, ref StringBuilder after)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetMirrorOnFun()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GenerateTaskItem(string before, string after)
		{
		}
	}
}
