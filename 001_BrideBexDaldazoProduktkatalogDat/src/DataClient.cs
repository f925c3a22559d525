/*
 * Serves catalog folder nodes, start data, images and file folders, either through the online
 * client or from a local directory tree under the data path. Initialize must run first: it sets
 * the online flag and the start data, and every later call branches on that flag. GetNode keeps
 * each loaded node in the memory cache by its id, whichever source produced it. Offline, a node is
 * built from one directory: text files give the info and header, subdirectories give the options,
 * json files give the file entries and an image named "Bild" gives the picture.
 */
using BrideBex.Daldazo.Produktkatalog.Client;
using BrideBex.Daldazo.Produktkatalog.Client.Models;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using IO = System.IO;

namespace BrideBex.Daldazo.Produktkatalog.Data
{
    public class DataClient : IDataClient
    {
        private readonly IKonfiguratorClient _konfiguratorClient;
        /// <summary>
        /// Stays false until Initialize succeeds online; GetNode, GetImage, GetGeometry and
        /// GetSettings all branch on it.
        /// </summary>
        private bool _isOnline = false;
        private readonly MemoryCache _memoryCache = new MemoryCache();

        private const string INFO_TEXT_FILE_NAME = "Infotext.txt";
        /// <summary>
        /// Checked in this order and the first file that exists wins, so "HeaderText.txt" beats
        /// "Header.txt" when both are present.
        /// </summary>
        private readonly string[] HEADER_TEXT_FILE_NAME = new string[] 
        {
            "HeaderText.txt"
            , "Header Text.txt"
            , "Header.txt"
            , "Headertext.txt"
        };
        private const string JSON_SEARCH_PATTERN = "*.json";
        private const string GEOMETRY_SEARCH_PATTERN = "*.pe3d";
        /// <summary>
        /// Tried in this order, so "logo.png" is chosen over "logo.jpg" when both exist.
        /// </summary>
        private readonly IEnumerable<string> IMAGE_EXTENSIONS = new List<string>() { ".png", ".jpg", ".jpeg" };
        private InitialData _initialData;
        private readonly string _dataPath;

        public DataClient(string projectId, string accessToken, string dataPath)
        {
            _konfiguratorClient = new KonfiguratorClient(projectId, accessToken);
            _dataPath = dataPath;
        }

        /// <summary>
        /// Doubles as the name hidden from offline option lists and as the parent folder for online
        /// downloads, so downloaded files never show up as catalog options.
        /// </summary>
        private string DOWNLOAD_FOLDER = "downloads";

        /// <summary>
        /// A cache hit skips both online and offline loading. Nothing locks between the check and
        /// the store, so two overlapping calls for one key may both load.
        /// </summary>
        public async Task<FolderNode> GetNode(string parentId)
        {
            if (_memoryCache.IsCached(parentId))
            {
                return _memoryCache.GetEntry(parentId);
            }

            FolderNode model;

            if (_isOnline)
            {
                model = await _konfiguratorClient.GetEntry(parentId);
            }
            else
            {
                model = LoadLocalItem(parentId);
            }

            _memoryCache.Store(parentId, model);

            return model;
        }

        /// <summary>
        /// If the testing marker exists, the online check is skipped entirely. Otherwise any
        /// failure of the online calls, or a disabled project, falls back to local data.
        /// </summary>
        public async Task Initialize()
        {
            if (IsTesting())
            {
                _isOnline = false;
                _initialData = LoadLocalInitialData();
                return;
            }

            try
            {
                await _konfiguratorClient.IsOnline();
                _initialData = await _konfiguratorClient.GetInitialData();
                if (!_initialData.IsEnabled)
                {
                    // Thrown only to reach the catch below, so a disabled project takes the same
                    // local fallback as a failed connection.
                    throw new System.OperationCanceledException();
                }

                _isOnline = _initialData.IsEnabled;
            }
            catch
            {
                _isOnline = false;
                // An exception here, such as a missing data directory, is not caught and leaves
                // Initialize.
                _initialData = LoadLocalInitialData();
            }
        }

