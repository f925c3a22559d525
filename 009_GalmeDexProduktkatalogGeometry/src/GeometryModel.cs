/*
 * Loads a folder of geometry files into memory each time a result path is assigned. Assigning
 * ResultPath clears the current components and settings, then scans the folder's ".pe3d" files: a
 * file whose name contains "Settings" is read as JSON into GeometrySettings, and each other file
 * is loaded with PRO3D.Load and keyed by its name. HasSettings raises PropertyChanged so bound
 * listeners learn whether a settings file was parsed. GeometryBB builds its box from the current
 * settings.
 */
using Newtonsoft.Json;
using BrideBex.Common;
using BrideBex.Common.GeometryHandler;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace GalmeDex.Produktkatalog.Geometry
{
    public class GeometryModel : INotifyPropertyChanged
    {
        private string _resultPath;
        public string ResultPath
        {
            get
            {
                return _resultPath;
            }
            set
            {
                _resultPath = value;
                // Reloads on every assignment, even when the same path is assigned again.
                LoadGeometryFromFile();
            }
        }

        public BoundingBox GeometryBB
        {
            get
            {
                // A new box is built on each read; with no parsed settings it comes from a default
                // GeometrySettings.
                return new BoundingBox(GeometrySettings.Insertion.BoundingBox);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private bool hasSettings;
        public bool HasSettings { 
            get 
            {
                return hasSettings;
            }
            set
            {
                hasSettings = value;
                NotifyProperty(nameof(HasSettings));
            }
        }

        public void NotifyProperty(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void LoadGeometryFromFile()
        {
            // Cleared before the folder check, so a missing folder leaves no parts or settings from
            // the previous path.
            GeometryComponents.Clear();
            // Raises PropertyChanged even when the value was already false.
            HasSettings = false;
            GeometrySettings = new GeometrySettings();

            if (!Directory.Exists(ResultPath))
            {
                return;
            }

            string[] geoFiles = Directory.GetFiles(ResultPath);
            foreach (var file in geoFiles)
            {
                string extension = Path.GetExtension(file);
                // The comparison is exact, so an upper-case ".PE3D" file is skipped.
                if (extension != ".pe3d")
                {
                    continue;
                }

                // The match is case-sensitive and runs on the file name.
                if (Path.GetFileName(file).Contains("Settings"))
                {
                    // This read is outside the try, so a read error reaches the caller of the
                    // ResultPath setter.
                    string jsonSettings = File.ReadAllText(file);
                    try
                    {
                        // Replace makes the JSON values take the place of collections and objects
                        // the constructor created, instead of adding to them.
                        GeometrySettings = JsonConvert.DeserializeObject<GeometrySettings>(jsonSettings, new JsonSerializerSettings()
                        {
                            ObjectCreationHandling = ObjectCreationHandling.Replace
                        });
                        HasSettings = true;
                    }
                    catch (Exception)
                    {
                    }
                    continue;
                }
                var geo = PRO3D.Load(file);
                // For example, "Door.pe3d" is stored under the key "Door".
                GeometryComponents.Add(Path.GetFileNameWithoutExtension(file), geo);
            }
        }
        public Dictionary<string, PRO3D> GeometryComponents { get; set; } = new Dictionary<string, PRO3D>();

        public GeometrySettings GeometrySettings { get; set; } = new GeometrySettings();
    }
}
