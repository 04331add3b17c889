/*
 * Dialog for creating or editing one user-defined M code as a Lua script. The code editor comes
 * from a view content opened on the file given to the constructor, and the grid edits
 * MCodeManager's MCodeMods rows. Each change to the name box clears the description and script and
 * calls LoadMCode, which either loads the saved script of a matching entry or writes a function
 * template. Save checks the name and the script's first line, writes the script to a .lua file,
 * adds or replaces the entry in MCodeAdds and saves that list. It then marks MCodeViewModel
 * modified, parses the script and closes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using ICSharpCode.SharpDevelop.Workbench;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.AddIn;
using ICSharpCode.SharpDevelop;
using ICSharpCode.Core;
using System.Text;
namespace MCodeConfig
{
    /// <summary>
    /// MCodeAdd.xaml 的交互逻辑
    /// </summary>
    public partial class MCodeAdd : Window
    {
        private MCodeViewContent viewContent;
        private CodeEditor codeEditor;
        StringBuilder notes = new StringBuilder();

        public MCodeAdd(string filePath)
        {
            InitializeComponent();
            
            // The window embeds the editor control of this view content, so the script shown and
            // saved is that editor's document text.
            viewContent = new MCodeViewContent(SD.FileService.GetOrCreateOpenedFile(filePath), null);
            codeEditor = viewContent.Control as CodeEditor;
            gdMCodeNcprg.Children.Add(codeEditor);

            try
            {
                // Any exception while binding the mod rows is swallowed and the grid stays
                // unbound.
                this.dgMCodes.ItemsSource = MCodeManager.Instance.MCodeMods;
            }
            catch (Exception)
            {

            }
        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MCodeManager.Instance.LoadMod();
            
            // Cleared first so the notes are rebuilt from scratch rather than appended to earlier
            // text.
            notes.Clear();
            notes.AppendLine(ResourceService.GetString("NcConfigAddins.MCodeConfig.Notes"));
            notes.AppendLine(ResourceService.GetString("NcConfigAddins.MCodeConfig.DataTypeDesc"));
            notes.AppendLine(ResourceService.GetString("NcConfigAddins.MCodeConfig.ClassifyDesc"));
            notes.AppendLine(ResourceService.GetString("NcConfigAddins.MCodeConfig.PermissionsDesc"));
            notes.AppendLine(ResourceService.GetString("NcConfigAddins.MCodeConfig.AddressingDesc"));
            notes.AppendLine(ResourceService.GetString("NcConfigAddins.MCodeConfig.MCodeProgDesc"));

            tb_Notes.Text = notes.ToString();

        }

        private void btn_Save_Click(object sender, RoutedEventArgs e)
        {
            
            // The mod data is copied and saved here, ahead of the name and script checks below, so
            // it is saved even when those checks return early.
            MCodeManager.Instance.CopyUserDefineToc();

            MCodeManager.Instance.SaveMod();
            MCodeManager.Instance.ModView.Save();

            int mCodeNumber = 0;
            // A non-numeric name parses to 0. A number such as 12 is rejected when 12 already has
            // a default or OEM binding.
            int.TryParse(tbMCodeName.Text, out mCodeNumber);
            if (MCodeViewModel.Instance.DefaultAndOemConfigBindings.ContainsKey(mCodeNumber))
            {
                MessageBox.Show(ResourceService.GetString("NcConfigAddins.MCodeConfig.MCodeExist"), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.tbMCodeName.Focus();
                return;
            }

            if (string.IsNullOrEmpty(this.tbMCodeName.Text))
            {
                MessageBox.Show(ResourceService.GetString("NcConfigAddins.MCodeConfig.MCodeCanntEmpty"), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.tbMCodeName.Focus();
                return;
            }

            string[] conts = codeEditor.Document.Text.Split('\n');
            // The first line must contain "function", as the template "M12 = function()" does.
            // Splitting on '\n' leaves any '\r' at the end of each line.
            if (string.IsNullOrEmpty(codeEditor.Document.Text) || conts.Length < 1 || !conts[0].Contains("function"))
            {
                MessageBox.Show(ResourceService.GetString("NcConfigAddins.MCodeConfig.ProgFirstFunName"), "NcConfig", MessageBoxButton.OK, MessageBoxImage.Warning);
                this.codeEditor.Focus();
                return;
            }

            // For name "12" the script goes to "12.lua" in UsersDefineDestPath, with trailing CR
            // and LF removed.
            string DestPath = Path.Combine(MCodeManager.Instance.UsersDefineDestPath, this.tbMCodeName.Text.Trim() + ".lua");
            MCodeManager.Instance.WriteFile(DestPath, this.codeEditor.Document.Text.TrimEnd(new char[] { '\r', '\n' }));


            MCodeAddViewModel mCodeAdd = new MCodeAddViewModel();
            mCodeAdd.MCodeName = this.tbMCodeName.Text;
            mCodeAdd.MCodeDescribe = this.tbMCodeDescribe.Text.Trim();
            mCodeAdd.MCodePath = DestPath;
            if (conts.Length >= 1 && conts[0].Contains("function"))
            {
                // For the first line "M12 = function()" the part before '=' gives MCodeValue
                // "UsersMCode.M12". A first line without '=' leaves MCodeValue unset.
                string[] funtionNameAry = conts[0].Split('=');
                if (funtionNameAry.Length > 1)
                {
                    mCodeAdd.MCodeValue = "UsersMCode." + funtionNameAry[0].Trim();
                }
            }

            // The loop keeps the last entry whose name matches exactly, case included, and that
            // entry is replaced in place. With no match the new entry is appended.
            int indx = -1;
            for (int i = 0; i < MCodeManager.Instance.MCodeAdds.Count; i++)
            {
                if (MCodeManager.Instance.MCodeAdds[i].MCodeName == mCodeAdd.MCodeName)
                {
                    indx = i;
                }
            }
            if (indx == -1)
            {
                MCodeManager.Instance.MCodeAdds.Add(mCodeAdd);
            }
            else
            {
                MCodeManager.Instance.MCodeAdds[indx] = mCodeAdd;
            }
            MCodeManager.Instance.SaveMCodeFile();
            MCodeViewModel.Instance.IsModified = true;

            MCodeManager.Instance.ParseDocument(this.codeEditor.Document.Text);
            this.Close();
        }
        public void LoadMCode()
        {
            // A numeric name gets the default description "M" plus the name, so "12" gives "M12".
            // Other names are used as typed.
            int mCodeNumber = 0;
            int.TryParse(this.tbMCodeName.Text, out mCodeNumber);

            if (mCodeNumber != 0)
                this.tbMCodeDescribe.Text = "M" + this.tbMCodeName.Text.Trim();
            else
                this.tbMCodeDescribe.Text = this.tbMCodeName.Text.Trim();

            bool isload = false;
            // Names are matched without regard to case. A match whose script file exists fills the
            // description and the editor and ends the method here.
            foreach (MCodeAddViewModel item in MCodeManager.Instance.MCodeAdds)
            {
                if (item.MCodeName.ToString().ToLower().Equals(this.tbMCodeName.Text.Trim().ToLower()))
                {
                    this.tbMCodeDescribe.Text = item.MCodeDescribe;
                    if (File.Exists(item.MCodePath))
                    {
                        String str = File.ReadAllText(item.MCodePath);
                        this.codeEditor.Document.Text = str.TrimEnd(new char[] { '\r', '\n' });
                        isload = true;
                        return;
                    }
                }
            }

            string mCode = tbMCodeName.Text.Trim();
            if (!isload && !string.IsNullOrEmpty(mCode))
            {
                // For "12" the editor gets "M12 = function()\r\nend", followed by a blank line and
                // a commented-out "--M12IsChecked = function()" block returning true. A
                // non-numeric name gets no "M" prefix.
                string funcTemp = "{0}{1} = function()\r\n{2}end";
                if (mCodeNumber != 0)
                {
                    codeEditor.Document.Text = string.Format(funcTemp, "M", mCode, "")
                   + string.Format(funcTemp, "\r\n\r\n--M", mCode + "IsChecked", "--\treturn true\r\n--");
                }
                else
                {
                    codeEditor.Document.Text = string.Format(funcTemp, "", mCode, "")
                   + string.Format(funcTemp, "\r\n\r\n--", mCode + "IsChecked", "--\treturn true\r\n--");
                }
                
            }
            else
            {
                // An empty or blank name leaves the editor empty.
                this.codeEditor.Document.Text = string.Empty;
            }
        }
        private void btn_Add_Click(object sender, RoutedEventArgs e)
        {
            MCodeModViewModel mCodeModViewModel = new MCodeModViewModel();
            mCodeModViewModel.DefaultV = "False";
            // New rows default to "False" and to an address built from the current row count, so
            // with three rows the new one gets "D3".
            mCodeModViewModel.Addressing = "D" + MCodeManager.Instance.MCodeMods.Count.ToString();
            MCodeManager.Instance.MCodeMods.Add(mCodeModViewModel);
        }

        private void btn_Delete_Click(object sender, RoutedEventArgs e)
        {
            if (this.dgMCodes.SelectedIndex >= 0 && MCodeManager.Instance.MCodeMods.Count > 0 &&
                this.dgMCodes.SelectedIndex < MCodeManager.Instance.MCodeMods.Count)
            {
                MCodeManager.Instance.MCodeMods.RemoveAt(this.dgMCodes.SelectedIndex);
            }
        }

        //循环为datagrid列表绑定行索引数
        private void dgMCodes_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row headers are one-based.
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void tbMCodeName_TextChanged(object sender, TextChangedEventArgs e)
        {
             this.tbMCodeDescribe.Text = "";
             this.codeEditor.Document.Text = string.Empty;
            LoadMCode();

        }

    }
}
