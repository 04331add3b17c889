namespace UISource
{
    /// <summary>An option of a selection dialog: its value and the text shown for it.</summary>
    public class SelectOption
    {
        public SelectOption(int value, string text)
        {
            Value = value;
            Text = text;
        }

        public int Value { get; private set; }

        public string Text { get; private set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
