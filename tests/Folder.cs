using System;
using System.IO;
using manager;
using Xunit;

// Configuration is static and reads the process's current folder, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace manager.Tests
{
    /// <summary>
    /// A temporary current folder laid out as Configuration reads it on Linux: ".\config" is one
    /// flat name, and XmlTextReader opens "Devices/..." and "Libraries/..." for the ".\" folders
    /// that Configuration lists, so both names are written.
    /// </summary>
    internal static class Folder
    {
        /// <summary>
        /// A data file that the build copies next to manager.exe, and so next to the tests.
        /// </summary>
        public static string Shipped(string name)
        {
            return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name));
        }

        /// <summary>
        /// "{root}" in the config stands for the new folder. Returns that folder.
        /// </summary>
        public static string Start(string config, string device, string library)
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(root);
            File.WriteAllText(Path.Combine(root, ".\\config"), config.Replace("{root}", root));
            foreach (var prefix in new[] { "", ".\\" })
            {
                Directory.CreateDirectory(Path.Combine(root, prefix + "Devices"));
                File.WriteAllText(Path.Combine(root, prefix + "Devices", "Player.xml"), device);
                Directory.CreateDirectory(Path.Combine(root, prefix + "Libraries"));
                File.WriteAllText(Path.Combine(root, prefix + "Libraries", "Music.xml"), library);
            }
            Environment.CurrentDirectory = root;
            Configuration.Initialize();
            return root;
        }

        public static string StartShipped()
        {
            return Start(Shipped("config"), Shipped("Devices/Player.xml"), Shipped("Libraries/Music.xml"));
        }
    }
}
