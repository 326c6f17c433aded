/*
 * Access-control device node with an id, title, owning panel and a child list that starts empty
 * and cannot be replaced.
 */
using System.Collections.Generic;

namespace FenvoBex.TruNav.Common
{
    public class AccessControlDevice
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public AccessControlPanel Panel { get; set; }
        public List<AccessControlDevice> Children { get { return _children; } }
        List<AccessControlDevice> _children = new List<AccessControlDevice>();
    }
}
