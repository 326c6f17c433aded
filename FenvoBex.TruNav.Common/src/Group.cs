using System.Collections.Generic;

namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// User group; an Id of -1 means unsaved. Users holds the group's members.
    /// </summary>
    public class Group
    {
        public int Id = -1;
        public string Name;
        public int ConnectionPriority = Common.ConnectionPriority.Low;
        public List<User> Users = new List<User>();

        public Group(string name)
        {
            Name = name;
        }
    }
}
