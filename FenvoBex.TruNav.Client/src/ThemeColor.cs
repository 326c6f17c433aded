using System.Drawing;
using System.Xml.Serialization;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// One colour of a theme, written in theme.xml as an HTML colour such as #1E1E1E.
    /// </summary>
    public class ThemeColor
    {
        [XmlText]
        public string Value;

        [XmlIgnore]
        public Color Color
        {
            get { return ColorTranslator.FromHtml(Value); }
        }
    }
}
