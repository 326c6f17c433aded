/*
 * Join record linking a PTZ sequence to a preset, holding that step's order and dwell time plus
 * the preset's number and name for display. Every property is a plain get/set with no validation,
 * and fields default to 0 or null.
 */
namespace FenvoBex.TruNav.Common
{
    public class PtzSequencePreset
    {
        int _ptzSequencePresetId;      // Note this is the UNIQUE ID of the sequence and preset join rows.
        int _sequenceId;
        int _presetId;

        /// <summary>
        /// Not stored in database
        /// </summary>
        int _presetNumber;

        /// <summary>
        /// Not stored in database
        /// </summary>
        string _presetName;

        /// <summary>
        /// Only stored here. PtzSequence steps through its list in list order and never reads this
        /// value, so the list must already be in the wanted order.
        /// </summary>
        int _presetOrder;
        int _dwellTime;

        public int PtzSequencePresetId
        {
            get
            {
                return _ptzSequencePresetId;
            }
            set
            {
                _ptzSequencePresetId = value;
            }
        }

        public int SequenceId
        {
            get
            {
                return _sequenceId;
            }
            set
            {
                _sequenceId = value;
            }
        }

        /// <summary>
        /// Nothing here checks that PresetId agrees with PresetNumber or PresetName; each is set
        /// separately.
        /// </summary>
        public int PresetId
        {
            get
            {
                return _presetId;
            }
            set
            {
                _presetId = value;
            }
        }

        /// <summary>
        /// Not stored in database
        /// </summary>
        public int PresetNumber
        {
            get
            {
                return _presetNumber;
            }
            set
            {
                _presetNumber = value;
            }
        }

        /// <summary>
        /// Not stored in database
        /// </summary>
        public string PresetName
        {
            get
            {
                return _presetName;
            }
            set
            {
                _presetName = value;
            }
        }

        public int PresetOrder
        {
            get
            {
                return _presetOrder;
            }
            set
            {
                _presetOrder = value;
            }
        }

        public int DwellTime
        {
            get
            {
                return _dwellTime;
            }
            set
            {
                _dwellTime = value;
            }
        }



    }
}
