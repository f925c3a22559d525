// Stand-in for the online catalogue service that KonfiguratorClient reads: it answers from a
// catalogue folder laid out as the data client's offline mode reads it.
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using BrideBex.Daldazo.Produktkatalog.Data;

namespace ServiceStandIns
{
    public class CatalogueStandIn : StandInServer
    {
        private static readonly string[] HeaderFiles = { "HeaderText.txt", "Header Text.txt", "Header.txt", "Headertext.txt" };
        private static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg" };
        private readonly string folder;

        public CatalogueStandIn(string folder, int port = 0) : base(port)
        {
            this.folder = folder;
        }

        /// <summary>
        /// False reports the project disabled, as the service does for a project it no longer serves.
        /// </summary>
        public bool Enabled { get; set; } = true;

        protected override Task Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            var query = request.QueryString;
            switch (request.Url.AbsolutePath)
            {
                case "/status":
                    return SendJson(response, new { Project = query["project"] });
                case "/initial-data":
                    return SendJson(response, new
                    {
                        IsEnabled = Enabled,
                        Title = new DirectoryInfo(folder).Name,
                        Logo = FindImage("", "logo"),
                        Background = FindImage("", "Background"),
                        Node = Entry(""),
                    });
                case "/entry":
                    return SendJson(response, Entry(query["id"] ?? ""));
                case "/file":
                    return Send(response, File.ReadAllBytes(FullPath(query["path"])), "application/octet-stream");
                default:
                    return NotFound(response);
            }
        }

        /// <summary>
        /// Ids are paths relative to the catalogue folder, "" for its root; options are the
        /// subfolders but the downloads folder, files a product's .json and .pe3d parts.
        /// </summary>
        private object Entry(string id)
        {
            var path = FullPath(id);
            if (!Directory.Exists(path))
            {
                throw new DirectoryNotFoundException(path);
            }

            return new
            {
                Id = id,
                Header = HeaderFiles.Select(x => Path.Combine(path, x)).Where(File.Exists).Select(File.ReadAllText).FirstOrDefault(),
                InfoText = File.Exists(Path.Combine(path, "Infotext.txt")) ? File.ReadAllText(Path.Combine(path, "Infotext.txt")) : null,
                Image = FindImage(id, "Bild"),
                Logo = FindImage(id, "logo"),
                Options = Directory.GetDirectories(path)
                    .Select(Path.GetFileName)
                    .Where(x => x != "downloads")
                    .OrderBy(x => x, new NaturalOrderComparer())
                    .Select(x => new { Id = Child(id, x), Display = x }),
                Files = Directory.GetFiles(path, "*.json").Concat(Directory.GetFiles(path, "*.pe3d"))
                    .Select(x => new { Name = Child(id, Path.GetFileName(x)) }),
            };
        }

        private string FindImage(string id, string name)
        {
            return ImageExtensions.Select(x => Child(id, name + x)).FirstOrDefault(x => File.Exists(FullPath(x)));
        }

        private string FullPath(string id) => Path.Combine(folder, id ?? "");

        private static string Child(string id, string name) => id == "" ? name : id + "/" + name;
    }
}
