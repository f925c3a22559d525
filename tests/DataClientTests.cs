using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BrideBex.Daldazo.Produktkatalog.Data;
using ServiceStandIns;
using Xunit;

namespace Produktkatalog.Tests;

/// <summary>
/// One class, so its tests run one after another: each points KONFIGURATOR_URL elsewhere.
/// </summary>
public class DataClientTests
{
    private static TempFolder Catalogue()
    {
        var folder = new TempFolder();
        folder.Write("logo.png", "logo");
        folder.Write("Background.jpg", "background");
        folder.Write("Option 10/Infotext.txt", "Zehn");
        folder.Write("Option 2/HeaderText.txt", "Durchmesser");
        folder.Write("Option 2/Infotext.txt", "Rohre aus Stahl");
        folder.Write("Option 2/Bild.png", "bild");
        folder.Write("Option 2/DN 100/Rohr.json", "{\"Geometry\":[]}");
        folder.Write("Option 2/DN 100/Settings.json", "{\"Insertion\":{}}");
        folder.Write("Option 2/DN 100/Rinne.pe3d", "{\"Geometry\":[]}");
        folder.Write("Option 2/DN 100/Infotext.txt", "not a part");
        folder.Write("downloads/old/Rohr.json", "{}");
        return folder;
    }

    [Fact]
    public async Task OfflineTheCatalogueIsReadFromTheScanPath()
    {
        using var catalogue = Catalogue();
        Environment.SetEnvironmentVariable("KONFIGURATOR_URL", $"http://127.0.0.1:{StandInServer.FreePort()}");
        var client = new DataClient("3", "<data-client-token>", catalogue.Path);

        await client.Initialize();
        var data = await client.GetInitialData();
        Assert.Equal("Northwind Konfigurator", data.Title);
        Assert.Equal(Path.Combine(catalogue.Path, "logo.png"), data.Logo);
        Assert.Equal(Path.Combine(catalogue.Path, "Background.jpg"), data.Background);
        Assert.Equal(new[] { "Option 2", "Option 10" }, data.Node.Options.Select(x => x.Display));

        var optionId = data.Node.Options.First().Id;
        var node = await client.GetNode(optionId);
        Assert.Equal("Durchmesser", node.Header);
        Assert.Equal("Rohre aus Stahl", node.InfoText);
        Assert.Equal(Path.Combine(optionId, "Bild.png"), node.Image);
        Assert.Same(node, await client.GetNode(optionId));
        await Assert.ThrowsAsync<DirectoryNotFoundException>(() => client.GetNode("Option 3"));

        var productId = node.Options.Single().Id;
        Assert.Equal(productId, await client.GetGeometry(productId));
        Assert.Equal(productId, await client.GetSettings(productId));
    }

    [Fact]
    public async Task OnlineTheCatalogueComesFromTheServiceAndProductsAreDownloaded()
    {
        using var catalogue = Catalogue();
        using var service = new CatalogueStandIn(catalogue.Path);
        Environment.SetEnvironmentVariable("KONFIGURATOR_URL", service.Url);
        var client = new DataClient("3", "<data-client-token>", catalogue.Path);

        await client.Initialize();
        var data = await client.GetInitialData();
        Assert.Equal(new DirectoryInfo(catalogue.Path).Name, data.Title);
        Assert.Equal("logo.png", data.Logo);
        Assert.Equal(new[] { "Option 2", "Option 10" }, data.Node.Options.Select(x => x.Display));

        var node = await client.GetNode("Option 2");
        Assert.Equal("Durchmesser", node.Header);
        Assert.Equal("Rohre aus Stahl", node.InfoText);
        Assert.Equal("Option 2/Bild.png", node.Image);
        Assert.Equal("Option 2/DN 100", node.Options.Single().Id);

        var geometry = await client.GetGeometry("Option 2/DN 100");
        var settings = await client.GetSettings("Option 2/DN 100");
        Assert.StartsWith(Path.Combine(catalogue.Path, "downloads"), geometry);
        Assert.StartsWith(Path.Combine(catalogue.Path, "downloads", "Settings"), settings);
        Assert.Equal(new[] { "Rinne.pe3d", "Rohr.json", "Settings.json" }, Directory.GetFiles(geometry).Select(Path.GetFileName).OrderBy(x => x));
        Assert.Equal("{\"Geometry\":[]}", File.ReadAllText(Path.Combine(geometry, "Rohr.json")));
        Assert.True(File.Exists(Path.Combine(settings, "Settings.json")));
        await Assert.ThrowsAsync<System.Net.Http.HttpRequestException>(() => client.GetNode("Option 3"));
    }

    [Fact]
    public async Task ADisabledProjectFallsBackToTheLocalData()
    {
        using var catalogue = Catalogue();
        using var service = new CatalogueStandIn(catalogue.Path) { Enabled = false };
        Environment.SetEnvironmentVariable("KONFIGURATOR_URL", service.Url);
        var client = new DataClient("3", "<data-client-token>", catalogue.Path);

        await client.Initialize();
        var data = await client.GetInitialData();

        Assert.Equal("Northwind Konfigurator", data.Title);
        Assert.Equal(catalogue.Path, data.Node.Id);
        Assert.Equal(catalogue.Path, await client.GetGeometry(catalogue.Path));
    }
}
