using System.Collections.Generic;
using System.Windows.Controls;
using Obledex.Phoenix.Localization;

namespace Diagnosis
{
    /// <summary>The help system's main page: a tab for each page, in the order their Insert hints give.</summary>
    public class MainPage : BasePage
    {
        private readonly TabControl tabs = new TabControl();

        public MainPage()
        {
            SetPageInfo();
            Content = tabs;
            foreach (BasePage page in Order(new BasePage[] { new DiagnosticConsole() }))
            {
                tabs.Items.Add(new TabItem { Header = page.Title, Content = page.PageContent ?? page });
            }
        }

        public override void SetPageInfo()
        {
            ID = "Diagnosis.MainPage";
            Title = Localizer.LS("Diagnosis.HeathDefaultWindowTitle", "健康系统");
            PageContent = this;
        }

        /// <summary>Each page goes after the page its InsertAfter names, else before the one its InsertBefore
        /// names, else at the end.</summary>
        internal static List<BasePage> Order(IEnumerable<BasePage> pages)
        {
            var list = new List<BasePage>();
            foreach (BasePage page in pages)
            {
                int after = list.FindIndex(p => p.ID == page.InsertAfter);
                int before = list.FindIndex(p => p.ID == page.InsertBefore);
                if (after >= 0)
                    list.Insert(after + 1, page);
                else if (before >= 0)
                    list.Insert(before, page);
                else
                    list.Add(page);
            }
            return list;
        }
    }
}
