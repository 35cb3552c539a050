// Stand-in for the CAD host's program: it loads the plug-in, starts it, runs typed commands through
// it and raises the events the host raises around them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace AcadHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: AcadHost <path of the plug-in assembly>");
                return 2;
            }
            Assembly plugin = Assembly.LoadFrom(args[0]);
            Type[] types;
            try
            {
                types = plugin.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                types = ex.Types.Where(t => t != null).ToArray();
            }

            var applications = new List<IExtensionApplication>();
            foreach (Type type in types.Where(t => typeof(IExtensionApplication).IsAssignableFrom(t) && !t.IsAbstract))
            {
                try
                {
                    var application = (IExtensionApplication)Activator.CreateInstance(type);
                    applications.Add(application);
                    application.Initialize();
                }
                catch (System.Exception ex)
                {
                    Report(type.FullName + " did not start", ex);
                }
            }

            var commands = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);
            // Only public static methods are taken as commands; AutoCAD also runs instance command
            // methods.
            foreach (MethodInfo method in types.SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static)))
            {
                var attribute = method.GetCustomAttribute<CommandMethodAttribute>();
                if (attribute != null) commands[attribute.GlobalName] = method;
            }

            DocumentCollection documents = Application.DocumentManager;
            Document document = documents.MdiActiveDocument;
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string name = line.Trim();
                if (name.Length == 0) continue;
                var lockEvent = new DocumentLockModeChangedEventArgs(name);
                documents.RaiseDocumentLockModeChanged(lockEvent);
                if (lockEvent.IsVetoed) continue;
                if (!commands.TryGetValue(name, out MethodInfo command))
                {
                    Console.WriteLine("Unknown command \"" + name + "\".");
                    continue;
                }
                try
                {
                    command.Invoke(null, null);
                    document.RaiseCommandEnded();
                }
                catch (TargetInvocationException ex)
                {
                    document.RaiseCommandFailed();
                    Report(name + " failed", ex.InnerException);
                }
            }

            Application.RaiseBeginQuit();
            foreach (IExtensionApplication application in applications) application.Terminate();
            return 0;
        }

        /// <summary>Prints the exception and the messages of its inner exceptions.</summary>
        static void Report(string what, System.Exception ex)
        {
            Console.WriteLine(what + ":");
            for (System.Exception e = ex; e != null; e = e.InnerException)
                Console.WriteLine("  " + e.GetType().FullName + ": " + e.Message);
        }
    }
}
