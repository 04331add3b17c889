/*
 * Builds a CustomControl-derived component whose only behaviour is loading its XAML-defined
 * content at construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace Diagnosis
{
    /// <summary>
    /// Component.xaml 的交互逻辑
    /// </summary>
    public partial class Component : CustomControl
    {
        public Component()
        {
            InitializeComponent();
        }
    }
}
