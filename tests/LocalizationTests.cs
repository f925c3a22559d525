using System.Globalization;
using System.IO;
using System.Linq;
using BrideBex.Common.Localization;
using Xunit;

namespace Produktkatalog.Tests;

public class LocalizationTests
{
    [Fact]
    public void CultureFilesAreReadAndLookedUpThroughTranslation()
    {
        using var folder = new TempFolder();
        folder.Write("de.json", "{\"Save\":{\"Translation\":\"Speichern\",\"Messages\":{\"TooLarge\":\"Zu gross\"}}}");
        folder.Write("en.json", "{\"Save\":{\"Translation\":\"Save\"}}");
        folder.Write("readme.txt", "not a culture");
        var service = new LocalizationService(folder.Path);

        var german = service.GetCulture("de");

        Assert.Equal(new[] { "de", "en" }, service.GetCultures().OrderBy(x => x));
        Assert.Equal("Speichern", german["SAVE"].Translation);
        Assert.Equal("Zu gross", german["save"].Messages.TooLarge);
        Assert.Equal("Save", service.GetCulture("en")["Save"].Translation);
    }

    [Fact]
    public void MissingKeysCulturesAndFoldersAreReported()
    {
        using var folder = new TempFolder();
        folder.Write("de.json", "{}");
        var service = new LocalizationService(folder.Path);

        var missing = service.GetCulture("de")["Load"];

        Assert.Equal("no_translation:load", missing.Translation);
        Assert.Equal("TooLarge_no_translation:load", missing.Messages.TooLarge);
        Assert.Throws<CultureNotFoundException>(() => service.GetCulture("fr"));
        Assert.Throws<DirectoryNotFoundException>(() => new LocalizationService(Path.Combine(folder.Path, "missing")));
    }
}
