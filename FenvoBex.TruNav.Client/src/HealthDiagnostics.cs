/*
 * Moves the server's health diagnostic settings between the shared CoordinatorSettings object and
 * this tab's controls: Populate fills the controls, IsValid flags bad input through the error
 * provider, and SaveState writes the controls back. The field _temperatureType is set in Populate
 * from the user's stored unit and later by ClientSettings_UnitsChanged. It decides which of the
 * two stored disk temperature limits, and which of the two e-mail flags, the single limit box and
 * check box stand for. Populate needs to run first; until then the unit stays at its English
 * default and the controls hold their designer values.
 */
using System;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// The health diagnostics tab of the settings: when the server checks the devices' health,
    /// who it e-mails about which findings, and the highest hard disk temperature, in the units
    /// chosen on the client tab.
    /// </summary>
    public partial class HealthDiagnostics : UserControl
    {
        /// <summary>
        /// Anything other than Metric counts as Fahrenheit in ShowHddTempMax and SaveState.
        /// </summary>
        private TemperatureType _temperatureType = TemperatureType.English;

        public HealthDiagnostics()
        {
            InitializeComponent();
        }

        public void Populate()
        {
            var service = Builder.CoordinatorSettings.Server.Service;
            string temperatureType = Builder.CoordinatorSettings.User.TemperatureType;
            // A null or empty stored unit falls back to English instead of being passed to the
            // converter.
            _temperatureType = string.IsNullOrEmpty(temperatureType) ? TemperatureType.English : TemperatureTypeConverter.GeTemperatureDisplayType(temperatureType);

            textBoxPrimaryEmail.Text = service.Diagnostic_PrimaryEmail;
            textBoxAlternateEmail.Text = service.Diagnostic_AlternateEmail;
            // NumericUpDown.Value throws when given a value above Maximum, so a longer stored
            // interval is clamped. For example, 36 stored hours with a Maximum of 24 shows as 24.
            numericUpDownPollingInterval.Value = Math.Min(numericUpDownPollingInterval.Maximum, (decimal)service.DiagnosticPolling_PollingInterval.TotalHours);
            // The picker needs a full DateTime, so the stored time of day is put on today's date;
            // SaveState reads back only the TimeOfDay part.
            dateTimePickerPollingStartTime.Value = DateTime.Today + service.DiagnosticPolling_PollingStartTimeOfDay;
            numericUpDownMaxAttempts.Value = service.DiagnosticPolling_MaxAttempts;
            numericUpDownLifeSpan.Value = Math.Min(numericUpDownLifeSpan.Maximum, (decimal)service.Diagnostic_LifeSpan.TotalDays);
            checkBoxEmailOnTotalHealth.Checked = service.Diagnostic_EmailOnTotalHealth;
            checkBoxEmailOnCamerasInAlarm.Checked = service.Diagnostic_EmailOnCamerasInAlarm;
            checkBoxEmailOnCamerasInVideoLoss.Checked = service.Diagnostic_EmailOnCamerasInVideoLoss;
            checkBoxEmailOnRecordStatus.Checked = service.Diagnostic_EmailOnRecordStatus;
            checkBoxEmailOnHddStatus.Checked = service.Diagnostic_EmailOnHddStatus;
            checkBoxEmailOnDeviceOffline.Checked = service.Diagnostic_EmailOnDeviceOffline;
            // One check box stands for both unit flags; SaveState splits it back into the flag of
            // the unit in force.
            checkBoxEmailOnHddTemp.Checked = service.Diagnostic_EmailOnHddTempCelsius || service.Diagnostic_EmailOnHddTempFahrenheit;
            ShowHddTempMax();
        }

        /// <summary>
        /// The temperature limit is shown in the units just chosen on the client tab.
        /// </summary>
        public void ClientSettings_UnitsChanged(TemperatureType temperatureType)
        {
            // An unsaved value typed into the limit box is dropped here, because the box is
            // reloaded with the stored limit of the new unit; nothing is converted between units.
            _temperatureType = temperatureType;
            ShowHddTempMax();
        }

        private void ShowHddTempMax()
        {
            var service = Builder.CoordinatorSettings.Server.Service;
            numericUpDownHddTempMax.Value = _temperatureType == TemperatureType.Metric
                ? service.Diagnostic_HddTempMaxCelsius
                : service.Diagnostic_HddTempMaxFahrenheit;
        }

        /// <summary>
        /// E-mail addresses, where given, must hold an @, and checks run at least hourly.
        /// </summary>
        public bool IsValid()
        {
            // The single & evaluates both calls, so each box gets its error mark even when the
            // first one already fails.
            bool isValid = IsEmailValid(textBoxPrimaryEmail) & IsEmailValid(textBoxAlternateEmail);
            bool isIntervalValid = numericUpDownPollingInterval.Value >= 1;
            // An empty string clears any earlier error mark.
            errorProvider.SetError(numericUpDownPollingInterval, isIntervalValid ? string.Empty : "At least one hour");
            return isValid && isIntervalValid;
        }

        private bool IsEmailValid(TextBox textBox)
        {
            string email = textBox.Text.Trim();
            // Only the presence of an @ is checked, so "a@" passes; text that is only spaces trims
            // to empty and counts as "no address".
            bool isValid = email.Length == 0 || email.Contains("@");
            errorProvider.SetError(textBox, isValid ? string.Empty : "Not a valid e-mail address");
            return isValid;
        }

        public void SaveState()
        {
            var service = Builder.CoordinatorSettings.Server.Service;
            service.Diagnostic_PrimaryEmail = textBoxPrimaryEmail.Text.Trim();
            service.Diagnostic_AlternateEmail = textBoxAlternateEmail.Text.Trim();
            // A decimal value of 1.5 becomes a span of 90 minutes.
            service.DiagnosticPolling_PollingInterval = TimeSpan.FromHours((double)numericUpDownPollingInterval.Value);
            service.DiagnosticPolling_PollingStartTimeOfDay = dateTimePickerPollingStartTime.Value.TimeOfDay;
            service.DiagnosticPolling_MaxAttempts = (int)numericUpDownMaxAttempts.Value;
            service.Diagnostic_LifeSpan = TimeSpan.FromDays((double)numericUpDownLifeSpan.Value);
            service.Diagnostic_EmailOnTotalHealth = checkBoxEmailOnTotalHealth.Checked;
            service.Diagnostic_EmailOnCamerasInAlarm = checkBoxEmailOnCamerasInAlarm.Checked;
            service.Diagnostic_EmailOnCamerasInVideoLoss = checkBoxEmailOnCamerasInVideoLoss.Checked;
            service.Diagnostic_EmailOnRecordStatus = checkBoxEmailOnRecordStatus.Checked;
            service.Diagnostic_EmailOnHddStatus = checkBoxEmailOnHddStatus.Checked;
            service.Diagnostic_EmailOnDeviceOffline = checkBoxEmailOnDeviceOffline.Checked;
            bool isMetric = _temperatureType == TemperatureType.Metric;
            // At most one of the two flags ends up true. For example, Metric with the box checked
            // gives Celsius true and Fahrenheit false.
            service.Diagnostic_EmailOnHddTempCelsius = checkBoxEmailOnHddTemp.Checked && isMetric;
            service.Diagnostic_EmailOnHddTempFahrenheit = checkBoxEmailOnHddTemp.Checked && !isMetric;
            // Only the limit of the unit in force is written; the other unit's stored limit keeps
            // its old value.
            if (isMetric)
            {
                service.Diagnostic_HddTempMaxCelsius = (int)numericUpDownHddTempMax.Value;
            }
            else
            {
                service.Diagnostic_HddTempMaxFahrenheit = (int)numericUpDownHddTempMax.Value;
            }
        }
    }
}
