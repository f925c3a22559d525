/*
 * Writes every change in a model tree as "id -> value" lines, the format ReplayModel reads.
 * Register stores the project and runs Initialize once per T, which creates the log folder,
 * deletes day folders older than MAX_VALID_DAYS and hooks unhandled exceptions. It then walks the
 * model, subscribing to property changes, ColoredValue changes and collection changes, and names
 * each value by its dotted path from the root. Lines are buffered under logLock and flushed to a
 * single file every 40 entries, on Destruct or on a crash. All fields are static, so every closed
 * T keeps its own state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace BrideBex.Common.Model
{
    public static class Tracker<T> where T : INotifyPropertyChanged
    {
        private const int MAX_VALID_DAYS = 14;

        private static bool initialized = false;
        private static List<string> logEvents = new List<string>();
        private static int logCount = 0;
        private static string project;
        /// <summary>
        /// Set on the first flush; later flushes append to the same file.
        /// </summary>
        private static string fileName = string.Empty;
        private static object logLock = new object();

        public static void Register(string project, T model)
        {
            Tracker<T>.project = project;

            Initialize();
            // The root's parent is empty, so ids begin with a dot, such as ".Name".
            Listen("", model);
        }

        public static void Destruct()
        {
            PushLog();
        }

        private static void Listen(string parent, INotifyPropertyChanged content)
        {
            content.PropertyChanged += (s, e) =>
            {
                string id = GetId(parent, e.PropertyName);
                var property = content.GetType().GetProperty(e.PropertyName);

                // Names that match no property on this object are ignored.
                if (property == null)
                {
                    return;
                }

                // Exceptions from the getter are swallowed and the change is not logged.
                try
                {
                    object val = property.GetValue(content, null);
                    OnChange(id, val);
                }
                catch (Exception)
                {
                    return;
                }
            };

            // Children are wired from the values the properties hold at this moment.
            foreach (var pi in content.GetType().GetProperties())
            {
                var propertyValue = pi.GetValue(content);

                var childId = parent + "." + pi.Name;

                // These checks come before the interface checks, so ColoredValue objects, the
                // non-generic one included, are logged with a ".Value" suffix, such as
                // ".Speed.Value -> 3000".
                if (propertyValue is ColoredValue<int> intValue)
                {
                    intValue.BeforeValueChanged += (attr, value) => OnChange(childId + ".Value", value);
                }
                else if (propertyValue is ColoredValue<bool> boolValue)
                {
                    boolValue.BeforeValueChanged += (attr, value) => OnChange(childId + ".Value", value);
                }
                else if (propertyValue is INotifyCollectionChanged collection)
                {
                    ListenList(childId, collection);
                }
                else if (propertyValue is INotifyPropertyChanged child)
                {
                    Listen(childId, child);
                }
            }
        }

        private static void ListenList(string parent, INotifyCollectionChanged collection)
        {
            collection.CollectionChanged += (s, e) =>
            {
                // The new count is logged for every kind of change, removals included.
                var count = (s as ICollection).Count;
                Log(string.Format("{0}.Count -> {1}", parent, count));

                if (e.Action != NotifyCollectionChangedAction.Add)
                {
                    return;
                }

                foreach (var item in e.NewItems)
                {
                    var newModel = item as INotifyPropertyChanged;
                    if (newModel != null)
                    {
                        // Each added item is named by the last position, count - 1, so its later
                        // changes log as ".Items.2.Name".
                        Listen(string.Format("{0}.{1}", parent, count - 1), newModel);
                    }
                }
            };
        }

        private static void Initialize()
        {
            if (initialized)
            {
                return;
            }

            var userInputDir = new DirectoryInfo(GetUserInputDirectory());

            if (!userInputDir.Exists)
            {
                userInputDir.Create();
            }

            foreach (var dir in Directory.GetDirectories(GetUserInputDirectory()))
            {
                var di = new DirectoryInfo(dir);
                // Subfolder names are parsed as the yyyy_MM_dd dates PushLog creates; a folder
                // dated 15 days back exceeds the limit and is deleted with its contents.
                var date = DateTime.ParseExact(di.Name, "yyyy_MM_dd", CultureInfo.InvariantCulture);

                if ((DateTime.Now - date).TotalDays > MAX_VALID_DAYS)
                {
                    di.Delete(true);
                }
            }

            // The initialized flag keeps this hook from being added again by a later Register.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            initialized = true;
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Log may flush by itself; the second flush writes whatever remains. Monitor locks are
            // reentrant, so nesting PushLog under logLock does not deadlock.
            Log(string.Format("Application crashed with reason: {0}", e));

            lock (logLock)
            {
                PushLog();
            }
        }

        private static void Log(string message)
        {
            lock (logLock)
            {
                logEvents.Add(message);
                logCount++;

                // A flush resets the counter and clears the buffer, so files grow in batches of 40
                // lines.
                if (logCount >= 40) PushLog();
            }
        }

        private static string GetUserInputDirectory()
        {
            var appdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // Resolves to the per-user roaming application data folder, then BrideBex, the project
            // name and Userinput.
            return Path.Combine(appdata, "BrideBex", project, "Userinput");
        }

        private static void PushLog()
        {
            if (string.IsNullOrEmpty(fileName))
            {
                // One file per session, named by start time inside a folder for that day.
                fileName = Path.Combine(GetUserInputDirectory(), string.Format("{0:yyyy_MM_dd}", DateTime.Now), string.Format("{0:HHmmss}.log", DateTime.Now));
                Directory.CreateDirectory(new FileInfo(fileName).Directory.FullName);

                File.Create(fileName).Close();
            }

            // Opened in append mode, so every batch adds to the file.
            using (StreamWriter w = new StreamWriter(fileName, true))
            {
                foreach (var logEvent in logEvents)
                {
                    w.WriteLine(logEvent);
                }
            }

            logCount = 0;
            logEvents.Clear();
        }

        private static void OnChange(string id, object newValue)
        {
            // The " -> " separator is what ReplayModel splits on.
            Log(string.Format("{0} -> {1}", id, newValue));
        }

        private static String GetId(String parent, String child)
        {
            return parent + "." + child;
        }
    }
}
