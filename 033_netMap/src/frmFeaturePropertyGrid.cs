/*
 * Tool window showing a docked PropertyGrid titled 属性表; it runs localization when the form loads.
 */
using System;
using System.Windows.Forms;

namespace netMap
{
    public partial class frmFeaturePropertyGrid : Form
    {
        public frmFeaturePropertyGrid()
        {
            InitializeComponent();
        }
        private void frmFeaturePropertyGrid_Load( object sender, EventArgs e )
        {
            localization();
        }
        private void localization()
        {
        }

    }
}
