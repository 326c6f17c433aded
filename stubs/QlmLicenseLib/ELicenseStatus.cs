// Stand-in for the licensing SDK's (Quick License Manager) licence status flags.
using System;

namespace QlmLicenseLib
{
    [Flags]
    public enum ELicenseStatus
    {
        eLicenseInvalid = 8
    }
}
