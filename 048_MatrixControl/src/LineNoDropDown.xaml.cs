/*
 * Code-behind for a combo box of line-number strings. Callers replace the list through a
 * write-only property, read how many entries it holds and the chosen text, and clear the
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace MatrixControl
{
    /// <summary>
    /// Interaction logic for LineNoDropDown.xaml
    /// </summary>
    public partial class LineNoDropDown : UserControl
    {
        public LineNoDropDown()
        {
            InitializeComponent();
        }

        private List<string> lineNoStres = new List<string>();

        public List<String> LineNoStres
        {
            set
            {
                this.cbbLineNoes.SelectedIndex = -1;
                this.lineNoStres.Clear();
                this.lineNoStres.AddRange(value);
                // ItemsSource is set to null and back because the same List instance is reused and
                // raises no change notifications, so the combo box would otherwise not show the
                // new entries.
                this.cbbLineNoes.ItemsSource = null;
                this.cbbLineNoes.ItemsSource = this.lineNoStres;


            }
        }

        public int LineNoCount
        {
            get
            {
                return lineNoStres.Count;
            }
        }

        public string SelectedValue
        {
            get
            {
                if (cbbLineNoes.SelectedIndex >= 0)
                {
                    return cbbLineNoes.SelectedValue.ToString();
                }
                else
                {
                    // An empty string, not null, means nothing is selected.
                    return "";
                }
            }
        }

        public bool ReSetSelectedValue
        {
            set
            {
                this.cbbLineNoes.SelectedIndex = -1;

            }
        }


    }
}
