/*
 * Ordered list of PtzSequencePreset steps for one camera, with a cursor that cycles through them.
 * CurrentSequenceItem reads the step at the cursor and returns null when the list is empty or the
 * cursor is past its end. MoveNext advances the cursor with wrap-around. TimeLastExecuted starts
 * at DateTime.MinValue, which FirstTime reads as "never run".
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenvoBex.TruNav.Common
{
    public class PtzSequence
    {
        private int _id = -1;
        private string _name;
        private List<PtzSequencePreset> _sequenceItems;
        private bool _enabled;
        private DateTime _timeLastExecuted;
        private int _currentSequenceItemIndex;
        private int _cameraId;



        /// <summary>
        /// The list starts empty, the cursor at 0 and the last run time at the MinValue sentinel
        /// that FirstTime tests for.
        /// </summary>
        public PtzSequence()
        {
            Name = string.Empty;
            SequenceItems = new List<PtzSequencePreset>();
            Enabled = false;
            TimeLastExecuted = DateTime.MinValue;
            CurrentSequenceItemIndex = 0;
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public List<PtzSequencePreset> SequenceItems
        {
            get
            {
                return _sequenceItems;
            }
            set
            {
                _sequenceItems = value;
            }
        }

        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                _enabled = value;
            }
        }

        public DateTime TimeLastExecuted
        {
            get
            {
                return _timeLastExecuted;
            }
            set
            {
                _timeLastExecuted = value;
            }
        }

        public int CurrentSequenceItemIndex
        {
            get
            {
                return _currentSequenceItemIndex;
            }
            set
            {
                _currentSequenceItemIndex = value;
            }
        }

        /// <summary>
        /// Get value of whether this is the first time this sequence is going to be executed
        /// </summary>
        public bool FirstTime
        {
            get
            {
                // Depends on the constructor's sentinel; assigning DateTime.MinValue again makes
                // the sequence count as first-time once more.
                return TimeLastExecuted.Equals(DateTime.MinValue);
            }
        }

        public PtzSequencePreset CurrentSequenceItem
        {
            get
            {
                // An empty list is handled first. A cursor past the end returns null instead of
                // throwing, so index 3 with 3 items gives null.
                if (SequenceItems.Count == 0)
                {
                    return null;
                }
                else if (CurrentSequenceItemIndex + 1 > SequenceItems.Count)
                {
                    return null;
                }
                else
                {
                    return SequenceItems[CurrentSequenceItemIndex];
                }
            }
        }

        public int CameraId
        {
            get { return _cameraId; }
            set { _cameraId = value; }
        }


        /// <summary>
        /// Move to next preset
        /// </summary>
        public void MoveNext()
        {
            // Wraps to 0 after the last step, so with 3 items index 2 becomes 0. With an empty
            // list the modulo divides by zero and throws, so call this only when the list has
            // items.
            CurrentSequenceItemIndex = (CurrentSequenceItemIndex + 1) % SequenceItems.Count;
        }
    }
}
