// Stand-in for the version-control service that PluginManagerClient talks to. It works from a
// releases folder, one folder a release:
//   <project>/<cad type>/<cad version>/<TAG>/<plugin version>/installer/<installer file>
//   .../<plugin version>/notes/<language>.txt   the change notes, one file a language
//   .../<plugin version>/mandatory              present when the release cannot be skipped
// Uploads are stored there; a release can also be laid in by hand.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Net.Http.Headers;

namespace ServiceStandIns
{
    public class VersionControlStandIn : StandInServer
    {
        private readonly string folder;

        public VersionControlStandIn(string folder, int port = 0) : base(port)
        {
            this.folder = folder;
        }

        /// <summary>
        /// Every analytics post: its category and its JSON.
        /// </summary>
        public ConcurrentQueue<(string Category, string Json)> Analytics { get; } = new ConcurrentQueue<(string, string)>();

        protected override async Task Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            // <route>/<project>/..., as the client builds it on its base address.
            var parts = request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            var tag = request.QueryString["tag"];
            switch (parts.FirstOrDefault())
            {
                case "latest-version" when parts.Length == 4:
                    var latest = Latest(parts[1], parts[2], parts[3], tag);
                    await SendJson(response, new
                    {
                        version_number = latest.Name,
                        is_mandatory = File.Exists(Path.Combine(latest.FullName, "mandatory")),
                        tag,
                        cad_type = parts[2],
                        description = Notes(latest),
                    });
                    break;
                case "change-history" when parts.Length == 4:
                    await SendJson(response, Notes(Latest(parts[1], parts[2], parts[3], tag)).Select(x => new { language = x.Key, description = x.Value }));
                    break;
                case "download-installer" when parts.Length == 4:
                    var installer = Latest(parts[1], parts[2], parts[3], tag).GetDirectories("installer").Single().GetFiles().Single();
                    response.AddHeader("Content-Disposition", $"attachment; filename=\"{installer.Name}\"");
                    await Send(response, File.ReadAllBytes(installer.FullName), "application/octet-stream");
                    break;
                case "upload" when parts.Length == 5 && request.HttpMethod == "POST":
                    await Upload(request, response, parts[1], parts[2], parts[3], parts[4]);
                    break;
                case "project" when parts.Length == 4 && parts[2] == "analytics" && request.HttpMethod == "POST":
                    using (var reader = new StreamReader(request.InputStream, request.ContentEncoding))
                        Analytics.Enqueue((parts[3], await reader.ReadToEndAsync()));
                    Console.WriteLine($"analytics {parts[3]}: {Analytics.Last().Json}");
                    await SendJson(response, new { message = "received" });
                    break;
                default:
                    await NotFound(response);
                    break;
            }
        }

        /// <summary>
        /// The highest version released under the tag; none throws, which answers 404.
        /// </summary>
        private DirectoryInfo Latest(string project, string cadType, string cadVersion, string tag)
        {
            var releases = new DirectoryInfo(Path.Combine(folder, project, cadType, cadVersion, tag ?? ""));
            return releases.GetDirectories()
                .Where(x => Version.TryParse(x.Name, out _))
                .OrderByDescending(x => Version.Parse(x.Name))
                .FirstOrDefault() ?? throw new DirectoryNotFoundException(releases.FullName);
        }

        /// <summary>
        /// The release's change notes by language.
        /// </summary>
        private static Dictionary<string, string> Notes(DirectoryInfo release)
        {
            var notes = new DirectoryInfo(Path.Combine(release.FullName, "notes"));
            return notes.Exists
                ? notes.GetFiles("*.txt").ToDictionary(x => Path.GetFileNameWithoutExtension(x.Name), x => File.ReadAllText(x.FullName))
                : new Dictionary<string, string>();
        }

        private async Task Upload(HttpListenerRequest request, HttpListenerResponse response, string project, string pluginVersion, string cadType, string cadVersion)
        {
            var boundary = HeaderUtilities.RemoveQuotes(MediaTypeHeaderValue.Parse(request.ContentType).Boundary).Value;
            var reader = new MultipartReader(boundary, request.InputStream);
            string tag = null, fileName = null;
            var installer = new MemoryStream();
            MultipartSection section;
            while ((section = await reader.ReadNextSectionAsync()) != null)
            {
                var file = section.AsFileSection();
                if (file != null)
                {
                    fileName = Path.GetFileName(file.FileName);
                    await file.FileStream.CopyToAsync(installer);
                }
                else
                {
                    tag = await section.AsFormDataSection().GetValueAsync();
                }
            }

            var installerFolder = Path.Combine(folder, project, cadType, cadVersion, tag, pluginVersion, "installer");
            if (Directory.Exists(installerFolder))
            {
                Directory.Delete(installerFolder, true);
            }
            Directory.CreateDirectory(installerFolder);
            await File.WriteAllBytesAsync(Path.Combine(installerFolder, fileName), installer.ToArray());

            await SendJson(response, new
            {
                message = $"{fileName} uploaded",
                created = new { cad_type = cadType, cad_version = cadVersion, plugin_version = pluginVersion, tag },
            });
        }
    }
}
