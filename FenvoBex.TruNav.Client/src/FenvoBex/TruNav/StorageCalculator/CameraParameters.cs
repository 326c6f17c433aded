/*
 * Lets the user describe one camera channel by encoding, resolution, frame rate, quality, motion
 * percentage and an optional sub-stream, and estimates the storage it needs per day. Choosing an
 * encoding binds the resolution and frame-rate lists from the H.264 or H.265 StorageInfo tables.
 * Every later selection runs UpdateEstimates, which looks up the table bit rates, writes them into
 * the bit-rate spinners, flags values over the channel limit, shows gigabytes per day and raises
 * ParametersChanged. Editing a spinner directly takes the shorter GetBitRateInfo path, which keeps
 * the typed value. The _isCopy flag, set only inside CopyValuesFrom, suppresses table lookups and
 * list rebinding so copied values survive.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FenvoBex.TruNav.StorageCalculator
{
    public class CameraParameters : UserControl
    {
        private int _channelNumber;

        private RecorderType _recorderType;
        /// <summary>
        /// Channel limit in Mbps; validation multiplies it by 1000 before comparing with the kbps
        /// spinners, so 8 allows up to 8000 kbps on either stream.
        /// </summary>
        private int _bitRateMbpsMainMax;

        /// <summary>
        /// True only while CopyValuesFrom runs; while set, UpdateEstimates keeps the spinner values
        /// and the encoding handlers leave the bound lists alone.
        /// </summary>
        private bool _isCopy;
        private RecordersData recorderData = null;
        private StorageInfo storageInfoH264 = null;
        private StorageInfo storageInfoH265 = null;
        /// <summary>
        /// Fraction added on top of the raw size, so 0.25 multiplies each daily estimate by 1.25;
        /// starts at 0.
        /// </summary>
        private double _raidOverhead;

        /// <summary>
        /// PopulateQuality must follow InitializeComponent because it binds ComboBoxQuality, which
        /// InitializeComponent creates.
        /// </summary>
        public CameraParameters(StorageInfo storageinfoH264, StorageInfo storageinfoH265, RecordersData recData)
        {
            recorderData = recData;
            storageInfoH264 = storageinfoH264;
            storageInfoH265 = storageinfoH265;
            InitializeComponent();
            PopulateQuality(recorderData);
        }
        #region Properties

        /// <summary>
        /// Leaves both encoding tables null, so choosing an encoding finds no StorageInfo and the
        /// resolution and frame-rate lists keep their designer items.
        /// </summary>
        public CameraParameters()
        {
            InitializeComponent();
        }

        public RecorderType RecorderType
        {
            get
            {
                return _recorderType;
            }
            set
            {
                _recorderType = value;
            }
        }

        public int ChannelNumber
        {
            get
            {
                return _channelNumber;
            }
            // Also resets both texts, so assigning a channel number overwrites any camera name
            // typed by the user; 3 gives "Channel 3" and "Camera 3".
            set
            {
                _channelNumber = value;
                LabelChannelNumber.Text = string.Format("Channel {0}", value);
                TextBoxCameraName.Text = string.Format("Camera {0}", value);
            }
        }

        public string CameraName
        {
            get
            {
                return TextBoxCameraName.Text;
            }
        }

        public int ResolutionMainIndex
        {
            get
            {
                return ComboBoxResolutionMain.SelectedIndex;
            }
            set
            {
                ComboBoxResolutionMain.SelectedIndex = value;
            }
        }
        public string ResolutionMainText
        {
            get
            {
               return  ComboBoxResolutionMain.Text;
            }
           
        }
        public string QualityText
        {
            get
            {
               return  ComboBoxQuality.Text;
            }
           
        }
        public int FrameRateMain
        {
            get
            {
                return ComboBoxFrameRateMain.SelectedIndex;
            }
            set
            {
                ComboBoxFrameRateMain.SelectedIndex = value;
            }
        }

        public string FrameRateMainText
        {
            get
            {
                return ComboBoxFrameRateMain.Text;
            }
        }

        public int BitRateKbpsMain
        {
            get
            {
                return Convert.ToInt32(NumericUpDownBitRateMain.Value);
            }
            // Setting a different value raises the spinner's ValueChanged and so GetBitRateInfo;
            // the value must lie between 0 and the spinner's Maximum of 70000 or NumericUpDown
            // throws.
            set
            {
                NumericUpDownBitRateMain.Value = value;
            }
        }

        /// <summary>
        /// Defaults to 0, under which any positive bit rate on either stream is flagged as over the
        /// limit.
        /// </summary>
        public int BitRateMbpsMainMax
        {
            get
            {
                return _bitRateMbpsMainMax;
            }
            set
            {
                _bitRateMbpsMainMax = value;
            }
        }

        public bool IncludeSubStream
        {
            get
            {
                return CheckBoxSubStream.Checked;
            }
            set
            {
                CheckBoxSubStream.Checked = value;
            }
        }
        public string ResolutionSubStreamText
        {
            get
            {
               return ComboBoxResolutionSubStream.Text;
            }
           
        }
        public string FrameRateSubStreamText
        {
            get
            {
               return  ComboBoxFrameRateSubStream.Text;
            }
           
        }
        public int ResolutionSubStreamIndex 
        {
            get
            {
                return ComboBoxResolutionSubStream.SelectedIndex;
            }
            set
            {
                ComboBoxResolutionSubStream.SelectedIndex = value;
            }
        }
        public int VideoEncodingnSubStreamIndex
        {
            get
            {
                return ComboBoxVideoEncodingSubStream.SelectedIndex;
            }
            set
            {
                ComboBoxVideoEncodingSubStream.SelectedIndex = value;
            }
        }

        public int VideoEncodingnMainIndex
        {
            get
            {
                return ComboBoxVideoEncodingMain.SelectedIndex;
            }
            set
            {
                ComboBoxVideoEncodingMain.SelectedIndex = value;
            }
        }

        public int QualityMainIndex
        {
            get
            {
                return ComboBoxQuality.SelectedIndex;
            }
            set
            {
                ComboBoxQuality.SelectedIndex = value;
            }
        }
        public int FrameRateSubStreamIndex 
        {
            get
            {
                return ComboBoxFrameRateSubStream.SelectedIndex;
            }
            set
            {
                ComboBoxFrameRateSubStream.SelectedIndex = value;
            }
        }

        public int BitRateKbpsSubStream
        {
            get
            {
                return Convert.ToInt32(NumericUpDownBitRateSubStream.Value);
            }
            set
            {
                // The sub-stream spinner accepts 0 to 50000; a different value raises ValueChanged
                // and so GetBitRateInfo.
                NumericUpDownBitRateSubStream.Value = value;
            }
        }

        public int Motion
        {
            get
            {
                return Convert.ToInt32(NumericUpDownMotion.Value);
            }
            set
            {
                // Percentage from 0 to the spinner's default Maximum of 100, in steps of 10;
                // GetStoragePerDayGb scales the daily size by Motion/100.
                NumericUpDownMotion.Value = value;
            }
        }

        public double StoragePerDayGb
        {
            get
            {
                // Reads back what the setter formatted; the initial "<GBytes>" placeholder and any
                // unparsable text give 0.
                if (String.IsNullOrEmpty(LabelStoragePerDay.Text))
                {
                    return 0;
                }

                double storagePerDay;
                if (Double.TryParse(LabelStoragePerDay.Text, out storagePerDay))
                {
                    return storagePerDay;
                }
                return 0;
            }
            set
            {
                // Three decimals, so 42.1875 shows as 42.188 and reads back as 42.188; formatting
                // and parsing both use the current culture.
                LabelStoragePerDay.Text = string.Format("{0:0.000}", value);
            }
        }

        /// <summary>
        /// Main rate plus the sub-stream rate only while the check box is ticked, e.g. 4096 + 512 =
        /// 4608; unticked gives 4096 even if the sub spinner holds a value.
        /// </summary>
        public int BitRateKbps
        {
            get
            {
                int bitRateKbps;
                bitRateKbps = BitRateKbpsMain;

                if (IncludeSubStream)
                {
                    bitRateKbps = bitRateKbps + BitRateKbpsSubStream;
                }

                return bitRateKbps;
            }
        }

        /// <summary>
        /// Both the main and sub stream bit rate controls visibility.
        /// </summary>
        public bool SubBitRateVisible
        {
            get
            {
                return CheckBoxSubStream.Visible;
            }
            set
            {
                // Shows or hides the check box, then re-applies sub-stream control visibility and
                // recalculates through SubBitRateControlsVisible.
                CheckBoxSubStream.Visible = value;
                SubBitRateControlsVisible = value;
            }
        }

        /// <summary>
        /// Enables or disables both encoding pickers together; there is no getter.
        /// </summary>
        public bool VideoResolutionEnable
        {
            set
            {
                ComboBoxVideoEncodingMain.Enabled = value;
                ComboBoxVideoEncodingSubStream.Enabled = value;
            }
        }

        /// <summary>
        /// Only the sub-stream controls visibility.
        /// </summary>
        public bool SubBitRateControlsVisible
        {
            // Each sub-stream control is shown exactly when CheckBoxSubStream is checked, then the
            // estimate is recalculated, counting the sub-stream only while that box is checked.
            set
            {
                ComboBoxResolutionSubStream.Visible = CheckBoxSubStream.Checked;
                ComboBoxFrameRateSubStream.Visible = CheckBoxSubStream.Checked;
                NumericUpDownBitRateSubStream.Visible = CheckBoxSubStream.Checked;
                ComboBoxVideoEncodingSubStream.Visible = CheckBoxSubStream.Checked;

                UpdateEstimates();
            }
        }

        public double RaidOverhead
        {
            get
            {
                return _raidOverhead;
            }
            set
            {
                // Skips recalculation and the ParametersChanged event when the value is unchanged;
                // only an exactly equal double is skipped.
                if (_raidOverhead == value)
                {
                    return;
                }
                
                _raidOverhead = value;
                UpdateEstimates();
            }
        }

        #endregion Properties

        #region UI Callbacks

        private void ComboBoxResolution_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateEstimates();
        }

        private void ComboBoxFrameRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateEstimates();
        }

        /// <summary>
        /// Rebinding happens only when ticking the box, so unticking keeps the sub-stream lists and
        /// selections; the estimate is still recalculated through SubBitRateControlsVisible.
        /// </summary>
        private void CheckBoxSubStream_CheckedChanged(object sender, EventArgs e)
        {
            SubBitRateControlsVisible = CheckBoxSubStream.Checked;
             if (CheckBoxSubStream.Checked)
            {
                PopulateVideoEncodingSubStreamData();
             }         
        }

        private void ComboBoxResolutionSubStream_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateEstimates();
        }

        private void ComboBoxFrameRateSubStream_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateEstimates();
        }

        private void NumericUpDownMotion_ValueChanged(object sender, EventArgs e)
        {
            UpdateEstimates();
        }

        /// <summary>
        /// Calculates the per day GB estimate.
        /// </summary>
        private void UpdateEstimates()
        {
            // Clears both spinner errors first so a rate back within the limit loses its mark.
            ErrorProvider.Clear();

            // Outside a copy, the spinners are overwritten with table rates; each changed
            // assignment raises ValueChanged, so GetBitRateInfo and ParametersChanged can run
            // before this method finishes. An unchosen resolution or frame rate gives 0.
            if (_isCopy == false)
            {
                BitRateKbpsMain = GetBitRateKbpsMain();
                BitRateKbpsSubStream = GetBitRateKbpsSubStream();
            }

            if(BitRateKbpsMain > BitRateMbpsMainMax * 1000)
            {
                ErrorProvider.SetError(NumericUpDownBitRateMain, "Exceeds channel's limit");
            }

            if (BitRateKbpsSubStream > BitRateMbpsMainMax * 1000)
            {
                ErrorProvider.SetError(NumericUpDownBitRateSubStream, "Exceeds channel's limit");
            }

            // The sub-stream rate counts only while its box is ticked.
            StoragePerDayGb = GetStoragePerDayGb(BitRateKbpsMain, IncludeSubStream ? BitRateKbpsSubStream : 0);

            FireParametersChanged();
        }

        private void ButtonClear_Click(object sender, EventArgs e)
        {
            ClearResults();
        }

        /// <summary>
        /// Spinner edits keep the entered rate instead of looking up the tables, so a manual rate
        /// stands until the next selection change runs UpdateEstimates.
        /// </summary>
        private void NumericUpDownBitRateMain_ValueChanged(object sender, EventArgs e)
        {
            GetBitRateInfo();
        }

        private void NumericUpDownBitRateSubStream_ValueChanged(object sender, EventArgs e)
        {
            GetBitRateInfo();
        }

        private void ComboBoxVideoEncodingMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isCopy == false && ComboBoxVideoEncodingMain.SelectedItem != null)
            {
                // Enum.Parse on the item text throws unless the text names an EncodingType member.
                EncodingType encoding = (EncodingType)Enum.Parse(typeof(EncodingType), Convert.ToString(ComboBoxVideoEncodingMain.SelectedItem));
                StorageInfo resData = PopulateResolutionFrameRateData(encoding);
                if (resData != null)
                {
                    ComboBoxResolutionMain.DisplayMember = "Resolution";
                    ComboBoxResolutionMain.DataSource = new BindingSource(resData.ResolutionMaps, null);
              
                    // A fresh BindingContext gives this combo its own currency manager; the
                    // sub-stream frame-rate combo binds the same FrameRates list, and sharing one
                    // would move both selections together.
                    ComboBoxFrameRateMain.BindingContext = new System.Windows.Forms.BindingContext();
                    ComboBoxFrameRateMain.DataSource = resData.FrameRates;

                    // Leaves both lists unselected so the main rate stays 0 until the user picks a
                    // resolution and a frame rate.
                    ComboBoxResolutionMain.SelectedIndex = -1;
                    ComboBoxFrameRateMain.SelectedIndex = -1;
                }
              }
            UpdateEstimates();
        }

        private void ComboBoxVideoEncodingSubStream_SelectedIndexChanged(object sender, EventArgs e)
        {
            PopulateVideoEncodingSubStreamData();
        }

        private void PopulateVideoEncodingSubStreamData()
        {
            if (_isCopy == false && ComboBoxVideoEncodingSubStream.SelectedItem != null)
            {
                EncodingType encoding = (EncodingType)Enum.Parse(typeof(EncodingType), Convert.ToString(ComboBoxVideoEncodingSubStream.SelectedItem));
                StorageInfo resData = PopulateResolutionFrameRateData(encoding);
                if (resData != null)
                {
                    ComboBoxResolutionSubStream.DisplayMember = "Resolution";
                    // Sub-stream resolutions come from SupportedSubStreams, not from
                    // ResolutionMaps.
                    ComboBoxResolutionSubStream.DataSource = new BindingSource(resData.SupportedSubStreams, null);
              
                    ComboBoxFrameRateSubStream.BindingContext = new System.Windows.Forms.BindingContext();
                    ComboBoxFrameRateSubStream.DataSource = resData.FrameRates;

                    // Each reset runs its combo's handler and so UpdateEstimates, leaving the
                    // sub-stream rate at 0 until both are picked again.
                    ComboBoxFrameRateSubStream.SelectedIndex = -1;
                    ComboBoxResolutionSubStream.SelectedIndex = -1;
                }
              }
            UpdateEstimates();
        }
        #endregion UI Callbacks

        #region Estimated Storage

        /// <summary>
        /// Calculates and displays the bit rate and storage per day.
        /// </summary>
        private void GetBitRateInfo()
        {
            // Same validation and storage steps as UpdateEstimates but without table lookups, so
            // it never writes the spinners and cannot re-trigger itself.
            SetErrorProvider();

            int mainBitRateKbps = BitRateKbpsMain;
            int subStreamBitRateKbps = IncludeSubStream ? BitRateKbpsSubStream : 0;
            StoragePerDayGb = GetStoragePerDayGb(mainBitRateKbps, subStreamBitRateKbps);

            FireParametersChanged();
        }

        private void SetErrorProvider()
        {
            ErrorProvider.Clear();

            if (BitRateKbpsMain > BitRateMbpsMainMax * 1000)
            {
                ErrorProvider.SetError(NumericUpDownBitRateMain, "Exceeds channel's limit");
            }

            if (BitRateKbpsSubStream > BitRateMbpsMainMax * 1000)
            {
                ErrorProvider.SetError(NumericUpDownBitRateSubStream, "Exceeds channel's limit");
            }
        }

        /// <summary>
        /// kbps × 86400 s × motion/100 ÷ 8 gives kilobytes, times (1 + overhead), then ÷ 1024 twice
        /// gives gigabytes. Example: 4096 kbps, motion 100, overhead 0 gives 4096 × 86400 / 8 /
        /// 1048576 = 42.1875; motion 50 halves it to 21.09375.
        /// </summary>
        private double GetStoragePerDayGb(int mainBitRateKbps, int subStreamBitRateKbps)
        {
            long bitRateKbps = mainBitRateKbps + subStreamBitRateKbps;
            // A zero total skips the formula and returns 0.
            if (bitRateKbps == 0)
            {
                return 0;
            }

            // 3600L makes the seconds product long arithmetic before the double factors join.
            return bitRateKbps * 3600L * 24 * Convert.ToDouble(NumericUpDownMotion.Value) / 100.0 / 8.0 * (1.0 + RaidOverhead) / (1024.0) / (1024.0);
        }

        public void ClearResults()
        {
            // Re-assigning the number resets the channel label and restores the default camera
            // name.
            ChannelNumber = ChannelNumber;
            // Each reset fires its control's handler, so the estimate is recalculated several
            // times while clearing.
            ComboBoxResolutionMain.SelectedIndex = -1;
            ComboBoxFrameRateMain.SelectedIndex = -1;
            // Back to the first quality entry; index 1 is the one that raises rates in
            // GetBitRateKbpsMain.
            ComboBoxQuality.SelectedIndex = 0;
            BitRateKbpsMain = 0;
            CheckBoxSubStream.Checked = false;
            ComboBoxResolutionSubStream.SelectedIndex = -1;
            ComboBoxFrameRateSubStream.SelectedIndex = -1;
            BitRateKbpsSubStream = 0;
            NumericUpDownMotion.Value = 100;
            // Triggers a recalculation only if the overhead was non-zero.
            RaidOverhead = 0;

            // Encodings return to the first entry only when one is selected; a different index
            // rebinds the lists through the encoding handlers.
            if (ComboBoxVideoEncodingSubStream.SelectedIndex > -1)
            {
                ComboBoxVideoEncodingSubStream.SelectedIndex = 0;
            }

            if (ComboBoxVideoEncodingMain.SelectedIndex > -1)
            {
                ComboBoxVideoEncodingMain.SelectedIndex = 0;
            }
        }

        public void CopyValuesFrom(CameraParameters cameraParameters)
        {
            // The encoding indexes are assigned first, so their handlers bind the matching
            // resolution and frame rate lists. The flag is set after that, before the other
            // indexes are copied.
            VideoEncodingnMainIndex = cameraParameters.VideoEncodingnMainIndex;
            VideoEncodingnSubStreamIndex = cameraParameters.VideoEncodingnSubStreamIndex;
            this._isCopy = true;

            // Main parameters
            ResolutionMainIndex = cameraParameters.ResolutionMainIndex;
            // Each index assignment runs UpdateEstimates, which with the flag set keeps the
            // spinner values instead of looking up the tables.
            FrameRateMain = cameraParameters.FrameRateMain;
            QualityMainIndex = cameraParameters.QualityMainIndex;
            /*End of main parameters*/

            Motion = cameraParameters.Motion;
            BitRateKbpsMain = cameraParameters.BitRateKbpsMain;
            // SubStream parameters
            IncludeSubStream = cameraParameters.IncludeSubStream;
            // Ticking the box above runs CheckedChanged, whose rebinding is skipped while the flag
            // is set, so these indexes apply to the lists bound by the encoding copy.
            ResolutionSubStreamIndex = cameraParameters.ResolutionSubStreamIndex;
            FrameRateSubStreamIndex = cameraParameters.FrameRateSubStreamIndex;
            BitRateKbpsSubStream = cameraParameters.BitRateKbpsSubStream;
            // End of sunStream parameters

            UpdateEstimates();
            // Cleared only after the final UpdateEstimates, so that run also keeps the copied
            // rates.
            this._isCopy = false;
        }
        /// <summary>
        /// Any encoding other than H265 or H264 falls back to the H.264 table. The result is null
        /// when the control was built without tables, and callers skip rebinding then.
        /// </summary>
        private StorageInfo PopulateResolutionFrameRateData(EncodingType videoEncoding)
        {
            StorageInfo storageData = new StorageInfo();
            switch (videoEncoding)
            {
                case EncodingType.H265:
                    storageData = storageInfoH265;
                    break;
                case EncodingType.H264:
                    storageData = storageInfoH264;
                    break;
                default:
                    storageData = storageInfoH264;
                    break;
            }
            return storageData;
        }
        /// <summary>
        /// Both encoding pickers bind one list but get separate BindingContexts, so choosing an
        /// encoding in one does not move the other.
        /// </summary>
        public void PopulateEncoding(List<string> videoEncoding)
        {         
            ComboBoxVideoEncodingMain.BindingContext = new System.Windows.Forms.BindingContext();
            ComboBoxVideoEncodingMain.DataSource = videoEncoding;
            
            ComboBoxVideoEncodingSubStream.BindingContext = new System.Windows.Forms.BindingContext();
            ComboBoxVideoEncodingSubStream.DataSource = videoEncoding;
            

        }

        /// <summary>
        /// Does nothing without quality data, leaving ComboBoxQuality with the designer's two
        /// entries; otherwise binds QualityTypes and selects the first.
        /// </summary>
        private void PopulateQuality(RecordersData recorderData)
        {
            
            if (recorderData == null || recorderData.Quality == null)
                return;

            ComboBoxQuality.BindingContext = new System.Windows.Forms.BindingContext();
            ComboBoxQuality.DataSource = recorderData.Quality.QualityTypes;


            ComboBoxQuality.SelectedIndex = 0;
        }

        /// <summary>
        /// The frame-rate index picks the entry of the chosen resolution's BitRates, so that list
        /// must run parallel to the frame-rate list or the index falls out of range. Returns 0
        /// until both are chosen.
        /// </summary>
        public int GetBitRateKbpsMain()
        {
            int bitRate = 0;

            ResolutionMap selectedValue =  (ResolutionMap) ComboBoxResolutionMain.SelectedValue;

            int frameRateIndex = ComboBoxFrameRateMain.SelectedIndex;
            if (frameRateIndex > -1 && selectedValue != null)
            {
                bitRate = selectedValue.BitRates[frameRateIndex];
            }
            //if quality is Highest then 2.5 times of default brbps will be calculated.
            if(ComboBoxQuality.SelectedIndex == 1)
                bitRate =  Convert.ToInt32(bitRate * 2.5);

            // After the Highest multiplier, Convert.ToInt32 rounds halves to even: 1001 kbps
            // becomes 2502, not 2503.
            return bitRate;
        }

        /// <summary>
        /// Same lookup for the sub-stream, without the quality multiplier.
        /// </summary>
        public int GetBitRateKbpsSubStream()
        {
            int bitRate = 0;
            ResolutionMap selectedValue =   (ResolutionMap)ComboBoxResolutionSubStream.SelectedValue;
            int frameRateIndex = ComboBoxFrameRateSubStream.SelectedIndex;
            if (frameRateIndex > -1 && selectedValue != null)
            {
                bitRate = selectedValue.BitRates[frameRateIndex];
            }

            return bitRate;
        }
        #endregion Estimate Storage

        public delegate void UniveralHandler();
        public event UniveralHandler ParametersChanged;
        /// <summary>
        /// Invokes subscribers synchronously on the caller's thread; with none attached nothing
        /// happens.
        /// </summary>
        public void FireParametersChanged()
        {
           
            if (this.ParametersChanged != null)
            {
                this.ParametersChanged();
            }
        }

        /// <summary>
        /// Quality changes recompute through UpdateEstimates, which reapplies the multiplier in
        /// GetBitRateKbpsMain.
        /// </summary>
        private void ComboBoxQuality_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateEstimates();
        }

    }
}
