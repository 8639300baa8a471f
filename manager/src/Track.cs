using System.Collections.Generic;
using System.ComponentModel;

namespace manager
{
    /// <summary>
    /// A row of the main window's list: either a file found on the device, or a playlist track.
    /// DevicePath, SyncStatus and ForceSync change after creation and notify the list.
    /// </summary>
    public class Track : INotifyPropertyChanged
    {
        private string devicePath;
        private SynchronizedStatus syncStatus;
        private bool forceSync;
        private List<RuleAction> actions = new List<RuleAction>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A file found on the device. It stays JUNK unless a playlist track maps to it.
        /// </summary>
        public Track(string devicepath)
        {
            this.devicePath = devicepath;
            this.syncStatus = SynchronizedStatus.JUNK;
            this.TrackName = System.IO.Path.GetFileName(devicepath);
        }

        /// <summary>
        /// A playlist track. CopyAction comes first, since Commit takes the working file from it,
        /// then the actions that the device asks for.
        /// </summary>
        public Track(string artist, string album, string title, Encoding encoding, string path,
                     SynchronizedStatus status, DeviceInfo device)
        {
            this.Artist = artist;
            this.Album = album;
            this.TrackName = title;
            this.Encoding = encoding;
            this.Path = path;
            this.syncStatus = status;

            this.actions.Add(new CopyAction());
            this.actions.AddRange(device.DetermineActions(this));
        }

        public string Artist { get; private set; }
        public string Album { get; private set; }
        public string TrackName { get; private set; }
        public Encoding Encoding { get; private set; }
        public string Path { get; private set; }
        public List<RuleAction> Actions { get { return actions; } }

        public string DevicePath
        {
            get { return devicePath; }
            set { devicePath = value; OnPropertyChanged("DevicePath"); }
        }

        public SynchronizedStatus SyncStatus
        {
            get { return syncStatus; }
            set { syncStatus = value; OnPropertyChanged("SyncStatus"); }
        }

        public bool ForceSync
        {
            get { return forceSync; }
            set { forceSync = value; OnPropertyChanged("ForceSync"); }
        }

        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
