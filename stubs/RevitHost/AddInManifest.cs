// Stands in for the host (Revit): one add-in as an .addin manifest declares it, and the reading of the manifests.
// The manifest is the host's plain XML form:
// <RevitAddIns><AddIn Type="Application|Command"><Name/><Assembly/><AddInId/><FullClassName/><Text/></AddIn></RevitAddIns>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace RevitHost
{
    internal class AddInManifest
    {
        private static readonly Dictionary<string, Assembly> LoadedAssemblies = new Dictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);

        /// <summary>"Application" or "Command".</summary>
        public string Type { get; private set; }

        public string Name { get; private set; }

        /// <summary>Full path of the assembly; a relative path in the manifest is taken from the manifest's folder.</summary>
        public string AssemblyPath { get; private set; }

        public string AddInId { get; private set; }

        public string FullClassName { get; private set; }

        public string Text { get; private set; }

        public string ManifestPath { get; private set; }

        /// <summary>The add-ins of every .addin file in a folder (or of one .addin file), in file name order.</summary>
        public static IList<AddInManifest> Read(string folderOrFile)
        {
            string[] files = Directory.Exists(folderOrFile)
                ? Directory.GetFiles(folderOrFile, "*.addin").OrderBy(f => f, StringComparer.OrdinalIgnoreCase).ToArray()
                : new[] { folderOrFile };
            var addIns = new List<AddInManifest>();
            foreach (string file in files)
                addIns.AddRange(ReadFile(Path.GetFullPath(file)));
            return addIns;
        }

        private static IEnumerable<AddInManifest> ReadFile(string file)
        {
            XElement root = XDocument.Load(file).Root;
            string folder = Path.GetDirectoryName(file);
            foreach (XElement addIn in root.Elements("AddIn"))
            {
                string assembly = ((string)addIn.Element("Assembly") ?? string.Empty).Trim();
                yield return new AddInManifest
                {
                    Type = ((string)addIn.Attribute("Type") ?? string.Empty).Trim(),
                    Name = ((string)addIn.Element("Name") ?? string.Empty).Trim(),
                    AssemblyPath = assembly.Length == 0 ? string.Empty : Path.GetFullPath(Path.Combine(folder, assembly)),
                    AddInId = ((string)addIn.Element("AddInId") ?? string.Empty).Trim(),
                    FullClassName = ((string)addIn.Element("FullClassName") ?? string.Empty).Trim(),
                    Text = ((string)addIn.Element("Text") ?? string.Empty).Trim(),
                    ManifestPath = file,
                };
            }
        }

        /// <summary>The add-in's id; an empty one when the manifest gives none that reads as a GUID.</summary>
        public Autodesk.Revit.DB.AddInId GetAddInId() => new Autodesk.Revit.DB.AddInId(Guid.TryParse(AddInId, out Guid id) ? id : Guid.Empty);

        /// <summary>Loads the add-in's assembly (once) and makes an object of its class.</summary>
        public object CreateInstance()
        {
            Type type = LoadAssembly(AssemblyPath).GetType(FullClassName, true);
            return Activator.CreateInstance(type);
        }

        public static Assembly LoadAssembly(string path)
        {
            if (!LoadedAssemblies.TryGetValue(path, out Assembly assembly))
            {
                assembly = Assembly.LoadFrom(path);
                LoadedAssemblies[path] = assembly;
            }

            return assembly;
        }

        /// <summary>An assembly an add-in asks for: one already loaded, or one beside the add-in assemblies.</summary>
        public static Assembly Resolve(object sender, ResolveEventArgs args)
        {
            string name = new AssemblyName(args.Name).Name;
            Assembly loaded = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name);
            if (loaded != null)
                return loaded;
            foreach (string folder in LoadedAssemblies.Keys.Select(Path.GetDirectoryName).Distinct().ToList())
            {
                string candidate = Path.Combine(folder, name + ".dll");
                if (File.Exists(candidate))
                    return LoadAssembly(candidate);
            }

            return null;
        }
    }
}
