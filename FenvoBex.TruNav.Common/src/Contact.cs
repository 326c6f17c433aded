/*
 * Contact record with name, phone and postal address fields; every field starts as an empty
 * string, so reading any property of a new contact gives an empty string rather than null.
 */
using System;

namespace FenvoBex.TruNav.Common
{
    public class Contact
    {
        /// <summary>
        /// Setters store whatever is passed, null included, so after an assignment of null a
        /// property returns null and the empty default is lost.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        String _name = String.Empty;

        public string Phone
        {
            get { return _phone; }
            set { _phone = value; }
        }
        String _phone = String.Empty;

        public string Street
        {
            get { return _street; }
            set { _street = value; }
        }
        String _street = String.Empty;

        public string City
        {
            get { return _city; }
            set { _city = value; }
        }
        String _city = String.Empty;

        public string StateOrProvince
        {
            get { return _stateOrProvince; }
            set { _stateOrProvince = value; }
        }
        String _stateOrProvince = String.Empty;

        public string Country
        {
            get { return _country; }
            set { _country = value; }
        }
        String _country = String.Empty;

        public string PostalCode
        {
            get { return _postalCode; }
            set { _postalCode = value; }
        }
        String _postalCode = String.Empty;
    }
}
