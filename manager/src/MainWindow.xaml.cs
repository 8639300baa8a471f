/*
 * Main window of a tool that mirrors a foobar2000 playlist onto a device folder. Wizard pages
 * reach it through Global.MainWindow to fill the list view, first with audio files found under the
 * device root (ReadDevice) and then with the playlist's tracks (ReadFoobar2000), each matched to
 * its guessed device path. Commit runs on a BackgroundWorker, which walks the list passed as its
 * argument, runs each pending track's actions into a working file and moves that file to the
 * device path; progress and log lines go back to the UI thread. Remove Junk deletes the device
 * files of JUNK entries. libraryInfo is set by OpenWizard and cleared by ResetLibrary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using Microsoft.Win32;
using TagLib;
using File = System.IO.File;

namespace manager
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Created once in Initialize and reused for every commit; its handlers run Commit, move
        /// the progress bar and report the outcome.
        /// </summary>
        private BackgroundWorker backworker = null;
        /// <summary>
        /// Library chosen in the wizard; worker_DoWork reads it for every commit, OpenWizard sets
        /// it when the wizard succeeds and ResetLibrary clears it.
        /// </summary>
        private LibraryInfo libraryInfo = null;

        #region constructor

        public MainWindow()
        {
            // Published first so that wizard pages can call ReadDevice, ReadFoobar2000 and
            // ResetLibrary on this instance.
            Global.MainWindow = this; // set global instance

            InitializeComponent();

            try
            {
                // Configuration must be loaded before Initialize, which logs its devices and
                // libraries. A failure in either is only shown in a message box; the window still
                // opens and the wizard still runs on Loaded.
                Configuration.Initialize();
                Initialize();
            }
            catch (Exception e)
            {
                MessageBox.Show("Initialization failed: " + e.Message);
            }

            this.Loaded += MainWindow_Loaded;
        }

        void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The wizard opens once the window has loaded; cancelling it shuts the application
            // down (see OpenWizard).
            OpenWizard();
        }

        private void Initialize()
        {
            //
            // background worker
            //
            this.backworker = new BackgroundWorker();

            // Both must be on, otherwise ReportProgress in Commit and CancelAsync from the Stop
            // button throw.
            this.backworker.WorkerReportsProgress = true;
            this.backworker.WorkerSupportsCancellation = true;

            this.backworker.DoWork                += worker_DoWork;
            this.backworker.ProgressChanged       += worker_ProgressChanged;
            this.backworker.RunWorkerCompleted    += worker_RunWorkerCompleted;

            //
            // list
            //
            this.listboxLog.ItemsSource = new LogMessages();

            //
            // log
            //
            foreach (var item in Configuration.Devices)
            {
                AddLog(LogMessage.Kind.INFO, "Device '" + item.Name + "' was detected.");
            }
            foreach (var item in Configuration.Libraries)
            {
                AddLog(LogMessage.Kind.INFO, "Library '" + item.Name + "' was detected.");
            }
        }

        #endregion

        #region utility functions

        /// <summary>
        /// Touches the bound collection and the list box directly, so it must run on the UI thread;
        /// AddLog arranges that. Scrolling keeps the newest entry visible.
        /// </summary>
        private void AddLogUnsafe(LogMessage msg)
        {
            var logs = (LogMessages) this.listboxLog.ItemsSource;
            logs.Add(msg);
            this.listboxLog.ScrollIntoView(msg);
        }

        private void AddLog(LogMessage.Kind kind, string message)
        {
            var msg = new LogMessage(kind, message);

            // Every control of this window belongs to the same UI thread, so listviewLibrary
            // serves for the check. From the worker thread the message goes through Invoke, which
            // blocks the worker until the entry is added, so log lines appear in call order.
            if (this.listviewLibrary.CheckAccess())
                AddLogUnsafe(msg);
            else
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send,
                                       new Action(delegate
                                       {
                                           AddLogUnsafe(msg);
                                       }));
        }

        #endregion
        #region background worker

        /// <summary>
        /// Counts returned by Commit as the worker's result. NumTasks is fixed before any track is
        /// processed; NumSuccessful plus NumFailed grows by one per processed track and drives the
        /// progress percentage.
        /// </summary>
        private struct WorkerData
        {
            public int NumTasks;
            public int NumSuccessful;
            public int NumFailed;
        }
        
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            var worker = (BackgroundWorker) sender;

            // The struct is boxed into e.Result and unboxed in worker_RunWorkerCompleted; an
            // exception thrown by Commit reaches that handler as e.Error instead.
            e.Result = Commit(libraryInfo, worker, e);
        }

        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.progressbarWorker.Value = e.ProgressPercentage;
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
                textblockStatus.Text = "Canceled";
            else
                textblockStatus.Text = "Finished";

            progressbarWorker.Visibility = Visibility.Collapsed;
            
            // Result is read only when the run was neither cancelled nor failed, because reading
            // Result after such a run throws.
            if (e.Cancelled)
                AddLog(LogMessage.Kind.INFO, "Canceled");
            else if (e.Error != null)
                AddLog(LogMessage.Kind.FAIL, "Commit was failed: " + e.Error.Message);
            else
            {
                var data = (WorkerData) e.Result;

                var msg = "Among "
                                                   + data.NumTasks + " tracks, "
                                                   + data.NumSuccessful + " tracks were synchronized, "
                                                   + data.NumFailed + " tracks were failed.";
                AddLog(LogMessage.Kind.SUCCESS, msg);
            }
            // Commit becomes available for another run, and Stop stays disabled until the next run
            // starts.
            buttonCommit.IsEnabled = true;
            buttomStop.IsEnabled = false;

            // Stop disabled the whole window. It may come after the last track's check, so the run
            // ends uncancelled and the window is enabled again either way.
            this.IsEnabled = true;
        }

        #endregion

        /// <summary>
        /// Builds a list entry from a foobar2000 track by asking foobar2000 to format each field.
        /// The codec name is matched case-insensitively, so 'Vorbis' or 'OGG' give Encoding.OGG,
        /// and any codec not listed gives Encoding.ETC. New entries start as NOT_YET;
        /// ReadFoobar2000 upgrades them after checking the device.
        /// </summary>
        private Track CreateTrack(LibraryInfo libraryinfo,
                                             Foobar2000.Track07 track)
        {
            var encoding = Encoding.ETC;
            string codec = track.FormatTitle("%codec%");
            switch (codec.ToLower())
            {
                case "mp3":
                    encoding = Encoding.MP3; break;
                case "vorbis":
                case "ogg":
                    encoding = Encoding.OGG; break;
                case "flac":
                    encoding = Encoding.FLAC; break;
                default:
                    break;
            }

            string artist     = track.FormatTitle("%artist%");
            string album      = track.FormatTitle("%album%");
            string title      = track.FormatTitle("%title%");
            string path       = track.Path;
            SynchronizedStatus status = SynchronizedStatus.NOT_YET;
            
            return new Track(artist, album, title, encoding, path, status, libraryinfo.Device);
        }

        /// <summary>
        /// Linear search for the first entry whose DevicePath equals devicepath under ordinal,
        /// case-sensitive string comparison; returns null when none matches.
        /// </summary>
        private Track FindTrack(Tracks library, string devicepath)
        {
            Track ret = null;

            foreach (var track in library)
            {
                if (track.DevicePath == devicepath)
                {
                    ret = track;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Walks the directory tree depth-first, adding one entry per file whose extension without
        /// the dot (for example 'mp3' from 'song.mp3') is in EncodingExtension.Extensions. A file
        /// is skipped when an entry with its full path as DevicePath is already listed. Errors from
        /// GetFiles or GetDirectories, such as access denied, propagate to the caller.
        /// </summary>
        private void ReadDeviceRecursive(DirectoryInfo di, Tracks library)
        {
            // read files
            foreach (var file in di.GetFiles())
            {
                var extension = file.Extension.TrimStart('.');
                if (!EncodingExtension.Extensions.Contains(extension)) // only add extensions
                    continue;

                if (this.FindTrack(library, file.FullName) != null) // compare path
                    continue;

                var track = new Track(file.FullName);
                library.Add(track);
            }

            // read subdirs
            foreach (var subdir in di.GetDirectories())
            {
                ReadDeviceRecursive(subdir, library);
            }
        }

        /// <summary>
        /// Merges into the list already shown, or into a new one when none is bound, so after
        /// ResetLibrary it starts empty. Returns the total number of entries in the list, not only
        /// those added by this call. A missing DeviceRootPath makes the enumeration throw.
        /// </summary>
        public int ReadDevice(LibraryInfo libraryinfo)
        {
            var library = this.listviewLibrary.ItemsSource as Tracks;
            if (library == null)
                library = new Tracks();

            var rootdi = new DirectoryInfo(libraryinfo.DeviceRootPath);

            ReadDeviceRecursive(rootdi, library);

            this.listviewLibrary.ItemsSource = library;

            return library.Count;
        }

        /// <summary>
        /// Adds every track of the first playlist whose name exactly equals PlaylistName. Each
        /// track gets its device path guessed and is marked UP_TO_DATE when a file already exists
        /// there. A listed entry with the same DevicePath is replaced, so device files that match a
        /// playlist track collapse into one entry while unmatched device files stay listed. Returns
        /// the number of playlist tracks, not the list size.
        /// </summary>
        public int ReadFoobar2000(LibraryInfo libraryinfo)
        {
            // old items
            var library = this.listviewLibrary.ItemsSource as Tracks;
            if (library == null)
                library = new Tracks();

            // all tracks
            int numtracks = 0;
            
            // foobar2000 object
            var helper = new Foobar2000Helper.ApplicationHelper07Class();
            // This throws when foobar2000 is not running or has no playlist named exactly like the
            // library's PlaylistName. In that case Commit and Remove Junk stay disabled.
            if (!helper.Running)
                throw new Exception("Foobar2000 is not running");

            var server = (Foobar2000.Application07) helper.Server;

            // playlist for this library
            var playlists = server.Playlists;

            // find playlist that corresponds to library
            bool foundplaylist = false;

            foreach (Foobar2000.Playlist07 playlist in playlists)
            {
                if (playlist.Name == libraryinfo.PlaylistName)
                {
                    foundplaylist = true;

                    // all tracks in playlist
                    var tracks = playlist.GetTracks(null);

                    foreach (Foobar2000.Track07 track07 in tracks)
                    {
                        var newtrack = CreateTrack(libraryinfo, track07);

                        // This also sets newtrack.DevicePath, which the FindTrack lookup just
                        // below depends on; a path outside PlaylistRootPath leaves DevicePath
                        // null.
                        if (CheckSynchronized(libraryinfo, newtrack))
                            newtrack.SyncStatus = SynchronizedStatus.UP_TO_DATE;

                        var existingtrack = FindTrack(library, newtrack.DevicePath);

                        if (existingtrack != null)
                            library.Remove(existingtrack);

                        library.Add(newtrack);
                        ++ numtracks;
                    }

                    this.listviewLibrary.ItemsSource = library;

                    break;
                }
            }

            if (!foundplaylist)
                throw new Exception("Foobar2000 does not have the corresponding playlist.");

            buttonCommit.IsEnabled = true;
            buttonRemoveJunk.IsEnabled = true;

            return numtracks;
        }

        /// <summary>
        /// Called by the device wizard page before each read, so a new read starts from an empty
        /// list, with Commit and Remove Junk disabled until ReadFoobar2000 succeeds.
        /// </summary>
        public void ResetLibrary()
        {
            buttonCommit.IsEnabled = false;
            buttonRemoveJunk.IsEnabled = false;
            listviewLibrary.ItemsSource = null;
            libraryInfo = null;
        }

        #region event handlers

        private void buttonCommit_Click(object sender, RoutedEventArgs e)
        {
            // Disabling Commit keeps a second RunWorkerAsync from being called while the worker is
            // busy, which would throw.
            this.buttonCommit.IsEnabled = false;
            this.buttomStop.IsEnabled = true;
            this.textblockStatus.Text = "Committing...";
            this.progressbarWorker.Value = 0;
            this.progressbarWorker.Visibility = Visibility.Visible;
            // Commit runs on the worker thread, which cannot read the list view, so it gets the list.
            this.backworker.RunWorkerAsync(this.listviewLibrary.ItemsSource);
        }

        /// <summary>
        /// CancelAsync only sets CancellationPending; Commit checks it before each track, so the
        /// track in progress finishes first. The window stays disabled until
        /// worker_RunWorkerCompleted.
        /// </summary>
        private void buttomStop_Click(object sender, RoutedEventArgs e)
        {
            this.textblockStatus.Text = "Stopping...";
            this.IsEnabled = false;
            this.backworker.CancelAsync();
        }

        private void buttonRemoveJunk_Click(object sender, RoutedEventArgs e)
        {
            RemoveJunk();
        }

        /// <summary>
        /// Stores the guessed device path on the track and reports whether a file already exists
        /// there. File.Exists returns false for a null path, so a track outside PlaylistRootPath is
        /// never reported synchronized.
        /// </summary>
        private bool CheckSynchronized(LibraryInfo libraryinfo, Track track)
        {
            // Check playlist path
            track.DevicePath = GuessFinalPath(libraryinfo, track);

            if (File.Exists(track.DevicePath))
                return true;

            return false;
        }

        private string GetPurePath(Track track)
        {
            string path = track.Path;
            if (path.StartsWith("file://"))
                path = path.Substring("file://".Length);
            return path;
        }

        private string GuessFinalPath(LibraryInfo libraryinfo, Track track)
        {
            string path = GetPurePath(track);

            // The root must end with a backslash so the relative path has no leading separator and
            // a root such as 'C:\Music' cannot match 'C:\Music2'.
            System.Diagnostics.Debug.Assert(libraryinfo.PlaylistRootPath.EndsWith("\\"));
            if (!path.StartsWith(libraryinfo.PlaylistRootPath, true, CultureInfo.CurrentCulture))
                return null;

            // relative path
            var relativepath = path.Substring(libraryinfo.PlaylistRootPath.Length);
            
            var tokens = relativepath.Split('\\');

            // apply actions on tokens
            string[] output;
            foreach (var action in track.Actions)
            {
                if (action is IRenameAction)
                {
                    ((IRenameAction)action).Rename(track, tokens, out output);
                    // Each action's output becomes the next action's input, so rename actions
                    // compose in list order.
                    tokens = output;
                }
            }

            // copy tokens into destination
            var finalpath = libraryinfo.DeviceRootPath + string.Join("\\", tokens);

            return finalpath;
        }
        
        /// <summary>
        /// Places the finished working file at the device path, creating missing directories. An
        /// existing file there is deleted only for a forced sync; otherwise File.Move throws when
        /// the destination exists, and Commit counts the track as failed.
        /// </summary>
        private void MoveToFinalPath(LibraryInfo libraryinfo,
                                     Track track,
                                     string workingpath)
        {
            // overwrite the track if exists
            string finalpath = GuessFinalPath(libraryinfo, track);
            var lastslash = finalpath.LastIndexOf('\\');
            if (lastslash == -1)
                throw new Exception("Path seems wrong '" + workingpath + "'");

            // create directory
            var directory = finalpath.Substring(0, lastslash);
            Directory.CreateDirectory(directory);

            // delete existing file
            if (track.ForceSync)
                File.Delete(finalpath);

            // move into the file
            File.Move(workingpath, finalpath);
        }

        /// <summary>
        /// Order matters: JUNK is tested first so a forced junk entry is never synced, then
        /// ForceSync overrides UP_TO_DATE. Example: UP_TO_DATE with ForceSync gives true, NOT_YET
        /// gives true, UP_TO_DATE alone gives false.
        /// </summary>
        private bool NeedSync(Track track)
        {
            if (track.SyncStatus == SynchronizedStatus.JUNK)
                return false;

            if (track.ForceSync)
                return true;

            if (track.SyncStatus == SynchronizedStatus.UP_TO_DATE)
                return false;

            return true;
        }

        /// <summary>
        /// Runs on the worker thread. A first pass counts the tracks needing sync to scale the
        /// progress bar; the second pass processes them one by one and stops between tracks on
        /// cancellation. A failing track is logged and counted and the loop moves on, so one bad
        /// file does not stop the run.
        /// </summary>
        private WorkerData Commit(LibraryInfo libraryinfo,
                                            BackgroundWorker worker,
                                            DoWorkEventArgs args)
        {
            var ret = new WorkerData();

            //
            // calculate total number of tracks to sync
            //
            foreach (Track track in (Tracks) args.Argument)
            {
                if (!this.NeedSync(track))
                    continue;

                ++ ret.NumTasks;
            }

            //
            // really commit
            //
            var clearaction = new ClearAction(); // tmp dir stuff ...

            foreach (Track track in (Tracks) args.Argument)
            {
                //
                // because this event handler is executed in another thread,
                // we need to use the arguments
                //
                if (worker.CancellationPending)
                {
                    // Setting Cancel makes worker_RunWorkerCompleted see Cancelled and leave the
                    // result unread.
                    args.Cancel = true;
                    break;
                }

                //
                // check synchronization status (again is OK)
                //
                if (!this.NeedSync(track))
                    continue;
                
                //
                // do tasks. when failed, give up this track
                //
                try
                {
                    //
                    // prepare resource
                    //
                    var purepath = GetPurePath(track); // remove file://
                    // Starts null; a CopyAction fills it with the working copy's path and later
                    // actions read or replace it, so the order of track.Actions decides what each
                    // action receives.
                    string tmp_workingpath = null;

                    // Called before each track's actions run.
                    clearaction.Commit();

                    //
                    // apply actions on tmp file
                    //
                    foreach (var action in track.Actions)
                    {
                        if (action is CopyAction)
                        {
                            var copyaction = (CopyAction) action;
                            copyaction.Commit(purepath, out tmp_workingpath);
                        }
                        else if (action is TranscodingAction)
                        {
                            var transcaction = (TranscodingAction) action;
                            // Transcoding may hand back a different working file, which then feeds
                            // the later actions and the final move.
                            transcaction.Commit(tmp_workingpath, libraryinfo.Device, track, out tmp_workingpath);
                        }
                        else if (action is ArtworkEmbedAction)
                        {
                            var artworkaction = (ArtworkEmbedAction) action;
                            // Gets both the working file and the untouched source path.
                            artworkaction.Commit(tmp_workingpath, purepath);
                        }
                        else if (action is RomanizationAction)
                        {
                            var roaction = (RomanizationAction)action;
                            roaction.Commit(tmp_workingpath, track);
                        }
                        else if (action is FlattenStructureAction)
                        {
                            // nothing to do
                        }
                    }

                    //
                    // move to final path
                    //
                    MoveToFinalPath(libraryinfo, track, tmp_workingpath);

                    //
                    // final stage
                    //
                    track.ForceSync  = false;
                    // Reached only when every action and the move succeeded; NeedSync then skips
                    // the entry on later runs unless it is forced again.
                    track.SyncStatus = SynchronizedStatus.UP_TO_DATE;

                    ++ ret.NumSuccessful;

                    AddLog(LogMessage.Kind.SUCCESS, "Track '" + track.TrackName + "' was synchronized.");
                }
                catch (Exception e)
                {
                    // A failed track still counts toward progress: the finally block reports
                    // (NumSuccessful + NumFailed) / NumTasks as a percentage truncated toward
                    // zero, so 2 of 3 done gives 66.
                    ++ ret.NumFailed;

                    AddLog(LogMessage.Kind.FAIL, "Track '" + track.TrackName + "' was failed: " + e.Message);
                }
                finally
                {
                    // notify worker
                    worker.ReportProgress(
                        (int) (((float) (ret.NumSuccessful + ret.NumFailed) / ret.NumTasks) * 100));
                }
            }

            // Returned even after a cancel, but worker_RunWorkerCompleted ignores it then.
            return ret;
        }

        /// <summary>
        /// Deletes the device file of each JUNK entry on the UI thread. File.Delete does not throw
        /// for a missing file, so an entry whose file is already gone counts as removed. Entries
        /// leave the list only after the loop, so the collection being enumerated is not changed,
        /// and only when their delete succeeded.
        /// </summary>
        private void RemoveJunk()
        {
            int numFailed = 0;
            int numSuccessful = 0;
            var junktracks = new List<Track>();
            
            foreach (Track track in this.listviewLibrary.ItemsSource)
            {
                if (track.SyncStatus != SynchronizedStatus.JUNK)
                    continue;

                //
                // really remove
                //
                try
                {
                    File.Delete(track.DevicePath);
                    ++ numSuccessful;
                    junktracks.Add(track);
                    AddLog(LogMessage.Kind.SUCCESS, "Junk '" + track.DevicePath + "' was removed.");
                }
                catch (Exception e)
                {
                    ++ numFailed;
                    AddLog(LogMessage.Kind.FAIL, "Junk '" + track.DevicePath + "' was not removed: " + e.Message);
                }
            }

            // remove junks from listview
            foreach (var track in junktracks)
                ((Tracks) this.listviewLibrary.ItemsSource).Remove(track);

            // The summary is logged as SUCCESS even when some deletes failed.
            var msg = numSuccessful + " junks were removed, " + numFailed + " junks were not removed.";
            AddLog(LogMessage.Kind.SUCCESS, msg);
        }

        /// <summary>
        /// The click may land on any element inside a row, so the visual tree is walked upward to
        /// its ListViewItem; a double-click outside any row finds none and does nothing. Each
        /// double-click on a row toggles its forced sync.
        /// </summary>
        private void listviewLibrary_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DependencyObject parent = (DependencyObject) e.OriginalSource;
            while (parent != null && !(parent is ListViewItem))
                parent = System.Windows.Media.VisualTreeHelper.GetParent(parent);
            if (parent == null)
                return;

            var track = (Track) this.listviewLibrary.ItemContainerGenerator.ItemFromContainer(parent);
            track.ForceSync = !track.ForceSync;
        }

        private void buttonAbout_Click(object sender, RoutedEventArgs e)
        {
            var about = new About();
            about.Show();
        }

        #endregion

        private void buttonOpen_Click(object sender, RoutedEventArgs e)
        {
            OpenWizard();
        }

        /// <summary>
        /// A cancelled or closed wizard (result false or null) shuts the application down; on
        /// success the chosen library is kept for Commit. Opening the wizard again with the Open
        /// button replaces libraryInfo.
        /// </summary>
        private void OpenWizard()
        {
            var wizard = new Wizard();
            var result = wizard.ShowDialog();

            if (!result.HasValue || !result.Value)
                Application.Current.Shutdown();
            else
                libraryInfo = wizard.Data.LibraryInfo;
        }
    }
}
