/*
 * Clears, resets and reloads the in-memory track list of a file- or folder-backed media library,
 * and keeps its duration totals in step with it. Load is the entry point. A path that is an
 * existing directory is treated as a folder library and filled either from a stored library file
 * inside it or by a rescan. Any other path goes, by its lower-cased extension, to one of several
 * format loaders. LoadPFP streams the XML library format: it reads header values before the track
 * list, then turns each track subtree into an entry whose nominal start time follows the previous
 * entry's playtime.
 */
using System;
using System.IO;
using System.Xml;

namespace ProppFrexx
{
    public sealed partial class MediaLibraryFile : MediaLibrary
    {
        /// <summary>
        /// Clears the list while holding the lock on _tracks and takes the lock on the recent
        /// playtimes inside it, so the two locks nest in that order. Afterwards it marks the
        /// library modified and sets the last refresh to MinValue, so the library reads as never
        /// refreshed.
        /// </summary>
        override public void ClearTracks()
        {
            // With no list, it returns without touching the timestamps or the modified flag.
            if (_tracks == null)
            {
                return;
            }
            lock (_tracks)
            {
                _tracks.Clear();
                ResetTrackPointer();
                lock (GetRandomRecentPlaytimes)
                {
                    GetRandomFilterString = String.Empty;
                    GetRandomRecentPlaytimes.Clear();
                }
            }
            _dtLastAccess = DateTime.Now;
            _dtLastRefresh = DateTime.MinValue;
            _isModified = true;
        }

        /// <summary>
        /// A pointer of -1 means the next step through the list starts at the first track; the hit
        /// counter restarts at zero and the random-pick filter and recent playtimes are forgotten.
        /// </summary>
        override public void ResetTrackPointer()
        {
            _trackpointer = -1;
            _trackhits = 0;
            _dtLastAccess = DateTime.Now;
            lock (GetRandomRecentPlaytimes)
            {
                GetRandomFilterString = String.Empty;
                GetRandomRecentPlaytimes.Clear();
            }
        }

        /// <summary>
        /// The localized pattern gets the name as argument 0 and the track count as argument 1.
        /// </summary>
        override public String ToString() => string.Format(Stringtable.Default.Get(23696), Name, TrackCount);

        /// <summary>
        /// Rebuilds the three totals from zero by summing each entry's effective duration and
        /// effective playtime. For example, three tracks of 2, 3 and 4 minutes give a sum of 9
        /// minutes and an average of 3 minutes. An entry that throws adds nothing to the sums.
        /// </summary>
        override public void RecalculateLibraryDuration()
        {
            // With no tracks the old totals are left in place, and the division below cannot
            // divide by zero.
            if (_tracks == null || TrackCount == 0)
            {
                return;
            }
            // reset
            _avgtrackduration = TimeSpan.Zero;
            _sumduration = TimeSpan.Zero;
            _effduration = TimeSpan.Zero;
            // recalculate
            try
            {
                for (Int32 i = 0; i < _tracks.Count; i++)
                {
                    try
                    {
                        MediaEntry me = _tracks[i];
                        _sumduration += me.EffectiveDuration;
                        _effduration += me.EffectivePlaytime;
                    }
                    catch { }
                }
                _avgtrackduration = TimeSpan.FromMilliseconds(_sumduration.TotalMilliseconds / TrackCount);
            }
            catch { }
            _dtLastAccess = DateTime.Now;
        }

