/*
 * Holds the geometry read from a result folder. Setting ResultPath reloads at once: components and
 * settings are reset, then each .json file in the folder is read. Files whose name contains
 * "Settings" become GeometrySettings and set HasSettings, which raises a change notification;
 * every other .json file is loaded as a PRO3D component.
 */
using Newtonsoft.Json;
using BrideBex.Common.GeometryHandler;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace BrideBex.Daldazo.Produktkatalog.Geometry
{
    public class GeometryModel : INotifyPropertyChanged
    {
        private string _resultPath;
        private bool hasSettings;

        public string ResultPath
        {
            get { return _resultPath; }
            set
            {
                _resultPath = value;
                // The field is assigned first so the reload reads the new path; it runs on every
                // set, even if the path is unchanged.
                LoadGeometryFromFile();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Dictionary<string, PRO3D> GeometryComponents { get; set; } = new Dictionary<string, PRO3D>();

        public GeometrySettings GeometrySettings { get; set; } = new GeometrySettings();

        public bool HasSettings
        {
            get { return hasSettings; }
            set
            {
                hasSettings = value;
                NotifyProperty("HasSettings");
            }
        }
        public BoundingBox GeometryBB
        {
            get
            {
                // A new box is built from the current settings on each read, so it follows any
                // reload.
                return new BoundingBox(GeometrySettings.Insertion.BoundingBox);
            }
        }

        public void NotifyProperty(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void LoadGeometryFromFile()
        {
            GeometryComponents.Clear();
            // Components and settings are reset even when the folder is missing.
            HasSettings = false;
            GeometrySettings = new GeometrySettings();
            if (!Directory.Exists(ResultPath))
                return;
            string[] pro3Files = Directory.GetFiles(ResultPath);


            foreach (string path in pro3Files)
            {
                // The comparison is case-sensitive, so a file ending in ".JSON" is skipped.
                if (Path.GetExtension(path) != ".json")
                    continue;

                // Matched against the file name.
                if (Path.GetFileName(path).Contains("Settings"))
                {
                    // If several settings files match, the last one processed wins.
                    var jsonString = File.ReadAllText(path);
                    try
                    {
                        // Replace makes collections in the settings be swapped for the parsed ones
                        // rather than appended to their defaults.
                        GeometrySettings = JsonConvert.DeserializeObject<GeometrySettings>(jsonString, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
                        HasSettings = true;
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    var pro3 = PRO3D.Load(path);
                    // Keys are file names without the shared .json extension, which are distinct
                    // within one folder.
                    GeometryComponents.Add(Path.GetFileNameWithoutExtension(path), pro3);
                }
            }
        }
    }
}
