/*
 * Adds an update check that is true only when the server's latest version is newer and marked
 * mandatory.
 */
using System;
using System.Threading.Tasks;

namespace BrideBex.VersionControl.V3.Client
{
    public static class PluginManagerClientExtension
    {
        public static async Task<bool> CheckForUpdates(this PluginManagerClient client, Version currentVersion, ReleaseTag tag = ReleaseTag.Production)
        {
            var latestVersion = await client.GetLatestVersion(tag);
            var latest = new Version(latestVersion.VersionNumber);
            // Example: current 1.0 with latest 1.1 not mandatory gives false; an equal version
            // also gives false.
            return latest > currentVersion ? latestVersion.IsMandatory : false;
        }
    }
}