        /// <summary>
        /// Drops the TAGs reference of each loaded entry; an exception stops the loop without being
        /// reported.
        /// </summary>
        public override void FreeTAGs()
        {
            if (_tracks == null) return;
            try
            {
                for (Int32 n = 0; n < _tracks.Count; n++)
                {
                    _tracks[n].TAGs = null;
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns whether the primary load succeeded. _isModified ends up true only when a side
        /// file was merged in, so a plain reload leaves the library unmodified even though
        /// ClearTracks set the flag. The elapsed time is kept in _loadingTime, and StringPool is
        /// packed once the load is done.
        /// </summary>
        override public Boolean Load(String innerPlaylistName, DateTime? nominalStartDate = null)
        {
            //  Special treatment for Folder Libraries
            //  -------------------------------------
            //  These libs have no filename, but a foldername!
            //  When LibraryType=Folder, then these one should be used for loading of
            //  that folder
            DateTime startTime;
            startTime = DateTime.Now;
            //
            _innerPlaylistName = innerPlaylistName;
            Boolean bResult = false;
            Boolean bMerged = false;
            //
            lock (GetRandomRecentPlaytimes)
            {
                GetRandomFilterString = String.Empty;
                GetRandomRecentPlaytimes.Clear();
            }
            // An existing directory path makes this a folder library, whatever its name.
            if (Directory.Exists(Filename))
            {
                _isFolderLib = true;

                // Unsaved changes of a non-empty folder library are written first, so the stored
                // file in the folder matches memory before the list is cleared; a failing Save is
                // ignored.
                if (Core.Instance.Settings.PLS_KeepPFPwithFolderLibs && !NeverUseSyncedPFP && _isModified && TrackCount > 0)
                {
                    try
                    {
                        //  First: If we have unsaved data, save them now
                        Save();
                    }
                    catch { }
                }
                if (ClearSongHistoryAtReload) ClearSongHistory();
                ClearTracks();
                _avgtrackduration = TimeSpan.Zero;
                _sumduration = TimeSpan.Zero;
                _effduration = TimeSpan.Zero;
                // With the keep setting on, the stored library file in the folder is preferred. A
                // rescan runs only if that file is missing or LoadPFP returns false.
                if (Core.Instance.Settings.PLS_KeepPFPwithFolderLibs && !NeverUseSyncedPFP)
                {

                    try
                    {

                        //  Now try to load an existing PFP in that directory
                        String txtFolderPFP = Path.Combine(Filename, Stringtable.Default.Get(37668));
                        if (!File.Exists(txtFolderPFP) || !LoadPFP(txtFolderPFP, nominalStartDate, false))
                        {
                            //  No usable library data in that folder, so scan the folder itself
                            RescanHelper rh = new RescanHelper(this, false);
                            Rescan(rh);
                        }
                    }
                    catch { }
                }
                else
                {
                    // With the keep setting off, any stored file in the folder is deleted unless
                    // NeverUseSyncedPFP is set. A later switch of the setting therefore cannot
                    // pick up outdated data. The folder is then rescanned.
                    if (!NeverUseSyncedPFP)
                    {
                        //  Remove existing folder pfp
                        String f = Path.Combine(Filename, Stringtable.Default.Get(37668));
                        if (File.Exists(f))
                        {
                            try
                            {
                                File.Delete(f);
                            }
                            catch { }
                        }
                    }
                    //
                    //  Just load the actual content of the folder
                    RescanHelper rh = new RescanHelper(this, false);
                    Rescan(rh);
                }

                // Folder libraries never auto-save, and they report success whatever the rescan
                // found.
                _isAutoSaveSupported = false;
                _dtLastAccess = DateTime.Now;
                _dtLastRefresh = _dtLastAccess;
                bResult = true;
            }
            else
            {
                // Extensions are compared lower-cased against string-table entries. Only one
                // branch passes true for useFolderLocation, and an unmatched extension falls back
                // to LoadPFP.
                String ext = Path.GetExtension(Filename).ToLower();
                if (ext == Stringtable.Default.Get(20530))
                {
                    bResult = LoadPFP(nominalStartDate, false);
                }
                else if (ext == Stringtable.Default.Get(13332))
                {
                    bResult = LoadPFP(nominalStartDate, true);
                }
                else if (ext == Stringtable.Default.Get(20904))
                {
                    bResult = LoadPFP(nominalStartDate, false);
                }
                else if (ext == Stringtable.Default.Get(20628))
                {
                    // Here the UTF-8 flag for the M3U loader comes from a setting; the next branch
                    // forces it on.
                    bResult = LoadM3U(Core.Instance.Settings.PLS_M3UForceUTF8);
                }
                else if (ext == Stringtable.Default.Get(20668))
                {
                    bResult = LoadM3U(true);
                }
                else if (ext == Stringtable.Default.Get(20726))
                {
                    bResult = LoadPLS(Core.Instance.Settings.PLS_PLSForceUTF8);
                }
                else if (ext == Stringtable.Default.Get(20776) || ext == Stringtable.Default.Get(20958))
                {
                    bResult = LoadASX();
                }
                else if (ext == Stringtable.Default.Get(20836))
                {
                    bResult = LoadSMIL();
                }
                else if (ext == Stringtable.Default.Get(21002))
                {
                    // Auto-save is switched off for this format and the next.
                    bResult = LoadWPPL(innerPlaylistName);
                    _isAutoSaveSupported = false;
                }
                else if (ext == Stringtable.Default.Get(21046))
                {
                    bResult = LoadFPenv();
                    _isAutoSaveSupported = false;
                }
                else if (ext == Stringtable.Default.Get(13344))
                {
                    bResult = LoadCUE();
                }
                else
                {
                    bResult = LoadPFP(nominalStartDate, false);
                }
                // The side-file path is a string-table prefix put before the full filename. If the
                // file exists and DontReload is false, it is loaded as a separate library and its
                // tracks are appended after those just loaded. It is then deleted, so each side
                // file is merged once.
                String nf = Stringtable.Default.Get(38222) + Filename;
                if (!DontReload && File.Exists(nf))
                {
                    // The temporary library is disposed when the merge ends, whether or not its
                    // load succeeded.
                    using (MediaLibrary ml = new MediaLibraryFile(nf, 0, true, true, false, false))
                    {
                        if (ml.Load(innerPlaylistName, nominalStartDate))
                        {
                            for (Int32 i = 0; i < ml.Tracks.Count; i++)
                            {
                                MediaEntry mec = ml.Tracks[i];
                                AddEntry(mec);
                            }
                            bMerged = true;

                            try
                            {
                                // If the delete fails the side file remains, and the next Load
                                // merges it again.
                                File.Delete(nf);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            _loadingTime = DateTime.Now - startTime;
            _isModified = bMerged;
            StringPool.Pack();
            return bResult;
        }

        /// <summary>
        /// Loads from the library's own Filename.
        /// </summary>
        Boolean LoadPFP(DateTime? startDate = null, Boolean useFolderLocation = false)
        {
            return LoadPFP(Filename, startDate, useFolderLocation);
        }

        /// <summary>
        /// Returns false when the file does not exist, in which case the current tracks are kept.
        /// It also returns false when reading throws outside a single entry; entries added before
        /// that point stay in the list.
        /// </summary>
        Boolean LoadPFP(String pfpfilename, DateTime? startDate = null, Boolean useFolderLocation = false)
        {
            Boolean bResult = true;
            FileInfo fi = new FileInfo(pfpfilename);
            if (fi.Exists)
            {
                // The list is cleared only after the file is known to exist.
                if (ClearSongHistoryAtReload) ClearSongHistory();
                ClearTracks();
                _avgtrackduration = TimeSpan.Zero;
                _sumduration = TimeSpan.Zero;
                _effduration = TimeSpan.Zero;

#pragma warning disable S2589
                // Both paths lose any trailing separator before they are passed to each
                // LoadPFPEntry call. For a library at C:\Music\lib, dir becomes C:\Music and rt
                // becomes C:.
                String dir = fi.DirectoryName.TrimEnd('\\', '/');                   // Real LIB-Directory
#pragma warning restore S2589
                String rt = fi.Directory.Root.ToString().TrimEnd('\\', '/');        //  Drive-Letter upmost
                //
                DateTime nominalTime = DateTime.Now;
                // Nominal start times begin at startDate when given, otherwise at the current
                // time.
                if (startDate != null)
                {
                    nominalTime = (DateTime)startDate;
                }
                //
                try
                {
                    XmlReaderSettings xrs = new XmlReaderSettings();
                    xrs.IgnoreComments = true;
                    xrs.IgnoreProcessingInstructions = true;
                    xrs.IgnoreWhitespace = true;
                    // With character checking off, the reader accepts characters outside XML's
                    // allowed range instead of failing on them.
                    xrs.CheckCharacters = false;
                    //
                    using (XmlReader xr = XmlReader.Create(pfpfilename, xrs))
                    {
                        try
                        {
                            // Header loop: it reads the name and max-history elements until the
                            // track-list element or the end of the document. After a
                            // ReadElementContentAs call it continues without calling Read, because
                            // those calls already move past the element, and a Read would skip the
                            // next node.
                            while (true)
                            {
                                if (xr.IsStartElement(Stringtable.Default.Get(17000)))
                                {
                                    String els = xr.ReadElementContentAsString();
                                    //  Setting the Name of RadioLib when not otherwise set
                                    if (!_isFolderLib)
                                    {
                                        if (els != null && els.StartsWith(Stringtable.Default.Get(12984)))
                                        {
                                            els = els.Substring(1);
                                        }
                                        if (String.IsNullOrEmpty(els))
                                        {
                                            els = PlayerHelper.GetFileNameWithoutExtension(pfpfilename);
                                        }
                                        _name = els;
                                    }
                                    continue;
                                }
                                if (xr.IsStartElement(Stringtable.Default.Get(38234)))
                                {
                                    try
                                    {
                                        // A value that does not parse leaves _maxhistory
                                        // unchanged.
                                        _maxhistory = xr.ReadElementContentAsInt();
                                    }
                                    catch { }
                                    continue;
                                }
                                if (xr.IsStartElement(Stringtable.Default.Get(38284)))
                                {
                                    break;
                                }
                                if (!xr.Read()) break;
                            }
                            // If the header loop reached the end of the document, no tracks are
                            // read, yet bResult stays true with an empty list.
                            if (xr.IsStartElement(Stringtable.Default.Get(38284)) || xr.ReadToFollowing(Stringtable.Default.Get(38284)))
                            {
                                XmlReader xr2 = null;
                                // Each track element is read through its own subtree reader.
                                // Closing it in the finally block moves the outer reader to that
                                // element's end, so the next ReadToFollowing continues with the
                                // following track.
                                while (xr.ReadToFollowing(Stringtable.Default.Get(38306)))
                                {
                                    //
                                    xr2 = xr.ReadSubtree();
                                    try
                                    {
                                        if (xr2 != null)
                                        {
                                            // nominalTime goes by reference, so LoadPFPEntry can
                                            // see and change the running start time.
                                            MediaEntry me = LoadPFPEntry(xr2, dir, rt, ref nominalTime, useFolderLocation);
                                            // A null entry is skipped and leaves the running time
                                            // as it was. An exception within one entry is caught,
                                            // so the remaining tracks still load.
                                            if (me != null)
                                            {
                                                AddEntry(me);

                                                _sumduration += me.EffectiveDuration;
                                                _effduration += me.EffectivePlaytime;

                                                // Sets new starttime of next track
                                                nominalTime += me.EffectivePlaytime;
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    finally
                                    {
                                        if (xr2 != null) xr2.Close();
                                    }
                                }

                                _dtLastAccess = DateTime.Now;
                                _dtLastRefresh = _dtLastAccess;
                                // The average is computed only when at least one track was added.
                                if (TrackCount > 0)
                                {
                                    _avgtrackduration = TimeSpan.FromMilliseconds(_sumduration.TotalMilliseconds / TrackCount);
                                }
                            }
                        }
                        catch
                        {
                            // Any failure outside a single entry makes the whole load report
                            // false.
                            bResult = false;
                        }
                        finally
                        {
                            xr.Close();
                        }
                    }
                }
                catch { bResult = false; }
            }
            else
            {
                bResult = false;
            }
            return bResult;
        }
    }
}
