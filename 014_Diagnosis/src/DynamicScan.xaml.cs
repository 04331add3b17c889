/*
 * Shows a key list and checks it for risk. The first button replaces GList with the result of
 * CNC.GetGKeys and shows its count and entries. BtnCheck passes a copy of that list to
 * CNC.GetErrorKeys and lists what it returns. Exceptions in either handler appear in a message
 * box.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Diagnosis
{
    /// <summary>
    /// DynamicScan.xaml 的交互逻辑
    /// </summary>
    public partial class DynamicScan : CustomControl
    {
        internal int GCount
        {
            get { return this.GList.Count; }
        }

        internal List<string> GList = new List<string>();
        private readonly StringBuilder gsb = new StringBuilder();

        public DynamicScan()
        {
            this.InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // GList is cleared before the call, so if GetGKeys throws, the list is left empty
                // while the text boxes keep their previous content.
                this.GList.Clear();
                this.gsb.Clear();
                this.GList = CNC.GetGKeys();
                foreach (var g in GList)
                {
                    gsb.AppendLine(g);
                }

                tbUseGTitle.Text = $"G 寻址数量： {this.GCount} 条";
                txtUseGItem.Text = gsb.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 智能检索引起报警的寻址
        /// </summary>
        private void BtnCheck_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.txtResult.Text = string.Empty;
                List<string> error_keys = new List<string>();
                // A new list is passed, so changes GetErrorKeys makes to its argument leave GList
                // untouched. Before the first button is clicked, GList is empty and an empty list
                // is checked.
                error_keys.AddRange(this.GList);

                var err = CNC.GetErrorKeys(error_keys);

                if (err == null) return;

                var gNsb = new StringBuilder();
                foreach (var errorkey in err)
                {
                    gNsb.AppendLine(errorkey);
                }

                this.txtResult.Text = gNsb.ToString();
                this.tbResult.Text = $"有风险的寻址数量： {err.Count} 条";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }
    }
}
