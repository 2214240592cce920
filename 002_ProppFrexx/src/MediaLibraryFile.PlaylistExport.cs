/*
 * Exports the library's track list (_tracks) to playlist files in several formats and to a cue
 * sheet, and runs or cancels a rescan of the library. Each saveas_ method writes into a side file
 * next to the target, then swaps it in with File.Replace. If the target does not yet exist, it
 * falls back to copy, delete and move instead. A per-entry helper writes each track. Errors from
 * single entries are stored in _lastSaveException and clear the success result, but the loop keeps
 * going. The UI busy flag is set at the start of each save and cleared before it returns.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
namespace ProppFrexx
{
    public sealed partial class MediaLibraryFile : MediaLibrary
    {
        #region "  M3U  "
        /// <summary>
        /// Writes the tracks as an M3U-style text playlist. The utf8 flag picks UTF-8 or Windows
        /// code page 1252 for the text encoding. Returns false if any entry or the file swap
        /// failed; the message of the last failure is left in _lastSaveException.
        /// </summary>
        private bool saveas_M3U(FileInfo fi, bool utf8)
        {
            // Cleared first so a message left by an earlier save is not reported for this one.
            _lastSaveException = string.Empty;
            PP.Current.UI.SetBusy(true);
            var success = true;
            try
            {
                // The text goes to a side file (target name plus a fixed suffix), so the existing
                // playlist stays intact until writing has finished. The false argument truncates
                // any side file left from an earlier run.
                using (var stream = new StreamWriter(fi.FullName + AO.ON.bbQ(41816), false, utf8 ? System.Text.Encoding.UTF8 : System.Text.Encoding.GetEncoding(1252)))
                {
                    // Header line, written once before any track lines.
                    stream.WriteLine(AO.ON.bbQ(42904));
                    // The playlist's own folder, with a trailing separator, is the base that each
                    // track location is expressed against.
                    string path = fi.DirectoryName;
                    if (!path.EndsWith(Path.DirectorySeparatorChar.ToString())) path += Path.DirectorySeparatorChar;
                    int nr = 1;
                    try
                    {
                        // Each entry has its own try, so one bad entry only costs its own lines.
                        // The outer try catches anything the loop itself throws, such as a change
                        // to _tracks while it is being read.
                        for (int nCount = 0; nCount < _tracks.Count; nCount++)
                            try
                            {
                                MediaEntry me = _tracks[nCount];
                                write_m3u(stream, me, path, nr);
                                // nr goes up for every entry whose write call returned, including
                                // entries the helper skipped; write_m3u itself does not use it.
                                nr++;
                            }
                            catch (Exception ex)
                            {
                                _lastSaveException = ex.Message;
                                success = false;
                            }
                    }
                    catch (Exception ex)
                    {
                        _lastSaveException = ex.Message;
                        success = false;
                    }
                    // The side file is flushed and closed before the swap below, so File.Replace
                    // sees it complete and not locked.
                    stream.Flush();
                    stream.Close();
                }
                try
                {
                    // File.Replace moves the side file onto the target. When PLS_CreateBackup is
                    // set, the old target is kept under the backup suffix; otherwise the backup
                    // argument is null and the old file is discarded.
                    File.Replace(fi.FullName + AO.ON.bbQ(41816), fi.FullName, PP.Current.Settings.PLS_CreateBackup ? (fi.FullName + AO.ON.bbQ(41980)) : null);
                }
                catch (FileNotFoundException)
                {
                    // File.Replace throws FileNotFoundException when the target does not exist, as
                    // on a first save. The fallback still makes a backup of any existing file,
                    // deletes it, and then renames the side file to the target name.
                    if (File.Exists(fi.FullName))
                    {
                        if (PP.Current.Settings.PLS_CreateBackup)
                            File.Copy(fi.FullName, fi.FullName + AO.ON.bbQ(41980), true);
                        File.Delete(fi.FullName);
                    }
                    File.Move(fi.FullName + AO.ON.bbQ(41816), fi.FullName);
                }
            }
            catch (Exception ex)
            {
                // Any failure outside the per-entry handlers, such as the file open or the swap,
                // ends up here. The target file may then be unchanged and the side file may remain
                // on disk.
                _lastSaveException = ex.Message;
                success = false;
                try
                {
                    // Logging sits in its own empty catch, so a logging failure cannot escape the
                    // save method.
                    if (ProppFrexx_ONAIR.DebugLogger != null)
                        ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(41992), fi.FullName, ex.ToString()));
                }
                catch
                {
                }
            }
            // Reached after both success and the outer catch, so the busy indicator is released
            // before the result is returned.
            PP.Current.UI.SetBusy(false);
            return success;
        }
        /// <summary>
        /// Writes one entry as two lines: an info line with the duration in whole seconds and the
        /// track name, then the file location.
        /// </summary>
        private void write_m3u(StreamWriter stream, MediaEntry me, string m3u_path, int nr)
        {
            // Null entries, embedded containers and entries without a filename produce no output
            // at all.
            if ((me == null) || me.IsEmbeddedContainer || string.IsNullOrEmpty(me.Filename)) return;
            // The duration is rounded to whole seconds, for example 183.6 s becomes 184 and 183.4
            // s becomes 183.
            var len = (int)Math.Round(me.Duration.TotalSeconds);
            // The location is computed from the playlist folder passed as m3u_path, with both
            // flags false.
            string location = PlayerHelper.FilePathToLocation(m3u_path, me.Filename, false, false);
            // The info line is a fixed prefix, the seconds, a fixed separator, then Trackname.
            stream.WriteLine(AO.ON.bbQ(40900) + len.ToString() + AO.ON.bbQ(25008) + me.Trackname);
            // With PLS_M3UUseMacStyle, every backslash is turned into a forward slash, so
            // C:\Music\a.mp3 is written as C:/Music/a.mp3.
            if (PP.Current.Settings.PLS_M3UUseMacStyle)
                location = location.Replace('\\', '/');
            stream.WriteLine(location);
        }
        #endregion
        #region "  PLS  "
        /// <summary>
        /// Writes the tracks as a PLS-style playlist. It uses the same side-file, swap and error
        /// rules as saveas_M3U, but adds a trailer that states how many entries were written.
        /// </summary>
        private bool saveas_PLS(FileInfo fi, bool utf8)
        {
            _lastSaveException = string.Empty;
            PP.Current.UI.SetBusy(true);
            var success = true;
            try
            {
                using (var stream = new StreamWriter(fi.FullName + AO.ON.bbQ(41816), false, utf8 ? System.Text.Encoding.UTF8 : System.Text.Encoding.GetEncoding(1252)))
                {
                    // Section header line, written before the numbered entries.
                    stream.WriteLine(AO.ON.bbQ(40936));
                    string path = fi.DirectoryName;
                    if (!path.EndsWith(Path.DirectorySeparatorChar.ToString())) path += Path.DirectorySeparatorChar;
                    // nr starts at 1 because the per-entry keys written by write_pls are 1-based.
                    int nr = 1;
                    try
                    {
                        for (int nCount = 0; nCount < _tracks.Count; nCount++)
                            try
                            {
                                MediaEntry me = _tracks[nCount];
                                write_pls(stream, me, path, nr);
                                nr++;
                            }
                            catch (Exception ex)
                            {
                                _lastSaveException = ex.Message;
                                success = false;
                            }
                    }
                    catch (Exception ex)
                    {
                        _lastSaveException = ex.Message;
                        success = false;
                    }
                    // The count written is nr - 1. Because nr advances for every entry whose
                    // helper returned, entries that write_pls skipped are included; for three
                    // entries it writes 3.
                    stream.WriteLine(string.Format(AO.ON.bbQ(42922), nr - 1));
                    // A fixed closing line follows the count.
                    stream.WriteLine(AO.ON.bbQ(42964));
                    stream.Flush();
                    stream.Close();
                }
                try
                {
                    File.Replace(fi.FullName + AO.ON.bbQ(41816), fi.FullName, PP.Current.Settings.PLS_CreateBackup ? (fi.FullName + AO.ON.bbQ(41980)) : null);
                }
                catch (FileNotFoundException)
                {
                    if (File.Exists(fi.FullName))
                    {
                        if (PP.Current.Settings.PLS_CreateBackup)
                            File.Copy(fi.FullName, fi.FullName + AO.ON.bbQ(41980), true);
                        File.Delete(fi.FullName);
                    }
                    File.Move(fi.FullName + AO.ON.bbQ(41816), fi.FullName);
                }
            }
            catch (Exception ex)
            {
                _lastSaveException = ex.Message;
                success = false;
                try
                {
                    if (ProppFrexx_ONAIR.DebugLogger != null)
                        ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(41992), fi.FullName, ex.ToString()));
                }
                catch
                {
                }
            }
            PP.Current.UI.SetBusy(false);
            return success;
        }
        /// <summary>
        /// Emits three lines per entry, each formatted with the entry number nr: the location, the
        /// track name, and the length rounded to whole seconds. Null, embedded-container and
        /// filename-less entries are skipped.
        /// </summary>
        private void write_pls(StreamWriter stream, MediaEntry me, string pls_path, int nr)
        {
            if ((me == null) || me.IsEmbeddedContainer || string.IsNullOrEmpty(me.Filename)) return;
            string location = PlayerHelper.FilePathToLocation(pls_path, me.Filename, false, false);
            stream.WriteLine(string.Format(AO.ON.bbQ(42986), nr, location));
            stream.WriteLine(string.Format(AO.ON.bbQ(43012), nr, me.Trackname));
            // The same rounding as the M3U writer: 59.5 s is rounded to even by Math.Round and
            // gives 60, and 58.5 s gives 58.
            stream.WriteLine(string.Format(AO.ON.bbQ(43040), nr, (int)Math.Round(me.Duration.TotalSeconds)));
        }
        #endregion
        #region "  ASX  "
        /// <summary>
        /// Writes the tracks as an ASX-style XML playlist. The utf8 flag does not set the XML
        /// encoding here. Instead it chooses between two layouts: one with a processing instruction
        /// and a header block, and one with title and artist attributes on each entry.
        /// </summary>
        private bool saveas_ASX(FileInfo fi, bool utf8)
        {
            _lastSaveException = string.Empty;
            PP.Current.UI.SetBusy(true);
            var success = true;
            try
            {
                string path = fi.DirectoryName;
                if (!path.EndsWith(Path.DirectorySeparatorChar.ToString())) path += Path.DirectorySeparatorChar;
                // XmlWriterSettings.Encoding is left at its default, UTF-8, whichever layout is
                // chosen.
                var xws = new System.Xml.XmlWriterSettings();
                xws.Indent = true;
                xws.IndentChars = AO.ON.bbQ(16726);
                xws.NewLineChars = Environment.NewLine;
                // No XML declaration is written; the first node is either the processing
                // instruction or the root element.
                xws.OmitXmlDeclaration = true;
                // With CheckCharacters off, characters that are not valid in XML, for example
                // inside track titles, are written as they are instead of raising an exception.
                xws.CheckCharacters = false;
                using (var xml = System.Xml.XmlWriter.Create(fi.FullName + AO.ON.bbQ(41816), xws))
                {
                    // The processing instruction must come before the root element, so it is
                    // written first.
                    if (utf8) xml.WriteProcessingInstruction(AO.ON.bbQ(43070), AO.ON.bbQ(43080));
                    xml.WriteStartElement(AO.ON.bbQ(40976));
                    if (utf8)
                    {
                        // The header block holds three name/value child elements (a fixed value,
                        // the total duration in seconds and TrackCount), followed by the list
                        // Name.
                        xml.WriteStartElement(AO.ON.bbQ(43110));
                        xml.WriteStartElement(AO.ON.bbQ(43122));
                        xml.WriteAttributeString(AO.ON.bbQ(17956), AO.ON.bbQ(43134));
                        xml.WriteAttributeString(AO.ON.bbQ(43156), AO.ON.bbQ(9364));
                        xml.WriteEndElement();
                        xml.WriteStartElement(AO.ON.bbQ(43122));
                        xml.WriteAttributeString(AO.ON.bbQ(17956), AO.ON.bbQ(43174));
                        // TotalSeconds.ToString uses the current culture, so a fractional value
                        // takes the machine's decimal separator, for example 3600.5 or 3600,5.
                        xml.WriteAttributeString(AO.ON.bbQ(43156), _sumduration.TotalSeconds.ToString());
                        xml.WriteEndElement();
                        xml.WriteStartElement(AO.ON.bbQ(43122));
                        xml.WriteAttributeString(AO.ON.bbQ(17956), AO.ON.bbQ(43204));
                        xml.WriteAttributeString(AO.ON.bbQ(43156), TrackCount.ToString());
                        xml.WriteEndElement();
                        xml.WriteElementString(AO.ON.bbQ(17000), Name);
                        xml.WriteEndElement();
                    }
                    // Two nested container elements wrap all entries. Together with the root they
                    // are closed by the three WriteEndElement calls after the loop.
                    xml.WriteStartElement(AO.ON.bbQ(40988));
                    xml.WriteStartElement(AO.ON.bbQ(41000));
                    int nr = 1;
                    try
                    {
                        for (int nCount = 0; nCount < _tracks.Count; nCount++)
                            try
                            {
                                MediaEntry me = _tracks[nCount];
                                write_asx(xml, me, path, nr, utf8);
                                nr++;
                            }
                            catch (Exception ex)
                            {
                                _lastSaveException = ex.Message;
                                success = false;
                            }
                    }
                    catch (Exception ex)
                    {
                        _lastSaveException = ex.Message;
                        success = false;
                    }
                    // The closes run from the inside out: the element opened at the second
                    // container, then the first container, then the root.
                    xml.WriteEndElement();
                    xml.WriteEndElement();
                    xml.WriteEndElement();
                    xml.Flush();
                    xml.Close();
                }
                try
                {
                    File.Replace(fi.FullName + AO.ON.bbQ(41816), fi.FullName, PP.Current.Settings.PLS_CreateBackup ? (fi.FullName + AO.ON.bbQ(41980)) : null);
                }
                catch (FileNotFoundException)
                {
                    if (File.Exists(fi.FullName))
                    {
                        if (PP.Current.Settings.PLS_CreateBackup)
                            File.Copy(fi.FullName, fi.FullName + AO.ON.bbQ(41980), true);
                        File.Delete(fi.FullName);
                    }
                    File.Move(fi.FullName + AO.ON.bbQ(41816), fi.FullName);
                }
            }
            catch (Exception ex)
            {
                _lastSaveException = ex.Message;
                success = false;
                try
                {
                    if (ProppFrexx_ONAIR.DebugLogger != null)
                        ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(41992), fi.FullName, ex.ToString()));
                }
                catch
                {
                }
            }
            PP.Current.UI.SetBusy(false);
            return success;
        }
        /// <summary>
        /// Writes one entry as a single element. The element name depends on utf8, and the element
        /// carries the location and duration as attributes.
        /// </summary>
        private void write_asx(System.Xml.XmlWriter xml, MediaEntry me, string asx_path, int nr, bool utf8)
        {
            // Unlike the text formats, an empty Filename is not filtered here; only null entries
            // and embedded containers are skipped.
            if ((me == null) || me.IsEmbeddedContainer) return;
            if (utf8)
                xml.WriteStartElement(AO.ON.bbQ(41010));
            else
                xml.WriteStartElement(AO.ON.bbQ(15764));
            string location = PlayerHelper.FilePathToLocation(asx_path, me.Filename, false, false);
            xml.WriteAttributeString(AO.ON.bbQ(41024), location);
            // TimeSpan.ToString uses the constant format, so 185.5 seconds is written as
            // 00:03:05.5000000.
            xml.WriteAttributeString(AO.ON.bbQ(41034), me.Duration.ToString());
            // Only the non-utf8 layout repeats Title and Artist as attributes on each entry.
            if (!utf8)
            {
                xml.WriteAttributeString(AO.ON.bbQ(17000), me.Title);
                xml.WriteAttributeString(AO.ON.bbQ(41044), me.Artist);
            }
            xml.WriteEndElement();
        }
        #endregion
        #region "  WPL  "
        /// <summary>
        /// Writes the tracks as a WPL-style XML playlist with a doctype. The track list is walked
        /// twice: once for per-track metadata blocks and once for numbered references. Both passes
        /// number entries from 1, so the references line up with the metadata blocks.
        /// </summary>
        private bool saveas_WPL(FileInfo fi)
        {
            _lastSaveException = string.Empty;
            PP.Current.UI.SetBusy(true);
            var success = true;
            try
            {
                var xws = new System.Xml.XmlWriterSettings();
                xws.Indent = true;
                xws.IndentChars = AO.ON.bbQ(16726);
                xws.NewLineChars = Environment.NewLine;
                // As with ASX, characters that are not valid in XML are passed through without a
                // check.
                xws.CheckCharacters = false;
                using (var xml = System.Xml.XmlWriter.Create(fi.FullName + AO.ON.bbQ(41816), xws))
                {
                    // The declaration and the doctype must come before the root element.
                    xml.WriteStartDocument();
                    xml.WriteDocType(AO.ON.bbQ(41200), AO.ON.bbQ(43226), AO.ON.bbQ(43284), null);
                    xml.WriteStartElement(AO.ON.bbQ(41200));
                    xml.WriteAttributeString(AO.ON.bbQ(16762), AO.ON.bbQ(43380));
                    // Opens an outer container and, after a labelled entry, a nested one that
                    // holds the metadata blocks from the first pass.
                    xml.WriteStartElement(AO.ON.bbQ(41214));
                    xml.WriteElementString(AO.ON.bbQ(41226), AO.ON.bbQ(43390));
                    xml.WriteStartElement(AO.ON.bbQ(41214));
                    // First pass: for each entry, write_wpl_me writes the entry number followed by
                    // a metadata block.
                    int nr = 1;
                    try
                    {
                        for (int nCount = 0; nCount < _tracks.Count; nCount++)
                            try
                            {
                                MediaEntry me = _tracks[nCount];
                                write_wpl_me(xml, me, nr);
                                nr++;
                            }
                            catch (Exception ex)
                            {
                                _lastSaveException = ex.Message;
                                success = false;
                            }
                    }
                    catch (Exception ex)
                    {
                        _lastSaveException = ex.Message;
                        success = false;
                    }
                    // Closes only the nested container from the first pass; the outer one stays
                    // open until the end.
                    xml.WriteEndElement();
                    // The section between the passes holds the list Name, an empty element and the
                    // container for the second pass.
                    xml.WriteElementString(AO.ON.bbQ(41226), AO.ON.bbQ(43406));
                    xml.WriteStartElement(AO.ON.bbQ(41360));
                    xml.WriteStartElement(AO.ON.bbQ(41214));
                    xml.WriteElementString(AO.ON.bbQ(41226), AO.ON.bbQ(5828));
                    xml.WriteElementString(AO.ON.bbQ(36978), Name);
                    xml.WriteElementString(AO.ON.bbQ(41226), AO.ON.bbQ(43428));
                    // WriteElementString with null content writes an empty element.
                    xml.WriteElementString(AO.ON.bbQ(68), null);
                    xml.WriteElementString(AO.ON.bbQ(41226), AO.ON.bbQ(43450));
                    xml.WriteStartElement(AO.ON.bbQ(41360));
                    // nr is reset so the second pass uses the same numbers, 1, 2, 3 and so on,
                    // that the first pass gave the metadata blocks.
                    nr = 1;
                    try
                    {
                        for (int nCount = 0; nCount < _tracks.Count; nCount++)
                            try
                            {
                                MediaEntry me = _tracks[nCount];
                                write_wpl_seq(xml, me, nr);
                                nr++;
                            }
                            catch (Exception ex)
                            {
                                _lastSaveException = ex.Message;
                                success = false;
                            }
                    }
                    catch (Exception ex)
                    {
                        _lastSaveException = ex.Message;
                        success = false;
                    }
                    // Five closes remain open at this point: the second-pass container, the named
                    // section, its outer element, the first outer container and the root.
                    xml.WriteEndElement();
                    xml.WriteEndElement();
                    xml.WriteEndElement();
                    xml.WriteEndElement();
                    xml.WriteEndElement();
                    xml.WriteEndDocument();
                    xml.Flush();
                    xml.Close();
                }
                try
                {
                    // The swap follows the same backup and fallback rules as the other formats.
                    File.Replace(fi.FullName + AO.ON.bbQ(41816), fi.FullName, PP.Current.Settings.PLS_CreateBackup ? (fi.FullName + AO.ON.bbQ(41980)) : null);
                }
                catch (FileNotFoundException)
                {
                    if (File.Exists(fi.FullName))
                    {
                        if (PP.Current.Settings.PLS_CreateBackup)
                            File.Copy(fi.FullName, fi.FullName + AO.ON.bbQ(41980), true);
                        File.Delete(fi.FullName);
                    }
                    File.Move(fi.FullName + AO.ON.bbQ(41816), fi.FullName);
                }
            }
            catch (Exception ex)
            {
                _lastSaveException = ex.Message;
                success = false;
                try
                {
                    if (ProppFrexx_ONAIR.DebugLogger != null)
                        ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(41992), fi.FullName, ex.ToString()));
                }
                catch
                {
                }
            }
            PP.Current.UI.SetBusy(false);
            return success;
        }
        /// <summary>
        /// Writes one metadata block for an entry as pairs of a label element and a value element.
        /// Only tags that are present are included; duration, kind and location are always written.
        /// </summary>
        private void write_wpl_me(System.Xml.XmlWriter xml, MediaEntry me, int nr)
        {
            if ((me == null) || me.IsEmbeddedContainer) return;
            // The entry number is written before the block, outside it; the block itself also
            // repeats the number.
            xml.WriteElementString(AO.ON.bbQ(41226), nr.ToString());
            xml.WriteStartElement(AO.ON.bbQ(41214));
            xml.WriteElementString(AO.ON.bbQ(41226), AO.ON.bbQ(41266));
            xml.WriteElementString(AO.ON.bbQ(41236), nr.ToString());
            // Empty or null tags are left out completely, not written as empty values.
            if (!string.IsNullOrEmpty(me.Title))
            {
                xml.WriteElementString(AO.ON.bbQ(41226), AO.ON.bbQ(5828));
                xml.WriteElementString(AO.ON.bbQ(36978), me.Title);
            }
            if (!string.IsNullOrEmpty(me.Artist))
            {
                xml.WriteElementString(AO.ON.bbQ(41226), AO.ON.bbQ(22096));
                xml.WriteElementString(AO.ON.bbQ(36978), me.Artist);
            }
            if (!string.IsNullOrEmpty(me.Album))
            {
                xml.WriteElementString(AO.ON.bbQ(41226), AO.ON.bbQ(22844));
                xml.WriteElementString(AO.ON.bbQ(36978), me.Album);
            }
            if (!string.IsNullOrEmpty(me.Year))
            {
                // The Year tag is tried against each pattern in turn using the invariant culture,
                // with surrounding whitespace allowed. Only the parsed year number is written, and
                // a value that matches no pattern is left out.
                string[] patterns = new[] { AO.ON.bbQ(11906), AO.ON.bbQ(11986), AO.ON.bbQ(12004), AO.ON.bbQ(9162), AO.ON.bbQ(11738), AO.ON.bbQ(43482), AO.ON.bbQ(43488) };
                DateTime p;
                if (DateTime.TryParseExact(me.Year, patterns, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out p))
                {
                    xml.WriteElementString(AO.ON.bbQ(41226), AO.ON.bbQ(22702));
                    xml.WriteElementString(AO.ON.bbQ(41236), p.Year.ToString(CultureInfo.InvariantCulture));
                }
            }
            if (!string.IsNullOrEmpty(me.Genre))
            {
                xml.WriteElementString(AO.ON.bbQ(41226), AO.ON.bbQ(22688));
                xml.WriteElementString(AO.ON.bbQ(36978), me.Genre);
            }
            if (!string.IsNullOrEmpty(me.Rating))
            {
                byte he;
                // The rating is written only if it parses as a byte, 0 to 255. A value such as 300
                // or 4.5 is dropped.
                if (byte.TryParse(me.Rating, out he))
                {
                    xml.WriteElementString(AO.ON.bbQ(41226), AO.ON.bbQ(22782));
                    xml.WriteElementString(AO.ON.bbQ(41236), he.ToString());
                }
            }
            // Composer comes from the TAGs object, which may be null; in that case nothing is
            // written.
            if ((me.TAGs != null) && !string.IsNullOrEmpty(me.TAGs.composer))
            {
                xml.WriteElementString(AO.ON.bbQ(41226), AO.ON.bbQ(43494));
                xml.WriteElementString(AO.ON.bbQ(36978), me.TAGs.composer);
            }
            xml.WriteElementString(AO.ON.bbQ(41226), AO.ON.bbQ(41336));
            // Milliseconds are cast to int, which holds values up to about 24.8 days of playtime;
            // for example, 3 min 5 s is written as 185000.
            xml.WriteElementString(AO.ON.bbQ(41236), ((int)me.Duration.TotalMilliseconds).ToString());
            xml.WriteElementString(AO.ON.bbQ(41226), AO.ON.bbQ(43514));
            // The kind value is one of two fixed strings, chosen by IsURL.
            xml.WriteElementString(AO.ON.bbQ(36978), me.IsURL ? AO.ON.bbQ(43538) : AO.ON.bbQ(22070));
            {
                string location = me.Filename;
                if (location.IndexOf(Path.VolumeSeparatorChar) <= 1)
                {
                    // With PLS_SaveUNCPaths set, ShareCollection.PathToShare returning null sends
                    // the path through PathToUnc. A non-null result falls through to the same URI
                    // conversion as the unset case.
                    if (PP.Current.Settings.PLS_SaveUNCPaths)
                    {
                        if (ShareCollection.PathToShare(location) == null)
                            location = ShareCollection.PathToUnc(location);
                        else if (!location.StartsWith(AO.ON.bbQ(20522)))
                            try
                            {
                                // A path that does not start with the fixed prefix is turned into
                                // a file URI. The prefix is then placed before its AbsolutePath,
                                // so C:\Music\a b.mp3 gives /C:/Music/a%20b.mp3 after the prefix.
                                // If parsing fails, the location is kept as it was.
                                Uri u = new Uri(location);
                                location = AO.ON.bbQ(43548) + u.AbsolutePath;
                            }
                            catch
                            {
                            }
                    }
                    else if (!location.StartsWith(AO.ON.bbQ(20522)))
                        try
                        {
                            Uri u = new Uri(location);
                            location = AO.ON.bbQ(43548) + u.AbsolutePath;
                        }
                        catch
                        {
                        }
                }
                // The location is written last, after the kind, inside the entry's block.
                xml.WriteElementString(AO.ON.bbQ(41226), AO.ON.bbQ(41316));
                xml.WriteElementString(AO.ON.bbQ(36978), location);
            }
            xml.WriteEndElement();
        }
        /// <summary>
        /// Writes the second-pass reference for an entry: one element holding a fixed label and the
        /// entry number. It skips the same entries as write_wpl_me, so the two passes stay in step.
        /// </summary>
        private void write_wpl_seq(System.Xml.XmlWriter xml, MediaEntry me, int nr)
        {
            if ((me == null) || me.IsEmbeddedContainer) return;
            xml.WriteStartElement(AO.ON.bbQ(41214));
            xml.WriteElementString(AO.ON.bbQ(41226), AO.ON.bbQ(41266));
            xml.WriteElementString(AO.ON.bbQ(41236), nr.ToString());
            xml.WriteEndElement();
        }
        #endregion
        #region "  EXTERN / FILE  "
        /// <summary>
        /// Exports the tracks in a user-defined format taken from the export formats file, selected
        /// by EXPORT_LastFileFormat. One record is written per entry through an ITextRecordWriter,
        /// and then the result is swapped into place like the other formats.
        /// </summary>
        internal bool saveas_EXTERN_ALL(FileInfo fi)
        {
            _lastSaveException = string.Empty;
            PP.Current.UI.SetBusy(true);
            bool success = true;
            ProppFrexx.ImportExport.Helper.ITextRecordWriter writer = null;
            try
            {
                // The format definitions are loaded from ProppFrexx_ONAIR.ExportFormatsFile each
                // time this method runs.
                var ioClass = new ProppFrexx.ImportExport.ImportExport(ProppFrexx_ONAIR.ExportFormatsFile);
                if (ioClass != null)
                {
                    string filename = fi.FullName + AO.ON.bbQ(41816);
                    ProppFrexx.ImportExport.ImportExportFormat format = null;
                    // CreateWriter takes the side-file name by ref and may change it. All later
                    // steps, including the base path and the swap, use the returned name. If no
                    // writer is returned, the save fails without a message in _lastSaveException.
                    writer = ioClass.CreateWriter(PP.Current.Settings.EXPORT_LastFileFormat, ref filename, out format);
                    if (writer != null)
                    {
                        // The base path for relative locations comes from the possibly changed
                        // side-file name, not from fi.
                        string path = Path.GetDirectoryName(filename);
                        if (!path.EndsWith(Path.DirectorySeparatorChar.ToString())) path += Path.DirectorySeparatorChar;
                        int nr = 1;
                        try
                        {
                            for (int nCount = 0; nCount < _tracks.Count; nCount++)
                                try
                                {
                                    MediaEntry me = _tracks[nCount];
                                    // The format returned by CreateWriter is passed to every
                                    // record. write_extern writes nothing when it is null.
                                    write_extern(writer, format, me, path, nr);
                                    nr++;
                                }
                                catch (Exception ex)
                                {
                                    _lastSaveException = ex.Message;
                                    success = false;
                                }
                        }
                        catch (Exception ex)
                        {
                            _lastSaveException = ex.Message;
                            success = false;
                        }
                        // The writer is disposed before the swap so its output is complete and
                        // closed. Setting it to null stops the finally block from disposing it a
                        // second time.
                        writer.Dispose();
                        writer = null;
                        try
                        {
                            // Here the source of the swap is the filename returned by
                            // CreateWriter, while the backup name is still built from fi.
                            File.Replace(filename, fi.FullName, PP.Current.Settings.PLS_CreateBackup ? (fi.FullName + AO.ON.bbQ(41980)) : null);
                        }
                        catch (FileNotFoundException)
                        {
                            if (File.Exists(fi.FullName))
                            {
                                if (PP.Current.Settings.PLS_CreateBackup)
                                    File.Copy(fi.FullName, fi.FullName + AO.ON.bbQ(41980), true);
                                File.Delete(fi.FullName);
                            }
                            File.Move(filename, fi.FullName);
                        }
                    }
                    else
                        success = false;
                }
                else
                    success = false;
            }
            catch (Exception ex)
            {
                _lastSaveException = ex.Message;
                success = false;
                try
                {
                    if (ProppFrexx_ONAIR.DebugLogger != null)
                        ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(41992), fi.FullName, ex.ToString()));
                }
                catch
                {
                }
            }
            finally
            {
                // Disposes the writer only when an exception skipped the normal dispose above, so
                // the file handle is released before the busy flag is cleared.
                if (writer != null)
                {
                    writer.Dispose();
                    writer = null;
                }
            }
            PP.Current.UI.SetBusy(false);
            return success;
        }
        /// <summary> Use ImportExportFormat to save list </summary> 
        private void write_extern(ProppFrexx.ImportExport.Helper.ITextRecordWriter writer, ProppFrexx.ImportExport.ImportExportFormat format, MediaEntry me, string path, int nr)
        {
            // Writes one record, one field per format field, with the entry's Filename temporarily
            // replaced by its relative location. Null entries, embedded containers and a null
            // format produce no record.
            if ((me == null) || me.IsEmbeddedContainer || (format == null)) return;
            // The relative location is placed in me.Filename so that parameter replacement in the
            // field templates picks it up. The original is saved so it can be put back afterwards.
            string oldFilename = me.Filename;
            me.Filename = PlayerHelper.FilePathToLocation(path, me.Filename, false, false);
            try
            {
                // Every exception inside the record is swallowed. The caller's loop therefore
                // never records field errors, and the code after the try still runs.
                writer.WriteRecordStart();
                foreach (ProppFrexx.ImportExport.ImportExportField ief in format.Fields)
                {
                    // Kategorie
                    string content = ief.Content.Replace(AO.ON.bbQ(43586), _category);
                    // After the category placeholder is filled from _category,
                    // CommandDispatcher.ReplaceParameter fills the entry parameters into the text.
                    content = ProppFrexx.RemoteControl.CommandDispatcher.ReplaceParameter(content, me, false);
                    // If the field names a mapping that the format defines, the mapping turns the
                    // filled text into its final value; otherwise the text is written as is.
                    ProppFrexx.ImportExport.ImportExportMapping map = format.GetMapping(ief.Mapping);
                    if (map != null)
                        content = map.DoMap(content);
                    writer.WriteField(content);
                }
                writer.WriteRecordEnd();
            }
            catch
            {
            }
            // Restores the real filename. Because the try swallows everything, this runs after
            // both a complete and a broken record.
            me.Filename = oldFilename;
        }
        #endregion
        #region "  CUE  "
        /// <summary>
        /// Writes a cue sheet whose track start times come from ToCueSheetList. With onlyMusic set,
        /// only entries of the three music types are kept.
        /// </summary>
        private bool saveas_cue(FileInfo fi, bool utf8, bool onlyMusic = false)
        {
            _lastSaveException = string.Empty;
            PP.Current.UI.SetBusy(true);
            var success = true;
            try
            {
                using (var stream = new StreamWriter(fi.FullName + AO.ON.bbQ(41816), false, utf8 ? System.Text.Encoding.UTF8 : System.Text.Encoding.GetEncoding(1252)))
                {
                    // Fixed header lines; the second is stamped with the current local time in a
                    // fixed format.
                    stream.WriteLine(AO.ON.bbQ(43618));
                    stream.WriteLine(AO.ON.bbQ(43670) + DateTime.Now.ToString(AO.ON.bbQ(43692)));
                    // The category line is written only when Category is not empty.
                    if (!string.IsNullOrEmpty(Category))
                        stream.WriteLine(AO.ON.bbQ(43716) + Category);
                    stream.WriteLine(AO.ON.bbQ(43746) + Name + AO.ON.bbQ(41428));
                    // The file line uses the list's Filename with its last extension removed. A
                    // second extension left over becomes an uppercase type suffix. For example,
                    // show.mp3.cue gives show.mp3 and MP3, while show.cue gives show and no
                    // suffix.
                    string fnWE = Path.GetFileNameWithoutExtension(Filename);
                    string ext = Path.GetExtension(fnWE);
                    if (!string.IsNullOrEmpty(ext))
                        ext = AO.ON.bbQ(43764) + ext.Trim(new char[] { '.' }).ToUpper();
                    else
                        ext = string.Empty;
                    stream.WriteLine(AO.ON.bbQ(43770) + fnWE + AO.ON.bbQ(41428) + ext);
                    int nr = 1;
                    try
                    {
                        // SortedList yields its entries in ascending key order, so the tracks come
                        // out by start offset, not in list order.
                        foreach (KeyValuePair<double, MediaEntry> kvp in ToCueSheetList())
                            try
                            {
                                // Entries filtered out here do not advance nr, so track numbers in
                                // the cue sheet stay consecutive.
                                if (onlyMusic && (kvp.Value.EntryType != MediaEntryType.Music1 && kvp.Value.EntryType != MediaEntryType.Music2 && kvp.Value.EntryType != MediaEntryType.NewMusic))
                                    continue;
                                // The key is the start offset in seconds for this entry.
                                write_cue(stream, kvp.Key, kvp.Value, nr);
                                nr++;
                            }
                            catch (Exception ex)
                            {
                                _lastSaveException = ex.Message;
                                success = false;
                            }
                    }
                    catch (Exception ex)
                    {
                        _lastSaveException = ex.Message;
                        success = false;
                    }
                    stream.Flush();
                    stream.Close();
                }
                try
                {
                    File.Replace(fi.FullName + AO.ON.bbQ(41816), fi.FullName, PP.Current.Settings.PLS_CreateBackup ? (fi.FullName + AO.ON.bbQ(41980)) : null);
                }
                catch (FileNotFoundException)
                {
                    if (File.Exists(fi.FullName))
                    {
                        if (PP.Current.Settings.PLS_CreateBackup)
                            File.Copy(fi.FullName, fi.FullName + AO.ON.bbQ(41980), true);
                        File.Delete(fi.FullName);
                    }
                    File.Move(fi.FullName + AO.ON.bbQ(41816), fi.FullName);
                }
            }
            catch (Exception ex)
            {
                _lastSaveException = ex.Message;
                success = false;
                try
                {
                    if (ProppFrexx_ONAIR.DebugLogger != null)
                        ProppFrexx_ONAIR.DebugLogger.Enqueue(string.Format(AO.ON.bbQ(41992), fi.FullName, ex.ToString()));
                }
                catch
                {
                }
            }
            PP.Current.UI.SetBusy(false);
            return success;
        }
        /// <summary>
        /// Writes a track line with the number nr, optional title and artist lines, and an index
        /// line built from the start offset.
        /// </summary>
        private void write_cue(StreamWriter stream, double key, MediaEntry me, int nr)
        {
            if ((me == null) || me.IsEmbeddedContainer) return;
            // WriteLine with a format string and arguments fills the number into the fixed track
            // pattern.
            stream.WriteLine(AO.ON.bbQ(43786), nr);
            if (!string.IsNullOrEmpty(me.Title))
                stream.WriteLine(AO.ON.bbQ(43830), me.Title);
            if (!string.IsNullOrEmpty(me.Artist))
                stream.WriteLine(AO.ON.bbQ(43864), me.Artist);
            TimeSpan ts = TimeSpan.FromSeconds(key);
            // The offset is split into whole minutes (which can go past 59), seconds and frames,
            // where ms / (1000/75) gives 75 frames per second. For example, 3725.5 s gives 62, 5
            // and 37.
            stream.WriteLine(AO.ON.bbQ(43906), (int)Math.Floor(ts.TotalMinutes), ts.Seconds, (int)Math.Floor(ts.Milliseconds / 13.333333333333334));
        }
        /// <summary>
        /// Builds a map from each audio or embedded-type entry to its start offset in seconds. The
        /// offsets come either from the gaps between tag read times or from summed playtimes,
        /// depending on the list's file extension. Entries that fail, including duplicate keys, are
        /// left out rather than stopping the build.
        /// </summary>
        public SortedList<double, MediaEntry> ToCueSheetList()
        {
            // TrackCount is only the initial capacity; the list grows if more entries are added.
            SortedList<double, MediaEntry> list = new SortedList<double, MediaEntry>(TrackCount);
            double num = 0.0;
            DateTime t2 = DateTime.Now;
            try
            {
                MediaEntry me;
                // When OriginalFilename has the fixed extension, offsets come from TAGsLastRead
                // times instead of from playtimes.
                bool checkCreationTime = (Path.GetExtension(OriginalFilename).ToLower() == AO.ON.bbQ(13332));
                for (int i = 0; i < _tracks.Count; i++)
                {
                    try
                    {
                        // Each entry is read inside its own try, so one failing entry is dropped
                        // and the rest are still mapped.
                        me = _tracks[i];
                        if (me != null)
                            if (me.IsAudioFile || me.IsEmbeddedType)
                            {
                                if (checkCreationTime)
                                {
                                    // The first added entry sets the reference time t2 and gets
                                    // offset 0. A later entry gets the number of seconds since t2.
                                    // If its time is not later, it gets the previous offset plus
                                    // 0.1: t2 + 0 s, +30 s and then t2 - 5 s give 0, 30 and 30.1.
                                    if (list.Count == 0)
                                        t2 = me.TAGsLastRead;
                                    else if ((me.TAGsLastRead - t2).TotalSeconds > 0.0)
                                        num = (me.TAGsLastRead - t2).TotalSeconds;
                                    else
                                        num += 0.1;
                                }
                                // SortedList.Add throws on a duplicate key; the inner catch then
                                // drops that entry, for example when two entries have the same
                                // TAGsLastRead.
                                list.Add(num, me);
                                if (!checkCreationTime)
                                {
                                    // In playtime mode, the next entry starts where this one ends.
                                    // Playtimes of 180 s, 0 s and 240 s give keys 0, 180 and
                                    // 180.1, and the 0.1 step keeps the keys unique when an entry
                                    // has no playtime.
                                    if (me.EffectivePlaytime > TimeSpan.Zero)
                                        num += me.EffectivePlaytime.TotalSeconds;
                                    else
                                        num += 0.1;
                                }
                            }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
            // Because every step is caught, the list is returned even if it is partial or empty.
            return list;
        }
        #endregion
        #region "  RESCAN  "
        /// <summary>
        /// Reloads the library, from a folder or a file depending on _isFolderLib. While the reload
        /// runs, a registry value named after Filename is present, and it is removed afterwards.
        /// Repeated calls while _rescanRunning is set return right after clearing the random-pick
        /// state.
        /// </summary>
        public override void Rescan(RescanHelper rescanHelper)
        {
            // interne Liste nullen
            lock (GetRandomRecentPlaytimes)
            {
                // The filter and recent playtimes are cleared under a lock on the list, so other
                // code that locks the same list sees either the old state or the cleared one. This
                // happens before the running check, so it takes effect even when the call then
                // returns early.
                GetRandomFilterString = string.Empty;
                GetRandomRecentPlaytimes.Clear();
            }
            // doppelten Aufruf abfangen
            if (_rescanRunning) return;
            // The flags are set before any work starts. _rescanCancelled is reset here, so a
            // cancel from an earlier scan does not affect this one.
            _rescanRunning = true;
            _rescanCancelled = false;
            try
            {
                // The registry path is built from the application's company name, product name and
                // version, so each version has its own key.
                string path = string.Format(AO.ON.bbQ(37106), System.Windows.Forms.Application.CompanyName, System.Windows.Forms.Application.ProductName, System.Windows.Forms.Application.ProductVersion);
                try
                {
                    // The value exists only while read_folder or read_file runs; a failure to
                    // write it is ignored and the scan still goes ahead.
                    using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(path))
                        key.SetValue(Filename, true);
                }
                catch
                {
                }
                try
                {
                    // Errors from the read are swallowed, so the marker removal and the flag reset
                    // below still run.
                    if (_isFolderLib)
                        read_folder(rescanHelper);
                    else
                        read_file(rescanHelper);
                }
                catch
                {
                }
                // Name aus Registry entfernen
                try
                {
                    // DeleteValue with false does not throw if the value is already gone.
                    using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(path))
                        key.DeleteValue(Filename, false);
                }
                catch
                {
                }
            }
            catch
            {
            }
            // Zeitpunkt merken
            _dtLastRefresh = DateTime.Now;
            // Sperre des Threads aufheben
            _rescanRunning = false;
        }
        /// <summary>
        /// Requests cancellation only while a rescan is running, and otherwise does nothing. It
        /// also clears _isModified.
        /// </summary>
        public override void CancelRescan()
        {
            if (_rescanRunning)
            {
                // _isModified is cleared together with setting the cancel flag.
                _isModified = false;
                _rescanCancelled = true;
            }
        }
        #endregion
    }
}
