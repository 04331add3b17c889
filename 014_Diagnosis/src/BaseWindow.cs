using System.Windows;
using System.Windows.Media;

namespace Diagnosis
{
    /// <summary>A window that shows one page (the help system shows its MainPage in one).</summary>
    public class BaseWindow : Window
    {
        public BaseWindow(string id, BasePage page, string title, ImageSource icon)
        {
            ID = id;
            Page = page;
            Title = title;
            Icon = icon;
            Width = 900;
            Height = 600;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Content = page;
        }

        public string ID { get; private set; }

        public BasePage Page { get; private set; }
    }
}
