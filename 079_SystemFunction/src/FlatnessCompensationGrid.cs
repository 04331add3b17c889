/*
 * DataGrid that shows and edits the flatness compensation rows of the axis selected in the shared
 * view model. Each row is one FlatnessData, with a plus and a minus error column for each other
 * axis. Each bool property works as a command: writing true runs one action (add, insert, delete,
 * sort, clear, import, export, restore, apply or AddMul) and writing false does nothing. Rows live
 * in model.FlatnessDatas keyed by axis, and Add, Insert and Delete keep the ID values in step. The
 * default file under the machine directory is read when the grid is built and by Reduction, and
 * Apply writes it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Obledex.Phoenix.LogService;
using Obledex.Phoenix.Localization;
using Obledex.Phoenix.UI.Interactions.Controls;
using Obledex.Phoenix.Framework;

namespace SystemFunction
{
    public class FlatnessCompensationGrid : DataGrid
    {
        /// <summary>
        /// Shared view model instance; every action reads the selected axis from it and works on
        /// that axis's collection.
        /// </summary>
        protected FlatnessCompensationViewModel model;

        /// <summary>
        /// 补偿数据的保存文件路径
        /// </summary>
        protected string file = Phoenix.G.Setting.MachineDir + @"\straightnesserr.xml";

        public FlatnessCompensationGrid()
        {
            model = FlatnessCompensationViewModel.Instance;

            // Loads the saved data before any column is built; a missing file is skipped and
            // leaves the model as it was.
            ReadDefaultData();
        }

        /// <summary>
        /// 刷新DataGrid控件
        /// </summary>
        private void RefreshDataGrid()
        {
            ItemsSource = null;
            // Columns after the first two are removed and rebuilt. Example: axes X, Y, Z with X
            // selected gives Y+, Y-, Z+, Z- after the two kept columns, six in all, and the
            // selected axis gets no error columns.
            if (Columns.Count > 2) for (int i = Columns.Count - 1; i > 1; i--) Columns.RemoveAt(i);
            foreach (string axis in model.AxesList)
            {
                if (model.SelectedAxis == axis) { continue; }
                string headerP = axis + Localizer.LS("Flatness.ErrorP", "误差（+）");
                string headerN = axis + Localizer.LS("Flatness.ErrorN", "误差（-）");
                string bindingPathP = string.Format("PositiveComs[{0}]", axis);
                string bindingPathN = string.Format("NegativeComs[{0}]", axis);
                Columns.Add(CreateColumn(headerP, bindingPathP));
                Columns.Add(CreateColumn(headerN, bindingPathN));
            }
            // Rows made by addRowData have entries under the same keys as these binding paths.
            ItemsSource = model.FlatnessDatas[model.SelectedAxis];
        }

        /// <summary>
        /// 插入按钮设置属性
        /// </summary>
        public bool Insert
        {
            set
            {
                if (!value) return;
                ObservableCollection<FlatnessData> flatnessDatas = model.FlatnessDatas[model.SelectedAxis];
                FlatnessData parameterData = SelectedItem as FlatnessData;
                //如果为空，直接退出
                if (parameterData == null) return;

                int id = SelectedIndex;   //从0开始
                // The new row takes the selected row's ID and position, pushing the selected row
                // down. Example: IDs 1, 2, 3 with index 1 selected gives 1, 2 (new), 2, 3, and the
                // loop then turns the last two into 3 and 4.
                flatnessDatas.Insert(id, addRowData(parameterData.ID));

                //序号重置
                for (int i = id + 1; i < flatnessDatas.Count(); i++)
                {
                    flatnessDatas[i].ID += 1;
                }

            }
        }

        /// <summary>
        /// 删除按钮设置属性
        /// </summary>
        public bool Delete
        {
            set
            {
                if (!value) return;
                ObservableCollection<FlatnessData> flatnessDatas = model.FlatnessDatas[model.SelectedAxis];

                int id = SelectedIndex;  //当前行，从0开始
                // A negative index means no row is selected, so nothing is removed.
                if (id < 0) return;      //行数
                flatnessDatas.RemoveAt(id); //删除

                //序号重置
                foreach (var item in flatnessDatas)
                {
                    // IDs are compared with the removed row's index. Example: IDs 1, 2, 3 with
                    // index 1 removed leaves 1, 3, and only 3 is above 1, so it becomes 2.
                    if (item.ID > id) item.ID -= 1;
                }

                //选中行
                if (id == flatnessDatas.Count)
                {
                    SelectedIndex = flatnessDatas.Count - 1;
                }
                else
                {
                    SelectedIndex = id;
                }
            }
        }

        /// <summary>
        /// 排序按钮设置属性
        /// </summary>
        public bool Sort
        {
            set
            {
                if (!value) return;
                model.UpSort(model.FlatnessDatas[model.SelectedAxis]);
            }
        }

        /// <summary>
        /// 清空按钮设置属性
        /// </summary>
        public bool Clear
        {
            set
            {
                if (!value) return;
                // Only the selected axis's rows are removed, and other axes keep theirs.
                model.FlatnessDatas[model.SelectedAxis].Clear();
            }
        }

        /// <summary>
        /// 导出按钮设置属性
        /// </summary>
        public bool Export
        {
            set
            {
                if (!value) return;
                // The whole per-axis data set is checked before the dialog opens, so invalid data
                // stops the export with no dialog shown.
                if (!model.CheckData(model.FlatnessDatas)) return;
                System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();
                dialog.Filter = "FlatnessCompensation|*.xml";
                dialog.FileName = "straightnesserr.xml";   //默认文件名称
                dialog.RestoreDirectory = true;

                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;

                //文件保存
                if (!model.ExportXML(dialog.FileName))
                {
                    Log.Warning(Localizer.LS("Flatness.ExportFailed", "数据导出失败。"));
                    return;
                }
                Log.Information(Localizer.LS("Flatness.ExportSuccessful", "数据导出成功。"));
            }
        }

        /// <summary>
        /// 导入按钮设置属性
        /// </summary>
        public bool Import
        {
            set
            {
                if (!value) return;
                System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
                openFileDialog.Filter = "All Files(*.*) | *.*;|Supported Formats(*.xml;*.dat;*.lin;*.rtl;*.REN;*.pos;*.cmp)|*.xml;*.dat;*.lin;*.rtl;*.REN;*.pos;*.cmp;|XML File(*.xml)|*.xml|DAT File(*.dat)|*.dat|LIN File(*.lin)|*.lin|RTL File(*.rtl)|*.rtl|REN File(*.REN)|*.REN|POS File(*.pos)|*.pos|CMP File(*.cmp)|*.cmp";
                // FilterIndex counts from 1, so 3 picks the XML File entry of the filter list.
                openFileDialog.FilterIndex = 3;     //默认筛选XML文件
                openFileDialog.RestoreDirectory = true;

                if (openFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;

                string filename = openFileDialog.FileName;
                if (!System.IO.File.Exists(filename))
                {
                    Log.Warning(Localizer.LS("Flatness.ImportFailedFileDamage", "数据导入失败，文件已丢失或损坏。"));
                    return;
                }
                // The filter offers several formats, but only a .xml extension, in any letter
                // case, goes on to ImportFile.
                if (!System.IO.Path.GetExtension(filename).ToLower().Equals(".xml"))
                {
                    Log.Warning(Localizer.LS("Flatness.OnlySupportXML", "暂时只支持导入XML文件。"));
                    return;
                }
                #region  数据导入
                if (!model.ImportFile(filename))
                {
                    Log.Warning(Localizer.LS("Flatness.ImportFailed", "数据导入失败。"));
                    return;
                }
                #endregion
                // After the import the shown Coefficient is taken again from Coefficients for the
                // selected axis.
                model.Coefficient = model.Coefficients[model.SelectedAxis];
                Log.Information(Localizer.LS("Flatness.ImportSuccessful", "数据导入成功。"));
            }
        }

        /// <summary>
        /// 还原按钮设置属性
        /// </summary>
        public bool Reduction
        {
            set
            {
                if (!value) return;
                // Reloads the default file; if the file is missing the current data stays, but the
                // Coefficient is still refreshed.
                ReadDefaultData();
                model.Coefficient = model.Coefficients[model.SelectedAxis];
            }
        }

        /// <summary>
        /// 应用按钮设置属性
        /// </summary>
        public bool Apply
        {
            set
            {
                if (!value) return;

                #region   将model.FlatnessDatas中的数据导出到文件中。

                // Writes the model's data to the default file that ReadDefaultData loads when a
                // grid is built.
                if (!model.ExportXML(file))
                {
                    Log.Warning(Localizer.LS("Flatness.ApplyFailed", "数据应用失败。"));
                    return;
                }
                #endregion

                Log.Information(Localizer.LS("Flatness.ApplySuccessful", "数据应用成功。"));

                //提示是否重启软件以更新值
                if (Input.Lua_ShowYesNo(Localizer.LS("Flatness.SureRestartSoftware", "平直度补偿应用需要重启软件，确认立即重启软件？"),
                    "NcStudio", Localizer.LS("UI.Yes", "是"), Localizer.LS("UI.No", "否"), "Warning") == "Yes")
                {
                    Phoenix.G.AppInfo.DirectRestart = true;
                }
            }
        }

        /// <summary>
        /// AddMul按钮设置属性
        /// </summary>
        public bool AddMul
        {
            set
            {
                if (!value) return;

                // The rows added here come from the view model's IncAddData rather than
                // addRowData.
                model.IncAddData();
            }
        }

        /// <summary>
        /// 读取默认值
        /// </summary>
        private void ReadDefaultData()
        {
            #region  数据导入
            // A missing file is not an error: nothing is loaded and nothing is logged.
            if (System.IO.File.Exists(file))
            {
                #region  模型数据数据导入
                if (!model.ImportFile(file))
                {
                    Log.Warning(Localizer.LS("Flatness.ReadFailed", "数据读取失败。"));
                    return;
                }
                #endregion
                Log.Information(Localizer.LS("Flatness.ReadSuccessful", "数据读取成功。"));
            }
            #endregion
        }

        /// <summary>
        /// 选择框改变属性
        /// </summary>
        public bool ComboBoxSelectionChanged
        {
            set
            {
                if (!value) return;
                // Columns are rebuilt first so the layout matches the newly selected axis before
                // its Coefficient is shown.
                RefreshDataGrid();
                model.Coefficient = model.Coefficients[model.SelectedAxis];
            }
        }

        /// <summary>
        /// 增加按钮设置属性
        /// </summary>
        public bool Add
        {
            set
            {
                if (!value) return;

                ObservableCollection<FlatnessData> flatnessDatas = model.FlatnessDatas[model.SelectedAxis];

                // Example: IDs 1, 4, 2 give 5, and an empty collection gives 1.
                int id = 0;
                //添加的行序号为最大的行序号+1
                if (flatnessDatas.Count() < 1)
                {
                    id = 1;
                }
                else
                {
                    FlatnessData maxData = flatnessDatas.OrderBy(i => i.ID).Last();
                    id = maxData.ID + 1;
                }

                flatnessDatas.Add(addRowData(id));
            }
        }

        /// <summary>
        /// 生成一行的默认数据
        /// </summary>
        /// <returns>一行数据model</returns>
        private FlatnessData addRowData(int id)
        {
            // Gives every axis except the selected one a zero plus entry and a zero minus entry,
            // matching the keys that RefreshDataGrid binds to, so each new row's cells resolve.
            FlatnessData flatnessData = new FlatnessData();
            flatnessData.ID = id;
            flatnessData.MoveAxisPos = 0.000;
            foreach (string axis in model.AxesList)
            {
                if (model.SelectedAxis == axis) { continue; }
                flatnessData.PositiveComs.Add(axis, 0.000);
                flatnessData.NegativeComs.Add(axis, 0.000);
            }

            return flatnessData;
        }

        /// <summary>
        /// 创建一列
        /// </summary>
        /// <param name="header">列标题</param>
        /// <param name="bindingPath">列绑定路径</param>
        /// <returns>数据表格的文本列</returns>
        protected virtual DataGridTextColumn CreateColumn(string header, string bindingPath)
        {
            // Unlike the NK300 version this column is not read-only, so cells can be edited inline
            // through the binding.
            return new DataGridTextColumn()
            {
                Header = header,
                MinWidth = 100,
                FontSize = 15,
                Binding = new Binding(bindingPath),
                ElementStyle = TryFindResource("textBlockCenterStyle") as Style,
            };
        }
    }
}
