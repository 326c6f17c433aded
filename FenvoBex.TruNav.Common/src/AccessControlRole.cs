/*
 * Role with an id, a name and its permissions held as an XML string.
 */
namespace FenvoBex.TruNav.Common
{
    public class AccessControlRole
    {
        public int Id{ get; set; }
        public string Name { get; set; }
        public string PermissionsXml { get; set; }
    }
}
