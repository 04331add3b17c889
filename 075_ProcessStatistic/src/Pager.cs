using System;
using System.Windows;
using System.Windows.Controls;

namespace ProcessStatistic
{
    /// <summary>
    /// 分页栏: first / previous / next / last and the page text. PageChanged is raised with the new page index.
    /// </summary>
    public class Pager : StackPanel
    {
        private readonly TextBlock pageText = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(5, 0, 5, 0) };
        private readonly Button[] buttons;
        private int pageCount;

        public event Action<int> PageChanged;

        public int PageIndex { get; private set; }

        public Pager()
        {
            Orientation = Orientation.Horizontal;
            HorizontalAlignment = HorizontalAlignment.Right;
            buttons = new[]
            {
                MakeButton("|<", () => 0),
                MakeButton("<", () => PageIndex - 1),
                MakeButton(">", () => PageIndex + 1),
                MakeButton(">|", () => pageCount - 1)
            };
            Children.Insert(2, pageText);
            Update(0, 0);
        }

        private Button MakeButton(string text, Func<int> target)
        {
            Button button = new Button { Content = text, MinWidth = 30, Margin = new Thickness(2) };
            button.Click += (s, e) =>
            {
                int page = Math.Max(0, Math.Min(target(), pageCount - 1));
                if (page != PageIndex)
                {
                    PageIndex = page;
                    Update(page, pageCount);
                    PageChanged?.Invoke(page);
                }
            };
            Children.Add(button);
            return button;
        }

        public void Update(int pageIndex, int count)
        {
            PageIndex = pageIndex;
            pageCount = count;
            pageText.Text = string.Format("{0}/{1}", count == 0 ? 0 : pageIndex + 1, count);
        }

        /// <summary>
        /// Shows or hides the page buttons; the page text stays.
        /// </summary>
        public void ShowPageOperationElement(bool show)
        {
            foreach (Button button in buttons)
            {
                button.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
