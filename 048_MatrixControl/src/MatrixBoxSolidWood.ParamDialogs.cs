/*
 * Opens the solid-wood parameter dialogs from property setters on this partial user control,
 * copies their results back into pelviToCtrl.ProcessParams, and also moves the drawing to a chosen
 * origin. ShowGraphicsConversion reads GenNcAlgoType and chooses between a modal settings dialog
 * and a modeless step-by-step conversion window. The modeless window's step events set the
 * control's operation mode and cutting mode. Whenever either window reports changed parameters,
 * ProcessParams is written to XML\SolidWoodParam.xml under the application base directory.
 * DoubleZSetting works the same way for the double-Z layer values.
 */
using netCore;
using netDxf;
using netMap;
using netMapModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using Obledex.Phoenix.Framework;

namespace MatrixControl
{
	/// <summary>
	/// MatrixBoxSolidWood.xaml 的交互逻辑
	/// </summary>
	public partial class MatrixBoxSolidWood : UserControl
	{
		/// <summary>
		/// 是否是增加木板进退刀的实时加工方式
		/// </summary>
		public bool ShowGraphicsConversion
		{
			set
			{
				if (value)
				{
					try
					{
						// If reading the type from Phoenix.G.SolidW throws, the value falls back
						// to 0, which opens the modal dialog.
						pelviToCtrl.ProcessParams["GenNcAlgoType"] = Phoenix.G.SolidW.SWGenNcAlgoType;
					}
					catch
					{
						pelviToCtrl.ProcessParams["GenNcAlgoType"] = 0;
					}
					// Only 0 and 1 are handled; any other value opens no window.
					if (pelviToCtrl.ProcessParams["GenNcAlgoType"] == 0)
					{
						// This dialog is given Width, but its change handler does not write a
						// width back, unlike the conversion window's handler.
						SWGraphicsParamSetting sWGraphicsParamSetting = new SWGraphicsParamSetting(FeedLen, RetreatLen, MaxToolRadius, Width);
						sWGraphicsParamSetting.SolidWoodParamChanged += delegate
						{
							FeedLen = sWGraphicsParamSetting.FeedLen;
							RetreatLen = sWGraphicsParamSetting.RetreatLen;
							MaxToolRadius = sWGraphicsParamSetting.MaxToolRadius;
							new CSolidWoodParamHelper().WriteSolidWoodParamXML(AppDomain.CurrentDomain.BaseDirectory + "XML\\SolidWoodParam.xml", pelviToCtrl.ProcessParams);
						};
						// ShowDialog blocks until the dialog is closed, so the change handler
						// above runs while the setter is still waiting.
						sWGraphicsParamSetting.ShowDialog();
					}
					else
					{
						if (pelviToCtrl.ProcessParams["GenNcAlgoType"] == 1)
						{
							// Any earlier conversion window is closed before a new one is created
							// and stored in the same field.
							if (sWGraphicsConversion != null)
							{
								sWGraphicsConversion.Close();
							}
							sWGraphicsConversion = new SWGraphicsConversion(FeedLen, RetreatLen, MaxToolRadius, SolidWoodWidth);
							sWGraphicsConversion.SolidWoodParamChanged += delegate
							{
								SolidWoodWidth = sWGraphicsConversion.SolidWoodWidth;
								FeedLen = sWGraphicsConversion.FeedLen;
								RetreatLen = sWGraphicsConversion.RetreatLen;
								MaxToolRadius = sWGraphicsConversion.MaxToolRadius;
								new CSolidWoodParamHelper().WriteSolidWoodParamXML(AppDomain.CurrentDomain.BaseDirectory + "XML\\SolidWoodParam.xml", pelviToCtrl.ProcessParams);
							};
							sWGraphicsConversion.SolidWoodCuttingModeChanged += delegate
							{
								// Each reported step sets the mode for the step that follows it.
								// For example, after GetRightPoint the user selects a path, and
								// after SelectPath the user picks the in point.
								switch (sWGraphicsConversion.CurSWOperateStepFlag)
								{
								case SWOperateStepFlags.SetOrigin:
									pelviToCtrl.CurOperationMode = OperationModeFlags.ArbitraryPointSolidWoodOrigin;
									break;
								case SWOperateStepFlags.GetRightPoint:
									pelviToCtrl.CurOperationMode = OperationModeFlags.ArbitraryPointSolidWoodSelectPath;
									pelviToCtrl.SWCuttingMode = SolidWoodCuttingTypeFlags.SelectPath;
									break;
								case SWOperateStepFlags.SelectPath:
									pelviToCtrl.CurOperationMode = OperationModeFlags.ArbitraryPointSolidWoodSelectPath;
									pelviToCtrl.SWCuttingMode = SolidWoodCuttingTypeFlags.InPoint;
									break;
								case SWOperateStepFlags.AdjustInPoint:
									pelviToCtrl.CurOperationMode = OperationModeFlags.ArbitraryPointSolidWoodSelectPath;
									pelviToCtrl.SWCuttingMode = SolidWoodCuttingTypeFlags.OutPoint;
									break;
								case SWOperateStepFlags.AdjustOutPoint:
									pelviToCtrl.CurOperationMode = OperationModeFlags.ArbitraryPointSolidWoodSelectPath;
									pelviToCtrl.SWCuttingMode = SolidWoodCuttingTypeFlags.Exit;
									break;
								// Exit does the same cleanup as setting the property to false. The
								// Refresh after the switch then runs a second time.
								case SWOperateStepFlags.Exit:
									pelviToCtrl.CurOperationMode = OperationModeFlags.Unknown;
									pelviToCtrl.AssistFeatures.Clear();
									pelviToCtrl.Refresh();
									break;
								case SWOperateStepFlags.UnKnown:
								default:
									pelviToCtrl.CurOperationMode = OperationModeFlags.Unknown;
									break;
								}
								pelviToCtrl.Refresh();
							};
							// Show is modeless, so the setter returns at once while the user works
							// through the steps.
							sWGraphicsConversion.Show();
						}
					}
				}
				else
				{
					// The field keeps its reference after Close, so a later call closes the same
					// window again.
					if (sWGraphicsConversion != null)
					{
						sWGraphicsConversion.Close();
					}
					pelviToCtrl.CurOperationMode = OperationModeFlags.Unknown;
					pelviToCtrl.AssistFeatures.Clear();
					pelviToCtrl.Refresh();
				}
			}
		}
		/// <summary>
		/// 是否设置双Z轴标志
		/// </summary>
		public bool DoubleZSetting
		{
			set
			{
				if (value)
				{
					if (sWDoubleZSetting != null)
					{
						sWDoubleZSetting.Close();
					}
					// The dialog starts with the current thickness, layer count and Z coordinate
					// strings from ProcessParams.
					sWDoubleZSetting = new SWDoubleZSetting(pelviToCtrl.ProcessParams["PlaneThickness"], pelviToCtrl.ProcessParams["LayerCount"], pelviToCtrl.ProcessParams["Z1CoordinatesString"], pelviToCtrl.ProcessParams["Z2CoordinatesString"]);
					sWDoubleZSetting.SolidWoodDoubleZParamChanged += delegate
					{
						pelviToCtrl.ProcessParams["Z1CoordinatesString"] = sWDoubleZSetting.Z1CoordinatesString;
						pelviToCtrl.ProcessParams["Z2CoordinatesString"] = sWDoubleZSetting.Z2CoordinatesString;
						pelviToCtrl.ProcessParams["PlaneThickness"] = sWDoubleZSetting.PlaneThickness;
						// If either Z string is empty, LayerCount is forced to 1 and the dialog's
						// ProcessLayer is ignored. The return only leaves this handler.
						if (sWDoubleZSetting.Z1CoordinatesString.Equals(string.Empty) || sWDoubleZSetting.Z2CoordinatesString.Equals(string.Empty))
						{
							pelviToCtrl.ProcessParams["LayerCount"] = 1;
							return;
						}
						pelviToCtrl.ProcessParams["LayerCount"] = sWDoubleZSetting.ProcessLayer;
					};
					sWDoubleZSetting.ShowDialog();
					// This runs after the modal dialog closes, so the redraw shows any values the
					// handler wrote.
					pelviToCtrl.Refresh();
				}
			}
		}
		/// <summary>
		/// 是否进行双Z轴加工
		/// </summary>
		public bool IsDoubleZAxis
		{
			set
			{
				// Write-only: the flag is stored straight into ProcessParams.
				pelviToCtrl.ProcessParams["IsDoubleZAxis"] = value;
			}
		}
		/// <summary>
		/// 文件名
		/// </summary>
		public string FileInfo
		{
			get
			{
				return FileHelper.GetFileName(pelviToCtrl.CurFileName);
			}
		}
		/// <summary>
		/// 原点位置自动设置
		/// </summary>
		private void FindZeroPointAuto()
		{
			// The region is measured before any feature is moved. The plate size at the end comes
			// from this pre-move rectangle.
			CRectangle cRectangle = CSolidWood.FindFeatureRegion(pelviToCtrl.Features);
			CGeoEdit cGeoEdit = new CGeoEdit();
			List<netMap.CFeature> movedFeatures = new List<netMap.CFeature>();
			// Order matters in this method: it leaves pelviToCtrl.Features replaced by the moved
			// copies and updates the plate size from the region found before the move.
			pelviToCtrl.HitAt = -100;
			Vector3 vector = new Vector3();
			// Each feature is moved using the region's lower-left corner (second quadrant) or
			// lower-right corner (fourth quadrant) and a zero vector. The same ref vector is
			// shared across all the calls.
			switch (pelviToCtrl.CurQuadrant)
			{
			case netHoleModel.Quadrant.SecondQuadrant:
				foreach (netMap.CFeature current in pelviToCtrl.Features)
				{
					movedFeatures.Add(cGeoEdit.GetFeatureMoveToPt(pelviToCtrl, current, cRectangle.LowLeft, new Vector3(0.0), ref vector));
				}
				break;
			case netHoleModel.Quadrant.FourthQuadrant:
				foreach (netMap.CFeature current in pelviToCtrl.Features)
				{
					movedFeatures.Add(cGeoEdit.GetFeatureMoveToPt(pelviToCtrl, current, cRectangle.LowRight, new Vector3(0.0), ref vector));
				}
				break;
			default:
				// Other quadrants keep the drawing where it is (the list below replaces the features).
				movedFeatures.AddRange(pelviToCtrl.Features);
				break;
			}
			// In the default case, AddRange copied the references into a new list, so clearing the
			// old list does not empty movedFeatures.
			pelviToCtrl.Features.Clear();
			pelviToCtrl.Features = movedFeatures;
			// Length comes from the Y span and width from the X span. For example, LowLeft (0,0)
			// and UpRight (600,400) give PlateLength 400 and PlateWidth 600. Math.Abs keeps each
			// result positive whichever corner holds the larger coordinate.
			pelviToCtrl.ProcessParams["PlateLength"] = Math.Abs(cRectangle.LowLeft.Y - cRectangle.UpRight.Y);
			pelviToCtrl.ProcessParams["PlateWidth"] = Math.Abs(cRectangle.LowLeft.X - cRectangle.UpRight.X);
			// The cast needs the stored value to be a double. Rounding to 4 places turns
			// 400.123456 into 400.1235.
			Phoenix.G.SolidW.PlateLength = Math.Round((double)pelviToCtrl.ProcessParams["PlateLength"], 4);
			Phoenix.G.SolidW.PlateWidth = Math.Round((double)pelviToCtrl.ProcessParams["PlateWidth"], 4);
		}
	}
}
