/*
 * Named PTZ preset for a camera, where Number is zero-based in storage and one-based when shown.
 */
namespace FenvoBex.TruNav.Common
{
    public class PtzPreset
    {
        /// <summary>
        /// -1 until an ID is assigned. CameraId is not set by the constructor and stays 0.
        /// </summary>
        private int _id = -1;
        private int _cameraId;
        private int _number;
        private string _name;

        public PtzPreset(int number, string name)
        {
            _number = number;
            _name = name;
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int CameraId
        {
            get { return _cameraId; }
            set { _cameraId = value; }
        }

        public int Number
        {
            get
            {
                return _number;
            }
            set
            {
                _number = value;
            }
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

        /// <summary>
        /// Shows Number+1, so number 0 named "Door" gives "1 - Door", and number 2 with a null or
        /// empty name gives "3".
        /// </summary>
        public override string ToString()
        {
            if(string.IsNullOrEmpty(_name))
              return string.Format("{0}", Number+1);
            return string.Format("{0} - {1}", Number+1, _name);
        }
    }
}
