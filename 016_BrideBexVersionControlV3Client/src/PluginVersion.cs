/*
 * Data shapes for server JSON: the latest-version record and the upload result with its created
 * details, each member bound to an explicit snake_case name.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BrideBex.VersionControl.V3.Client
{
    public class PluginVersion
    {
        /// <summary>
        /// Kept as text; IsLatestVersion and CheckForUpdates parse it into Version.
        /// </summary>
        [JsonProperty("version_number")]
        public string VersionNumber { get; set; }

        [JsonProperty("is_mandatory")]
        public bool IsMandatory { get; set; }

        [JsonProperty("tag")]
        public string Tag { get; set; }

        [JsonProperty("cad_type")]
        public string CadType { get; set; }

        [JsonProperty("description")]
        public IDictionary<string, string> Description { get; set; }

        /// <summary>
        /// Version's constructor throws on null or on text such as 1.x.
        /// </summary>
        public Version ToVersion()
        {
            return new Version(VersionNumber);
        }
    }

    public class UploadResponse
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("created")]
        public CreatedInfo Created { get; set; }
    }

    public class CreatedInfo
    {

        [JsonProperty("cad_type")]
        public string CadType { get; set; }

        [JsonProperty("cad_version")]
        public string CadVersion { get; set; }

        [JsonProperty("plugin_version")]
        public string PluginVersion { get; set; }

        [JsonProperty("tag")]
        public string Tag { get; set; }
    }
}
