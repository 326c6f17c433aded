using System.Drawing;
using System.IO;
using System.Xml.Serialization;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Branding read from Theme\theme.xml beside the program: the application name, icon and
    /// login logo (files in the Theme folder) and the colours of the main panels.
    /// </summary>
    [XmlRoot("Theme")]
    public class Theme
    {
        public string ApplicationName;
        public string AppIconFile;
        public string LoginLogoFile;
        public ThemeColor LoginBackgroundColor;
        public ThemeColor NavigatorPanelBackgroundColor;
        public ThemeColor NavigatorBackgroundColor;
        public ThemeColor NavigatorHighlightColor;
        public ThemeColor ViewerBackgroundColor;
        public ThemeColor StatusBarColor;

        [XmlIgnore]
        public Icon AppIcon;

        [XmlIgnore]
        public Image LoginLogo;

        /// <summary>
        /// Reads the theme and the images it names from the theme's folder.
        /// </summary>
        public static Theme Load(string fileName)
        {
            Theme theme;
            using (var stream = File.OpenRead(fileName))
            {
                theme = (Theme)new XmlSerializer(typeof(Theme)).Deserialize(stream);
            }

            string folder = Path.GetDirectoryName(fileName);
            if (!string.IsNullOrEmpty(theme.AppIconFile))
            {
                theme.AppIcon = new Icon(Path.Combine(folder, theme.AppIconFile));
            }
            if (!string.IsNullOrEmpty(theme.LoginLogoFile))
            {
                theme.LoginLogo = Image.FromFile(Path.Combine(folder, theme.LoginLogoFile));
            }
            return theme;
        }
    }
}
