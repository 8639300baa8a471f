/*
 * Loads the program's settings once and exposes them through static properties. Initialize must
 * run before anything reads them. It parses the key=value config file, then deserializes each
 * device and library XML file, and only then validates the libraries. That order matters because
 * validation looks each library's device up in the already filled Devices list. All paths are
 * relative to the current working directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace manager
{
    public static class Configuration
    {
        private static readonly string basedirectory = @".\";
        public static readonly string LibraryDirectory = basedirectory + "Libraries";
        public struct ConfigInfo
        {
            public string TempDirectory;
            public string FLAC_to_WAVE;
            public string OGG_to_WAVE;
            public string PCM_to_MP3;
            public string WAVE_to_MP3;
        }
        /// <summary>
        /// Config returns this struct by value, so callers get a copy and cannot change the stored
        /// settings through it.
        /// </summary>
        private static ConfigInfo config;
        private static List<DeviceInfo> devices;
        private static List<LibraryInfo> libraries;

        public static ConfigInfo Config { get { return config; } }
        public static List<DeviceInfo> Devices { get { return devices; } }
        public static List<LibraryInfo> Libraries { get { return libraries; } }

        public static void Initialize()
        {
            InitializeConfig();
            InitializeDevice();
            InitializeLibrary();

            foreach (LibraryInfo info in libraries)
            {
                // Validate also appends trailing backslashes to the library's root paths, and a
                // single library naming an unknown device aborts the whole initialization.
                if (!info.Validate())
                    throw new Exception("Library '" + info.Name + "' has invalid Device name '" + info.DeviceName + "'");
            }
        }

        /// <summary>
        /// A line matches only when it starts with the exact name followed directly by '='.
        /// "pcm_mp3= enc.exe %input% %output%" yields "enc.exe %input% %output%" after trimming,
        /// while "pcm_mp3 = ..." does not match and ends in the invalid-line exception.
        /// </summary>
        private static bool GetConfigItem(string line, string name, out string value)
        {
            value = null;
            if (!line.StartsWith(name + '='))
                return false;

            value = line.Substring(name.Length + 1);
            value = value.Trim();
            return true;
        }

        private static void InitializeConfig()
        {
            string path = basedirectory + "config";
            using (TextReader reader = new StreamReader(path))
            {
                while (true)
                {
                    string line = reader.ReadLine();
                    if (line == null)
                        break;

                    // A line starting with a double quote is a comment, but a quote after leading
                    // spaces is not, so such a line reaches the key checks.
                    if (line.StartsWith("\""))
                        continue;

                    if (line.Trim().Length == 0)
                        continue;

                    // A key given twice keeps its last value, and any unrecognized non-blank line
                    // stops loading with an exception.
                    string temp;
                    if (GetConfigItem(line, "TempDirectory", out temp))
                        config.TempDirectory = temp;

                    else if (GetConfigItem(line, "flac_wav", out temp))
                        config.FLAC_to_WAVE = temp;
                    else if (GetConfigItem(line, "ogg_wav", out temp))
                        config.OGG_to_WAVE = temp;
                    else if (GetConfigItem(line, "pcm_mp3", out temp))
                        config.PCM_to_MP3 = temp;
                    else if (GetConfigItem(line, "wav_mp3", out temp))
                        config.WAVE_to_MP3 = temp;

                    else
                        throw new Exception("Configuration file '" + path + "' has invalid line: " + line);
                }
            }

            // TempDirectory is required: without it the field stays null and this call throws. The
            // trailing backslash matters because the actions append file names straight onto it.
            if (!config.TempDirectory.EndsWith("\\"))
                config.TempDirectory += "\\";
        }

        private static void InitializeDevice()
        {
            devices = new List<DeviceInfo>();

            XmlSerializer serializer = new XmlSerializer(typeof(DeviceInfo));
            DirectoryInfo directory = new DirectoryInfo(basedirectory + "Devices");
            // GetFiles throws if the Devices folder is missing. A file that fails to deserialize
            // is skipped silently, so a library naming a device from that file later fails
            // validation.
            FileInfo[] files = directory.GetFiles("*.xml");
            foreach (FileInfo file in files)
            {
                try
                {
                    using (XmlTextReader reader = new XmlTextReader(file.FullName))
                    {
                        DeviceInfo info = (DeviceInfo)serializer.Deserialize(reader);
                        devices.Add(info);
                    }

                }
                catch (Exception) { }
            }
        }

        private static void InitializeLibrary()
        {
            libraries = new List<LibraryInfo>();

            XmlSerializer serializer = new XmlSerializer(typeof(LibraryInfo));
            DirectoryInfo directory = new DirectoryInfo(LibraryDirectory);
            FileInfo[] files = directory.GetFiles("*.xml");
            foreach (FileInfo file in files)
            {
                try
                {
                    using (XmlTextReader reader = new XmlTextReader(file.FullName))
                    {
                        LibraryInfo info = (LibraryInfo)serializer.Deserialize(reader);
                        libraries.Add(info);
                    }
                }
                catch (Exception) { }
            }
        }
    }
}
