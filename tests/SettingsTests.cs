using System.ComponentModel;
using System.IO;
using BrideBex.Common.Settings;
using Xunit;

namespace Produktkatalog.Tests;

public class TypedSettings
{
    [DefaultValue("Standard")]
    public string Name { get; set; }

    public int Count { get; set; }
}

public class SettingsTests
{
    [Fact]
    public void FileSettingsSavesAndLoadsTypedSettingsAndFillsDefaults()
    {
        using var folder = new TempFolder();
        // The parent folder does not exist yet, so Save has to create it.
        var path = Path.Combine(folder.Path, "not-yet-made", "settings.json");
        using var settings = new FileSettings<TypedSettings>(path);

        settings.Save(new TypedSettings { Name = "Eigen", Count = 5 });
        var loaded = settings.Load();
        Assert.Equal("Eigen", loaded.Name);
        Assert.Equal(5, loaded.Count);

        // A saved null Name is filled from its DefaultValue on Load. Count has no such attribute
        // and keeps 2.
        settings.Save(new TypedSettings { Name = null, Count = 2 });
        loaded = settings.Load();
        Assert.Equal("Standard", loaded.Name);
        Assert.Equal(2, loaded.Count);
    }

    [Fact]
    public void AMissingFileLoadsTheDefaults()
    {
        using var folder = new TempFolder();
        using var settings = new FileSettings<TypedSettings>(Path.Combine(folder.Path, "missing.json"));

        var loaded = settings.Load();

        Assert.Equal("Standard", loaded.Name);
        // Count has no DefaultValue, so a missing file leaves it at 0.
        Assert.Equal(0, loaded.Count);
    }
}
