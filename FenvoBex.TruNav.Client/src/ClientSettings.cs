/*
 * Binds the controls of the client settings tab to the machine and user settings held by
 * Builder.CoordinatorSettings. The constructor sets the localized captions and fills the two fixed
 * combo lists. Populate fills the language list and copies the stored values into the controls
 * through the properties below. SaveState copies the controls back, so it saves whatever Populate
 * loaded plus the user's edits. The temperature combo is also read on its own, to raise
 * UnitsChanged with the chosen units.
 */
using System;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// The client tab of the settings: how this machine and this user show video. Populate reads
    /// the machine and user settings, SaveState writes them back; saving to disk is left to the
    /// caller.
    /// </summary>
    public partial class ClientSettings : UserControl
    {
        public delegate void UnitsChangedHandler(TemperatureType temperatureType);

        /// <summary>
        /// Raised when the temperature units are changed, so the health diagnostics limits follow.
        /// </summary>
        public event UnitsChangedHandler UnitsChanged;

        public ClientSettings()
        {
            // InitializeComponent creates the controls, so it has to run before any of the caption
            // assignments that follow.
            InitializeComponent();
            checkBoxEnableAudioFromDevices.Text = CoordinatorText.GetText(TextId.FormSettings_EnableAudioFromDevices);
            checkBoxInactiveTabVideoPause.Text = CoordinatorText.GetText(TextId.FormSettings_InactiveTabVideoPause);
            checkBoxMaxCpuUsageEnabled.Text = CoordinatorText.GetText(TextId.FormSettings_LimitMaxCpuUsage);
            checkBoxRestoreLastViewState.Text = CoordinatorText.GetText(TextId.FormSettings_RestoreLastViewState);
            checkBoxShowCaptionInformation.Text = CoordinatorText.GetText(TextId.FormSettings_DisplayVIdeoTileInformation);
            checkBoxShowViewerGridLines.Text = CoordinatorText.GetText(TextId.FormSettings_ShowGridLinesInViewer);
            labelMaxMainStream.Text = CoordinatorText.GetText(TextId.FormSettings_MaxMainStreamMessage);
            labelLanguage.Text = CoordinatorText.GetText(TextId.FormSettings_LabelLanguageSelect);
            labelCameraOrder.Text = CoordinatorText.GetText(TextId.ClientSettings_CameraOrder);
            labelTemperature.Text = CoordinatorText.GetText(TextId.ClientSettings_TemperatureMeasurement);
            // The order of these items is significant: Populate and SaveState cast between
            // SelectedIndex and CameraOrder, so index 0 (by title) and index 1 (by number) must
            // line up with that enum's values.
            comboBoxCameraOrder.Items.AddRange(new object[]
            {
                CoordinatorText.GetText(TextId.ClientSettings_CameraOrderByTitle),
                CoordinatorText.GetText(TextId.ClientSettings_CameraOrderByNumber)
            });
            // Index 0 is metric and index 1 is English, which is how both SelectedTemperatureType
            // and Populate read this list.
            comboBoxTemperature.Items.AddRange(new object[]
            {
                CoordinatorText.GetText(TextId.ClientSettings_MeasurementTypeMetric),
                CoordinatorText.GetText(TextId.ClientSettings_MeasurementTypeEnglish)
            });
        }

        public bool EnableAudioFromDevices
        {
            get { return checkBoxEnableAudioFromDevices.Checked; }
            set { checkBoxEnableAudioFromDevices.Checked = value; }
        }

        public bool InactiveTabVideoPause
        {
            get { return checkBoxInactiveTabVideoPause.Checked; }
            set { checkBoxInactiveTabVideoPause.Checked = value; }
        }

        public bool MaxCpuUsageEnabled
        {
            get { return checkBoxMaxCpuUsageEnabled.Checked; }
            set { checkBoxMaxCpuUsageEnabled.Checked = value; }
        }

        /// <summary>
        /// Getter and setter go through decimal: the getter truncates the control's Value to int.
        /// </summary>
        public int MaxCpuUsageLimit
        {
            get { return (int)numericUpDownMaxCpuUsageLimit.Value; }
            // The value is clamped into Minimum..Maximum because NumericUpDown.Value throws
            // ArgumentOutOfRangeException outside that range. For example, with a Maximum of 100,
            // a stored 150 is shown as 100, and SaveState then writes back 100.
            set { numericUpDownMaxCpuUsageLimit.Value = Math.Max(numericUpDownMaxCpuUsageLimit.Minimum, Math.Min(numericUpDownMaxCpuUsageLimit.Maximum, value)); }
        }

        public int MaxMainStream
        {
            get { return (int)numericUpDownMaxMainStream.Value; }
            // Same clamp as MaxCpuUsageLimit, so an out-of-range stored stream count is pulled to
            // the nearest bound instead of throwing.
            set { numericUpDownMaxMainStream.Value = Math.Max(numericUpDownMaxMainStream.Minimum, Math.Min(numericUpDownMaxMainStream.Maximum, value)); }
        }

        public bool RestoreLastViewState
        {
            get { return checkBoxRestoreLastViewState.Checked; }
            set { checkBoxRestoreLastViewState.Checked = value; }
        }

        public string SelectedLanguageCode
        {
            // Returns null when nothing is selected, and also when the selected item's Key is not
            // a string.
            get { return comboBoxLanguage.SelectedItem == null ? null : ((ComboBoxItem)comboBoxLanguage.SelectedItem).Key as string; }
            set
            {
                // The loop does not break early. If several items have the same key, the last one
                // wins; if none matches, the current selection stays as it was. The static Equals
                // also copes with a null key or a null value.
                foreach (ComboBoxItem item in comboBoxLanguage.Items)
                {
                    if (Equals(item.Key, value))
                    {
                        comboBoxLanguage.SelectedItem = item;
                    }
                }
            }
        }

        public bool ShowCaptionInformation
        {
            get { return checkBoxShowCaptionInformation.Checked; }
            set { checkBoxShowCaptionInformation.Checked = value; }
        }

        public bool ShowViewerGridLines
        {
            get { return checkBoxShowViewerGridLines.Checked; }
            set { checkBoxShowViewerGridLines.Checked = value; }
        }

        public void Populate()
        {
            var machine = Builder.CoordinatorSettings.Machine;
            var user = Builder.CoordinatorSettings.User;

            // Clearing the list first stops repeated Populate calls from adding duplicate entries.
            // The list must be filled before SelectedLanguageCode is set below, because that
            // setter only searches the items already present.
            comboBoxLanguage.Items.Clear();
            foreach (var language in CoordinatorText.SupportedLanguageCodesRetrieve())
            {
                comboBoxLanguage.Items.Add(new ComboBoxItem(language.Key, language.Value));
            }

            EnableAudioFromDevices = machine.AudioInputEnabled;
            MaxCpuUsageEnabled = machine.CpuCopEnabled;
            MaxCpuUsageLimit = machine.CpuCopThreshold;
            MaxMainStream = machine.MaxMainStream;
            SelectedLanguageCode = machine.SelectedLanguageCode;
            // The stored enum value is used directly as the index into the camera order list built
            // in the constructor.
            comboBoxCameraOrder.SelectedIndex = (int)machine.CameraOrder;

            InactiveTabVideoPause = user.InactiveTabVideoPause;
            RestoreLastViewState = user.RestoreLastViewState;
            ShowCaptionInformation = user.ShowVideoPlayerCaption;
            ShowViewerGridLines = user.ShowViewerGridLines;
            // Every value other than metric falls back to English. For example, a null or empty
            // TemperatureType gives index 1, and only a type that converts to Metric gives index
            // 0.
            comboBoxTemperature.SelectedIndex = string.IsNullOrEmpty(user.TemperatureType) ||
                TemperatureTypeConverter.GeTemperatureDisplayType(user.TemperatureType) == TemperatureType.English ? 1 : 0;
        }

        public void SaveState()
        {
            var machine = Builder.CoordinatorSettings.Machine;
            var user = Builder.CoordinatorSettings.User;

            machine.AudioInputEnabled = EnableAudioFromDevices;
            machine.CpuCopEnabled = MaxCpuUsageEnabled;
            machine.CpuCopThreshold = MaxCpuUsageLimit;
            machine.MaxMainStream = MaxMainStream;
            // When no language is selected the getter returns null, and the previously stored
            // language code is left unchanged.
            if (SelectedLanguageCode != null)
            {
                machine.SelectedLanguageCode = SelectedLanguageCode;
            }
            machine.CameraOrder = (CameraOrder)comboBoxCameraOrder.SelectedIndex;

            user.InactiveTabVideoPause = InactiveTabVideoPause;
            user.RestoreLastViewState = RestoreLastViewState;
            user.ShowVideoPlayerCaption = ShowCaptionInformation;
            user.ShowViewerGridLines = ShowViewerGridLines;
            // The units are stored as display text; Populate converts that text back with
            // GeTemperatureDisplayType.
            user.TemperatureType = TemperatureTypeConverter.GetDisplayText(SelectedTemperatureType);
        }

        private TemperatureType SelectedTemperatureType
        {
            // Any index other than 0 maps to English, including -1 when nothing is selected.
            get { return comboBoxTemperature.SelectedIndex == 0 ? TemperatureType.Metric : TemperatureType.English; }
        }

        private void comboBoxTemperature_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The event is null when no handler is attached, so the check avoids a
            // NullReferenceException.
            if (UnitsChanged != null)
            {
                UnitsChanged(SelectedTemperatureType);
            }
        }
    }
}
