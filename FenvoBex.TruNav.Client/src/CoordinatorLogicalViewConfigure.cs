/*
 * Declares an empty public class with no members of its own.
 */
using System.Windows.Forms;

using FenvoBex.Hal;
using FenvoBex.TruNav.Client.Properties;
using TruNavCommon = FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    public class CoordinatorLogicalViewConfigure
    {
    }
}
