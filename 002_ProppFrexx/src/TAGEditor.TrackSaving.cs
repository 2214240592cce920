/*
 * Copies the edits made in the tag editor form back onto media entries and hands them to
 * PlayerHelper for saving. SaveTrackData compares each control with the entry currently shown
 * (_e), writes changed values into the target entry and ORs a SaveMetaDataType flag into the
 * shared _what field for each kind of change. The save button runs it for the shown entry or, in
 * multi-edit mode, for every listed entry, using _e's values as the baseline each time.
 * _MetadataChanged is set by control change events, gates the metadata part of a save, and is
 * cleared after a save. The remaining handlers reload or step through entries and move the cover
 * image to and from the clipboard.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using Un4seen.Bass;
using Un4seen.Bass.AddOn.Tags;

namespace ProppFrexx
{
	public partial class TAGEditor : XtraForm, IPFLEnabled
	{
		#region private methods

		/// <summary>
		/// Change checks always compare against _e, the entry loaded into the form, but write into
		/// e, so in multi-edit a field is copied to another entry only when the form differs from
		/// the shown entry. Fields guarded by _e == e (title, BPM, track number, duration, replay
		/// gain, TIT2, intro and all cue positions) are written only to the shown entry. Flags are
		/// ORed onto whatever _what already holds.
		/// </summary>
		private void SaveTrackData(MediaEntry e, bool asyncAutoSave = true)
		{
			if (e == null)
			{
				return;
			}

			// Moves the tab control off the native tags page onto the TAGs page before any control
			// values are read.
			if (xtraTabControl1.SelectedTabPage == tabTAGsNative)
			{
				xtraTabControl1.SelectedTabPage = tabTAGs;
			}

			// A changed filename takes priority over everything else. Tags are re-read from the
			// new file for local audio, and the method returns without applying or saving any
			// other edit.
			if (!_e.Filename.Equals(txtFilename.Text))
			{
				_e.Filename = txtFilename.Text;
				if (_e.IsAudioFile && !_e.IsURL)
				{
					_e.GetTagInfo(true, 0);
				}
				return;
			}

			if (_e == e)
			{
				if (!_e.Title.Equals(txtTitle.Text))
				{
					_what |= SaveMetaDataType.SAVE_TAGs;
					e.Title = txtTitle.Text;
				}
			}

			if (!_e.Artist.Equals(txtArtistTag.Text))
			{
				_what |= SaveMetaDataType.SAVE_TAGs;
				e.Artist = txtArtistTag.Text;
			}

			if (!_e.Album.Equals(cboAlbum.Text))
			{
				_what |= SaveMetaDataType.SAVE_TAGs;
				e.Album = cboAlbum.Text;
			}

			if (!_e.Genre.Equals(txtGenre.EditValue as string))
			{
				_what |= SaveMetaDataType.SAVE_TAGs;
				e.Genre = txtGenre.EditValue as string;
			}

			if (!_e.Year.Equals(cboYear.Text))
			{
				_what |= SaveMetaDataType.SAVE_TAGs;
				// Spaces, dots and slashes become dashes, so "2001.05.03" or "2001/05/03" is
				// stored as "2001-05-03".
				e.Year = cboYear.Text.Replace(' ', '-').Replace('.', '-').Replace('/', '-');
			}

			if (!_e.Grouping.Equals(txtGrouping.EditValue as string))
			{
				_what |= SaveMetaDataType.SAVE_TAGs;
				e.Grouping = txtGrouping.EditValue as string;
			}

			if (!_e.Mood.Equals(txtMood.EditValue as string))
			{
				_what |= SaveMetaDataType.SAVE_TAGs;
				e.Mood = txtMood.EditValue as string;
			}

			// The dropdown index is turned into the rating text, so the comparison is text against
			// text.
			string r = GetRatingTag(ddRating.SelectedIndex);

			if (!_e.Rating.Equals(r))
			{
				_what |= SaveMetaDataType.SAVE_TAGs;
				e.Rating = r;
			}

			if (!_e.ISRC.Equals(txtISRC.Text))
			{
				_what |= SaveMetaDataType.SAVE_TAGs;
				e.ISRC = txtISRC.Text;
			}

			// The moderator text counts as metadata rather than as a tag change.
			if (!_e.ModeratorText.Equals(txtIntro.Text))
			{
				_what |= SaveMetaDataType.SAVE_METADATA;
				e.ModeratorText = txtIntro.Text;
			}

			if (_e == e)
			{
				// An empty BPM box leaves the BPM untouched and sets no SAVE_BPM flag.
				if (!String.IsNullOrEmpty(txtMetadataBPM.Text))
				{
					_what |= SaveMetaDataType.SAVE_BPM;

					float f = 0;

					// Invariant culture is tried first and the current culture second, so "120.5"
					// always parses. "120,5" fails the invariant parse but can still succeed in a
					// culture that uses a decimal comma. If both parses fail, f stays 0.
					if (!Single.TryParse(txtMetadataBPM.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
					{
						Single.TryParse(txtMetadataBPM.Text, out f);
					}

					// Anything below 1, including a failed parse or a negative value, is stored as
					// 0.
					if (f >= 1)
					{
						e.BPM = f;
					}
					else
					{
						e.BPM = 0;
					}
				}
			}

			// This block runs only after a metadata control raised its change event since the last
			// save or load.
			if (_MetadataChanged)
			{
				_what |= SaveMetaDataType.SAVE_METADATA;
				if (e.IsAudioFile)
				{
					// The type is taken only for local files and only for values 0 to 99.
					if (!e.IsURL && (cboType.SelectedIndex > -1) && ((int)cboType.EditValue >= 0) && ((int)cboType.EditValue < 100))
					{
						e.EntryType = (MediaEntryType)cboType.EditValue;
					}
				}

				// Only the first character of the indicator text is kept; an empty box stores a
				// space.
				string t = txtTrackStart.EditValue as string;
				if (String.IsNullOrEmpty(t))
				{
					e.TrackStartIndicator = ' ';
				}
				else
				{
					e.TrackStartIndicator = t[0];
				}

				t = txtTrackEnd.EditValue as string;
				if (String.IsNullOrEmpty(t))
				{
					e.TrackEndIndicator = ' ';
				}
				else
				{
					e.TrackEndIndicator = t[0];
				}

				e.TempoStart = Convert.ToByte(txtTrackTempoStart.EditValue);
				e.TempoEnd = Convert.ToByte(txtTrackTempoEnd.EditValue);

				try
				{
					// When both flags of a conflicting pair are set, one is dropped: RecalcACDP
					// beats SuppressACPD, LoopEntry beats StopAtEnd, StartAutoPlay beats
					// StopAutoPlay, and StopAtEnd beats AutoPlayNext. The order matters: with
					// LoopEntry, StopAtEnd and AutoPlayNext all set, StopAtEnd is removed first,
					// so AutoPlayNext survives.
					MediaEntryOptions me = (MediaEntryOptions)(int)cboAudioTrackOptions.EditValue;
					if ((me & MediaEntryOptions.RecalcACDP) != 0 && (me & MediaEntryOptions.SuppressACPD) != 0)
					{
						me &= ~MediaEntryOptions.SuppressACPD;
					}

					if ((me & MediaEntryOptions.LoopEntry) != 0 && (me & MediaEntryOptions.StopAtEnd) != 0)
					{
						me &= ~MediaEntryOptions.StopAtEnd;
					}

					if ((me & MediaEntryOptions.StartAutoPlay) != 0 && (me & MediaEntryOptions.StopAutoPlay) != 0)
					{
						me &= ~MediaEntryOptions.StopAutoPlay;
					}

					if ((me & MediaEntryOptions.AutoPlayNext) != 0 && (me & MediaEntryOptions.StopAtEnd) != 0)
					{
						me &= ~MediaEntryOptions.AutoPlayNext;
					}

					if (e.IsAudioFile || e.IsEmbeddedType)
					{
						e.Options = me;
					}
				}
				catch
				{
					// If reading or casting the combo value throws, for example when EditValue is
					// null, the options are reset to None.
					e.Options = MediaEntryOptions.None;
				}

				if (_e == e)
				{
					// A duration is typed in only for entry types of 200 and above, URLs and
					// embedded containers; other entries keep their existing duration.
					if (((int)e.EntryType >= 200) || e.IsURL || e.IsEmbeddedContainer)
					{
						e.Duration = dEditDuration.Time.TimeOfDay;
					}
				}

				if (e.IsAudioFile || e.IsEmbeddedContainer)
				{
					// The spin shows decibels, which DBToLevel turns into a linear factor relative
					// to 1, so 0 dB is stored as 1.0.
					e.Gain = (float)Utils.DBToLevel((double)spinGainTAG.Value, 1);
					e.Tempo = (float)spinTrackTempo.Value;
					if (_e == e)
					{
						// The replay gain flag is set for the shown entry even when the spin is
						// read-only and no new value is written.
						_what |= SaveMetaDataType.SAVE_REPLAYGAIN;
						if (!spinReplayGain.Properties.ReadOnly)
						{
							e.ReplayGain = (float)Utils.DBToLevel((double)spinReplayGain.Value, 1);
						}
					}
				}
			}

			if (e.TAGs != null)
			{
				if (!_e.TAGs.comment.Equals(txtComment.Text))
				{
					_what |= SaveMetaDataType.SAVE_TAGs;
					e.TAGs.comment = txtComment.Text;
				}

				if (_e == e)
				{
					if (!_e.TAGs.track.Equals(txtTrackNr.Text))
					{
						_what |= SaveMetaDataType.SAVE_TAGs;
						e.TAGs.track = txtTrackNr.Text;
					}
				}

				if (!_e.TAGs.disc.Equals(txtDiscNr.Text))
				{
					_what |= SaveMetaDataType.SAVE_TAGs;
					e.TAGs.disc = txtDiscNr.Text;
				}

				if (!_e.TAGs.albumartist.Equals(txtAlbumArtist.Text))
				{
					_what |= SaveMetaDataType.SAVE_TAGs;
					e.TAGs.albumartist = txtAlbumArtist.Text;
				}

				if (!_e.TAGs.composer.Equals(txtComposer.Text))
				{
					_what |= SaveMetaDataType.SAVE_TAGs;
					e.TAGs.composer = txtComposer.Text;
				}

				if (!_e.TAGs.conductor.Equals(txtConductor.Text))
				{
					_what |= SaveMetaDataType.SAVE_TAGs;
					e.TAGs.conductor = txtConductor.Text;
				}

				if (!_e.TAGs.lyricist.Equals(txtLyricist.Text))
				{
					_what |= SaveMetaDataType.SAVE_TAGs;
					e.TAGs.lyricist = txtLyricist.Text;
				}

				if (!_e.TAGs.remixer.Equals(txtRemixer.Text))
				{
					_what |= SaveMetaDataType.SAVE_TAGs;
					e.TAGs.remixer = txtRemixer.Text;
				}

				if (!_e.TAGs.producer.Equals(txtProducer.Text))
				{
					_what |= SaveMetaDataType.SAVE_TAGs;
					e.TAGs.producer = txtProducer.Text;
				}

				if (!_e.TAGs.publisher.Equals(txtPublisher.Text))
				{
					_what |= SaveMetaDataType.SAVE_TAGs;
					e.TAGs.publisher = txtPublisher.Text;
				}

				if (!_e.TAGs.copyright.Equals(txtCopyrightMessage.Text))
				{
					_what |= SaveMetaDataType.SAVE_TAGs;
					e.TAGs.copyright = txtCopyrightMessage.Text;
				}

				if (!_e.TAGs.encodedby.Equals(txtEncodedBy.Text))
				{
					_what |= SaveMetaDataType.SAVE_TAGs;
					e.TAGs.encodedby = txtEncodedBy.Text;
				}

				if (!_e.TAGs.style.Equals(txtStyle.EditValue as string))
				{
					_what |= SaveMetaDataType.SAVE_TAGs;
					e.TAGs.style = txtStyle.EditValue as string;
				}

				if (!_e.TAGs.energy.Equals(txtEnergy.EditValue as string))
				{
					_what |= SaveMetaDataType.SAVE_TAGs;
					e.TAGs.energy = txtEnergy.EditValue as string;
				}

				if (!_e.TAGs.gender.Equals(txtGender.EditValue as string))
				{
					_what |= SaveMetaDataType.SAVE_TAGs;
					e.TAGs.gender = txtGender.EditValue as string;
				}

				if (!_e.TAGs.country.Equals(txtCountry.EditValue as string))
				{
					_what |= SaveMetaDataType.SAVE_TAGs;
					e.TAGs.country = txtCountry.EditValue as string;
				}

				string s = GetPFRestrictions();

				// A plain inequality is used here instead of Equals, so a null restriction string
				// on the shown entry compares without throwing.
				if (_e.TAGs.pfrestrictions != s)
				{
					_what |= SaveMetaDataType.SAVE_TAGs;
					e.TAGs.pfrestrictions = s;
				}

				if (_e == e)
				{
					e.TAGs.filename = e.Filename;
				}

				// cover
				if (chkOverwriteTags.Checked)
				{
					// With overwrite checked, existing pictures are always removed first, so at
					// most one front cover remains.
					e.TAGs.RemoveAllPictures();

					if (pboxCover.Image != null)
					{
						_what |= SaveMetaDataType.SAVE_PICTURE;
						e.TAGs.AddPicture(new TagPicture(pboxCover.Image, TagPicture.PICTURE_TYPE.FrontAlbumCover, "Cover"));
					}
					else
					{
						// With no image, the save flag is swapped for the removal flag, so the old
						// cover is deleted rather than kept.
						_what = (_what & ~SaveMetaDataType.SAVE_PICTURE) | SaveMetaDataType.REMOVE_PICTURE;
					}
				}
			}

			if (e.TAGs != null)
			{
				if (chkOverwriteNative.Checked)
				{
					// update and save original native TAG
					_what |= SaveMetaDataType.SAVE_TAGs;

					// ID3v2
					if (_e == e)
					{
						// Each native ID3v2 frame is replaced only when the box text differs from
						// the frame stored on the shown entry.
						if (!txtTitleID3.Text.Equals(_e.TAGs.NativeTag("TIT2")))
						{
							e.TAGs.AddOrReplaceNativeTag("TIT2", txtTitleID3.Text);
						}
					}

					if (!txtArtistID3.Text.Equals(_e.TAGs.NativeTag("TPE1")))
					{
						e.TAGs.AddOrReplaceNativeTag("TPE1", txtArtistID3.Text);
					}

					if (!txtAlbumID3.Text.Equals(_e.TAGs.NativeTag("TALB")))
					{
						e.TAGs.AddOrReplaceNativeTag("TALB", txtAlbumID3.Text);
					}

					if (!txtGenreID3.Text.Equals(_e.TAGs.NativeTag("TCON")))
					{
						e.TAGs.AddOrReplaceNativeTag("TCON", txtGenreID3.Text);
					}

					// The date and length are written in fixed invariant formats, for example
					// "2024-03-01" and "00:03:45", so they match regardless of the UI culture.
					string d = dEditReleased.DateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

					if (!d.Equals(_e.TAGs.NativeTag("TDEN")))
					{
						e.TAGs.AddOrReplaceNativeTag("TDEN", d);
					}

					string n = tEditLength.Time.ToString("HH:mm:ss", CultureInfo.InvariantCulture);

					if (!n.Equals(_e.TAGs.NativeTag("TLEN")))
					{
						e.TAGs.AddOrReplaceNativeTag("TLEN", n);
					}

					// The long cast truncates the BPM, so 120.7 is written as "120".
					string x = ((long)spinBPM.Value).ToString(CultureInfo.InvariantCulture);

					if (!x.Equals(_e.TAGs.NativeTag("TBPM")))
					{
						e.TAGs.AddOrReplaceNativeTag("TBPM", x);
					}

					if (!txtISRCID3.Text.Equals(_e.TAGs.NativeTag("TSRC")))
					{
						e.TAGs.AddOrReplaceNativeTag("TSRC", txtISRCID3.Text);
					}
				}

				// Cut points are written when the checkbox is set, or when the entry already
				// carries TSOT or one of the two usec markers, so existing cut data is always
				// refreshed.
				if (chkLogicalCuts.Checked || (!String.IsNullOrEmpty(e.TAGs.NativeTag("TSOT"))
											|| !String.IsNullOrEmpty(e.TAGs.NativeTag("TXXX:NextUsec"))
											|| !String.IsNullOrEmpty(e.TAGs.NativeTag("TXXX:FullLevelUsec"))))
				{
					// save logical cut points (always saved if already present)
					_what |= SaveMetaDataType.SAVE_TAGs;

					if (!txtCue.Text.Equals(_e.TAGs.NativeTag("TSOT")))
					{
						e.TAGs.AddOrReplaceNativeTag("TSOT", txtCue.Text);
					}

					if (_e == e)
					{
						if (!txtIntroTag.Text.Equals(_e.TAGs.NativeTag("TXXX:Intro")))
						{
							e.TAGs.AddOrReplaceNativeTag("TXXX:Intro", txtIntroTag.Text);
						}
					}

					if (!txtMixPoint.Text.Equals(_e.TAGs.NativeTag("TOPE")))
					{
						e.TAGs.AddOrReplaceNativeTag("TOPE", txtMixPoint.Text);
					}

					if (!txtQuiet.Text.Equals(_e.TAGs.NativeTag("TIPL")))
					{
						e.TAGs.AddOrReplaceNativeTag("TIPL", txtQuiet.Text);
					}

					if (!txtVoice.Text.Equals(_e.TAGs.NativeTag("TPUB")))
					{
						e.TAGs.AddOrReplaceNativeTag("TPUB", txtVoice.Text);
					}

					if (!txtCueStartFrame.Text.Equals(_e.TAGs.NativeTag("TXXX:CueInFrame")))
					{
						e.TAGs.AddOrReplaceNativeTag("TXXX:CueInFrame", txtCueStartFrame.Text);
					}

					if (!txtMixOutFrame.Text.Equals(_e.TAGs.NativeTag("TXXX:CueOutFrame")))
					{
						e.TAGs.AddOrReplaceNativeTag("TXXX:CueOutFrame", txtMixOutFrame.Text);
					}

					if (!txtIntroFrame.Text.Equals(_e.TAGs.NativeTag("TXXX:IntroFrame")))
					{
						e.TAGs.AddOrReplaceNativeTag("TXXX:IntroFrame", txtIntroFrame.Text);
					}

					if (!txtMixPointFrame.Text.Equals(_e.TAGs.NativeTag("TXXX:RampFrame")))
					{
						e.TAGs.AddOrReplaceNativeTag("TXXX:RampFrame", txtMixPointFrame.Text);
					}

					if (!txtQuietFrame.Text.Equals(_e.TAGs.NativeTag("TXXX:Ramp2Frame")))
					{
						e.TAGs.AddOrReplaceNativeTag("TXXX:Ramp2Frame", txtQuietFrame.Text);
					}

					if (!txtVoiceFrame.Text.Equals(_e.TAGs.NativeTag("TXXX:OutroFrame")))
					{
						e.TAGs.AddOrReplaceNativeTag("TXXX:OutroFrame", txtVoiceFrame.Text);
					}

					if (!txtNextFrame.Text.Equals(_e.TAGs.NativeTag("TXXX:NextFrame")))
					{
						e.TAGs.AddOrReplaceNativeTag("TXXX:NextFrame", txtNextFrame.Text);
					}

					if (!txtFadeOutFrame.Text.Equals(_e.TAGs.NativeTag("TXXX:FadeOutFrame")))
					{
						e.TAGs.AddOrReplaceNativeTag("TXXX:FadeOutFrame", txtFadeOutFrame.Text);
					}

					if (!txtFullLevelFrame.Text.Equals(_e.TAGs.NativeTag("TXXX:FullLevelFrame")))
					{
						e.TAGs.AddOrReplaceNativeTag("TXXX:FullLevelFrame", txtFullLevelFrame.Text);
					}

					if (!txtCustom1Frame.Text.Equals(_e.TAGs.NativeTag("TXXX:Custom1Frame")))
					{
						e.TAGs.AddOrReplaceNativeTag("TXXX:Custom1Frame", txtCustom1Frame.Text);
					}

					if (!txtCustom2Frame.Text.Equals(_e.TAGs.NativeTag("TXXX:Custom2Frame")))
					{
						e.TAGs.AddOrReplaceNativeTag("TXXX:Custom2Frame", txtCustom2Frame.Text);
					}

					if (_e == e)
					{
						// Each cue position is stored as a sample count when channel info exists
						// and the point is set, with -1 or Double.MaxValue meaning unset. The
						// value is multiplied by the channel sample rate and rounded, so 2.5 at
						// 44100 Hz gives "110250", and its usec flag is "yes". Otherwise the flag
						// is emptied and the position is written as "now".
						if (e.TAGs.channelinfo != null && e.CueIn != -1)
						{
							e.TAGs.AddOrReplaceNativeTag("TXXX:InUsec", "yes");
							e.TAGs.AddOrReplaceNativeTag("TXXX:CueIn", ((uint)Math.Round(e.CueIn * e.TAGs.channelinfo.freq)).ToString(CultureInfo.InvariantCulture));
						}
						else
						{
							e.TAGs.AddOrReplaceNativeTag("TXXX:InUsec", string.Empty);
							e.TAGs.AddOrReplaceNativeTag("TXXX:CueIn", "now");
						}

						if (e.TAGs.channelinfo != null && e.CueOut != Double.MaxValue)
						{
							e.TAGs.AddOrReplaceNativeTag("TXXX:OutUsec", "yes");
							e.TAGs.AddOrReplaceNativeTag("TXXX:CueOut", ((uint)Math.Round(e.CueOut * e.TAGs.channelinfo.freq)).ToString(CultureInfo.InvariantCulture));
						}
						else
						{
							e.TAGs.AddOrReplaceNativeTag("TXXX:OutUsec", string.Empty);
							e.TAGs.AddOrReplaceNativeTag("TXXX:CueOut", "now");
						}

						if (e.TAGs.channelinfo != null && e.Ramp != -1)
						{
							e.TAGs.AddOrReplaceNativeTag("TXXX:RampUsec", "yes");
							e.TAGs.AddOrReplaceNativeTag("TXXX:Ramp", ((uint)Math.Round(e.Ramp * e.TAGs.channelinfo.freq)).ToString(CultureInfo.InvariantCulture));
						}
						else
						{
							e.TAGs.AddOrReplaceNativeTag("TXXX:RampUsec", string.Empty);
							e.TAGs.AddOrReplaceNativeTag("TXXX:Ramp", "now");
						}

						if (e.TAGs.channelinfo != null && e.Ramp2 != -1)
						{
							e.TAGs.AddOrReplaceNativeTag("TXXX:Ramp2Usec", "yes");
							e.TAGs.AddOrReplaceNativeTag("TXXX:Ramp2", ((uint)Math.Round(e.Ramp2 * e.TAGs.channelinfo.freq)).ToString(CultureInfo.InvariantCulture));
						}
						else
						{
							e.TAGs.AddOrReplaceNativeTag("TXXX:Ramp2Usec", string.Empty);
							e.TAGs.AddOrReplaceNativeTag("TXXX:Ramp2", "now");
						}

						if (e.TAGs.channelinfo != null && e.Outro != Double.MaxValue)
						{
							e.TAGs.AddOrReplaceNativeTag("TXXX:OutroUsec", "yes");
							e.TAGs.AddOrReplaceNativeTag("TXXX:Outro", ((uint)Math.Round(e.Outro * e.TAGs.channelinfo.freq)).ToString(CultureInfo.InvariantCulture));
						}
						else
						{
							e.TAGs.AddOrReplaceNativeTag("TXXX:OutroUsec", string.Empty);
							e.TAGs.AddOrReplaceNativeTag("TXXX:Outro", "now");
						}

						if (e.TAGs.channelinfo != null && e.Next != Double.MaxValue)
						{
							e.TAGs.AddOrReplaceNativeTag("TXXX:NextUsec", "yes");
							e.TAGs.AddOrReplaceNativeTag("TXXX:Next", ((uint)Math.Round(e.Next * e.TAGs.channelinfo.freq)).ToString(CultureInfo.InvariantCulture));
						}
						else
						{
							e.TAGs.AddOrReplaceNativeTag("TXXX:NextUsec", string.Empty);
							e.TAGs.AddOrReplaceNativeTag("TXXX:Next", "now");
						}

						if (e.TAGs.channelinfo != null && e.FadeOut != Double.MaxValue)
						{
							e.TAGs.AddOrReplaceNativeTag("TXXX:FadeOutUsec", "yes");
							e.TAGs.AddOrReplaceNativeTag("TXXX:FadeOut", ((uint)Math.Round(e.FadeOut * e.TAGs.channelinfo.freq)).ToString(CultureInfo.InvariantCulture));
						}
						else
						{
							e.TAGs.AddOrReplaceNativeTag("TXXX:FadeOutUsec", string.Empty);
							e.TAGs.AddOrReplaceNativeTag("TXXX:FadeOut", "now");
						}

						if (e.TAGs.channelinfo != null && e.FullLevel != -1)
						{
							e.TAGs.AddOrReplaceNativeTag("TXXX:FullLevelUsec", "yes");
							e.TAGs.AddOrReplaceNativeTag("TXXX:FullLevel", ((uint)Math.Round(e.FullLevel * e.TAGs.channelinfo.freq)).ToString(CultureInfo.InvariantCulture));
						}
						else
						{
							e.TAGs.AddOrReplaceNativeTag("TXXX:FullLevelUsec", string.Empty);
							e.TAGs.AddOrReplaceNativeTag("TXXX:FullLevel", "now");
						}

						// These two frames are written together for every shown entry whose cut
						// points are saved, alongside the per-point frames above.
						e.TAGs.AddOrReplaceNativeTag("TXXX:AbsoluteCuePoints", string.Empty);
						e.TAGs.AddOrReplaceNativeTag("TXXX:PrecalcCuePoints", "now");
					}
				}
			}

			// AddOns

			if (e.TAGs != null && Global.App.Settings.AutoSaveEventDataTAG)
			{
				_what |= SaveMetaDataType.SAVE_METADATA;
				e.TAGs.proppfrexx = e.SaveMetaDataToString(Encoding.UTF8, true, false);
			}
			else if (e.TAGs != null && !string.IsNullOrEmpty(e.TAGs.proppfrexx))
			{
				// save AddOn metadata in tag (only if already present)
				_what |= SaveMetaDataType.SAVE_METADATA;
				e.TAGs.proppfrexx = e.SaveMetaDataToString(Encoding.UTF8, true, false);
			}

			// Nothing is persisted for URLs or non-audio entries; their changes stay on the
			// in-memory entry. A true asyncAutoSave calls PlayerHelper.SaveTrackData and false
			// calls SaveTrackDataAsync, both with the accumulated flags.
			if (e.IsAudioFile && !e.IsURL)
			{
				if (asyncAutoSave) PlayerHelper.SaveTrackData(e, _what);
				else PlayerHelper.SaveTrackDataAsync(e, _what);

				// The master tags are saved only when neither the current-tag nor the overwrite
				// option is checked. The second argument tells SaveMasterTags whether e is the
				// entry shown in the form.
				if (!chkSaveAsCurrentTAG.Checked && !chkOverwriteTags.Checked)
				{
					SaveMasterTags(e, (_e == e));
				}
			}
		}

		/// <summary>
		/// Shared handler for metadata controls. The flag it sets makes the next SaveTrackData
		/// apply type, indicators, tempo, options, duration and gain.
		/// </summary>
		private void TxtMetadataChanged(object sender, EventArgs e)
		{
			_MetadataChanged = true;
		}

		private void BtnProposeTags_Click(object sender, EventArgs e)
		{
			ProposeTAGs();
		}

		private void BtnSave_Click(object sender, EventArgs e)
		{
			// Holding Ctrl when clicking passes true as the asyncAutoSave argument of
			// SaveTrackData.
			bool async = (ModifierKeys == Keys.Control);

			// A visible navigator means several entries are loaded, so the user picks between all
			// entries and the shown one. Cancel saves nothing and leaves _MetadataChanged set.
			if (navigatorTracks.Visible)
			{
				DialogResult res = XtraMessageBox.Show("Do you want to apply the changes to just the current entry or all entries?" + Environment.NewLine
													 + Environment.NewLine + "'Yes' - apply to ALL entries" + Environment.NewLine
													 + "'No' - apply to SELECTED entry only" + Environment.NewLine + Environment.NewLine
													 + "(Hold CTRL to run in BG)",
													 "Different behavior while in Multi-Edit mode?", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

				if (res == DialogResult.Yes)
				{
					// the shown entry last: its values are what the others are compared with
					foreach (MediaEntry entry in navigatorTracks.DataSource as List<MediaEntry>)
					{
						if (entry != _e) SaveTrackData(entry, async);
					}
					SaveTrackData(_e, async);

					// Checking this box after a save stops later saves from calling
					// SaveMasterTags.
					chkSaveAsCurrentTAG.Checked = true;
					_MetadataChanged = false;
					return;
				}
				else if (res == DialogResult.No)
				{
					SaveTrackData(_e, async);
					chkSaveAsCurrentTAG.Checked = true;
					_MetadataChanged = false;
					return;
				}
			}
			else
			{
				SaveTrackData(_e, async);
				chkSaveAsCurrentTAG.Checked = true;
				_MetadataChanged = false;
			}
		}

		private void BtnUndo_Click(object sender, EventArgs e)
		{
			// Reloads the entry at the navigator position into the form, discarding unsaved edits
			// in the controls.
			LoadTrackData((navigatorTracks.DataSource as List<MediaEntry>)[navigatorTracks.Position], false);
		}

		private void NavigatorButtonClick_Event(object sender, NavigatorButtonClickEventArgs e)
		{
			NavigatorButtonType bt = e.Button.ButtonType;

			if (bt == NavigatorButtonType.CancelEdit)
			{
				// For local audio files the tags are re-read from disk first, so in-memory changes
				// on the entry are dropped before the form reloads.
				if (_e != null)
				{
					if (_e.IsAudioFile && !_e.IsURL)
					{
						_e.GetTagInfo(true, 0);
					}
				}

				LoadTrackData((navigatorTracks.DataSource as List<MediaEntry>)[navigatorTracks.Position], false);
				return;
			}

			if (bt == NavigatorButtonType.EndEdit)
			{
				// Proposes tags for the current entry, then moves to the next one.
				ProposeTAGs();

				if (navigatorTracks.Position < (navigatorTracks.DataSource as List<MediaEntry>).Count - 1)
				{
					navigatorTracks.Position++;
					return;
				}
				else // wrap around to the first entry
				{
					navigatorTracks.Position = 0;
					return;
				}
			}
		}

		private void MenuCopyToClipboard_Click(object sender, ItemClickEventArgs e)
		{
			// Without a cover image the clipboard is left unchanged.
			if (pboxCover.Image != null)
			{
				Clipboard.SetImage(pboxCover.Image);
			}

			return;
		}

		private void MenuPasteFromClipboard_Click(object sender, ItemClickEventArgs e)
		{
			if (Clipboard.ContainsImage())
			{
				try
				{
					// A clipboard image is used directly; if fetching it throws, the previous
					// cover stays.
					pboxCover.Image = Clipboard.GetImage();
				}
				catch (Exception)
				{
				}
			}
			else
			if (Clipboard.ContainsText())
			{
				try
				{
					// Clipboard text is treated as an image file path; an unreadable path leaves
					// the previous cover in place.
					pboxCover.Image = TagPicture.LoadImageFromFile(Clipboard.GetText());
				}
				catch (Exception)
				{
				}
			}

			if (pboxCover.Image != null)
			{
				// A pasted cover is routed only when saving to the current tag is checked. The
				// CoverSaveAsTAG setting decides whether the tag-overwrite box or the database box
				// gets checked.
				if (chkSaveAsCurrentTAG.Checked)
				{
					if (Global.App.Settings.CoverSaveAsTAG)
					{
						chkOverwriteTags.Checked = true;
					}
					else
					{
						chkSaveAsCurrentDB.Checked = true;
					}
				}
			}
		}

		#endregion

	}
}
