// Stand-in for the licensing SDK's (Quick License Manager) choice of where keys are stored.
namespace QlmLicenseLib
{
    public enum EStoreKeysTo
    {
        eStoreKeysToRegistry,
        ERegistry
    }
}
