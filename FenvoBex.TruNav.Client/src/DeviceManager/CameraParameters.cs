/*
 * Holds one camera channel's recording settings as a row of inputs and turns them into an
 * estimated bit rate and storage per day. Picking an encoding chooses the H.264 or H.265
 * StorageInfo, which fills the resolution and frame-rate lists. The selected resolution's
 * ResolutionMap and the frame-rate index then give the bit rate. UpdateEstimates writes those
 * rates into the numeric inputs, flags rates over the channel limit, recomputes gigabytes per day
 * and raises ParametersChanged. The _isCopy flag stops those lookups from overwriting values while
 * CopyValuesFrom copies another row. Leaving the password box starts a background snapshot fetch
 * that fills the thumbnail and a hover popup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DeviceManager
{
    public partial class CameraParameters : UserControl
    {
        int _channelNumber;
        private RecorderType _recorderType;
        /// <summary>
        /// Channel limit in Mbps. Checks multiply it by 1000 to compare with kbps rates, so while
        /// it stays 0 any positive rate is flagged.
        /// </summary>
        private int _bitRateMbpsMainMax;
        /// <summary>
        /// True only inside CopyValuesFrom. Handlers then skip the table lookups and list rebinding
        /// so copied values survive.
        /// </summary>
        private bool _isCopy = false;
        private RecordersData recorderData = null;
        private StorageInfo storageInfoH264 = null;
        private StorageInfo storageInfoH265 = null;
        private CamerasData cameraData = null;
        private string _model;
        /// <summary>
        /// Used as a fraction, added to 1.0 in GetStoragePerDayGb, so 0.2 scales storage by 1.2.
        /// </summary>
        private double _raidOverhead = 0;
        /// <summary>
        /// Written by the background worker and read by the completion handler and the hover popup.
        /// </summary>
        public Image _snapShot = null;
        private string _errorMessage = string.Empty;
        /// <summary>
        /// One popup form reused on every hover. It is shown modally, so Close hides it and it can
        /// be shown again.
        /// </summary>
        private Form _formPopupImage = new Form();

        /// <summary>
        /// The recorder data must be stored before PopulateQuality runs, because it binds the
        /// quality list from it. The encoding StorageInfo objects are only read later, when an
        /// encoding is selected.
        /// </summary>
        public CameraParameters(StorageInfo storageinfoH264, StorageInfo storageinfoH265, RecordersData recData, CamerasData cameradata)
        {
            recorderData = recData;
            storageInfoH264 = storageinfoH264;
            storageInfoH265 = storageinfoH265;
            cameraData = cameradata;
            InitializeComponent();
            PopulateQuality(recorderData);
            // Each time focus leaves the password box, a new snapshot attempt starts once IP, user
            // name and password are all filled in.
            textBoxPassword.Leave += (sender, e) => LoadThumbnailAsync();
        }

        /// <summary>
        /// Builds the controls only. There is no quality binding, no storage data and no thumbnail
        /// hook, so encoding changes have no lists to load.
        /// </summary>
        public CameraParameters()
        {
            InitializeComponent();
        }

        public RecorderType RecorderType
        {
            get { return _recorderType; }
            set { _recorderType = value; }
        }

        public int ChannelNumber
        {
            get { return _channelNumber; }
            set
            { 
                _channelNumber = value;
                // The label is rebuilt from the number on each set, which is what ClearResults
                // relies on.
                LabelChannelNumber.Text = "Channel " + value;
            }
        }

        public string Model
        {
            get { return _model; }
            set { _model = value; }
        }

        public bool EnableConnectionInfoInput
        {
            set
            {
                textBoxIpAddress.Enabled = value;
                textBoxPort.Enabled = value;
                textBoxUsername.Enabled = value;
                textBoxPassword.Enabled = value;
            }
        }

        /// <summary>
        /// These connection properties pass text straight through to the boxes with no validation.
        /// </summary>
        public string IpAddress
        {
            get { return textBoxIpAddress.Text; }
            set { textBoxIpAddress.Text = value; }
        }

        public string CameraNamecheck
        {
            get { return TextBoxCameraName.Text; }
            set { TextBoxCameraName.Text = value; }
        }

        public string Port
        {
            get { return textBoxPort.Text; }
            set { textBoxPort.Text = value; }
        }

        public string Username
        {
            get { return textBoxUsername.Text; }
            set { textBoxUsername.Text = value; }
        }

        public string Password
        {
            get { return textBoxPassword.Text; }
            set { textBoxPassword.Text = value; }
        }

        // Gets camera name
        public string CameraName
        {
            get { return TextBoxCameraName.Text; }
        }

        public int ResolutionMainIndex
        {
            get { return ComboBoxResolutionMain.SelectedIndex; }
            set { ComboBoxResolutionMain.SelectedIndex = value; }
        }

        public string ResolutionMainText
        {
            get { return ComboBoxResolutionMain.Text; }
            set { ComboBoxResolutionMain.Text = value; }
        }

        public string QualityText
        {
            get { return ComboBoxQuality.Text; }
        }

        public int FrameRateMain
        {
            get { return ComboBoxFrameRateMain.SelectedIndex; }
            set { ComboBoxFrameRateMain.SelectedIndex = value; }
        }

        public string FrameRateMainText
        {
            get { return ComboBoxFrameRateMain.Text; }
            set { ComboBoxFrameRateMain.Text = value; }
        }

        public int BitRateKbpsMain
        {
            get { return Convert.ToInt32(NumericUpDownBitRateMain.Value); }
            // NumericUpDown throws ArgumentOutOfRangeException outside its Minimum..Maximum range,
            // which is 0..70000 here and 0..50000 for the sub-stream.
            set { NumericUpDownBitRateMain.Value = value; }
        }

        public int BitRateMbpsMainMax
        {
            get { return _bitRateMbpsMainMax; }
            set { _bitRateMbpsMainMax = value; }
        }

        public bool IncludeSubStream
        {
            get { return CheckBoxSubStream.Checked; }
            set { CheckBoxSubStream.Checked = value; }
        }

        public string ResolutionSubStreamText
        {
            get { return ComboBoxResolutionSubStream.Text; }
            set { ComboBoxResolutionSubStream.Text = value; }
        }

        public string FrameRateSubStreamText
        {
            get { return ComboBoxFrameRateSubStream.Text; }
        }

        public int ResolutionSubStreamIndex
        {
            get { return ComboBoxResolutionSubStream.SelectedIndex; }
            set { ComboBoxResolutionSubStream.SelectedIndex = value; }
        }

        public string VideoEncodingnSubStreamText
        {
            get { return ComboBoxVideoEncodingSubStream.Text; }
        }

        public string VideoEncodingnMainText
        {
            get { return ComboBoxVideoEncodingMain.Text; }
        }

        public int VideoEncodingnSubStreamIndex
        {
            get { return ComboBoxVideoEncodingSubStream.SelectedIndex; }
            set { ComboBoxVideoEncodingSubStream.SelectedIndex = value; }
        }

        public int VideoEncodingnMainIndex
        {
            get { return ComboBoxVideoEncodingMain.SelectedIndex; }
            set { ComboBoxVideoEncodingMain.SelectedIndex = value; }
        }

        public int QualityMainIndex
        {
            get { return ComboBoxQuality.SelectedIndex; }
            set { ComboBoxQuality.SelectedIndex = value; }
        }

        public int FrameRateSubStreamIndex
        {
            get { return ComboBoxFrameRateSubStream.SelectedIndex; }
            set { ComboBoxFrameRateSubStream.SelectedIndex = value; }
        }

        public int BitRateKbpsSubStream
        {
            get { return Convert.ToInt32(NumericUpDownBitRateSubStream.Value); }
            set { NumericUpDownBitRateSubStream.Value = value; }
        }

        public int Motion
        {
            get { return Convert.ToInt32(NumericUpDownMotion.Value); }
            // Range is 0..100 with a step of 10. It is used as a percentage of the day spent
            // recording.
            set { NumericUpDownMotion.Value = value; }
        }

        public double StoragePerDayGb
        {
            get
            {
                // An empty label, or the design-time placeholder text that does not parse, reads
                // as 0.
                if (String.IsNullOrEmpty(LabelStoragePerDay.Text))
                    return 0;
                double storagePerDayGb = 0.0;
                if (double.TryParse(LabelStoragePerDay.Text, out storagePerDayGb))
                    return storagePerDayGb;
                else
                    return 0;
            }
            // Stored with three decimals and parsed back by the getter under the same culture.
            set { LabelStoragePerDay.Text = String.Format("{0:0.000}",value);}
        }

        /// <summary>
        /// Total recorded rate. The sub-stream rate counts only while its checkbox is ticked; for
        /// example, 4000 + 512 gives 4512, or 4000 when it is unticked.
        /// </summary>
        public int BitRateKbps
        {
            get
            {
                int bitRateKbps = BitRateKbpsMain;
                if (!IncludeSubStream)
                    return bitRateKbps;

                return bitRateKbps + BitRateKbpsSubStream;
            }
        }

        public bool SubBitRateVisible
        {
            get { return CheckBoxSubStream.Visible; }
            // The checkbox follows value, but the sub-stream inputs follow the checkbox's Checked
            // state through SubBitRateControlsVisible.
            set 
            { 
                CheckBoxSubStream.Visible = value;
                SubBitRateControlsVisible = value;
            }
        }

        public bool VideoResolutionEnable
        {
            set
            {
                ComboBoxVideoEncodingMain.Enabled = value;
                ComboBoxVideoEncodingSubStream.Enabled = value;
            }
        }

        public bool SubBitRateControlsVisible
        {
            // value is ignored. The sub-stream inputs are shown only while the checkbox is ticked,
            // and the estimates are then recomputed.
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
            get { return _raidOverhead; }
            set
            {
                // Skips the recalculation when the overhead does not change.
                if (_raidOverhead == value)
                    return;

                _raidOverhead = value;
                UpdateEstimates();
            }
        }

        private void ComboBoxResolution_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateEstimates();
        }

        private void ComboBoxFrameRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateEstimates();
        }

        private void CheckBoxSubStream_CheckedChanged(object sender, EventArgs e)
        {
            // Showing or hiding the sub-stream inputs also runs UpdateEstimates.
            SubBitRateControlsVisible = CheckBoxSubStream.Checked;
            if (CheckBoxSubStream.Checked)
                PopulateVideoEncodingSubStreamData();
            else
            {
                // Clearing both selections makes their handlers recompute, so the sub-stream bit
                // rate falls back to 0.
                ComboBoxFrameRateSubStream.SelectedIndex = -1;
                ComboBoxResolutionSubStream.SelectedIndex = -1;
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
        /// Central recalculation that every selection handler calls.
        /// </summary>
        private void UpdateEstimates()
        {
            ErrorProvider.Clear();
            // Outside a copy, the numeric inputs are replaced by table lookups, so manual edits
            // are lost on the next selection change. A changed value also raises ValueChanged, so
            // GetBitRateInfo may raise ParametersChanged as well.
            if (!_isCopy)
            {
                BitRateKbpsMain = GetBitRateKbpsMain();

                BitRateKbpsSubStream = GetBitRateKbpsSubStream();
            }
            // Error provider update.
            if (BitRateKbpsMain > BitRateMbpsMainMax * 1000)
            {
                ErrorProvider.SetError(NumericUpDownBitRateMain, "Exceeds channel's limit");
            }

            if (BitRateKbpsSubStream > BitRateMbpsMainMax * 1000)
            {
                ErrorProvider.SetError(NumericUpDownBitRateSubStream, "Exceeds channel's limit");
            }

            // The sub-stream rate is passed whether or not it is included; it is 0 once its
            // selections are cleared.
            StoragePerDayGb = GetStoragePerDayGb(BitRateKbpsMain, BitRateKbpsSubStream);

            FireParametersChanged();
        }

        private void ButtonClear_Click(object sender, EventArgs e)
        {
            ClearResults();
        }

        private void NumericUpDownBitRateMain_ValueChanged(object sender, EventArgs e)
        {
            // Manual edits skip the table lookup and only refresh the errors, the storage figure
            // and the event.
            GetBitRateInfo();
        }

        private void NumericUpDownBitRateSubStream_ValueChanged(object sender, EventArgs e)
        {
            GetBitRateInfo();
        }

        private void ComboBoxVideoEncodingMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While copying, or when nothing is selected, the lists are left alone and only the
            // estimates refresh.
            if (_isCopy == false && ComboBoxVideoEncodingMain.SelectedItem != null) 
            {
                // Enum.Parse throws ArgumentException unless the item text names an EncodingType
                // member.
                EncodingType videoEncoding = (EncodingType)Enum.Parse(typeof(EncodingType), Convert.ToString(ComboBoxVideoEncodingMain.SelectedItem));
                StorageInfo storageInfo = PopulateResolutionFrameRateData(videoEncoding);
                // A named row gets lists cut to its camera's maximums. An unnamed row gets the
                // full lists with no resolution selected.
                if (!String.IsNullOrEmpty(CameraName))
                    GetCameraData(storageInfo);
                else if (storageInfo != null)
               {
                    PopulateResolution(storageInfo.ResolutionMaps, storageInfo.FrameRates);
                    ComboBoxResolutionMain.SelectedIndex = -1;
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
            // Guarded like the main encoding handler. It also runs when the sub-stream checkbox is
            // ticked.
            if (_isCopy == false && ComboBoxVideoEncodingSubStream.SelectedItem != null) 
            {
                EncodingType videoEncoding = (EncodingType)Enum.Parse(typeof(EncodingType), Convert.ToString(ComboBoxVideoEncodingSubStream.SelectedItem));
                StorageInfo storageInfo = PopulateResolutionFrameRateData(videoEncoding);
                if (storageInfo != null)
                {
                    ComboBoxResolutionSubStream.DisplayMember = "Resolution";
                    // DisplayMember is set before binding, so the items show the Resolution text
                    // while SelectedValue stays the whole ResolutionMap.
                    ComboBoxResolutionSubStream.DataSource = new BindingSource(storageInfo.SupportedSubStreams, null);

                    // A separate BindingContext keeps this combo's position from following other
                    // combos bound to the same FrameRates list.
                    ComboBoxFrameRateSubStream.BindingContext = new BindingContext();
                    // The full frame-rate list is bound without trimming, which is why
                    // GetBitRateKbpsSubStream indexes BitRates directly.
                    ComboBoxFrameRateSubStream.DataSource = storageInfo.FrameRates;
                    if (CheckBoxSubStream.Checked)
                    {
                        if (ComboBoxFrameRateSubStream.Items.Count > 0)
                        {
                            string value = ComboBoxFrameRateSubStream.Items[0].ToString();
                            // The default is half the list's top rate: a list headed by "30"
                            // selects "15", and one headed by "25" selects "12.5".
                            if (value == "30")
                            {
                                ComboBoxFrameRateSubStream.SelectedItem = "15";
                            }
                            else if (value == "25")
                            {
                                ComboBoxFrameRateSubStream.SelectedItem = "12.5";
                            }
                        }
                        else
                        {
                            ComboBoxFrameRateSubStream.SelectedIndex = -1;
                        }

                        if (ComboBoxResolutionSubStream.Items.Count > 0)
                        {
                            // Selects the fourth entry of the supported sub-stream list as the
                            // default, or the last entry when the list is shorter.
                            ComboBoxResolutionSubStream.SelectedIndex = Math.Min(3, ComboBoxResolutionSubStream.Items.Count - 1);
                        }
                        else
                        {
                            ComboBoxResolutionSubStream.SelectedIndex = -1;
                        }
                    }
                    else
                    {
                        ComboBoxFrameRateSubStream.SelectedIndex = -1;
                        ComboBoxResolutionSubStream.SelectedIndex = -1;
                    }  
                }
            }
            UpdateEstimates();
        }

        /// <summary>
        /// Used when a bit rate is edited directly. Unlike UpdateEstimates, it counts the
        /// sub-stream only while it is included.
        /// </summary>
        private void GetBitRateInfo()
        {
            SetErrorProvider();

            int bitRateKbpsMain = BitRateKbpsMain;
            int bitRateKbpsSubStream = IncludeSubStream ? BitRateKbpsSubStream : 0;
            StoragePerDayGb = GetStoragePerDayGb(bitRateKbpsMain, bitRateKbpsSubStream);
            FireParametersChanged();
        }

        /// <summary>
        /// Both streams are checked against the same channel limit. For example, with a limit of 8
        /// Mbps, a 9000 kbps rate is flagged.
        /// </summary>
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
        /// Example: 4096 kbps in total at 100% motion with no overhead gives 4096 × 86400 / 8 /
        /// 10^6 = 44.2368 GB. At 50% motion it gives 22.1184 GB.
        /// </summary>
        private double GetStoragePerDayGb(int mainBitRateKbps, int subStreamBitRateKbps)
        {
            // Two ints whose sum fits within the input maximums, 70000 + 50000. A zero total
            // returns before the formula.
            long totalBitRateKbps = mainBitRateKbps + subStreamBitRateKbps;
            if (totalBitRateKbps == 0)
                return 0;

            // storage per day per camera = bit rate × 3600 × 24 × Motion percentage/8 ×(1 + RAID Overhead%) / 1000 / 1000

            return ((double)totalBitRateKbps) * 3600 * 24 * (Convert.ToDouble(NumericUpDownMotion.Value)) / 100.0 / 8 * (1.0 + RaidOverhead) / 1000.0 / 1000.0;
        }

        /// <summary>
        /// Each assignment can raise its control's change handler, so the estimates recompute
        /// several times while clearing.
        /// </summary>
        public void ClearResults()
        {

            // Reassigning rewrites the label from the stored number.
            ChannelNumber = ChannelNumber;
            ComboBoxResolutionMain.SelectedIndex = -1;
            ComboBoxFrameRateMain.SelectedIndex = -1;
            ComboBoxQuality.SelectedIndex = 0;
            BitRateKbpsMain = 0;
            CheckBoxSubStream.Checked = false;
            ComboBoxResolutionSubStream.SelectedIndex = -1;
            ComboBoxFrameRateSubStream.SelectedIndex = -1;
            BitRateKbpsSubStream = 0;
            NumericUpDownMotion.Value = 100;
            // Recalculates only if the overhead was not already 0.
            RaidOverhead = 0;
            // Resets to the first encoding only if one was selected. The encoding handler, and the
            // list reload it does, runs only if the index actually changes.
            if(ComboBoxVideoEncodingSubStream.SelectedIndex > -1)
                ComboBoxVideoEncodingSubStream.SelectedIndex = 0;
            if (ComboBoxVideoEncodingMain.SelectedIndex > -1)
                ComboBoxVideoEncodingMain.SelectedIndex = 0;
        }

        /// <summary>
        /// Copies another row's settings into this one and returns false only when its main
        /// resolution or frame rate text cannot be matched. A row with no name and no IP address is
        /// left unchanged and reports true.
        /// </summary>
        public bool CopyValuesFrom(CameraParameters cameraParameters)
        {
            if(String.IsNullOrEmpty(CameraName) && String.IsNullOrEmpty(IpAddress))
           {
                return true;
            }

            // Must be reset on every exit after this point, or later selections would stop
            // updating the bit rates.
            _isCopy = true;
            string oldMainResolution = ResolutionMainText;
            string oldMainFrameRate = FrameRateMainText;
            ResolutionMainText = cameraParameters.ResolutionMainText;
            FrameRateMainText = cameraParameters.FrameRateMainText;
            // Reading the texts back shows whether this row's lists hold the source's main
            // resolution and frame rate. If not, the old texts are restored and nothing else is
            // copied.
            if (ResolutionMainText != cameraParameters.ResolutionMainText || FrameRateMainText != cameraParameters.FrameRateMainText)
            {
                ResolutionMainText = oldMainResolution;
                FrameRateMainText = oldMainFrameRate;
                _isCopy = false;
                return false;
            }
            // The rest is copied by index, so both rows must have their lists in the same order.
            // The camera name and IP address are not copied.
            VideoEncodingnMainIndex = cameraParameters.VideoEncodingnMainIndex;
            QualityMainIndex = cameraParameters.QualityMainIndex;
            Motion = cameraParameters.Motion;
            BitRateKbpsMain = cameraParameters.BitRateKbpsMain;
            Port = cameraParameters.Port;
            Username = cameraParameters.Username;
            Password = cameraParameters.Password;
            IncludeSubStream = cameraParameters.IncludeSubStream;
            ResolutionSubStreamIndex = cameraParameters.ResolutionSubStreamIndex;
            FrameRateSubStreamIndex = cameraParameters.FrameRateSubStreamIndex;
            BitRateKbpsSubStream = cameraParameters.BitRateKbpsSubStream;
            VideoEncodingnSubStreamIndex = cameraParameters.VideoEncodingnSubStreamIndex;
            // Runs with _isCopy still set, so the copied bit rates are kept while the errors and
            // storage figure refresh.
            UpdateEstimates();
            _isCopy = false;

            return true;
        }

        private StorageInfo PopulateResolutionFrameRateData(EncodingType videoEncoding)
        {
            // Fetch the data for the camera from the H.264 or H.265 storage information.
            StorageInfo storageInfo = new StorageInfo();
            // Any encoding other than H.265 uses the H.264 data. The result is null if that
            // StorageInfo was not supplied.
            switch (videoEncoding)
            {
                case EncodingType.H265:
                    storageInfo = storageInfoH265;
                    break;
                case EncodingType.H264:
                    storageInfo = storageInfoH264;
                    break;
                default:
                    storageInfo = storageInfoH264;
                    break;
            }
            return storageInfo;

        }

        public void PopulateEncoding(List<string> videoEncoding)
        {
            // Sorts the caller's list in place.
            videoEncoding.Sort();
            // Each combo gets its own BindingContext because both bind the same list. A shared
            // context would make choosing an encoding in one combo move the other.
            ComboBoxVideoEncodingMain.BindingContext = new BindingContext();
            ComboBoxVideoEncodingMain.DataSource = videoEncoding;

            ComboBoxVideoEncodingSubStream.BindingContext = new BindingContext();
            ComboBoxVideoEncodingSubStream.DataSource = videoEncoding;
        }
        
        private void PopulateQuality(RecordersData recorderData)
        {
            // With no recorder data or quality types, the design-time "Medium"/"Highest" items
            // stay in place.
            if (recorderData == null || recorderData.Quality == null)
                return;
            ComboBoxQuality.BindingContext = new BindingContext();
            ComboBoxQuality.DataSource = recorderData.Quality.QualityTypes;
            // GetBitRateKbpsMain treats index 1 as the high-quality entry, whatever text the bound
            // list puts there.
            ComboBoxQuality.SelectedIndex = 0;
        }

        /// <summary>
        /// Each map's BitRates lines up one to one with the full frame-rate list. The bound list may
        /// drop leading entries, so the combo's index is shifted by the number dropped.
        /// </summary>
        public int GetBitRateKbpsMain()
        {
            int bitRateKbpsMain = 0;
            // SelectedValue is the bound ResolutionMap, because no ValueMember is set. When it is
            // null, the rate stays 0.
            ResolutionMap resolutionMapmain = (ResolutionMap)ComboBoxResolutionMain.SelectedValue;
            int selectedindex = ComboBoxFrameRateMain.SelectedIndex;
            if (selectedindex > -1 && resolutionMapmain != null)
            {
                // Example: 22 bit rates with 18 listed frame rates gives an offset of 4, so index
                // 0 reads BitRates[4].
                bitRateKbpsMain = resolutionMapmain.BitRates[selectedindex + (resolutionMapmain.BitRates.Count - ComboBoxFrameRateMain.Items.Count)];
            }

            //If its High Quality, Multiply it with Quality Factor 
            if (ComboBoxQuality.SelectedIndex == 1)
            {
                // Example: 2000 kbps becomes 5000. Convert.ToInt32 rounds halves to even, so 1001
                // × 2.5 = 2502.5 gives 2502.
                bitRateKbpsMain = Convert.ToInt32(bitRateKbpsMain * 2.5);
            }
            return bitRateKbpsMain;
        }
        public int GetBitRateKbpsSubStream()
        {
            int bitRateKbpsSubStream = 0;
            ResolutionMap resolutionMapSubStream = (ResolutionMap)ComboBoxResolutionSubStream.SelectedValue;
            int selectedindex = ComboBoxFrameRateSubStream.SelectedIndex;
            if (selectedindex > -1 && resolutionMapSubStream != null)
            {
                // There is no offset, because the sub-stream frame-rate combo is bound to the
                // full, untrimmed list.
                bitRateKbpsSubStream = resolutionMapSubStream.BitRates[selectedindex];
            }
            return bitRateKbpsSubStream;
        }

        public delegate void UniveralHandler();
        public event UniveralHandler ParametersChanged;
        public void FireParametersChanged()
        {
            // With no subscribers, nothing happens.
            if (ParametersChanged != null)
            {
                ParametersChanged();
            }
        }

        private void ComboBoxQuality_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateEstimates();
        }

        // Loads the snapshot asynchronously
        public void LoadThumbnailAsync()
        {
            // Each trimmed field must be non-empty. Otherwise no fetch starts and the thumbnail
            // tooltip explains why.
            if ((textBoxIpAddress.Text.Trim() != String.Empty) && (textBoxUsername.Text.Trim() != String.Empty) && (textBoxPassword.Text.Trim() != String.Empty))
            {
                // The previous result and error are cleared first, so the completion handler sees
                // only this attempt's outcome.
                _errorMessage = String.Empty;
                _snapShot = null;
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += Worker_DoWork;
                worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
                // BackgroundWorker raises RunWorkerCompleted on the UI thread that started it, so
                // the completion handler can update controls.
                worker.RunWorkerAsync();
            }
            else
            {
                toolTipMessage.SetToolTip(pictureBoxThumbnail, "Username, password and IPAddress should not be empty");
            }
        }

        // Show error image if camera snapshot is not working
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A missing snapshot shows the failure image with the stored message as its tooltip.
            // That message is empty if no exception was recorded.
            if (_snapShot != null)
            { 
                pictureBoxThumbnail.Image = _snapShot;
            }
            else
            {
                pictureBoxThumbnail.Image = Builder.CoordinatorDeviceManager.GetBitMapImage("Image_LoadFailed.png");
                toolTipMessage.SetToolTip(pictureBoxThumbnail, _errorMessage);
            }
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Tries port 80 first, then on any exception port 8000 through the other API. Only the
            // second failure's message is kept, and a null result without an exception skips the
            // fallback.
            try
            {
                _snapShot = IsApi.ExportSnapshotLive(textBoxIpAddress.Text, 80, textBoxUsername.Text, textBoxPassword.Text);
            }
            catch
            {
                try
                {
                    _snapShot = Builder.CoordinatorDeviceManager.ExportSnapshotLive(textBoxIpAddress.Text, 8000, textBoxUsername.Text, textBoxPassword.Text);
                }
                catch(Exception ex)
                {
                    _errorMessage = ex.Message;
                }
            }
        }


        private void PictureBox_MouseLeave(object sender, EventArgs e)
        {
            // Closing the modal popup ends ShowDialog in the hover handler.
            _formPopupImage.Close();

        }

        private void GetCameraData(StorageInfo storageInfo)
        {
            // Takes the first camera whose Model contains this row's name as a case-sensitive
            // substring.
            Camera CameraWithMaxResolution = cameraData.Cameras.Find(value => value.Model.Contains(CameraName));
            if (CameraWithMaxResolution != null)
            {
                ResolutionMap SubsetResolution = storageInfo.ResolutionMaps.FirstOrDefault(x => x.Resolution == CameraWithMaxResolution.MaxResolution);
                // Lists are taken from the maximum resolution onward. If no map matches, IndexOf
                // gives -1 and Skip(-1) keeps the whole list.
                int indexSubsetResolution = storageInfo.ResolutionMaps.IndexOf(SubsetResolution);
                List<ResolutionMap> SubsetResolutionMaps = storageInfo.ResolutionMaps.Skip(indexSubsetResolution).ToList();

                string SubsetFrameRate = storageInfo.FrameRates.FirstOrDefault(x => x == CameraWithMaxResolution.MaxFrameRate);
                int indexSubsetFrameRate = storageInfo.FrameRates.IndexOf(SubsetFrameRate);
                // Frame rates are trimmed the same way, for example from ["30","25",...] with a
                // maximum of "25" down to a list starting at "25". GetBitRateKbpsMain's offset
                // makes up for the dropped entries.
                List<String> SubsetFrameRates = storageInfo.FrameRates.Skip(indexSubsetFrameRate).ToList();
                PopulateResolution(SubsetResolutionMaps, SubsetFrameRates);
            }
            else
            {
                PopulateResolution(storageInfo.ResolutionMaps, storageInfo.FrameRates);
            }
        }

        private void PopulateResolution(List<ResolutionMap> resolution, List<String> frameRates)
        {
            // A new BindingContext for each rebind keeps these combos from sharing position with
            // other bindings of the same lists.
            ComboBoxResolutionMain.BindingContext = new BindingContext();
            ComboBoxResolutionMain.DisplayMember = "Resolution";
            ComboBoxResolutionMain.DataSource = new BindingSource(resolution, null);

            ComboBoxFrameRateMain.BindingContext = new BindingContext();
            ComboBoxFrameRateMain.DataSource = new BindingSource(frameRates, null);
            if (ComboBoxFrameRateMain.Items.Count > 0)
            {
                string value = ComboBoxFrameRateMain.Items[0].ToString();
                if (value == "30")
                {
                    ComboBoxFrameRateMain.SelectedItem = "15";
                }
                else if (value == "25")
                {
                    ComboBoxFrameRateMain.SelectedItem = "12.5";
                }
            }
            else
            {
                ComboBoxFrameRateMain.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Does nothing until a snapshot has loaded.
        /// </summary>
        private void pictureBoxThumbnail_MouseHover(object sender, EventArgs e)
        {
            if (_snapShot == null)
                return;

            _formPopupImage.Size = new Size(240, 135);
            PictureBox pic = new PictureBox();
            pic.MouseLeave += new EventHandler(PictureBox_MouseLeave);
            pic.Dock = DockStyle.Fill;
            pic.Image = _snapShot;
            pic.SizeMode = PictureBoxSizeMode.StretchImage;
            // A fresh PictureBox showing the current snapshot is added to the shared form on each
            // hover.
            _formPopupImage.Controls.Add(pic);
            _formPopupImage.ControlBox = false;
            _formPopupImage.StartPosition = FormStartPosition.Manual;
            // Placed 10 pixels up and left of the cursor, so the cursor starts inside the image
            // and leaving it closes the popup.
            _formPopupImage.Location = new Point(MousePosition.X - 10, MousePosition.Y - 10);
            // Blocks until the mouse leaves the image.
            _formPopupImage.ShowDialog(); 
        }
    }
}
