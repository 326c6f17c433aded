namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// A list or combo box entry that shows a text and carries the object it stands for.
    /// </summary>
    public class ComboBoxItem
    {
        public object Key;
        public string Text;

        public ComboBoxItem(object key, string text)
        {
            Key = key;
            Text = text;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
