// Stand-in for the device layer FenvoBex.Hal's FormTimelineGotoDate: asks for the date and time to go to.
using System;
using System.Windows.Forms;

namespace FenvoBex.Hal
{
    public class FormTimelineGotoDate : Form
    {
        private readonly DateTimePicker _time = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm:ss", Value = DateTime.Now };

        public FormTimelineGotoDate()
        {
            FormLayout.Row(FormLayout.Dialog(this, "Go to Date"), "Date and time", _time);
        }

        public DateTime StartTime
        {
            get { return _time.Value; }
        }

        public DateTime Time
        {
            get { return _time.Value; }
        }
    }
}
