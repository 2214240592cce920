/*
 * Fills the tag editor form from a MediaEntry. It loads tag data the entry lacks, then copies
 * native tag values, file details, date, time and sample length into the controls. It then enables
 * or disables fields and tab pages for four kinds of entry: local audio file, URL, embedded type,
 * and anything else. A full load (infoOnly false) stores the entry in qsc and resets _what and
 * _MetadataChanged. Info-only calls refresh the display but leave that state alone. TUP does
 * nothing when qsc is null; otherwise it passes qsc to TUv and clears the same change flags.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraRichEdit.Model;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraEditors.Controls;
using Un4seen.Bass;
using Un4seen.Bass.Misc;
using Un4seen.Bass.AddOn.Tags;

using PFL = ProppFrexx.LANGUAGE;

namespace ProppFrexx
{
	public partial class TAGEditor : DevExpress.XtraEditors.XtraForm, IPFLEnabled
	{
		/// <summary>
		/// When infoOnly is true, qsc is not replaced, yet the controls are still filled from
		/// entry. So the shown entry and the stored one can differ.
		/// </summary>
		private void AUY(MediaEntry entry, bool infoOnly = false)
		{
			// infoOnly = fill information only, don't change anything
			if (xtraTabControl1.SelectedTabPage == tp_TAG_TBA && infoOnly == false) aiM();
			// A full load replaces the current entry and resets the pending save type to SAVE_NONE
			// before anything is displayed.
			if (infoOnly == false) { qsc = entry; _what = SaveMetaDataType.SAVE_NONE; }
			// This return comes before SuspendLayout, so no layout suspension is left unbalanced.
			// An info-only call while qsc is still null shows nothing.
			if (qsc == null) return;
			SuspendLayout();
			esg(null, EventArgs.Empty);
			txtFilename.Text = entry.Filename;
			txtFilename.Enabled = entry.IsAudioFile;
			// Tag data is fetched only when the entry has none or has zero native tags, so an
			// already loaded entry is not read again.
			if (entry.TAGs == null || entry.TAGs.NativeTagsCount == 0)
			{
				if (entry.IsAudioFile)
				{
					entry.GetTagInfo(true);
				}
				else
				{
					if (entry.IsEmbeddedPlaylist)
					{
						// get PlaylistInfo
						TimeSpan duration = TimeSpan.Zero;
						int count = 0;
						string name = String.Empty;
						// GetPlaylistInfo fills duration, count and name by ref. On success the
						// entry gets a fresh TAG_INFO and display fields; for example, a count of
						// 12 makes Artist "(12 items)". On failure TAGs stays null, and the null
						// checks below skip all tag fields.
						if (PlayerHelper.GetPlaylistInfo(entry.Filename, ref duration, ref count, ref name))
						{
							// fill TAG info
							entry.TAGs = new TAG_INFO(entry.Filename, false);
							entry.Duration = duration;
							entry.Title = name;
							entry.Artist = String.Format("({0} items)", count);
							entry.Album = "Internal Player playlist";
						}
					}
				}
			}

			if (entry.TAGs != null)
			{
				Ps1.Text = String.Format(PFL.Get(183102), Utils.BASSChannelTypeToString(entry.TAGs.channelinfo.ctype), Utils.BASSTagTypeToString(entry.TAGs.tagType));
				FileInfo fi = null;
				// Any exception here, for example from building FileInfo on a path it rejects,
				// replaces the whole details line with a fixed localized text.
				try
				{
					fi = new FileInfo(entry.TAGs.filename);
					// Values that count as absent are passed as NaN rather than numbers. These are
					// a track gain below -60, a negative peak, a tempo of 0, and a gain of exactly
					// 1f. The peak and gain are converted to dB relative to 1.0.
					L5u.Text = String.Format(PFL.Get(183148), Utils.BASSChannelTypeToString(entry.TAGs.channelinfo.ctype), entry.TAGs.bitrate,
						entry.TAGs.channelinfo.freq, Utils.ChannelNumberToString(entry.TAGs.channelinfo.chans), PlayerHelper.Duration2String(entry.Duration),
						fi == null ? -1 : fi.Length, // the FileSize
						fi == null ? DateTime.Now : fi.CreationTime,
						fi == null ? DateTime.Now : fi.LastWriteTime,
						entry.TAGs.replaygain_track_gain >= -60.0f ? entry.TAGs.replaygain_track_gain : Single.NaN, // ReplayGain
						entry.TAGs.replaygain_track_peak >= 0F ? Utils.LevelToDB(entry.TAGs.replaygain_track_peak, 1.0) : Double.NaN, entry.Tempo != 0 ? entry.Tempo : Single.NaN, entry.Gain == 1f ? Double.NaN : Utils.LevelToDB(entry.Gain, 1.0));
				}
				catch (Exception)
				{
					L5u.Text = PFL.Get(183726);
				}
				try
				{
					// The cover is cleared first. L1T is then started on a thread pool task that
					// this method does not wait for, and any exception while starting it is
					// ignored.
					pic_Cover.Image = null;
					System.Threading.Tasks.Task.Run(L1T);
				}
				catch (Exception)
				{
				}
				// Each box shows the native tag whose key PFL.Get returns for that id. A key the
				// entry does not have goes into the box as whatever NativeTag returns.
				q5r.Text = entry.TAGs.NativeTag(PFL.Get(183760));
				K5c.Text = entry.TAGs.NativeTag(PFL.Get(183792));
				J50.Text = entry.TAGs.NativeTag(PFL.Get(183822));
				q5R.Text = entry.TAGs.NativeTag(PFL.Get(183870));
				p5a.Text = entry.TAGs.NativeTag(PFL.Get(183888));
				// Two native tags are joined through a format string and trimmed. The result is
				// then matched against three exact formats with the invariant culture. If both
				// tags are empty or match no format, the parse throws, and both date and time
				// controls fall back to DateTime.MinValue.
				try
				{
					// extract just a date, no time, time goes into F53
					DateTime tagDate = DateTime.ParseExact(String.Format(PFL.Get(183924), entry.TAGs.NativeTag(PFL.Get(183942)), entry.TAGs.NativeTag(PFL.Get(183982))).Trim(), new string[] { PFL.Get(63042), PFL.Get(12004), PFL.Get(184022) }, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces);
					n5F.DateTime = tagDate;
					F53.Time = tagDate;
				}
				catch (Exception)
				{
					n5F.DateTime = DateTime.MinValue;
					F53.Time = DateTime.MinValue;
				}
				try
				{
					// The sample count is divided by the sample rate to give seconds; for example,
					// 441000 samples at 44100 Hz gives 10 s, shown as today plus 10 seconds. A
					// missing or non-numeric tag, or any failure in the conversion, resets both
					// controls.
					long samples = long.Parse(entry.TAGs.NativeTag(PFL.Get(184042)));
					double seconds = (double)samples / (double)entry.TAGs.channelinfo.freq;
					I5p.Time = DateTime.Today.AddSeconds(seconds);
					R54.Value = (decimal)samples;
				}
				catch (Exception)
				{
					I5p.Time = DateTime.MinValue;
					R54.Value = 0;
				}
				Tcz.Text = entry.TAGs.NativeTag(PFL.Get(184078));
				L0T.Text = entry.TAGs.NativeTag(PFL.Get(184104));
				B0I.Text = entry.TAGs.NativeTag(PFL.Get(184126));
				w0d.Text = entry.TAGs.NativeTag(PFL.Get(184150));
				D0D.Text = entry.TAGs.NativeTag(PFL.Get(184172));
				S0u.Text = entry.TAGs.NativeTag(PFL.Get(184200));
				p0x.Text = entry.TAGs.NativeTag(PFL.Get(184228));
				u0W.Text = entry.TAGs.NativeTag(PFL.Get(184268));
				B0t.Text = entry.TAGs.NativeTag(PFL.Get(184292));
				M0S.Text = entry.TAGs.NativeTag(PFL.Get(184322));
				k08.Text = entry.TAGs.NativeTag(PFL.Get(184352));
				M0y.Text = entry.TAGs.NativeTag(PFL.Get(184378));
				X0l.Text = entry.TAGs.NativeTag(PFL.Get(184404));
				P06.Text = entry.TAGs.NativeTag(PFL.Get(184442));
				r0U.Text = entry.TAGs.NativeTag(PFL.Get(184490));
				z00.Text = entry.TAGs.NativeTag(PFL.Get(184516));
				Y0J.Text = entry.TAGs.NativeTag(PFL.Get(184556));
				i05.Text = entry.TAGs.NativeTag(PFL.Get(184574));
			} // entry.TAGs != null

			txtTitle.Text = entry.Title;
			txtArtistTag.Text = entry.Artist;
			cboAlbum.Text = entry.Album;
			txtGenre.EditValue = entry.Genre;
			txtGrouping.EditValue = entry.Grouping;
			ddRating.SelectedIndex = UiG(entry.Rating);
			txtMood.EditValue = entry.Mood;
			txtISRC.Text = entry.ISRC;
			cboYear.Text = entry.Year;
			// Below 1.0 the BPM box is not written. A set value is shown with two decimals, so 128
			// becomes "128.00" with the culture's separator.
			if (entry.BPM >= 1.0f) txtMetadataBPM.Text = entry.BPM.ToString("N2");
			txtIntro.Text = entry.ModeratorText;
			// entry type
			cboType.EditValue = (int)entry.EntryType;
			cb_MarkF_Values.SetEditValue(entry.Options);
			// Only local audio files get the full set of editable tag fields and the structure,
			// RIFF and comment pages. Their duration stays read-only because it comes from the
			// file.
			if (entry.IsAudioFile && !entry.IsURL)
			{
				// local file
				txtTrackNr.Enabled = true;
				txtDiscNr.Enabled = true;
				txtComment.Enabled = true;
				txtComposer.Enabled = true;
				txtConductor.Enabled = true;
				txtPublisher.Enabled = true;
				txtCopyrightMessage.Enabled = true;
				txtEncodedBy.Enabled = true;
				txtStyle.Enabled = true;
				txtEnergy.Enabled = true;
				T5O.Enabled = true;
				cboType.Enabled = true;
				cb_MarkF_Values.Enabled = true;
				dEditDuration.Time = DateTime.Today.AddSeconds(entry.Duration.TotalSeconds);
				dEditDuration.Properties.ReadOnly = true;

				spinGainTAG.Value = (decimal)Utils.LevelToDB(entry.Gain, 1.0);
				spinGainTAG.Enabled = true;
				spinTrackTempo.Value = (decimal)entry.Tempo;
				spinTrackTempo.Enabled = true;
				z01.Enabled = j3c.Enabled = qrs.Enabled = i0X.Enabled = true;
				g09.Enabled = J30.Enabled = Jr5.Enabled = X0q.Enabled = true;
				XcY.Enabled = true;
				B0h.Enabled = true;
				tp_TAG_TBA.PageVisible = true;
				tp_TAGStructure.PageVisible = true;
				tp_RIFF.PageVisible = true;
				tp_Nowplaying.PageVisible = true;
				tp_TAGComments.PageVisible = true;

			}
			else if (entry.IsURL)
			{
				// shoutcast, or file in list marked as shoutcast
				txtTrackNr.Enabled = false;
				txtDiscNr.Enabled = false;
				txtComment.Enabled = false;
				txtComposer.Enabled = false;
				txtConductor.Enabled = false;
				txtPublisher.Enabled = false;
				txtCopyrightMessage.Enabled = false;
				txtEncodedBy.Enabled = false;
				txtStyle.Enabled = false;
				txtEnergy.Enabled = false;
  				T5O.Enabled = false;
				// For URLs the type can be changed only when the entry is a download.
				cboType.Enabled = entry.IsDownload;
				cb_MarkF_Values.Enabled = true;
				// A negative duration is shown as zero instead of a time before midnight. For URLs
				// the duration is editable because it is not read from a file.
				if (entry.Duration < TimeSpan.Zero)
				{
					dEditDuration.Time = DateTime.Today;
				}
				else
				{
					dEditDuration.Time = DateTime.Today.AddSeconds(entry.Duration.TotalSeconds);
				}
				dEditDuration.Properties.ReadOnly = false;
				spinGainTAG.Value = (decimal)Utils.LevelToDB(entry.Gain, 1.0);
				spinGainTAG.Enabled = true;
				spinTrackTempo.Value = (decimal)entry.Tempo;
				spinTrackTempo.Enabled = true;
				z01.Enabled = j3c.Enabled = qrs.Enabled = i0X.Enabled = false;
				g09.Enabled = J30.Enabled = Jr5.Enabled = X0q.Enabled = false;
				XcY.Enabled = false;
				B0h.Enabled = true;
				tp_TAG_TBA.PageVisible = true;
				tp_TAGStructure.PageVisible = false;
				tp_RIFF.PageVisible = false;
				tp_Nowplaying.PageVisible = true;
				tp_TAGComments.PageVisible = false;

			}
			else if (entry.IsEmbeddedType)
			{
				// embedded playlist or AddOn file
				txtTrackNr.Enabled = false;
				txtDiscNr.Enabled = false;
				txtComment.Enabled = false;
				txtComposer.Enabled = false;
				txtConductor.Enabled = false;
				txtPublisher.Enabled = false;
				txtCopyrightMessage.Enabled = false;
				txtEncodedBy.Enabled = false;
				txtStyle.Enabled = false;
				txtEnergy.Enabled = false;
				T5O.Enabled = false;
				cboType.Enabled = false;
				cb_MarkF_Values.Enabled = true;
				dEditDuration.Time = DateTime.Today.AddSeconds(entry.Duration.TotalSeconds);
				dEditDuration.Properties.ReadOnly = true;
				// Embedded entries show a neutral gain of 1.0 and a tempo of 0, with both spinners
				// disabled.
				spinGainTAG.Value = (decimal)1.0;
				spinGainTAG.Enabled = false;
				spinTrackTempo.Value = (decimal)0.0;
				spinTrackTempo.Enabled = false;
				z01.Enabled = j3c.Enabled = qrs.Enabled = i0X.Enabled = false;
				g09.Enabled = J30.Enabled = Jr5.Enabled = X0q.Enabled = false;
				XcY.Enabled = false;
				B0h.Enabled = true;
				tp_TAG_TBA.PageVisible = true;
				tp_TAGStructure.PageVisible = false;
				tp_RIFF.PageVisible = false;
				tp_Nowplaying.PageVisible = false;
				tp_TAGComments.PageVisible = false;

			}
			else
			{
				// embedded container (Archive, Overlays), or embedded playlist (after GetTagInfo)
				txtTrackNr.Enabled = false;
				txtDiscNr.Enabled = false;
				txtComment.Enabled = false;
				txtComposer.Enabled = false;
				txtConductor.Enabled = false;
				txtPublisher.Enabled = false;
				txtCopyrightMessage.Enabled = false;
				txtEncodedBy.Enabled = false;
				txtStyle.Enabled = false;
				txtEnergy.Enabled = false;
				T5O.Enabled = false;
				// The type selection is cleared and the options are reset to None, overriding the
				// values set from the entry before the branches.
				cboType.SelectedIndex = -1;
				cboType.Enabled = false;
				cb_MarkF_Values.SetEditValue(MediaEntryOptions.None);
				cb_MarkF_Values.Enabled = false;
				if (entry.Duration < TimeSpan.Zero)
				{
					dEditDuration.Time = DateTime.Today;
				}
				else
				{
					dEditDuration.Time = DateTime.Today.AddSeconds(entry.Duration.TotalSeconds);
				}
				dEditDuration.Properties.ReadOnly = false;
				spinGainTAG.Value = (decimal)1.0;
				spinGainTAG.Enabled = false;
				spinTrackTempo.Value = (decimal)0.0;
				spinTrackTempo.Enabled = false;
				z01.Enabled = j3c.Enabled = qrs.Enabled = i0X.Enabled = false;
				g09.Enabled = J30.Enabled = Jr5.Enabled = X0q.Enabled = false;
				XcY.Enabled = false;
				B0h.Enabled = true;
				tp_TAG_TBA.PageVisible = false;
				tp_TAGStructure.PageVisible = false;
				tp_RIFF.PageVisible = false;
				tp_Nowplaying.PageVisible = false;
				tp_TAGComments.PageVisible = false;

			}
			txtTrackStart.EditValue = entry.TrackStartIndicator.ToString();
			txtTrackEnd.EditValue = entry.TrackEndIndicator.ToString();
			txtTrackTempoStart.EditValue = entry.TempoStart;
			txtTrackTempoEnd.EditValue = entry.TempoEnd;
			// Durations are shown by adding seconds to today's midnight, so a value of 90 s
			// appears as 00:01:30.
			arl.Time = DateTime.Today.AddSeconds(entry.EffectiveDuration.TotalSeconds);
			oc9.Time = DateTime.Today.AddSeconds(entry.EffectivePlaytime.TotalSeconds);
			// A ReplayGain of zero or less counts as unset: it is shown as 0 dB and locked.
			// Otherwise the level is shown in dB and can be edited.
			if (entry.ReplayGain <= 0)
			{
				spinReplayGain.Value = (decimal)0.0;
				spinReplayGain.Properties.ReadOnly = true;
			}
			else
			{
				spinReplayGain.Value = (decimal)Utils.LevelToDB(entry.ReplayGain, 1.0);
				spinReplayGain.Properties.ReadOnly = false;
			}
			if (entry.ReplayGainPeak <= 0)
			{
				yri.Value = (decimal)0.0;
			}
			else
			{
				yri.Value = (decimal)Utils.LevelToDB(entry.ReplayGainPeak, 1.0);
			}
			// txtComment is enabled here even where a branch above disabled it. The next block
			// then sets its final state.
			if (entry.TAGs != null)
			{
				txtAlbumArtist.Text = entry.TAGs.albumartist;
				txtComposer.Text = entry.TAGs.composer;
				txtPublisher.Text = entry.TAGs.publisher;
				txtConductor.Text = entry.TAGs.conductor;
				txtLyricist.Text = entry.TAGs.lyricist;
				txtRemixer.Text = entry.TAGs.remixer;
				txtProducer.Text = entry.TAGs.producer;
				txtCopyrightMessage.Text = entry.TAGs.copyright;
				txtEncodedBy.Text = entry.TAGs.encodedby;
				txtTrackNr.Text = entry.TAGs.track;
				txtDiscNr.Text = entry.TAGs.disc;
				txtStyle.EditValue = entry.TAGs.style;
				txtEnergy.EditValue = entry.TAGs.energy;
				txtGender.EditValue = entry.TAGs.gender;
				txtCountry.EditValue = entry.TAGs.country;
				txtComment.Text = entry.TAGs.comment;
				txtComment.Enabled = true;
				FsS(entry.TAGs.pfrestrictions);
			}
			// This block decides the final enabled state of the listed controls, overriding the
			// branch above. With no tags, a URL or an embedded type they are disabled, and the
			// info line gets one of four texts in the order shown.
			if (entry.TAGs == null || entry.IsURL || entry.IsEmbeddedType)
			{
				if (entry.IsURL)
					Ps1.Text = PFL.Get(184600);
				else if (entry.IsEmbeddedPlaylist)
					Ps1.Text = PFL.Get(184676);
				else if (entry.IsEmbeddedContainer)
					Ps1.Text = PFL.Get(184782);
				else
					Ps1.Text = PFL.Get(184890);
				txtAlbumArtist.Enabled = false;
				txtComment.Enabled = false;
				txtComposer.Enabled = false;
				txtPublisher.Enabled = false;
				txtCopyrightMessage.Enabled = false;
				txtEncodedBy.Enabled = false;
				txtTrackNr.Enabled = false;
				txtDiscNr.Enabled = false;
				txtConductor.Enabled = false;
				txtStyle.Enabled = false;
				txtEnergy.Enabled = false;
				tree_Structure.Enabled = false;
				pic_Cover.Enabled = false;
				T5O.Enabled = false;
				E5E.Enabled = false;
			}
			else
			{
				txtAlbumArtist.Enabled = true;
				txtComment.Enabled = true;
				txtComposer.Enabled = true;
				txtPublisher.Enabled = true;
				txtCopyrightMessage.Enabled = true;
				txtEncodedBy.Enabled = true;
				txtTrackNr.Enabled = true;
				txtDiscNr.Enabled = true;
				txtConductor.Enabled = true;
				txtStyle.Enabled = true;
				txtEnergy.Enabled = true;
				tree_Structure.Enabled = true;
				pic_Cover.Enabled = true;
				T5O.Enabled = true;
				E5E.Enabled = true;
			}
			IcV.Checked = true;
			// The change flag is cleared only on a full load, so an info-only refresh keeps
			// pending edits marked.
			if (!infoOnly) _MetadataChanged = false;
			// This pairs with the SuspendLayout above, and the true argument lets the form lay out
			// again after all controls have changed.
			ResumeLayout(true);
			if (xtraTabControl1.SelectedTabPage == tp_TAG_TBA && infoOnly == false) piY();
		} // void AUY(MediaEntry, bool)

		/// <summary>
		/// With no current entry, TUP does nothing. Otherwise it passes the stored entry and true
		/// to TUv, then marks the form unchanged the same way a full load does.
		/// </summary>
		private void TUP()
		{
			if (qsc == null) return;
			TUv(qsc, true);
			IcV.Checked = true;
			_MetadataChanged = false;
		} // void TUP()
	} // TAGEditor

}
