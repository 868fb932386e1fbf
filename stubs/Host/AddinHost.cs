// Stand-in for Outlook's start-up with Add-in Express and for regasm: registering runs an add-in
// assembly's [ComRegisterFunction] methods (Add-in Express records the module in Mono's registry),
// unregistering its [ComUnregisterFunction] ones; loading creates each recorded module and hands it
// the Application. Main plays Outlook: /register <dll>, /unregister <dll>, or <mailboxFolder>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AddinExpress.MSO;
using Microsoft.Win32;

namespace OutlookHost
{
    public static class AddinHost
    {
        public static void Register(string assemblyPath) => RunComFunctions(assemblyPath, typeof(ComRegisterFunctionAttribute));

        public static void Unregister(string assemblyPath) => RunComFunctions(assemblyPath, typeof(ComUnregisterFunctionAttribute));

        private static void RunComFunctions(string assemblyPath, Type attribute)
        {
            foreach (Type type in LoadAddinAssembly(assemblyPath).GetExportedTypes())
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (method.IsDefined(attribute, false))
                        method.Invoke(null, new object[] { type });
        }

        /// <summary>Loads an add-in assembly; what it names and the host cannot bind (such as the reader of its
        /// resources, which its own configuration would redirect) is taken from its folder, or as already loaded.</summary>
        private static Assembly LoadAddinAssembly(string path)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string name = new AssemblyName(e.Name).Name, file = Path.Combine(folder, name + ".dll");
                return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name)
                    ?? (File.Exists(file) ? Assembly.LoadFrom(file) : null);
            };
            return Assembly.LoadFrom(path);
        }

        /// <summary>Creates each add-in recorded to load at start-up and initializes it with the Application.</summary>
        public static List<ADXAddinModule> LoadAddins(OutlookApplication app)
        {
            var modules = new List<ADXAddinModule>();
            using (RegistryKey addins = Registry.CurrentUser.OpenSubKey(ADXAddinModule.AddinsKey))
            {
                foreach (string progId in addins?.GetSubKeyNames() ?? new string[0])
                    using (RegistryKey key = addins.OpenSubKey(progId))
                    {
                        if (((int)key.GetValue("LoadBehavior", 0) & 2) == 0) continue;
                        string typeName = ((string)key.GetValue("Type")).Split(',')[0];
                        Type type = LoadAddinAssembly((string)key.GetValue("CodeBase")).GetType(typeName, true);
                        var module = (ADXAddinModule)Activator.CreateInstance(type);
                        module.Initialize(app);
                        modules.Add(module);
                    }
            }
            return modules;
        }
    }

    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "/register")
                AddinHost.Register(args[1]);
            else if (args.Length == 2 && args[0] == "/unregister")
                AddinHost.Unregister(args[1]);
            else if (args.Length == 1)
            {
                var app = new OutlookApplication(args[0]);
                Application.Run(new ExplorerWindow(app, AddinHost.LoadAddins(app)));
            }
            else
            {
                Console.Error.WriteLine("OutlookHost /register <add-in dll> | /unregister <add-in dll> | <mailbox folder>");
                return 2;
            }
            return 0;
        }
    }
}
