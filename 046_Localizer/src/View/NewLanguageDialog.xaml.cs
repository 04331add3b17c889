using System;
using System.Windows;
using Localizer.Model;

namespace Localizer.View
{
    /// <summary>Adds an empty language to the local corpus.</summary>
    public partial class NewLanguageDialog : Window
    {
        public NewLanguageDialog()
        {
            InitializeComponent();
        }

        void OkClick(object sender, RoutedEventArgs e)
        {
            // Trimmed. A blank tag leaves the dialog open and does nothing.
            var tag = LanguageTagBox.Text.Trim();
            if (tag.Length == 0)
                return;
            try
            {
                LocalizerManager.Instance.AddLocalResourceCollection(tag, new ResourceCollection { LanguageTag = tag });
                DialogResult = true;
            }
            catch (Exception ex)
            {
                // When adding the language fails, the error shows and the dialog stays open.
                MessageBox.Show(ex.Message, Title);
            }
        }
    }
}
