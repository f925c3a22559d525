/*
 * Supplies a list of video links for a bound view. VideoItem stores a YouTube link and derives a
 * thumbnail address from the video id. MediaViewModel seeds two items and exposes a command that
 * opens a chosen item's link through the shell. RelayCommand<T> adapts a typed delegate to
 * ICommand, and only parameters of type T reach that delegate.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Web;
using System.Windows.Input;

namespace BrideBex.Daldazo.Produktkatalog.Model
{
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Runtime.CompilerServices;

  public class VideoItem : INotifyPropertyChanged
  {
    private string youtubeUrl;

    public string YoutubeUrl
    {
      get => youtubeUrl;
      set
      {
        if (string.Equals(youtubeUrl, value, StringComparison.Ordinal))
          return;

        youtubeUrl = value;
        OnPropertyChanged();
        // ThumbnailUrl has no backing field and is computed from YoutubeUrl. Without this second
        // notification, bound views would keep showing the old thumbnail.
        OnPropertyChanged(nameof(ThumbnailUrl));
      }
    }

    public string ThumbnailUrl
    {
      get
      {
        string videoId = ExtractVideoId(YoutubeUrl);
        return videoId == null
          ? null
          : $"https://img.youtube.com/vi/{videoId}/hqdefault.jpg";
      }
    }

    /// <summary>
    /// A youtube.com host yields the "v" query value, or null if it is absent. A youtu.be host
    /// yields the path without slashes, so "/abc" gives "abc". Any other host gives null. new Uri
    /// throws for relative or malformed strings.
    /// </summary>
    private string ExtractVideoId(string url)
    {
      if (string.IsNullOrEmpty(url))
        return null;

      var uri = new Uri(url);

      if (uri.Host.Contains("youtube.com"))
      {
        var query = HttpUtility.ParseQueryString(uri.Query);
        return query["v"];
      }

      if (uri.Host.Contains("youtu.be"))
      {
        return uri.AbsolutePath.Trim('/');
      }

      return null;
    }

    #region INotifyPropertyChanged implementation

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged([CallerMemberName] string name = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    #endregion
  }

  public class MediaViewModel : INotifyPropertyChanged
  {
    public ObservableCollection<VideoItem> Videos { get; } = new ObservableCollection<VideoItem>();

    public ICommand OpenVideoCommand { get; }

    public MediaViewModel()
    {
      OpenVideoCommand = new RelayCommand<VideoItem>(OpenVideo);

      Videos.Add(new VideoItem { YoutubeUrl = "https://www.youtube.com/watch?v=V4obgnIj02U" });
      Videos.Add(new VideoItem { YoutubeUrl = "https://www.youtube.com/watch?v=0nJEeARTXvE" });
    }

    /// <summary>
    /// Null items and blank links are ignored. UseShellExecute hands the link to the system's
    /// default handler instead of starting it as a program.
    /// </summary>
    private void OpenVideo(VideoItem video)
    {
      if (video == null || string.IsNullOrWhiteSpace(video.YoutubeUrl))
        return;

      Process.Start(new ProcessStartInfo
      {
        FileName = video.YoutubeUrl,
        UseShellExecute = true
      });
    }

    #region INotifyPropertyChanged implementation

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged([CallerMemberName] string name = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    #endregion
  }

  public class RelayCommand<T> : ICommand
  {
    private readonly Action<T> _execute;
    private readonly Predicate<T> _canExecute;

    public RelayCommand(Action<T> execute, Predicate<T> canExecute = null)
    {
      _execute = execute;
      _canExecute = canExecute;
    }

    /// <summary>
    /// Without a predicate this returns true for any parameter. With a predicate, a parameter that
    /// is not a T, including null, returns false.
    /// </summary>
    public bool CanExecute(object parameter)
    {
      if (_canExecute == null)
        return true;

      return parameter is T param && _canExecute(param);
    }

    /// <summary>
    /// Parameters that are not a T, including null, are silently dropped, so the delegate never
    /// sees them.
    /// </summary>
    public void Execute(object parameter)
    {
      if (parameter is T param)
        _execute(param);
    }

    public event EventHandler CanExecuteChanged;
  }
}
