/*
 * Represents a track from a remote media library and resolves a local, playable copy of it.
 * GetTrack tries these sources in order: a file already in the library's local storage folder, the
 * file at EffectiveFilename, a cached temporary copy, and finally a fresh fetch from the remote
 * library. A fetched file is registered in a static cache shared by all instances, which is keyed
 * by the original remote filename and trimmed oldest-first to a configured size. Statistics calls
 * pass the entry's ID to the same resolved remote library, either on a background task or
 * synchronously. TmpFileCacheItem owns one temporary file and deletes it, together with its side
 * files, when it is evicted, cleared or disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace ProppFrexx
{
    /// <summary>
    /// Enthält die Daten eines Musikstückes aus einer Entfernten Mediathek.
    /// </summary>
    [Serializable]
    public sealed class MediaEntryRemote : MediaEntry
    {
        /// <summary>
        /// Referenz auf die zugehoerige Mediathek.
        /// </summary>
        public MediaLibraryLink _mediaLibLink;
        /// <summary>
        /// Merker, von wo die Datei entfernt abgerufen wurde.
        /// </summary>
        public string _origRemoteFilename;
        /// <summary>
        /// Lokale Kopie der Datei.
        /// </summary>
        public string _tmpFilename;
        /// <summary>
        /// Zwischengespeicherte Tracks von entfernten Mediatheken.
        /// </summary>
        internal static List<TmpFileCacheItem> _tmpFileCache = new List<TmpFileCacheItem>();

        #region Constructors

        /// <summary>
        /// Erstellt einen neuen Eintrag fuer einen entfernte Musikstueck.
        /// </summary>
        public MediaEntryRemote(string filename, string trackname, TimeSpan duration) :
            base(filename, trackname, duration)
        {
            // Only the original remote name is reset here; _tmpFilename stays null, which marks
            // the entry as not yet resolved.
            _origRemoteFilename = string.Empty;
        }

        /// <summary>
        /// Erzeugt eine Neue MediaEntry mit den angegebenen Parametern
        /// </summary>
        public MediaEntryRemote(MediaEntryCollection collection, string trackname) :
            base(collection, trackname)
        {
            _origRemoteFilename = string.Empty;
        }

        /// <summary>
        /// Erstellt einen neuen Medien-Eintrag als klon des angegebenen Eintrags.
        /// </summary>
        private MediaEntryRemote(MediaEntryRemote entryToClone, bool flat) :
            base(entryToClone, flat)
        {
            _origRemoteFilename = string.Empty;
            // The clone keeps the library link and the cache key but not _tmpFilename, so it must
            // be resolved again through GetTrack before it plays a local copy.
            _mediaLibLink = entryToClone._mediaLibLink;
            _origRemoteFilename = entryToClone._origRemoteFilename; ;
        }

        #endregion //Constructors

        #region Properties

        /// <summary>
        /// Indicates if a local copy of the media file was resolved.
        /// </summary>
        public bool IsTmpResolved
        {
            get 
            {
                // Any non-null value counts as resolved, including the empty string that GetTrack
                // assigns before it searches the cache.
                return this._tmpFilename != null;
            }
        }

        /// <summary>
        /// Filename, which should be used for playing the associated media item.
        /// </summary>
        public override string EffectiveFilename
        {
            get
            {
                // Null and empty both fall back to Filename, so an entry whose lookup found
                // nothing still plays from its original path.
                if (string.IsNullOrEmpty(this._tmpFilename))
                    return Filename;
                else
                    return this._tmpFilename;
            }
        }

        #endregion //Properties

        #region Methods

        /// <summary>
        /// Clones the entry and all associated child entries.
        /// </summary>
        /// <param name="flat">TRUE, if the cloned entry and all child nodes should have no parent, otherwise false.</param>
        /// <returns>Cloned entry</returns>
        public override MediaEntry Clone(bool flat)
        {
            return new MediaEntryRemote(this, flat);
        }

        /// <summary>
        /// Beschafft das Musikstueck von der entfernten Mediathek.
        /// </summary>
        public void GetTrack()
        {
            // Resolves the remote library first; every later step that copies to local storage or
            // fetches a file needs it, and a null library skips those steps.
            MediaEntryRemote.TmpFileCacheItem itemCache;
            MediaLibraryRemote remoteLib = null;

            if (this._mediaLibLink != null && this._mediaLibLink.IsMediaLibrary)
            {
                MediaLibrary lib;
                // The library is first resolved with false and only asked again with true if that
                // returns null.
                lib = this._mediaLibLink.ResolvedMediaLibrary(false);
                if (null == lib) lib = this._mediaLibLink.ResolvedMediaLibrary(true);
                if (lib != null && lib is MediaLibraryRemote)
                    remoteLib = (MediaLibraryRemote)lib;
            }
            // A file already present in the library's local storage folder wins, and nothing else
            // is tried.
            if (this.CheckLocalStorage(remoteLib))
                return;

            // If the effective file is reachable directly, an empty string marks the entry as
            // resolved without a temp copy, and the file is copied into local storage when such a
            // folder is set.
            if (File.Exists(this.EffectiveFilename))
            {
                if (this._tmpFilename == null) this._tmpFilename = string.Empty;
                this.BuildLocalStorage(remoteLib);
                return;
            }

            // Without this setting no cache lookup and no remote fetch happen, and _tmpFilename
            // stays as it was, possibly null.
            if (!Program.Settings.RemoteLib_AllowTmpDataAccess)
                return;

            //get local copy of file
            if (this._tmpFilename == null)
                this._tmpFilename = string.Empty;

            // search in tmp file cache
            itemCache = FindCachedTmpEntryByOrigFilename(this._origRemoteFilename);
            // Cache hits are matched on the original remote filename. An entry stamped 13 hours
            // ago is older than the 12-hour limit, so its file is deleted and the fetch below
            // runs; one stamped 2 hours ago is reused as it is.
            if (itemCache != null)
            {
                // refresh file in cache after 12 hours
                if (DateTime.Now - itemCache._TimeStamp > TimeSpan.FromHours(12))
                {
                    // Deleting the stale copy and resetting _tmpFilename to empty is what makes
                    // the fetch condition below true.
                    UnregisterTmpFile(itemCache._TmpFilename);
                    this._tmpFilename = string.Empty;
                }
                else
                {
                    // The cached entry's Filename is the path of the temporary file it was
                    // registered with.
                    this._tmpFilename = itemCache._MediaEntry.Filename;
                }
            }

            // fetch new file from remote media library
            if (String.IsNullOrEmpty(this._tmpFilename) && remoteLib != null)
            {
                // The busy indicator brackets only the remote fetch, not the cheaper local checks
                // above.
                Program.UI.SetBusy(true);
                MediaEntry resolvedEntry = remoteLib.GetMediaItem(this);
                if (resolvedEntry != null)
                {
                    // Registering before using the file lets the cache evict and delete older
                    // temporary files; the cache key is the original remote name, not the
                    // temporary path.
                    RegisterTmpFile(new TmpFileCacheItem(resolvedEntry.Filename, this._origRemoteFilename, resolvedEntry, this._mediaLibLink.Name));
                    this._tmpFilename = resolvedEntry.Filename;

                    // copy file to local storage
                    this.BuildLocalStorage(remoteLib, this._tmpFilename);
                }
                Program.UI.SetBusy(false);
            }
        }

        /// <summary>
        /// Beschafft das Musikstueck von der entfernten Mediathek. Funktion blockiert nicht.
        /// </summary>
        public void GetTrackAsync(Action onFinished)
        {
            // GetTrack runs on a delegate worker thread; onFinished travels as the async state so
            // EndGetTrack can recover it.
            Action action = new Action(this.GetTrack);
            action.BeginInvoke(new AsyncCallback(MediaEntryRemote.EndGetTrack), onFinished);
        }

        private static void EndGetTrack(IAsyncResult ar)
        {
            // The callback only receives the IAsyncResult, so the delegate and the finish action
            // are taken back out of it.
            System.Runtime.Remoting.Messaging.AsyncResult result = (System.Runtime.Remoting.Messaging.AsyncResult)ar;
            Action action = (Action)result.AsyncDelegate;
            Action actionFinished = (Action)result.AsyncState;

            try
            {
                // EndInvoke completes the call; any exception from GetTrack is discarded here, so
                // onFinished still runs after a failed fetch.
                action.EndInvoke(ar);
            }
            catch { }
            // The wait handle is closed explicitly because no caller ever waits on it.
            ar.AsyncWaitHandle.Close();
            // onFinished is passed to Program.UI.Invoke rather than called on the worker thread.
            if (actionFinished != null) 
                Program.UI.Invoke(actionFinished);
        }

        /// <summary>
        /// Aktualisiert die Wiedergabe-Zaehler dieses Mediatheks-Eintrags, basierend auf dem aktuellen Zeitstempel.
        /// </summary>
        public void UpdateEntryStatistics(DateTime playDate)
        {
            try
            {
                // Fire-and-forget: the caller returns at once, and all errors, whether from
                // resolving the library or from the update, are swallowed inside the task.
                System.Threading.Tasks.Task.Run(() =>
                {
                    // update playback counters of remote media lib entry
                    try
                    {
                        if (_mediaLibLink != null && _mediaLibLink.IsMediaLibrary)
                        {
                            MediaLibrary lib;
                            lib = this._mediaLibLink.ResolvedMediaLibrary(false);
                            if (null == lib) lib = this._mediaLibLink.ResolvedMediaLibrary(true);
                            if (lib != null && lib is MediaLibraryRemote)
                                ((MediaLibraryRemote)lib).UpdateEntryStatistics(this.GetEntryID(), playDate, false);
                        }
                    }
                    catch { }
                });
            }
            catch { }
        }

        /// <summary>
        /// Entfernt die zutreffende Wiedergabe-statistik aus der Mediatheken-Statistik.
        /// </summary>
        public void RemoveEntryStatistics()
        {
            try
            {
                // Same pattern as UpdateEntryStatistics: resolves the library on a background task
                // and drops the entry's statistics by its ID, ignoring any failure.
                System.Threading.Tasks.Task.Run(() =>
                {
                    // remove playback statistics from local remote media library cache
                    try
                    {
                        if (_mediaLibLink != null && _mediaLibLink.IsMediaLibrary)
                        {
                            MediaLibrary lib;
                            lib = this._mediaLibLink.ResolvedMediaLibrary(false);
                            if (null == lib) lib = this._mediaLibLink.ResolvedMediaLibrary(true);
                            if (lib != null && lib is MediaLibraryRemote)
                                ((MediaLibraryRemote)lib).RemoveEntryStatistics(this.GetEntryID());
                        }
                    }
                    catch { }
                });
            }
            catch { }
        }

        /// <summary>
        /// Liefert die zu diesem MediaEntry zugehoerigen Statistics.
        /// </summary>
        /// <returns>Liefert Null, falls keine Daten verfuegbar sind.</returns>
        public EntryStatistics GetEntryStatistics()
        {
            // Unlike the two methods above, this runs synchronously; it returns null when there is
            // no library link, when the link does not resolve to a remote library, or when
            // anything throws.
            EntryStatistics retVal = null;

            try
            {
                if (_mediaLibLink != null && _mediaLibLink.IsMediaLibrary)
                {
                    MediaLibrary lib;
                    lib = this._mediaLibLink.ResolvedMediaLibrary(false);
                    if (null == lib) lib = this._mediaLibLink.ResolvedMediaLibrary(true);
                    if (lib != null && lib is MediaLibraryRemote)
                        retVal = ((MediaLibraryRemote)lib).GetEntryStatistics(this.GetEntryID());
                }
            }
            catch { }

            return retVal;
        }

        /// <summary>
        /// Builds up the associated full local storage path.
        /// </summary>
        private string BuildLocalStorageName(MediaLibraryRemote remoteLib)
        {
            // Without a local storage folder the effective path itself is the answer, which makes
            // BuildLocalStorage's directory check equal and skips the copy.
            if (String.IsNullOrEmpty(remoteLib?.LocalStoragePath))
                return this.EffectiveFilename;

            // Only the file name is kept. With LocalStoragePath "D:\Store" and EffectiveFilename
            // "C:\Tmp\x.mp3" the result is "D:\Store\x.mp3".
            return Path.Combine(remoteLib.LocalStoragePath, Path.GetFileName(this.EffectiveFilename));
        }

        /// <summary>
        /// Checks for local storage file and sets the file name accordingly
        /// </summary>
        internal bool CheckLocalStorage(MediaLibraryRemote remoteLib)
        {
            // On a hit this sets _tmpFilename, so EffectiveFilename points into local storage from
            // then on.
            if (!String.IsNullOrEmpty(remoteLib?.LocalStoragePath))
            {
                string localFN = this.BuildLocalStorageName(remoteLib);
                if (File.Exists(localFN))
                {
                    this._tmpFilename = localFN;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// If activated, the file will be copied into a local storage
        /// </summary>
        /// <param name="remoteLib">remotelib to handle</param>
        /// <param name="tmpFile">source file to store</param>
        internal void BuildLocalStorage(MediaLibraryRemote remoteLib, string tmpFile = null)
        {
            if (String.IsNullOrEmpty(remoteLib?.LocalStoragePath))
                return;

            string localFN = this.BuildLocalStorageName(remoteLib);
            // A copy is made only when the file is not already in the storage folder. File.Copy is
            // called without overwrite, so an existing target throws; GetTrack avoids this by
            // calling CheckLocalStorage first.
            if (!Path.GetDirectoryName(this.EffectiveFilename).Equals(Path.GetDirectoryName(localFN)))
            {
                // only update file in desired local storage
                File.Copy(this.EffectiveFilename, localFN);
                // After this, EffectiveFilename returns the stored copy instead of the temporary
                // one.
                this._tmpFilename = localFN;    // use new destination
            }
        }

        private async System.Threading.Tasks.Task CopyFileAsync(string sourcePath, string destinationPath)
        {
            using (Stream source = File.OpenRead(sourcePath))
            using (Stream destination = File.Create(destinationPath))
            {
                await source.CopyToAsync(destination);
            }
        }
        #endregion //Methods

        #region TmpFile Caching

        private static void RegisterTmpFile(TmpFileCacheItem tmpFile)
        {
            // The cache list is also the lock object; every method that touches the list locks on
            // it.
            lock (_tmpFileCache)
            {
                if (tmpFile != null && !string.IsNullOrEmpty(tmpFile._TmpFilename))
                {
                    _tmpFileCache.Add(tmpFile);
                }
                // Eviction is oldest-first, because entries are appended at the end. With a cache
                // size of 3 and 4 items after the add, index 0 is removed and its file is deleted;
                // with a size of 0, each newly added item is evicted right away.
                while (_tmpFileCache.Count > Program.Settings.RemoteLib_TmpCacheSize)
                {
                    TmpFileCacheItem item = _tmpFileCache[0];
                    item.DeleteTmpFile();
                    _tmpFileCache.RemoveAt(0);
                }
            }
        }

        private static void UnregisterTmpFile(string tmpFilename)
        {
            // The lookup takes the lock on its own, and the file is deleted outside the lock; only
            // the removal from the list is locked here.
            TmpFileCacheItem item = FindCachedTmpEntryByTmpFilename(tmpFilename);
            if (item != null)
            {
                item.DeleteTmpFile();
                lock (_tmpFileCache)
                {
                    _tmpFileCache.Remove(item);
                }
            }
        }

        /// <summary>
        /// Returns the first item whose temporary path equals the argument by ordinal comparison,
        /// or null.
        /// </summary>
        internal static TmpFileCacheItem FindCachedTmpEntryByTmpFilename(string tmpFilename)
        {
            TmpFileCacheItem retVal = null;

            lock (_tmpFileCache)
            {
                foreach (TmpFileCacheItem item in _tmpFileCache)
                {
                    if (String.Equals(item._TmpFilename, tmpFilename))
                    {
                        retVal = item;
                        break;
                    }
                }
            }

            return retVal;
        }

        internal static TmpFileCacheItem FindCachedTmpEntryByOrigFilename(string origFilename)
        {
            TmpFileCacheItem retVal = null;

            lock (_tmpFileCache)
            {
                foreach (TmpFileCacheItem item in _tmpFileCache)
                {
                    // Keyed by original remote filename, so two entries with the same remote name
                    // share one cached copy.
                    if (String.Equals(item._RemoteFilename, origFilename))
                    {
                        retVal = item;
                        break;
                    }
                }
            }

            return retVal;
        }

        internal static void ClearTmpFileCache(List<string> excludeTmpFiles = null)
        {
            lock (_tmpFileCache)
            {
                try
                {
                    // Iterating backwards keeps the indices still to be visited valid after
                    // RemoveAt.
                    for (int i = _tmpFileCache.Count - 1; i >= 0; i--)
                    {
                        try
                        {
                            if (excludeTmpFiles != null)
                            {
                                if (!excludeTmpFiles.Contains(_tmpFileCache[i]._TmpFilename))
                                {
                                    _tmpFileCache[i].DeleteTmpFile();
                                    _tmpFileCache.RemoveAt(i);
                                }
                            }
                            else
                            {
                                _tmpFileCache[i].DeleteTmpFile();
                            }
                        }
                        catch { }
                    }
                }
                catch { }
                // Without an exclude list the loop only deletes files, and the list is emptied
                // here in one step; with an exclude list, only the entries not named in it are
                // removed.
                if (excludeTmpFiles == null)
                    _tmpFileCache.Clear();
            }
        }

        internal static void ClearTmpFileCache(string mediaLibName)
        {
            lock (_tmpFileCache)
            {
                try
                {
                    for (int i = _tmpFileCache.Count - 1; i >= 0; i--)
                    {
                        try
                        {
                            // Items are grouped by the library name given at registration, so all
                            // copies from one remote library can be dropped together.
                            if (_tmpFileCache[i]._MediaLibName == mediaLibName)
                            {
                                _tmpFileCache[i].DeleteTmpFile();
                                _tmpFileCache.RemoveAt(i);
                            }
                        }
                        catch { }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// One cached temporary file, with its source remote name, the resolved entry, its library
        /// name and the time it was created. Dispose and the finalizer remove it from the shared
        /// cache and delete its files.
        /// </summary>
        internal class TmpFileCacheItem
            : IDisposable
        {
            private bool _Disposed = false;

            public string _TmpFilename;
            public string _RemoteFilename;
            public MediaEntry _MediaEntry;
            public string _MediaLibName;
            /// <summary>
            /// Set once at construction and used by GetTrack for the 12-hour expiry.
            /// </summary>
            public readonly DateTime _TimeStamp;

            public TmpFileCacheItem(string tmpFile, string remoteFile, MediaEntry mediaEntry, string mediaLibName)
            {
                this._TmpFilename = String.Empty;
                this._RemoteFilename = String.Empty;
                this._MediaLibName = String.Empty;
                // The timestamp is taken when the item is built, just before registration, not
                // when the file was written.
                this._TimeStamp = DateTime.Now;

                this._TmpFilename = tmpFile;
                this._RemoteFilename = remoteFile;
                this._MediaEntry = mediaEntry;
                this._MediaLibName = mediaLibName;
            }

            ~TmpFileCacheItem()
            {
                this.ReleaseUnmanagedObjects(false);
            }

            #region IDispose implementation

            public void Dispose()
            {
                this.ReleaseUnmanagedObjects(true);
                GC.SuppressFinalize(this);
            }

            private void ReleaseUnmanagedObjects(bool disposing)
            {
                // The _Disposed flag makes the removal and deletion run at most once, whether from
                // Dispose or from the finalizer.
                if (!this._Disposed)
                {
                    lock (_tmpFileCache)
                    {
                        _tmpFileCache.Remove(this);
                    }
                    this.DeleteTmpFile();
                    this._Disposed = true;
                }
            }

            #endregion //IDispose implementation

            public void DeleteTmpFile()
            {
                try
                {
                    // Side files are removed as well: for "a.mp3" these are "a.mp3.pls",
                    // "a.mp3.wpl" and "a.mkw". Any I/O error stops the remaining deletes silently.
                    if (File.Exists(this._TmpFilename))
                        File.Delete(this._TmpFilename);
                    if (File.Exists(this._TmpFilename + ".pls"))
                        File.Delete(this._TmpFilename + ".pls");
                    if (File.Exists(this._TmpFilename + ".wpl"))
                        File.Delete(this._TmpFilename + ".wpl");
                    if (File.Exists(Path.ChangeExtension(this._TmpFilename, ".mkw")))
                        File.Delete(Path.ChangeExtension(this._TmpFilename, ".mkw"));
                }
                catch { }
                // The entry reference is dropped even if a delete failed.
                this._MediaEntry = null;
            }

            public override string ToString()
            {
                return String.Format("MediaEntry.Filename: '{0}'; TmpFilename: '{1}'", this._MediaEntry, this._TmpFilename);
            }
        }
        #endregion //TmpFile Caching
    }
}
