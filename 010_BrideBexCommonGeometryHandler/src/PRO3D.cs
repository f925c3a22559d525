/*
 * Bundles a list of geometries with two attribute maps, one keyed by string and one by int. It
 * saves or loads the whole object as a JSON text file with Newtonsoft.Json.
 */
using System.Collections.Generic;
using System;
using Newtonsoft.Json;
using System.IO;

namespace BrideBex.Common.GeometryHandler
{
    public class PRO3D
    {
        public List<AllplanGeometry> Geometry = new List<AllplanGeometry>();
        public Dictionary<string, string> Attribute = new Dictionary<string, string>();
        public Dictionary<int, object> AllplanAttributes = new Dictionary<int, object>();

        /// <summary>
        /// The first value for a key wins, and a repeated key is silently ignored.
        /// </summary>
        public void AddAttribute(string key, string value)
        {
            if (Attribute.ContainsKey(key)) return;
            Attribute.Add(key, value);
        }

        public void AddAttribute(int key, string value)
        {
            if (AllplanAttributes.ContainsKey(key)) return;
            AllplanAttributes.Add(key, value);
        }

        public void AddAttribute<T>(int key, T value)
        {
            if (AllplanAttributes.ContainsKey(key)) return;
            AllplanAttributes.Add(key, value);
        }

        public string GetAttribute(string key)
        {
            if (!Attribute.ContainsKey(key)) return "";
            string t;
            Attribute.TryGetValue(key, out t);
            return t;
        }

        /// <summary>
        /// A missing key yields the empty string boxed as object, which looks the same as a stored
        /// empty string.
        /// </summary>
        public object GetAttribute(int key)
        {
            if (!AllplanAttributes.ContainsKey(key)) return "";
            object t;
            AllplanAttributes.TryGetValue(key, out t);
            return t;
        }

        /// <summary>
        /// File.CreateText replaces any existing file, and the byte[] GeometryString goes into the
        /// JSON as Base64.
        /// </summary>
        public void Save(string fileName)
        {
            using (StreamWriter w = File.CreateText(fileName))
            {
                var json = JsonConvert.SerializeObject(this);
                w.Write(json);
            }
        }

        /// <summary>
        /// Returns null when the file is missing, and AllplanAttributes values come back as
        /// JSON-parsed types, so ints read as long.
        /// </summary>
        public static PRO3D Load(string fileName)
        {
            if (!File.Exists(fileName)) return null;
            var json = File.ReadAllText(fileName);
            return JsonConvert.DeserializeObject<PRO3D>(json);
        }
    }
}
