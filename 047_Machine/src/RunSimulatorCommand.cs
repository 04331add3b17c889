/*
 * Rebuilds a batch script that stops and then restarts the simulator for each controller listed in
 * Connection.cfg, runs it from the configuration base directory and waits for it to finish.
 * Connections reads the file again on every access, so the stop section and the start section each
 * read it. Each controller type picks its simulator executable through a switch, and unknown types
 * add nothing. The script is rewritten on every run, so edits made to it by hand are lost.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics;
using ICSharpCode.Core;

namespace Machine
{
	public class RunSimulatorCommand : AbstractMenuCommand
	{
		private MachineComponentsViewModel viewModel;
		private List<string> connections;

		public RunSimulatorCommand()
		{
			viewModel = MachineComponentsViewModel.Instance;
		}
		
		public override void Run()
		{
			SaveNcStudioSimulatorsBatFile();
			var process = new Process();
			process.StartInfo.WorkingDirectory = NcConfig.ConfigManager.BaseDirectory;
			process.StartInfo.FileName = "NcStudio.Simulators.bat";
			// WaitForExit blocks the command until the script, including its closing pause, has
			// finished.
			process.Start();
			process.WaitForExit();
		}
		
		/// <summary>
		/// 保存NcStudio.Simulators.bat批处理文件
		/// </summary>
		private void SaveNcStudioSimulatorsBatFile()
		{
			try
			{
				if (File.Exists(NcStudioSimulatorsBatPath))
				{
					File.Delete(NcStudioSimulatorsBatPath);
				}
				
				List<string> lines = new List<string>();
				lines.Add("@title 启动仿真设备");
				lines.Add("@echo off");
				lines.Add("");
				// %~dp0 expands to the script's own drive and folder. It is saved in DirPath
				// because the script moves to system32 before stopping simulators and must come
				// back afterwards.
				lines.Add("set DirPath=%~dp0");
				lines.Add(@"echo ""%~dp0""");
				
				lines.Add("cd /d c:\\windows\\system32");
				lines.Add(CloseNcStudioSimulators());
				lines.Add("echo.");
				lines.Add("echo 仿真器关闭完毕");
				lines.Add("");
				
				
				lines.Add("cd /d %DirPath%");
				lines.Add("");
				lines.Add(OpenNcStudioSimulators());
				lines.Add("echo.");
				lines.Add("echo 仿真器启动完毕");
				// Pinging the local host twice gives a pause of about one second before the window
				// closes.
				lines.Add("ping -n 2 127.0.0.1 >nul");

				// Encoding.Default writes the text in the system's ANSI code page.
				File.WriteAllLines(NcStudioSimulatorsBatPath, lines, Encoding.Default);
			}
			catch (Exception ex)
			{
				// The failure is only reported here, and Run continues to the process start
				// afterwards.
				MessageBox.Show("NcStudio.Simulators.bat文件保存失败！\n"+ex.Message+"\n"+ex.StackTrace, "NcConfig", MessageBoxButton.OK, MessageBoxImage.Information);
			}
		}
		
		private string NcStudioSimulatorsBatPath
		{
			get
			{
				return Path.Combine(NcConfig.ConfigManager.BaseDirectory, "NcStudio.Simulators.bat");
			}
		}
		
		private string ConnectionPath
		{
			get
			{
				// An OEM Connection.cfg wins over the default one. If neither exists, the
				// base-directory path is returned even if that file is also missing, and loading
				// it then falls into the empty-list case.
				if (File.Exists(Path.Combine(viewModel.OEMPath, "Connection.cfg")))
				{
					return Path.Combine(viewModel.OEMPath, "Connection.cfg");
				}
				if (File.Exists(Path.Combine(viewModel.DefaultPath, "Connection.cfg")))
				{
					return Path.Combine(viewModel.DefaultPath, "Connection.cfg");
				}
				return Path.Combine(NcConfig.ConfigManager.BaseDirectory, "Connection.cfg");
			}
		}
		
		private string CloseNcStudioSimulators()
		{
			StringBuilder sb = new StringBuilder();
			foreach(var con in this.Connections)
			{
				switch (con)
				{
					case "LD5S":
					case "LD5D":
					case "LD5E":
						// tasklist piped to find only prints whether the process is running, and
						// taskkill then asks every process with that image name to close.
						// Controller types that share a simulator, or a repeated type, emit the
						// same stop block more than once.
						sb.AppendLine("tasklist|find /i \"LambdaSimulator.exe\"");
						sb.AppendLine("echo 正在关闭Lambda仿真器...");
						sb.AppendLine("taskkill /IM LambdaSimulator.exe");
						sb.AppendLine("");
						break;
					case "LD20A":
					case "LD21A":
						sb.AppendLine("tasklist|find /i \"Lambda21ASimulator.exe\"");
						sb.AppendLine("echo 正在关闭Lambda仿真器...");
						sb.AppendLine("taskkill /IM Lambda21ASimulator.exe");
						sb.AppendLine("");
						break;
					case "LD5M":
					case "LD20B":
					case "LD21B":
						sb.AppendLine("tasklist|find /i \"Lambda5MSimulator.exe\"");
						sb.AppendLine("echo 正在关闭Lambda仿真器...");
						sb.AppendLine("taskkill /IM Lambda5MSimulator.exe");
						sb.AppendLine("");
						break;
					case "LD3S":
						sb.AppendLine("tasklist|find /i \"Lambda3SSimulator.exe\"");
						sb.AppendLine("echo 正在关闭Lambda仿真器...");
						sb.AppendLine("taskkill /IM Lambda3SSimulator.exe");
						sb.AppendLine("");
						break;
					case "LD21E":
						sb.AppendLine("tasklist|find /i \"Lambda21ESimulator.exe\"");
						sb.AppendLine("echo 正在关闭Lambda仿真器...");
						sb.AppendLine("taskkill /IM Lambda21ESimulator.exe");
						sb.AppendLine("");
						break;
					case "EX30A":
					case "EX31A":
					case "EX35A":
					case "EX36A":
						{
							// The first four characters name the simulator, e.g. EX30A gives EX30
							// and EX30Simulator.exe.
							var ex = con.Substring(0, 4);
							sb.AppendLine("tasklist|find /i \"" + ex + "Simulator.exe\"");
							sb.AppendLine("echo 正在关闭" + ex + "仿真器...");
							sb.AppendLine("taskkill /IM " + ex + "Simulator.exe");
							sb.AppendLine("");
							break;
						}
					case "EX33":
						sb.AppendLine("tasklist|find /i \"EX33Simulator.exe\"");
						sb.AppendLine("echo 正在关闭EX33仿真器...");
						sb.AppendLine("taskkill /IM EX33Simulator.exe");
						sb.AppendLine("");
						break;
				}
			}
			return sb.ToString();
		}
		
		private string OpenNcStudioSimulators()
		{
			StringBuilder sb = new StringBuilder();
			// index counts every Controller entry in order, whether or not it matched a case, and
			// some simulators receive it after a fixed 0. For example, with [LD5S, EX30A], EX30A
			// starts as EX30Simulator.exe 0 1.
			int index = 0;
			foreach (var con in this.Connections)
			{
				switch (con)
				{
					case "LD5S":
					case "LD5D":
					case "LD5E":
						sb.AppendLine("echo 正在启动Lambda仿真器...");
						sb.AppendLine("start \"Lambda\" \"%~dp0\\DriverCH365\\LambdaSimulator.exe\" \"" + con + "\"");
						sb.AppendLine("");
						break;
					case "LD3S":
						sb.AppendLine("echo 正在启动Lambda仿真器...");
						sb.AppendLine("start \"Lambda\" \"%~dp0\\DriverCH365\\Lambda3SSimulator.exe\" \"" + con + "\"");
						sb.AppendLine("");
						break;
					case "LD20A":
					case "LD21A":
						sb.AppendLine("echo 正在启动Lambda仿真器...");
						sb.AppendLine("start \"Lambda\" \"%~dp0\\DriverCH365\\Lambda21ASimulator.exe\" " + con);
						sb.AppendLine("");
						break;
					case "LD21E":
						sb.AppendLine("echo 正在启动Lambda仿真器...");
						sb.AppendLine("start \"Lambda\" \"%~dp0\\DriverCH365\\Lambda21ESimulator.exe\" \"" + con + "\"");
						sb.AppendLine("");
						break;
					case "LD5M":
					case "LD20B":
					case "LD21B":
						sb.AppendLine("echo 正在启动Lambda仿真器...");
						sb.AppendLine("start \"Lambda\" \"%~dp0\\DriverCH365\\Lambda5MSimulator.exe\" 0 " + index + " " + con);
						sb.AppendLine("");
						break;
					case "EX33":
					case "EX30A":
					case "EX31A":
					case "EX35A":
					case "EX36A":
						{
							var ex = con.Substring(0, 4);
							sb.AppendLine("echo 正在启动" + ex + "仿真器...");
							sb.AppendLine("start \"" + ex + "\" \"%~dp0\\DriverCH365\\" + ex + "Simulator.exe\" 0 " + index);
							sb.AppendLine("");
							break;
						}
				}
				
				index++;
			}
			return sb.ToString();
		}
		
		private List<string> Connections
		{
			get
			{
				try
				{
					connections = new List<string>();
					XmlDocument xd = new XmlDocument();
					xd.Load(ConnectionPath);
					
					XmlNode busNode = xd["Connection"]["Bus"];
					foreach (var item in busNode.ChildNodes)
					{
						var node = item as XmlNode;
						if (node.Name == "Controller")
						{
							// A Controller without a Type attribute adds null, which matches no
							// switch case later.
							var type = node.Attributes["Type"]?.Value;
							connections.Add(type);
						}
					}
				}
				catch (Exception)
				{
					// Any load or parse failure, including a missing file, empties the list, so
					// the script stops and starts no simulators.
					connections.Clear();
				}

				return connections;
			}
		}
	}
}
