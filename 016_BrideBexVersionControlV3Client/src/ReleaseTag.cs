/*
 * Release channels, sent upper-cased by name, so Testing travels as TESTING.
 */
namespace BrideBex.VersionControl.V3.Client
{
    public enum ReleaseTag
    {
        Development,
        Testing,
        Production,
    }
}