        private FolderNode LoadLocalItem(string parentId)
        {
            // An Id taken from an earlier option is a full directory path. Path.Combine returns
            // such a second argument unchanged when it is rooted.
            var itemPath = Path.Combine(_dataPath, parentId);
            if (!IO.Directory.Exists(itemPath))
            {
                throw new IO.DirectoryNotFoundException($"{itemPath} not found");
            }

            var model = new FolderNode()
            {
                Id = itemPath,
            };

            var fileInfoTextPath = Path.Combine(itemPath, INFO_TEXT_FILE_NAME);

            if(File.Exists(fileInfoTextPath))
            {
                var infoText = File.ReadAllText(fileInfoTextPath);

                model.InfoText = infoText;
            }

            foreach(var file in HEADER_TEXT_FILE_NAME)
            {
                var fileHeaderPath = Path.Combine(itemPath, file);
                if (File.Exists(fileHeaderPath))
                {
                    var headerText = File.ReadAllText(fileHeaderPath);

                    model.Header = headerText;

                    break;
                }
            }

            var directories = IO.Directory.GetDirectories(itemPath);
            var sorter = new NaturalOrderComparer();
            // The query is deferred, so its Select, Where and sort run again each time Options is
            // enumerated. The download folder is matched by exact, case-sensitive name. The
            // natural sort puts "Teil 2" before "Teil 10".
            model.Options = directories
                .Select(x => new Option() 
                { 
                    Display = new IO.DirectoryInfo(x).Name, 
                    Id = x
                })
                .Where(x => !DOWNLOAD_FOLDER.Equals(x.Display))
                .OrderBy(n => n.Display, sorter);

            // Only the top level is searched, and each Name holds the full file path.
            var files = IO.Directory.GetFiles(itemPath, JSON_SEARCH_PATTERN);

            var views = new List<FileModel>();
            foreach (var file in files)
            {
                views.Add(new FileModel() { Name = file });
            }

            model.Files = views;

            model.Image = GetLocalImage(itemPath, "Bild");

            return model;
        }

        public async Task<InitialData> GetInitialData()
        {
            return _initialData;
        }

        private InitialData LoadLocalInitialData()
        {
            var model = new InitialData
            {
                Logo = GetLocalImage(_dataPath, "logo"),
                Background = GetLocalImage(_dataPath, "Background"),
                Title = $"Northwind Konfigurator",
            };

            // An empty id makes Path.Combine yield the data path itself, so the root node is the
            // data directory.
            model.Node = LoadLocalItem("");

            return model;
        }

        private string GetLocalImage(string imagePath, string name)
        {
            foreach(var ext in IMAGE_EXTENSIONS)
            {
                var filePath = Path.Combine(imagePath, name + ext);
                if (File.Exists(filePath))
                {
                    return filePath;
                }
            }

            // Returns null when no extension matches, leaving the image unset.
            return null;
        }

        public async Task<BitmapImage> GetImage(string path)
        {
            if (_isOnline)
            {
                return await _konfiguratorClient.GetImage(path);
            }

            // Offline, a missing file yields null instead of an exception.
            if (!File.Exists(path)) return null;

            return await _konfiguratorClient.GetImageOffline(path);
        }

        public async Task<string> GetGeometry(string folderId)
        {
            if (_isOnline)
            {
                string tempPath = string.Empty;
                // Draws new GUID folder names until one is unused, so each call gets a fresh
                // download target.
                do
                {
                    tempPath = Path.Combine(_dataPath, DOWNLOAD_FOLDER, System.Guid.NewGuid().ToString());
                }
                while (IO.Directory.Exists(tempPath));

                await _konfiguratorClient.SaveFiles(folderId, tempPath);

                return tempPath;
            }

            // Offline, a folder id is already a local directory path, so it is returned as is.
            return folderId;
        }

        public async Task<string> GetSettings(string folderId)
        {
            if (_isOnline)
            {
                string tempPath = string.Empty;
                do
                {
                    // Same as GetGeometry, but under a "Settings" subfolder of the download
                    // folder.
                    tempPath = Path.Combine(_dataPath, DOWNLOAD_FOLDER, "Settings", System.Guid.NewGuid().ToString());
                }
                while (IO.Directory.Exists(tempPath));

                await _konfiguratorClient.SaveFiles(folderId, tempPath);

                return tempPath;
            }

            return folderId;
        }

        private bool IsTesting()
        {
            // Offline mode is forced by the presence of this marker file in the user's personal
            // folder.
            var daldazoStudioTestingFile = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), $"DaldazoSwissKatalogTesting.txt");
            return IO.File.Exists(daldazoStudioTestingFile);
        }

    }

    public interface IDataClient
    {
        Task<FolderNode> GetNode(string parentId);

        Task<InitialData> GetInitialData();

        Task<BitmapImage> GetImage(string data);

        Task Initialize();

        Task<string> GetGeometry(string folderId);
        Task<string> GetSettings(string folderId);
    }
}
