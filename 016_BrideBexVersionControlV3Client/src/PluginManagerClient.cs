/*
 * Talks to a version-control HTTP API for one project, CAD type and CAD version, which are fixed
 * at construction and placed in each request path. Each call builds a URL from the base address
 * and sends it through the shared HttpClient, which carries the access key. A non-success status
 * throws, and bodies are read as snake_case JSON through one shared settings object. Calls need no
 * particular order, but after Dispose the HttpClient can no longer send.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Net.Http.Headers;
using System.Diagnostics;

namespace BrideBex.VersionControl.V3.Client
{
    public class PluginManagerClient
    {
        private readonly HttpClient _httpClient;
        private readonly string _projectNumber;
        private readonly string _cadType;
        private readonly string _cadVersion;
        private readonly JsonSerializerSettings _jsonSettings;
        /// <summary>
        /// Read once per instance, and paths are appended after a slash, so a trailing slash here
        /// would double it in every URL.
        /// </summary>
        private readonly string _baseUrl = Environment.GetEnvironmentVariable("VERSION_CONTROL_URL") ?? "https://version-control.example/publicapi";


        public PluginManagerClient(string projectNumber, string cadType, string cadVersion, string apiKey)
        {
            _projectNumber = projectNumber;
            _cadType = cadType;
            _cadVersion = cadVersion;

            _httpClient = new HttpClient();
            _httpClient.DefaultRequestHeaders.Add("X-Access-Key", apiKey);

            // The snake-case strategy maps ChangeHistory's Language and Description without
            // attributes; ignoring nulls drops null members from analytics payloads.
            _jsonSettings = new JsonSerializerSettings
            {
                ContractResolver = new DefaultContractResolver
                {
                    NamingStrategy = new SnakeCaseNamingStrategy()
                },
                Formatting = Formatting.Indented,
                NullValueHandling = NullValueHandling.Ignore
            };
        }

        /// <summary>
        /// Equal or higher counts as latest. Components left out compare lower, so current 1.2
        /// against latest 1.2.0 gives false.
        /// </summary>
        public async Task<bool> IsLatestVersion(Version currentVersion, ReleaseTag tag = ReleaseTag.Production)
        {
            var latestVersion = await GetLatestVersion(tag);
            return currentVersion >= new Version(latestVersion.VersionNumber);
        }

        public async Task<PluginVersion> GetLatestVersion(ReleaseTag tag = ReleaseTag.Production)
        {
            // The enum name is upper-cased into the query, so ReleaseTag.Production becomes
            // tag=PRODUCTION.
            var url = $"{_baseUrl}/latest-version/{_projectNumber}/{_cadType}/{_cadVersion}?tag={tag.ToString().ToUpper()}";
            var response = await _httpClient.GetAsync(url);
            // Throws on any non-2xx status, so an error body is never deserialized.
            response.EnsureSuccessStatusCode();
            var content = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<PluginVersion>(content, _jsonSettings);
        }

        public async Task<IDictionary<string, string>> GetChangeHistory(ReleaseTag tag = ReleaseTag.Production)
        {
            var url = $"{_baseUrl}/change-history/{_projectNumber}/{_cadType}/{_cadVersion}?tag={tag.ToString().ToUpper()}";
            var response = await _httpClient.GetAsync(url);
            response.EnsureSuccessStatusCode();
            var content = await response.Content.ReadAsStringAsync();
            var changeHistories = JsonConvert.DeserializeObject<IEnumerable<ChangeHistory>>(content, _jsonSettings);
            // Keys by language; ToDictionary throws if two entries share a language or one has a
            // null language.
            return changeHistories.ToDictionary(x => x.Language, x => x.Description);
        }

        public async Task<Process> DownloadAndInstall(ReleaseTag tag = ReleaseTag.Production, string installPath = null)
        {
            var url = $"{_baseUrl}/download-installer/{_projectNumber}/{_cadType}/{_cadVersion}?tag={tag.ToString().ToUpper()}";

            var response = await _httpClient.GetAsync(url);
            response.EnsureSuccessStatusCode();

            var contentDisposition = response.Content.Headers.ContentDisposition;
            // GetFileName keeps only the last segment of the server-supplied name, so
            // ../tools/setup.exe is written as setup.exe inside installPath.
            string fileName = Path.GetFileName(contentDisposition?.FileName?.Trim('"') ?? string.Empty);
            // An empty name, ".", or ".." names no file, so a fixed name is used instead.
            if (string.IsNullOrWhiteSpace(fileName) || fileName == "." || fileName == "..")
            {
                fileName = "plugin_installer.exe";
            }

            installPath = installPath ?? Path.GetTempPath();
            var fullPath = Path.Combine(installPath, fileName);

            // File.Create overwrites any same-named file, and the stream is closed before launch
            // so the installer file is no longer held open.
            using (var fileStream = File.Create(fullPath))
            {
                await response.Content.CopyToAsync(fileStream);
            }

            try
            {
                Process process = new Process();
                process.StartInfo.FileName = fullPath;
                process.StartInfo.UseShellExecute = true;
                process.Start();
                // Returned already started; waiting on it is left to the caller.
                return process;
            }
            catch (Exception ex)
            {
                throw new Exception($"Failed to start installer: {ex.Message}", ex);
            }
        }

        public async Task LogAnalytics<T>(string category, T data)
        {
            var url = $"{_baseUrl}/project/{_projectNumber}/analytics/{category}";

            // Property names go out in snake_case and null members are omitted.
            var jsonContent = JsonConvert.SerializeObject(data, _jsonSettings);
            var content = new StringContent(jsonContent, Encoding.UTF8, "application/json");

            var response = await _httpClient.PostAsync(url, content);
            response.EnsureSuccessStatusCode();
        }

        /// <summary>
        /// Unlike the read calls, this defaults to Development; the version goes in the path and
        /// the tag in a form field.
        /// </summary>
        public async Task<UploadResponse> UploadPlugin(string filePath, string pluginVersion, ReleaseTag tag = ReleaseTag.Development)
        {
            // A missing file throws before any request reaches the server.
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("Plugin installer file not found", filePath);
            }

            var url = $"{_baseUrl}/upload/{_projectNumber}/{pluginVersion}/{_cadType}/{_cadVersion}";

            using (var formContent = new MultipartFormDataContent())
            using (var fileStream = File.OpenRead(filePath))
            {
                var fileContent = new StreamContent(fileStream);
                fileContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");

                var fileName = Path.GetFileName(filePath);
                formContent.Add(fileContent, "file", fileName);
                formContent.Add(new StringContent(tag.ToString().ToUpper()), "tag");

                // The file stream must stay open until this post completes, which the enclosing
                // usings ensure.
                var response = await _httpClient.PostAsync(url, formContent);
                response.EnsureSuccessStatusCode();

                var responseContent = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<UploadResponse>(responseContent, _jsonSettings);
            }
        }

        public void Dispose()
        {
            _httpClient?.Dispose();
        }
    }
}
