/*
 * Grid variant whose columns are read-only, so cells change only through the Lua function named by
 * CellEditFunction. A double click on the selected row, or the Enter key, calls that function for
 * the current cell. DoEdit splits the column's path to find which value of the current
 * FlatnessData to hand the script, and writes back the script's number when it answers Yes.
 * Import, Export and Apply hide the base grid's members of the same name. Import and Export take a
 * file path instead of opening a dialog. Apply writes the default file with no restart prompt and
 * records the outcome in ApplyResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.UI.Interactions;
using static Obledex.Phoenix.UI.Interactions.Scripts;
using Obledex.Phoenix.UI.Interactions.Controls;
using Obledex.Phoenix.Framework;

namespace SystemFunction
{
    public class FlatnessCompensationGrid_NK300 : FlatnessCompensationGrid
    {
        /// <summary>
        /// 双击单元格编辑的Lua函数
        /// </summary>
        public string CellEditFunction
        {
            get { return (string)GetValue(CellEditFunctionProperty); }
            set { SetValue(CellEditFunctionProperty, value); }
        }

        /// <summary>
        /// 应用结果（是否成功）
        /// </summary>
        [NoCache]
        public bool ApplyResult = false;

        /// <summary>
        /// 双击单元格编辑的Lua函数控件属性
        /// </summary>
        public static readonly DependencyProperty CellEditFunctionProperty =
            DependencyProperty.Register("CellEditFunction", typeof(string), typeof(DataGrid), new PropertyMetadata(""));


        public FlatnessCompensationGrid_NK300()
        {
        }

        /// <summary>
        /// 创建一列（重写方法）
        /// </summary>
        /// <param name="header">列标题</param>
        /// <param name="bindingPath">列绑定路径</param>
        /// <returns>数据表格的文本列</returns>
        protected override DataGridTextColumn CreateColumn(string header, string bindingPath)
        {
            // Columns share the width evenly and are read-only, so the grid never edits a cell
            // inline and values change only through DoEdit.
            return new DataGridTextColumn
            {
                Header = header,
                Width = new DataGridLength(1, DataGridLengthUnitType.Star),
				Binding = new Binding(bindingPath),
                ElementStyle = TryFindResource("DataGridTextColumnStyle") as Style,
                IsReadOnly = true,
            };
        }

        /// <summary>
        /// 鼠标双击DataGrid控件时，触发该方法（重写方法）
        /// </summary>
        /// <param name="e">传递的参数</param>
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            if (ItemContainerGenerator != null)
            {
                // ContainerFromItem gives the row of the selected item, and the edit goes ahead
                // only when the mouse is over that row, so double clicks on headers or empty space
                // do nothing.
                if (ItemContainerGenerator.ContainerFromItem(SelectedItem) is UIElement ui && ui.IsMouseOver)
                {
                    Log.Write("Inner", string.Format("触发FlatnessCompensationGrid的OnMouseDoubleClick函数，当前行为{0}，当前列为{1}", SelectedIndex, CurrentColumn));
                    base.OnMouseDoubleClick(e);
                    // SortMemberPath of these bound columns carries the binding path, such as
                    // PositiveComs[Y] or MoveAxisPos, which DoEdit uses to pick the value.
                    if (CurrentColumn != null && CurrentColumn.DisplayIndex >= 0) DoEdit(CurrentColumn.SortMemberPath);
                }
            }

        }

        /// <summary>
        /// 键盘按键按下时，触发该方法（重写方法）
        /// </summary>
        /// <param name="e">传递的参数</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (CurrentColumn != null && CurrentColumn.DisplayIndex >= 0) DoEdit(CurrentColumn.SortMemberPath);
                // Marking Enter handled keeps the grid's usual Enter handling from running, so the
                // key opens the editor for the current cell instead.
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// 参数编辑
        /// </summary>
        /// <param name="path">参数路径</param>
        private void DoEdit(string path)
        {
            FlatnessData parameterData = CurrentItem as FlatnessData;
            // Example: "PositiveComs[Y]" splits into PositiveComs, Y and an empty piece that the
            // filter drops, leaving two entries, while "MoveAxisPos" leaves one.
            List<string> paths = path.Split('[', ']').Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
            string description = (string)CurrentColumn.Header + ":";

            //正向误差、负向误差
            if (paths.Count() == 2)
            {
                bool isPosition = paths[0] == "PositiveComs";
                double value = isPosition ? parameterData.PositiveComs[paths[1]] : parameterData.NegativeComs[paths[1]];
                // The script receives the header text, the axis key and the current value;
                // result[1] is taken only when result[0] is the string Yes, and it is cast
                // straight to double.
                object[] result = Scripts.Lua.CallFunction(CellEditFunction,
                    new object[] { description, paths[1], value });
                if ((string)result[0] == "Yes")
                {
                    if (isPosition)
                    {
                        parameterData.PositiveComs[paths[1]] = (double)result[1];
                        // The property change is raised by hand after the entry is written so that
                        // cells bound into PositiveComs refresh.
                        parameterData.OnPropertyChanged("PositiveComs");
                    }
                    else
                    {
                        parameterData.NegativeComs[paths[1]] = (double)result[1];
                        parameterData.OnPropertyChanged("NegativeComs");
                    }
                }
            }
            //移动坐标
            if (path == "MoveAxisPos")
            {
                object[] result = Scripts.Lua.CallFunction(CellEditFunction, new object[] { description, "MoveAxisPos", parameterData.MoveAxisPos });
                if ((string)result[0] == "Yes")
                {
                    parameterData.MoveAxisPos = (double)result[1];
                    parameterData.OnPropertyChanged("MoveAxisPos");
                }
            }
        }

        /// <summary>
        /// 导入按钮设置属性(重写属性)
        /// </summary>
        public string Import
        {
            set
            {
                if (!model.ImportFile(value))
                {
                    Log.Warning(Localizer.LS("Flatness.ImportFailed", "数据导入失败。"));
                    return;
                }
                // After the import the shown Coefficient is taken again from the coefficients of
                // the selected axis.
                model.Coefficient = model.Coefficients[model.SelectedAxis];
                Log.Information(Localizer.LS("Flatness.ImportSuccessful", "数据导入成功。"));
            }
        }

        public string Export
        {
            set
            {
                // CheckData is given every axis's rows, and when it fails the export stops without
                // a log entry here.
                if (!model.CheckData(model.FlatnessDatas)) return;
                if (!model.ExportXML(value))
                {
                    Log.Warning(Localizer.LS("Flatness.ExportFailed", "数据导出失败。"));
                    return;
                }
                Log.Information(Localizer.LS("Flatness.ExportSuccessful", "数据导出成功。"));
            }
        }

        public bool Apply
        {
            set
            {
                if (!value) return;
                // Writes to the base grid's default file, which every grid also reads when it is
                // built.
                if (!model.ExportXML(file))
                {
                    Log.Warning(Localizer.LS("Flatness.ApplyFailed", "数据应用失败。"));
                    ApplyResult = false;
                    return;
                }
                ApplyResult = true;
                Log.Information(Localizer.LS("Flatness.ApplySuccessful", "数据应用成功。"));
            }
        }
    }
}
