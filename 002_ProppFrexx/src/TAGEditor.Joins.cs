using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.AddOn.Tags;

namespace ProppFrexx
{
    // The tag editor's pieces come from several versions of it: what one piece calls under one name, another holds under
    // another name (the same statements in the same order show which). Here the names are joined; the few members that
    // no piece holds are written from what their callers expect.
    public partial class TAGEditor
    {
        /// <summary>
        /// qsc is the entry being edited; _e and entryInfo below only read it, so all three always
        /// name the same entry.
        /// </summary>
        private MediaEntry qsc;
        private int activeStream, mixStartStream, fxHandle;
        private long streamLength;
        private bool playingCustom, ddChanged, seeking, cuePointing, jogging, _MetadataChanged;
        private CuePoint curCI;
        private BASS_BFX_VOLUME bfv = new BASS_BFX_VOLUME();
        private readonly CueTexts env = new CueTexts();

        private MediaEntry _e { get { return qsc; } }
        private MediaEntry entryInfo { get { return qsc; } }
        private OutputMixer mixer { get { return OutputMix; } }

        // The cue editor's texts by key: the program's table holds them (the other piece reads them by number).
        private sealed class CueTexts
        {
            /// <summary>
            /// Keys other than START and PAUSE all get the third text, so an unknown key yields
            /// that text rather than an error.
            /// </summary>
            public string L(string key) { return AO.ON.bbQ(key == "START" ? 191998 : key == "PAUSE" ? 192032 : 191970); }
        }

        /// <summary>
        /// These members only forward one name to the other; the target holds the behaviour, so
        /// change it there.
        /// </summary>
        private void riv() { FreeData(); }
        private bool SiP() { return InitData(); }
        private void Di1(bool saveLH) { DoApply(saveLH); }
        private void Wiw() { ChangeCue(); }
        private void mJz() { DisplayID3(); }
        private void aiM() { RemoveMarkerEditor(); }
        private void piY() { InitMarkerEditor(); }
        private void esg(object sender, EventArgs e) { ClearRestriction_Click(sender, e); }
        private void FsS(string config) { SetRestrictionFromConfig(config); }
        private string GetPFRestrictions() { return GetRestrictionConfig(); }
        private int UiG(string rating) { return RatingFromString(rating); }
        private string GetRatingTag(int rating) { return RatingToString(rating); }
        private void TUv(MediaEntry entry, bool asyncAutoSave) { SaveTrackData(entry, asyncAutoSave); }
        private void SaveMasterTags(MediaEntry entry, bool ask) { SaveCoverToFolder(entry, ask); }
        private void AssignData(MediaEntry entry, bool infoOnly) { LoadTrackData(entry, infoOnly); }
        private void InitPlaylist() { FillTokenLists(); }
        private void UpdatePluginExtractor() { SaveTokenLists(); }
        private void RehashMetaData() { NativeTags(); }
        private void InspectTASfromFile() { FillRuleSetTokens(); }
        private void RemoveMarkerEditor() { ClearDisplay(); }
        private double ConvertToDouble(string text, double defValue) { return ParseTimeString(text, defValue); }
        private void ForwardTo(string time) { GoToTime(time); }
        private void PlayCustom(string time) { GoToTimeForCue(time); }
        private void AssignCurrent(string time) { StartCrossFadeAtThisPos(time); }

        /// <summary>
        /// CurrentTrack is set before AUY runs, so both work on the same entry.
        /// </summary>
        private void LoadTrackData(MediaEntry entry, bool infoOnly)
        {
            CurrentTrack = entry;
            AUY(entry, infoOnly);
        }

        private void InitMarkerEditor()
        {
            DisplayInfo();
            FillTrackEventList();
        }

        // The cover: the entry's first TAG picture (AUY runs this off the window's thread).
        private void L1T()
        {
            // qsc is read once. If another entry is loaded before the posted delegate runs, the
            // check inside drops this picture instead of putting it on the new entry.
            MediaEntry entry = qsc;
            // No entry, no TAGs or no picture at index 0 leaves the shown cover as it is.
            Image image = entry?.TAGs?.PictureGetImage(0);
            if (image == null) return;
            if (InvokeRequired) BeginInvoke(new MethodInvoker(delegate { if (entry == qsc) pic_Cover.Image = image; }));
            else pic_Cover.Image = image;
        }

