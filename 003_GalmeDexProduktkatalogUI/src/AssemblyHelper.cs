/*
 * Gathers plugin DLL paths from two folders below the executing assembly's directory and loads
 * them up front. It also answers AppDomain AssemblyResolve requests by matching short file names
 * against that same list. ResolveAssemblies fills the list before attaching the handler, and
 * UnRegister detaches it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;

namespace GalmeDex.Produktkatalog.UI
{
    internal class AssemblyHelper
    {
        /// <summary>
        /// Filled once by ResolveAssemblies and then read by the resolve handler.
        /// </summary>
        private string[] referenceFiles;

        private string GetPluginsPath()
        {
            return "Plugins/BrideBex/DaldaRex/Produktkatalog";
        }

        private string GetCommonPath()
        {
            return "Plugins/BrideBex/Common";
        }

        internal void ResolveAssemblies()
        {
            string assemblyLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            this.referenceFiles = ResolveFiles(assemblyLocation);
            // The list is assigned first, so the handler never runs against an unset array.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            // EndsWith is a suffix test on the full path, so any file whose name ends in this text
            // is skipped, not only this assembly's own file.
            string executingAssembly = Assembly.GetExecutingAssembly().GetName().Name + ".dll";

            foreach (string referenceFile in referenceFiles)
            {
                // first load all referenced depending assemblies
                if (!referenceFile.EndsWith(executingAssembly))
                {
                    // An exception from LoadFrom propagates out of ResolveAssemblies and stops the
                    // loop, while the handler stays attached.
                    Assembly.LoadFrom(referenceFile);
                }
            }
        }

        internal void UnRegister()
        {
            AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
        }

        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            var assemblyShortName = new AssemblyName(args.Name).Name + ".dll";

            // The first path whose file name is the requested short name wins. The version and
            // culture parts of args.Name are ignored.
            var dll = referenceFiles.Where(x => Path.GetFileName(x) == assemblyShortName).FirstOrDefault();

            if (dll != null)
            {
                return Assembly.LoadFrom(dll);
            }

            // Returning null lets the runtime go on with its normal lookup for names outside the
            // list.
            return null;
        }

        /// <summary>
        /// The argument is the base directory, and both relative folders are combined under it.
        /// Both searches are recursive, and Directory.GetFiles throws if either folder is missing.
        /// </summary>
        internal string[] ResolveFiles(string pluginsPath)
        {
            var groupingPath = Path.Combine(pluginsPath, GetPluginsPath());
            var files = Directory.GetFiles(groupingPath, "*.dll", SearchOption.AllDirectories);
            List<string> totalFile = new List<string>();
            totalFile.AddRange(files);

            var commonPath = Path.Combine(pluginsPath, GetCommonPath());
            var commonFiles = Directory.GetFiles(commonPath, "*.dll", SearchOption.AllDirectories);
            List<string> commonTotalFile = new List<string>();
            commonTotalFile.AddRange(commonFiles);
            // From the common folder only files whose exact name, compared case-sensitively,
            // appears in REFERENCES are kept.
            commonTotalFile.RemoveAll(x =>
            {
                var fileInfo = new FileInfo(x);
                return !REFERENCES.Contains(fileInfo.Name);
            });

            // Plugin-folder files come before common files, so the plugin copy is found first when
            // a name occurs in both.
            totalFile.AddRange(commonTotalFile);

            // Files named with the "NemAll" prefix are dropped from both groups.
            totalFile.RemoveAll(x =>
            {
                var fileInfo = new FileInfo(x);
                return fileInfo.Name.StartsWith("NemAll");
            });

            return totalFile.ToArray();
        }

        /// <summary>
        /// Allow-list of file names taken from the common folder.
        /// </summary>
        List<string> REFERENCES =
            new List<string>()
            {
                "BrideBex.Common.Allplan.InsertionOptions.dll",
                "BrideBex.Common.Allplan.Styling.dll",
                "BrideBex.Common.Converters.dll",
                "BrideBex.Common.Extensions.dll",
                "BrideBex.Common.GeometryHandler.dll",
                "BrideBex.Common.Localization.dll",
                "BrideBex.Common.Model.dll",
                "BrideBex.Common.Settings.dll",
                "BrideBex.Common.Terms.dll",
                "BrideBex.Common.Themes.dll",
                "BrideBex.VersionControl.V3.Client.dll",
            };

    }
}
