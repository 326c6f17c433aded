using System;
using System.Reflection;

namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// The name an enum value is stored under: its first declared name, as XmlSerializer writes it.
    /// Where the client's names share a value with the stored names (PermissionCodeEnum,
    /// DirectoryNodeType), ToString may return any of them.
    /// </summary>
    public static class EnumNames
    {
        public static string First(Enum value)
        {
            foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (field.GetValue(null).Equals(value))
                {
                    return field.Name;
                }
            }
            return value.ToString();
        }
    }
}
