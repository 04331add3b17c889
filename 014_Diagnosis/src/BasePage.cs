using System.Windows.Controls;
using System.Windows.Media;

namespace Diagnosis
{
    /// <summary>
    /// A page of the help system: its ID, title and image, the content it shows, and where it goes among the
    /// other pages (after the page InsertAfter names, before the one InsertBefore names). SetPageInfo fills them.
    /// </summary>
    public class BasePage : UserControl
    {
        public string ID { get; set; }

        public string Title { get; set; }

        public ImageSource Image { get; set; }

        public object PageContent { get; set; }

        public string InsertAfter { get; set; }

        public string InsertBefore { get; set; }

        public virtual void SetPageInfo()
        {
        }
    }
}
