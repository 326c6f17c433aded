/*
 * Device metadata: who modified it and when, permission and verification flags, the parent folder
 * id, notes and a contact.
 */
using System;

namespace FenvoBex.TruNav.Common
{
    public class DeviceInfo
    {
        string _modifiedBy;
        DateTime _modifiedOn;
        bool _hasPermissions;
        bool _isVerified;
        /// <summary>
        /// Parent folder id stays 0 until set, since no constructor or initializer gives it another
        /// value.
        /// </summary>
        int _parentFolderId;

        public string ModifiedBy
        {
            get { return _modifiedBy; }
            set { _modifiedBy = value; }
        }

        public DateTime ModifiedOn
        {
            get { return _modifiedOn; }
            set { _modifiedOn = value; }
        }

        public bool HasPermissions
        {
            get { return _hasPermissions; }
            set { _hasPermissions = value; }
        }

        public Contact Contact
        {
            get { return _contact; }
            set { _contact = value; }
        }

        public string Notes
        {
            get { return _notes; }
            set { _notes = value; }
        }

        public bool IsVerified
        {
            get { return _isVerified; }
            set { _isVerified = value; }
        }

        public int ParentFolderId
        {
            get { return _parentFolderId; }
            set { _parentFolderId = value; }
        }

        /// <summary>
        /// Contact and notes start as a new empty Contact and an empty string, so a fresh
        /// DeviceInfo returns neither as null until null is assigned.
        /// </summary>
        Contact _contact = new Contact();
        string _notes = String.Empty;
    }
}
