using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using BrideBex.Common.Converters.Helpers;
using BrideBex.Common.Model;
using BrideBex.Daldazo.Produktkatalog.Model;
using Xunit;

namespace Produktkatalog.Tests;

public class TrackedPart : INotifyPropertyChanged
{
    private double width;
    public double Width { get => width; set { width = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Width))); } }
    public event PropertyChangedEventHandler PropertyChanged;
}

public class TrackedModel : INotifyPropertyChanged
{
    private string name;
    private int count;
    public string Name { get => name; set { name = value; Raise(); } }
    public int Count { get => count; set { count = value; Raise(); } }
    public TrackedPart Part { get; } = new TrackedPart();
    public event PropertyChangedEventHandler PropertyChanged;
    private void Raise([CallerMemberName] string property = "") => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
}

public class ModelTests
{
    [Fact]
    public void TrackerLogsChangesThatReplayModelReplaysOntoAFreshModel()
    {
        // A unique project name gives this test its own log folder, which the finally block can
        // then delete without touching other runs.
        var project = "Test" + Guid.NewGuid().ToString("N");
        var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BrideBex", project);
        try
        {
            var model = new TrackedModel();
            Tracker<TrackedModel>.Register(project, model);
            model.Name = "Rohr";
            model.Count = 3;
            // Width is raised by the nested Part, not the model itself. So the log and the replay
            // must also carry nested property paths.
            model.Part.Width = 2.5;
            // The log is read only after Destruct. The test expects the file to hold all three
            // changes by then.
            Tracker<TrackedModel>.Destruct();

            // Exactly one log file must exist under Userinput for this project, in any subfolder.
            var log = Directory.GetFiles(Path.Combine(folder, "Userinput"), "*.log", SearchOption.AllDirectories).Single();
            // A line is a path starting with a dot, then " -> ", then the value. The first line is
            // the first change.
            Assert.Equal(".Name -> Rohr", File.ReadLines(log).First());

            var fresh = new TrackedModel();
            new ReplayModel<TrackedModel>(fresh, log).Replay();
            Assert.Equal("Rohr", fresh.Name);
            Assert.Equal(3, fresh.Count);
            Assert.Equal(2.5, fresh.Part.Width);
        }
        finally
        {
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void DoubleHelperParsesAndFormatsByItsRules()
    {
        var helper = new DoubleHelper();

        Assert.Equal(2.5, helper.ConvertBack("2,5", null));
        // Comma and dot both act as the decimal mark. Text from the second mark on is dropped, so
        // "1.2.3" gives 1.2.
        Assert.Equal(1.2, helper.ConvertBack("1.2.3", null));
        Assert.Equal(0d, helper.ConvertBack("", null));
        // A lone minus comes back as the char itself, not as a number.
        Assert.Equal('-', helper.ConvertBack("-", null));
        Assert.Equal(0d, helper.ConvertBack("abc", null));
        // Grouping uses a right single quote: 1234.5 gives "1’234.50".
        Assert.Equal("1’234.50", new DoubleHelper { StringFormat = "0:#,0.00" }.Convert(1234.5));
    }

    [Fact]
    public void AVideoThumbnailIsTakenFromItsYoutubeAddress()
    {
        var media = new MediaViewModel();

        Assert.Equal("https://img.youtube.com/vi/V4obgnIj02U/hqdefault.jpg", media.Videos[0].ThumbnailUrl);
        Assert.Equal("https://img.youtube.com/vi/abc123/hqdefault.jpg", new VideoItem { YoutubeUrl = "https://youtu.be/abc123" }.ThumbnailUrl);
        // An address that is not from YouTube gives no thumbnail.
        Assert.Null(new VideoItem { YoutubeUrl = "https://video.example/watch?v=abc123" }.ThumbnailUrl);
    }
}
