using System;
using System.IO;
using System.Threading.Tasks;
using BrideBex.Common.Terms;
using GalmeDex.Produktkatalog.Model;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Produktkatalog.Tests;

public class GalmeDexTests
{
    [Fact]
    public async Task OfficeInformationIsWrittenAndReadBack()
    {
        using var folder = new TempFolder();
        BuroInformationModel.StdPath = folder.Path;
        var written = new BuroInformationModel { LinkToLogo = @"C:\Logos\buero.png" };

        Assert.False(await new BuroInformationModel().ReadBuroInformationFromFile());
        await written.WriteBuroInfoToFile();
        var read = new BuroInformationModel();
        Assert.True(await read.ReadBuroInformationFromFile());
        Assert.Equal(@"C:\Logos\buero.png", read.LinkToLogo);

        await new BuroInformationModel { LinkToLogo = "" }.WriteBuroInfoToFile();
        Assert.False(await new BuroInformationModel().ReadBuroInformationFromFile());
    }

    [Fact]
    public void TheUsageDataHoldsVersionCountryAndOfficeInformation()
    {
        var userData = new UserDataModel { AllplanCountryCode = "CH" };
        userData.BuroInfo.LinkToLogo = "logo.png";

        var json = JObject.Parse(userData.SerializeObject("1.2.3.4"));

        Assert.Equal("1.2.3.4", (string)json["PluginVersion"]);
        Assert.Equal("CH", (string)json["AllplanCountryCode"]);
        Assert.Equal("logo.png", (string)json["BuroInfo"]["LinkToLogo"]);
    }

    [Fact]
    public async Task TermsAreRequiredUntilAcceptedForTheProduct()
    {
        var company = "Test" + Guid.NewGuid().ToString("N");
        try
        {
            var terms = new TermsService(company, "Katalog");
            Assert.True(await terms.RequiresAcceptance());
            Assert.False(string.IsNullOrEmpty(terms.GetNewTermsDescription()));
            Assert.StartsWith("https://", terms.GetNewTermsLink());

            terms.Accept();

            Assert.False(await new TermsService(company, "Katalog").RequiresAcceptance());
            Assert.True(await new TermsService(company, "Anderer Katalog").RequiresAcceptance());
        }
        finally
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), company);
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }
    }
}
