using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// The custom notifications tab of the settings, holding the custom notification editor.
    /// A notification that was not started is not checked.
    /// </summary>
    public partial class CustomNotificationSettings : UserControl
    {
        public CustomNotificationSettings()
        {
            InitializeComponent();
        }

        public void Populate()
        {
            customNotificationDetails.Populate();
        }

        public bool IsValid()
        {
            return customNotificationDetails.IsNewCustomNotification() || customNotificationDetails.ValidateData();
        }

        public void SaveState()
        {
            customNotificationDetails.SaveState();
        }
    }
}
