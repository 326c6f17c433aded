// Stand-in for the licensing SDK's (Quick License Manager) key storage options.
namespace QlmLicenseLib
{
    public enum EStoreKeysOptions
    {
        eHideKeys,
        EStoreKeysPerMachine
    }
}
