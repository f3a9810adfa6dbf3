// Stands in for the host (Revit): the program's start. It reads the .addin manifests, loads the add-in assemblies, calls
// OnStartup of each application and prints the ribbon they built, runs a named command on a document read from a model
// file (with its selection), and calls OnShutdown at the end.
//   RevitHost.exe <addins folder or .addin file> ... [--model <model.xml>] [--command <FullClassName or name>]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RevitHost
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var sources = new List<string>();
            string modelPath = null;
            string commandName = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--model" && i + 1 < args.Length)
                    modelPath = args[++i];
                else if (args[i] == "--command" && i + 1 < args.Length)
                    commandName = args[++i];
                else if (!args[i].StartsWith("--", StringComparison.Ordinal))
                    sources.Add(args[i]);
                else
                    return Usage();
            }

            if (sources.Count == 0)
                return Usage();

            AppDomain.CurrentDomain.AssemblyResolve += AddInManifest.Resolve;

            List<AddInManifest> addIns = sources.SelectMany(AddInManifest.Read).ToList();
            Console.WriteLine("Add-ins:");
            foreach (AddInManifest addIn in addIns)
                Console.WriteLine($"  {addIn.Type} \"{addIn.Name}\" {addIn.FullClassName} ({addIn.AssemblyPath})");

            var application = new Application();
            var ribbon = new UIControlledApplication(new ControlledApplication());

            // Each application gets the ribbon under its own add-in id; the buttons it adds are its own.
            Console.WriteLine("Startup:");
            var started = new List<(AddInManifest AddIn, IExternalApplication Application, UIControlledApplication UIControlled)>();
            var buttonOwners = new Dictionary<PushButton, AddInManifest>();
            foreach (AddInManifest addIn in addIns.Where(a => a.Type == "Application"))
            {
                var uiControlledApplication = new UIControlledApplication(ribbon, addIn.GetAddInId());
                try
                {
                    var externalApplication = (IExternalApplication)addIn.CreateInstance();
                    Result result = externalApplication.OnStartup(uiControlledApplication);
                    Console.WriteLine($"  {addIn.FullClassName}.OnStartup: {result}");
                    if (result != Result.Failed)
                        started.Add((addIn, externalApplication, uiControlledApplication));
                }
                catch (Exception e)
                {
                    Console.WriteLine($"  {addIn.FullClassName}.OnStartup: {Describe(e)}");
                }

                foreach (PushButton button in RibbonPrinter.Buttons(ribbon).Where(b => !buttonOwners.ContainsKey(b)).ToList())
                    buttonOwners[button] = addIn;
            }

            Console.WriteLine("Ribbon:");
            RibbonPrinter.Print(ribbon, addIns.Where(a => a.Type == "Command").ToList());

            int exitCode = 0;
            if (commandName != null)
            {
                var uiApplication = new UIApplication(application);
                foreach (var addIn in started)
                    uiApplication.LoadedApplications.Add(addIn.Application);
                exitCode = RunCommand(commandName, addIns, buttonOwners, started.Select(a => a.AddIn).ToList(), uiApplication, modelPath);
            }

            Console.WriteLine("Shutdown:");
            foreach (var addIn in started)
            {
                try
                {
                    Console.WriteLine($"  {addIn.AddIn.FullClassName}.OnShutdown: {addIn.Application.OnShutdown(addIn.UIControlled)}");
                }
                catch (Exception e)
                {
                    Console.WriteLine($"  {addIn.AddIn.FullClassName}.OnShutdown: {Describe(e)}");
                }
            }

            return exitCode;
        }

        /// <summary>Runs a command found by class or name among the manifests' commands and the ribbon's buttons, under the
        /// add-in id of the manifest or of the application that made the button. A command that an add-in starts from its own
        /// menus (floating and dockable windows, which can't open here) is found by its class, full or short name, in the
        /// assembly of a started application, and runs under that application's id.</summary>
        private static int RunCommand(string commandName, IList<AddInManifest> addIns, IDictionary<PushButton, AddInManifest> buttonOwners,
                                      IList<AddInManifest> applications, UIApplication uiApplication, string modelPath)
        {
            AddInManifest declared = addIns.FirstOrDefault(a => a.Type == "Command" && (a.FullClassName == commandName || a.Name == commandName));
            PushButton button = buttonOwners.Keys.FirstOrDefault(b => b.ClassName == commandName || b.Name == commandName);
            AddInManifest menuOwner = declared == null && button == null ? applications.FirstOrDefault(a => CommandClass(a, commandName) != null) : null;
            string assemblyPath = declared?.AssemblyPath ?? button?.AssemblyName ?? menuOwner?.AssemblyPath;
            string className = declared?.FullClassName ?? button?.ClassName ?? (menuOwner == null ? null : CommandClass(menuOwner, commandName).FullName);
            if (assemblyPath == null)
            {
                Console.WriteLine($"Command {commandName}: no manifest, ribbon button or started add-in's class runs it.");
                return 2;
            }

            uiApplication.ActiveAddInId = (declared ?? (button != null ? buttonOwners[button] : menuOwner)).GetAddInId();
            Application application = uiApplication.Application;
            Document document;
            IList<ElementId> selectedIds = new List<ElementId>();
            try
            {
                document = modelPath != null ? ModelFile.Read(modelPath, application, out selectedIds) : new Document(application);
            }
            catch (Exception e)
            {
                Console.WriteLine($"Model {modelPath}: {Describe(e)}");
                return 2;
            }

            uiApplication.OpenAndActivateDocument(document).Selection.SetElementIds(selectedIds);
            Console.WriteLine($"Command {className} on \"{document.Title}\" ({document.AllElements.Count()} elements, {selectedIds.Count} selected):");

            var commandData = new ExternalCommandData(uiApplication);
            string message = string.Empty;
            var elements = new ElementSet();
            try
            {
                var command = (IExternalCommand)Activator.CreateInstance(AddInManifest.LoadAssembly(Path.GetFullPath(assemblyPath)).GetType(className, true));
                Result result = command.Execute(commandData, ref message, elements);
                Console.WriteLine($"  Result: {result}");
                Console.WriteLine($"  Message: {message}");
                if (!elements.IsEmpty)
                    Console.WriteLine("  Elements: " + string.Join(" ", elements.Cast<Element>().Select(e => e.Id)));
                return result == Result.Failed ? 1 : 0;
            }
            catch (Exception e)
            {
                Console.WriteLine($"  {Describe(e)}");
                return 1;
            }
        }

        /// <summary>The command class of the application's assembly with the full or short name; null for none.</summary>
        private static Type CommandClass(AddInManifest application, string name)
        {
            Type[] types;
            try
            {
                types = AddInManifest.LoadAssembly(application.AssemblyPath).GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException e)
            {
                // the types that name what Mono lacks (WPF) can't load; the others can
                types = e.Types.Where(t => t != null).ToArray();
            }

            return types.FirstOrDefault(t => (t.FullName == name || t.Name == name) && typeof(IExternalCommand).IsAssignableFrom(t) && !t.IsAbstract);
        }

        /// <summary>The exception an add-in threw, unwrapped from the one that made its object.</summary>
        private static string Describe(Exception exception)
        {
            Exception inner = exception is System.Reflection.TargetInvocationException && exception.InnerException != null ? exception.InnerException : exception;
            return inner.GetType().Name + ": " + inner.Message;
        }

        private static int Usage()
        {
            Console.Error.WriteLine("Usage: RevitHost.exe <addins folder or .addin file> ... [--model <model.xml>] [--command <FullClassName or name>]");
            return 2;
        }
    }
}