        // The native ID3v2 frames and logical cut points, as SaveTrackData writes them back.
        private void DisplayID3()
        {
            TAG_INFO tags = qsc?.TAGs;
            if (tags == null) return;
            txtTitleID3.Text = tags.NativeTag("TIT2");
            txtArtistID3.Text = tags.NativeTag("TPE1");
            txtAlbumID3.Text = tags.NativeTag("TALB");
            txtGenreID3.Text = tags.NativeTag("TCON");
            txtISRCID3.Text = tags.NativeTag("TSRC");
            // Only yyyy-MM-dd is accepted. An empty or differently written frame sets the field to
            // null, so no date is carried over from the previous track.
            dEditReleased.EditValue = DateTime.TryParseExact(tags.NativeTag("TDEN"), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime released) ? (object)released : null;
            // TLEN is read as clock text, e.g. "00:03:45"; HH keeps it below 24 hours.
            tEditLength.EditValue = DateTime.TryParseExact(tags.NativeTag("TLEN"), "HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime length) ? (object)length : null;
            // A missing or non-integer BPM, e.g. "120.5", shows as 0.
            spinBPM.Value = long.TryParse(tags.NativeTag("TBPM"), NumberStyles.Integer, CultureInfo.InvariantCulture, out long bpm) ? bpm : 0;
            txtCue.Text = tags.NativeTag("TSOT");
            // TXXX:name picks an ID3v2 user text frame by its description.
            txtIntroTag.Text = tags.NativeTag("TXXX:Intro");
            txtMixPoint.Text = tags.NativeTag("TOPE");
            txtQuiet.Text = tags.NativeTag("TIPL");
            txtVoice.Text = tags.NativeTag("TPUB");
            txtCueStartFrame.Text = tags.NativeTag("TXXX:CueInFrame");
            txtMixOutFrame.Text = tags.NativeTag("TXXX:CueOutFrame");
            txtIntroFrame.Text = tags.NativeTag("TXXX:IntroFrame");
            txtMixPointFrame.Text = tags.NativeTag("TXXX:RampFrame");
            txtQuietFrame.Text = tags.NativeTag("TXXX:Ramp2Frame");
            txtVoiceFrame.Text = tags.NativeTag("TXXX:OutroFrame");
            txtNextFrame.Text = tags.NativeTag("TXXX:NextFrame");
            txtFadeOutFrame.Text = tags.NativeTag("TXXX:FadeOutFrame");
            txtFullLevelFrame.Text = tags.NativeTag("TXXX:FullLevelFrame");
            txtCustom1Frame.Text = tags.NativeTag("TXXX:Custom1Frame");
            txtCustom2Frame.Text = tags.NativeTag("TXXX:Custom2Frame");
        }

        // TAG values proposed from the file name by the options' file name pattern; saving takes them over.
        private void ProposeTAGs()
        {
            // Nothing is proposed without an entry, a file name and a pattern. Otherwise each
            // macro found overwrites its field.
            if (qsc == null || string.IsNullOrEmpty(qsc.Filename) || string.IsNullOrEmpty(xP.Ga.Config.FilenameToTAGPattern)) return;
            foreach (KeyValuePair<string, string> macro in FileComparer.ParseFilenameByMacros(qsc.Filename, xP.Ga.Config.FilenameToTAGPattern))
            {
                // Keys the switch doesn't list are ignored; a key met twice keeps its last value.
                switch (macro.Key)
                {
                    case "title": txtTitle.Text = macro.Value; break;
                    case "artist": txtArtistTag.Text = macro.Value; break;
                    case "album": cboAlbum.Text = macro.Value; break;
                    case "genre": txtGenre.EditValue = macro.Value; break;
                    case "grouping": txtGrouping.EditValue = macro.Value; break;
                    case "mood": txtMood.EditValue = macro.Value; break;
                    case "isrc": txtISRC.Text = macro.Value; break;
                    case "bpm": txtMetadataBPM.Text = macro.Value; break;
                    case "encodedby": txtEncodedBy.Text = macro.Value; break;
                    // The number UiG returns is used directly as the list position.
                    case "rating": ddRating.SelectedIndex = UiG(macro.Value); break;
                }
            }
        }
    }
}
