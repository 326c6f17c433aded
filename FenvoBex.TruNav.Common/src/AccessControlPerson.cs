using System.Collections.Generic;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Common
{
    public class AccessControlPerson
    {
        public List<AccessControlRole> Roles { get { return _roles; } }
        /// <summary>
        /// A person is an admin only through a role named admin, so a person with no roles is not.
        /// </summary>
        public bool IsAdmin { get { return Roles.Exists(role => role.Name != null && role.Name.ToLower().Trim() == User.Admin); } }
        
        public int Id { get; set; }
        public AccessControlPanel Panel { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Title { get; set; }
        public System.Drawing.Bitmap Picture { get; set; }
        public string InfoXml { get; set; }

        /// <summary>
        /// Roles returns this same list, so adding to Roles changes the person directly.
        /// </summary>
        public List<AccessControlRole> _roles = new List<AccessControlRole>();
    }
}
