using System;

namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// This class represents a TruNav user.
    /// </summary>
    public class User
    {
        #region Constants
        /// <summary>
        /// The key identifying the admin user.
        /// </summary>
        public const string Admin = "admin";
        #endregion

        #region Fields

        // Member variables set by constructor
        private string _name;
        private string _password;
        private byte[] _passwordHash;
        private int _id = -1;
        private string _firstName = string.Empty;
        private string _lastName = string.Empty;
        private string _email = string.Empty;
        private string _phone = string.Empty;
        private string _phoneExtension = string.Empty;
        private string _comments = string.Empty;
        private int _connectionPriority;
        private bool _isActive;
        private bool _isTemporaryPassword;
        private bool _isTemporaryUsername;
        private PasswordChallengeQuestion _challengeQuestion;
        private string _challengeAnswer;
        private bool _isLoggedIn;
        private DateTime _lastSeen;
        private bool _isForceLoggedOut;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the unqiue id of this user.
        /// </summary>
        /// <value>The id.</value>
        public int Id { get { return _id; } set { _id = value; } }

        /// <summary>
        /// Gets or sets the unique name of this user.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets or sets the password for this user.
        /// </summary>
        /// <value>The password.</value>
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        /// <summary>
        /// Gets or sets the password hash.
        /// </summary>
        /// <value>The password hash.</value>
        public byte[] PasswordHash
        {
            get { return _passwordHash; }
            set { _passwordHash = value; }
        }

        /// <summary>
        /// Gets or sets the first name of this user.
        /// </summary>
        /// <value>The first name.</value>
        public string FirstName
        {
            get { return _firstName; }
            set { _firstName = value; }
        }

        /// <summary>
        /// Gets or sets the last name of this user.
        /// </summary>
        /// <value>The last name.</value>
        public string LastName
        {
            get { return _lastName; }
            set { _lastName = value; }
        }

        /// <summary>
        /// Gets or sets the email address of this user.
        /// </summary>
        /// <value>The email.</value>
        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        /// <summary>
        /// Gets or sets the phone number of this user.
        /// </summary>
        /// <value>The phone.</value>
        public string Phone
        {
            get { return _phone; }
            set { _phone = value; }
        }

        /// <summary>
        /// Gets or set the phone extension of this use.r
        /// </summary>
        /// <value>The phone extension.</value>
        public string PhoneExtension
        {
            get { return _phoneExtension; }
            set { _phoneExtension = value; }
        }

        /// <summary>
        /// Gets or sets the comments associated with this user.
        /// </summary>
        /// <value>The comments.</value>
        public string Comments
        {
            get { return _comments; }
            set { _comments = value; }
        }


        /// <summary>
        /// Gets or sets the connection priority for this user. For themally limited environments, a lower 
        /// priority may prevent the user from logging in. 
        /// </summary>
        /// <value>The connection priority.</value>
        public int ConnectionPriority
        {
            get { return _connectionPriority; }
            set { _connectionPriority = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating if the user is active in the system.
        /// </summary>
        /// <value><c>true</c> if the user is active; otherwise, <c>false</c>.</value>
        public bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is the administrator user.
        /// </summary>
        /// <value><c>true</c> if this instance is admin; otherwise, <c>false</c>.</value>
        public bool IsAdmin { get { return _name.ToLower().Trim() == Admin; } }

        /// <summary>
        /// Gets or sets a value indicating whether this user is using a temporary password.
        /// </summary>
        /// <value><c>true</c> if this user is using a temporary password; otherwise, <c>false</c>.</value>
        public bool IsTemporaryPassword
        {
            get { return _isTemporaryPassword; }
            set { _isTemporaryPassword = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this user is using a temporary username. 
        /// </summary>
        /// <value><c>true</c> if this user is using a temporary username; otherwise, <c>false</c>.</value>
        public bool IsTemporaryUsername
        {
            get { return _isTemporaryUsername; }
            set { _isTemporaryUsername = value; }
        }

        /// <summary>
        /// Gets or sets the challenge question used when this user formerly used a temporary password.
        /// </summary>
        /// <value>The challenge question.</value>
        public PasswordChallengeQuestion ChallengeQuestion
        {
            get { return _challengeQuestion; }
            set { _challengeQuestion = value; }
        }

        /// <summary>
        /// Gets or sets the challenge answer associated with the ChanlengeAnswer when this user formerly used 
        /// a temporary password.
        /// </summary>
        /// <value>The challenge answer.</value>
        public string ChallengeAnswer
        {
            get { return _challengeAnswer; }
            set { _challengeAnswer = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this use ris logged in the system.
        /// </summary>
        /// <value><c>true</c> if this user israady logged in; otherwise, <c>false</c>.</value>
        public bool IsLoggedIn
        {
            get { return _isLoggedIn; }
            set { _isLoggedIn = value; }
        }

        /// <summary>
        /// Gets the time this user was last seen (communicating with the server) in the system.
        /// </summary>
        /// <value>The last seen.</value>
        public DateTime LastSeen
        {
            get { return _lastSeen; }
            set { _lastSeen = value; }
        }


        /// <summary>
        /// Gets or sets if the user should be forcefully logged out.
        /// </summary>
        /// <value><c>true</c> if this user should be forcefully logged out; otherwise, <c>false</c>.</value>
        public bool IsForceLoggedOut
        {
            get { return _isForceLoggedOut; }
            set { _isForceLoggedOut = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="User"/> class.
        /// </summary>
        /// <param name="name">The unique name of this user.</param>
        public User(string name)
        {
            // The name is stored as given. IsAdmin calls ToLower on it, so a null name makes that
            // property throw.
            _name = name;

            // Defaults
            _connectionPriority = 1;
            _challengeQuestion = PasswordChallengeQuestion.MothersMaidenName;
            _challengeAnswer = string.Empty;
            _isForceLoggedOut = false;
        }
        #endregion
    }
}
