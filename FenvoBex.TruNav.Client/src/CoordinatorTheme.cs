using System;
using System.IO;
using System.Reflection;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Holds the branding theme, Theme\theme.xml beside the program (downloaded from the server
    /// in client-only mode), and applies it to the main panels. Without that file the built-in
    /// look stays.
    /// </summary>
    public class CoordinatorTheme
    {
        private readonly Theme _theme;

        public CoordinatorTheme()
        {
            string fileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"Theme\theme.xml");
            if (!File.Exists(fileName))
            {
                return;
            }

            try
            {
                _theme = Theme.Load(fileName);
            }
            catch (Exception ex)
            {
                // A broken theme falls back to the built-in look.
                CoordinatorLogging.LogError("Theme file could not be read", ex);
            }
        }

        public bool HasTheme
        {
            get { return _theme != null; }
        }

        public Theme Theme
        {
            get { return _theme; }
        }

        public void ApplyTheme()
        {
            if (!HasTheme)
            {
                return;
            }

            Builder.NavigatorPanel.ApplyTheme();
            Builder.Navigator.ApplyTheme();
            Builder.ControllerPanel.ApplyTheme();
            Builder.StatusBar.BackColor = _theme.StatusBarColor.Color;
            if (_theme.AppIcon != null)
            {
                Builder.FormMain.Icon = _theme.AppIcon;
                Builder.FormLogin.Icon = _theme.AppIcon;
            }
        }
    }
}
