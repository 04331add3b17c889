/*
 * Keeps a DXNC file path and a temporary path as persisted Control parameters, and reports changes
 * through PropertyChanged and loading through DXNCFileLoaded. Its private steps work with a native
 * pointer and size, a list of loaded-file records, and a path with a required size.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Obledex.Phoenix.Framework;
using Obledex.Phoenix.MotionControl.Channel.Motions;

namespace PhoenixWood.Project
{
	public class DXNCFileOperation : SerializableObjectBase, INotifyPropertyChanged
	{
		/// <summary>
		/// Static, so one lock object is shared by every instance of this class.
		/// </summary>
		private static object lockObj = new object();

		[Param("Control")]
		public string FilePath
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		[Param("Control")]
		public string TempPath
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get;
			[MethodImpl(MethodImplOptions.NoInlining)]
			set;
		}

		public bool IsShowProcessBar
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
		/// ReadDXNCFile and DeleteTempFile have only setters, so callers can assign them but never
		/// read them back.
		/// </summary>
		public bool ReadDXNCFile
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		public bool DeleteTempFile
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
			}
		}

		public event PropertyChangedEventHandler PropertyChanged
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

		public event EventHandler DXNCFileLoaded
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

		/// <summary>
		/// CallerMemberName fills propertyName with the calling member's name when the argument is
		/// omitted, so a property setter can call it with no argument.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private Task StartAnalysisAsync()
		{
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool ReadDXNCData()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DXNC_FileLoaded(object sender, EventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AddAndMergeFileRecord(List<LoadedFileRecord> LoadedFileRecordList, LoadedFileRecord record)
		{
		}

		/// <summary>
		/// The size is an int here, while CheckSpace takes a long, so only CheckSpace can receive
		/// sizes above int.MaxValue.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool WriteTempString(IntPtr ptr, int dataSize)
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool CheckSpace(string path, long size)
		{
			return true;
		}
	}
}
