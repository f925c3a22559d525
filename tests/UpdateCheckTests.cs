/*
 * Runs PluginManagerClient against a VersionControlStandIn that serves a TempFolder of releases.
 * Each test lays out installer, notes and mandatory files under paths built from the client's
 * constructor values, then a release tag and a version. It then starts the service on that folder
 * and checks what the client reports, uploads, downloads or logs. Client points the service URL
 * environment variable at each test's own service before building the client.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using BrideBex.VersionControl.V3.Client;
using Newtonsoft.Json.Linq;
using ServiceStandIns;
using Xunit;

namespace Produktkatalog.Tests;

/// <summary>
/// One class, so its tests run one after another: each points VERSION_CONTROL_URL at its own
/// stand-in.
/// </summary>
public class UpdateCheckTests
{
    private static PluginManagerClient Client(VersionControlStandIn service)
    {
        // The variable is process-wide, so each call replaces the URL left by the previous test.
        Environment.SetEnvironmentVariable("VERSION_CONTROL_URL", service.Url);
        return new PluginManagerClient("0070", "ALLPLAN", "2025", "<plugin-app-id>");
    }

    [Fact]
    public async Task ANewerMandatoryReleaseIsFoundWithItsNotes()
    {
        using var releases = new TempFolder();
        releases.Write("0070/ALLPLAN/2025/PRODUCTION/1.5.0.0/installer/Setup.exe", "old");
        releases.Write("0070/ALLPLAN/2025/PRODUCTION/2.0.0.0/installer/Setup.exe", "new");
        releases.Write("0070/ALLPLAN/2025/PRODUCTION/2.0.0.0/notes/de-DE.txt", "Neue Rohre");
        releases.Write("0070/ALLPLAN/2025/PRODUCTION/2.0.0.0/notes/en-US.txt", "New pipes");
        releases.Write("0070/ALLPLAN/2025/PRODUCTION/2.0.0.0/mandatory", "");
        releases.Write("0070/ALLPLAN/2025/PRODUCTION/10.0.0.0-beta/installer/Setup.exe", "not a version");
        using var service = new VersionControlStandIn(releases.Path);
        var client = Client(service);

        Assert.False(await client.IsLatestVersion(new Version(1, 9)));
        Assert.True(await client.CheckForUpdates(new Version(1, 9)));
        Assert.True(await client.IsLatestVersion(new Version(2, 0, 0, 0)));
        Assert.False(await client.CheckForUpdates(new Version(2, 0, 0, 0)));
        var latest = await client.GetLatestVersion();
        Assert.Equal("2.0.0.0", latest.VersionNumber);
        Assert.Equal("PRODUCTION", latest.Tag);
        var notes = await client.GetChangeHistory();
        Assert.Equal("Neue Rohre", notes["de-DE"]);
        Assert.Equal("New pipes", notes["en-US"]);
        // No TESTING folder exists, so asking for that tag is expected to fail as an HTTP error.
        await Assert.ThrowsAsync<HttpRequestException>(() => client.GetLatestVersion(ReleaseTag.Testing));
    }

    [Fact]
    public async Task AnUploadIsAnsweredAsTheLatestAndItsInstallerDownloaded()
    {
        using var releases = new TempFolder();
        using var downloads = new TempFolder();
        releases.Write("0070/ALLPLAN/2025/PRODUCTION/2.0.0.0/installer/Setup.exe", "old");
        var installer = downloads.Write("upload/Produktkatalog 2.1.exe", "installer bytes");
        using var service = new VersionControlStandIn(releases.Path);
        var client = Client(service);

        var uploaded = await client.UploadPlugin(installer, "2.1.0.0", ReleaseTag.Production);
        Assert.Equal(("ALLPLAN", "2025", "2.1.0.0", "PRODUCTION"), (uploaded.Created.CadType, uploaded.Created.CadVersion, uploaded.Created.PluginVersion, uploaded.Created.Tag));

        var latest = await client.GetLatestVersion();
        Assert.Equal("2.1.0.0", latest.VersionNumber);
        Assert.False(latest.IsMandatory);
        Assert.False(await client.CheckForUpdates(new Version(2, 0)));
        Assert.False(await client.IsLatestVersion(new Version(2, 0)));

        // The downloaded file holds text, so launching it is expected to throw, but only after the
        // download is saved under its uploaded file name.
        var error = await Assert.ThrowsAsync<Exception>(() => client.DownloadAndInstall(ReleaseTag.Production, downloads.Path));
        Assert.StartsWith("Failed to start installer", error.Message);
        Assert.Equal("installer bytes", File.ReadAllText(Path.Combine(downloads.Path, "Produktkatalog 2.1.exe")));
    }

    [Fact]
    public async Task AnalyticsAreReceived()
    {
        using var releases = new TempFolder();
        using var service = new VersionControlStandIn(releases.Path);
        var client = Client(service);

        await client.LogAnalytics("start", new { CadVersion = "2025", OpenCount = 3 });

        var (category, json) = service.Analytics.Single();
        Assert.Equal("start", category);
        // OpenCount arrives as open_count, so property names are converted to snake case on the
        // way.
        Assert.Equal(3, (int)JObject.Parse(json)["open_count"]);
    }
}
