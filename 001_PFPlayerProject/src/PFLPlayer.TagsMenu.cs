/*
 * Drives the player form's tag popup menu and edits the loaded media file's tags through TagLib.
 * When the menu opens, it is either cancelled or each item is enabled to match related controls,
 * and most item clicks are handed on to other form methods. Each removal handler opens the file at
 * currentMedia.Filename, discards tag types that exist only in memory, removes one on-disk tag
 * type, saves, and shows any error in a message box. UpdateItemStates reads the on-disk tag types
 * so that only removals with something to remove are enabled, and OnRemoveAllClick runs it before
 * clicking each enabled item. OnShowInfoClick builds a read-only report of file properties, codec
 * headers and tag fields, and LoadRestrictionConfig fills the restriction editors from a config
 * string.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Audio.Runtime;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Localization;
using TagLib;
using AudioHeader = TagLib.Mpeg.AudioHeader;
using Exception = System.Exception;
using IsoAudioSampleEntry = TagLib.Mpeg4.IsoAudioSampleEntry;
using Opus = TagLib.Ogg.Codecs.Opus;
using Theora = TagLib.Ogg.Codecs.Theora;
using VBRIHeader = TagLib.Mpeg.VBRIHeader;
using Vorbis = TagLib.Ogg.Codecs.Vorbis;
using WaveFormatEx = TagLib.Riff.WaveFormatEx;
using XingHeader = TagLib.Mpeg.XingHeader;

namespace ProppFrexx
{
    public partial class PFLPlayer : XtraForm
    {
	    /// <summary>
	    /// Setting Cancel when no media is loaded stops the menu from opening at all. Otherwise
	    /// each item's enabled state copies a related button or spinner, so menu and editor always
	    /// agree. ReplayGainItem also needs loaded tags with a track gain of at least -60.0: a gain
	    /// of -61.0 disables it, while -6.5 enables it.
	    /// </summary>
	    private void OnMenuPopup(object sender, CancelEventArgs e)
	    {
	        if (currentMedia == null)
	        {
	            e.Cancel = true;
	        }
	        else
	        {
	            ApplyItem.Enabled = SaveButton.Enabled;
	            TagsMenu.Enabled = SaveButton.Enabled;
	            EditTagsButton.Enabled = VolumeSpin.Enabled;
	            ReplayGainItem.Enabled = VolumeSpin.Enabled && currentMedia.TAGs != null && currentMedia.TAGs.replaygain_track_gain >= -60.0;
	            // SaveAllItem is enabled when _what or dlb is nonzero or hasPendingChanges is set,
	            // so any one of the three is enough.
	            SaveAllItem.Enabled = _what != 0 || dlb != 0 || hasPendingChanges;
	            CloseItem.Enabled = true;
	            ClearItem.Enabled = ClearButton.Enabled;
	            ShowInfoItem.Enabled = true;
	            ResetItem.Enabled = ResetButton.Enabled;
	        }
	    }

	    /// <summary>
	    /// Turns on every menu item whatever the media or button states, so all items stay
	    /// clickable until OnMenuPopup sets the states again.
	    /// </summary>
	    private void EnableAllItems(object sender, EventArgs e)
	    {
	        ApplyItem.Enabled = true;
	        TagsMenu.Enabled = true;
	        EditTagsButton.Enabled = true;
	        ReplayGainItem.Enabled = true;
	        SaveAllItem.Enabled = true;
	        CloseItem.Enabled = true;
	        ClearItem.Enabled = true;
	        ShowInfoItem.Enabled = true;
	        ResetItem.Enabled = true;
	    }

	    /// <summary>
	    /// Passes true to ApplyChanges; what that flag selects is decided inside ApplyChanges.
	    /// </summary>
	    private void OnRefreshItemClick(object sender, ItemClickEventArgs e)
	    {
	        ApplyChanges(true);
	    }

	    /// <summary>
	    /// Only a loaded local audio file, not a URL, with non-null TAGs qualifies; in every other
	    /// case the click does nothing.
	    /// </summary>
	    private void OnApplyItemClick(object sender, ItemClickEventArgs e)
	    {
	        if (currentMedia != null && currentMedia.IsAudioFile && !currentMedia.IsURL && currentMedia.TAGs != null)
	        {
	            // ORs the SAVE_METADATA bit into dlb and keeps any bits already set, so a save is
	            // marked as pending but nothing is written here.
	            dlb |= SaveMetaDataType.SAVE_METADATA;
	            // Clears the proppfrexx field by setting it to an empty string, not to null.
	            currentMedia.TAGs.proppfrexx = string.Empty;
	            // The message box appears only when AutoSaveEventDataTAG is on, after the field
	            // has already been cleared.
	            if (AppRuntime.Config.AutoSaveEventDataTAG)
	            {
                    XtraMessageBox.Show(this, StringTable.J2s(70652), StringTable.J2s(70860), MessageBoxButtons.OK);
	            }
	        }
	    }

	    /// <summary>
	    /// Hands the click to DeleteTagFile and does nothing else.
	    /// </summary>
	    private void OnSaveAllClick(object sender, ItemClickEventArgs e)
	    {
	        DeleteTagFile();
	    }

	    /// <summary>
	    /// Hands the click to SaveTagsToFile.
	    /// </summary>
	    private void OnClearItemClick(object sender, ItemClickEventArgs e)
	    {
	        SaveTagsToFile();
	    }

	    /// <summary>
	    /// Runs the same DetectFileBpm call as OnResetMouseClick, so the menu item and the mouse
	    /// handler do the same work.
	    /// </summary>
	    private void OnResetItemClick2(object sender, ItemClickEventArgs e)
	    {
	        DetectFileBpm();
	    }

	    /// <summary>
	    /// Hands the click to PrepareTrackLoad.
	    /// </summary>
	    private void OnCloseItemClick(object sender, ItemClickEventArgs e)
	    {
	        PrepareTrackLoad();
	    }

	    private void OnResetMouseClick(object sender, MouseEventArgs e)
	    {
	        DetectFileBpm();
	    }

		/// <summary>
		/// Forwards the button click to RemoveAllItem, so the button and the menu item share one
		/// code path.
		/// </summary>
		private void OnRemoveAllButtonClick(object sender, EventArgs e)
		{
			RemoveAllItem.PerformClick();
		}

		private void OnRemoveAllClick(object sender, ItemClickEventArgs e)
		{
			// UpdateItemStates must run first so the Enabled checks below reflect the tag types on
			// disk right now; with stale states, removals could run for tags that are gone or be
			// skipped for tags that exist.
			UpdateItemStates(sender, e);
			// Skips RemoveAllItem itself, so this handler never clicks itself again. Each
			// PerformClick runs that item's handler in turn, and each removal handler opens and
			// saves the file separately.
			foreach (BarItemLink link in TagsMenu.ItemLinks)
			{
				if (link.Item != RemoveAllItem && link.Item.Enabled)
				{
					link.Item.PerformClick();
				}
			}
		}

		/// <summary>
		/// Builds one text report in a StringBuilder, in this order: file name, on-disk tag types,
		/// description and media types, bitrate, channels, sample rate, duration, invariant start
		/// and end positions, per-codec details, then tag fields. Any exception, including
		/// File.Create failing on an unreadable file, is swallowed and no dialog appears.
		/// </summary>
		private void OnShowInfoClick(object sender, ItemClickEventArgs e)
		{
			if (currentMedia != null)
			{
				try
				{
					// The using block disposes the Info dialog once ShowDialog returns.
					using (Info info = new Info())
					{
						info.Width = 520;
						info.Height = 320;
						// The window title is a looked-up string followed by currentMedia's string
						// form.
						info.Text = StringTable.J2s(70902) + currentMedia;
						StringBuilder stringBuilder = new StringBuilder();
						stringBuilder.Append(currentMedia.Filename + StringTable.J2s(70918));
						// File resolves to TagLib.File here because System.IO is not imported. The
						// using block closes the file before the dialog is shown, so the file is
						// not held open while the user reads the report.
						using (File file = File.Create(currentMedia.Filename))
						{
							stringBuilder.AppendFormat(StringTable.J2s(70930), file.TagTypesOnDisk);
							stringBuilder.AppendFormat(StringTable.J2s(70956), file.Properties.Description, file.Properties.MediaTypes);
							// A bitrate of 0 or below appends fixed text instead of a number.
							if (file.Properties.AudioBitrate > 0)
							{
								stringBuilder.AppendFormat(StringTable.J2s(71006), file.Properties.AudioBitrate);
							}
							else
							{
								stringBuilder.Append(StringTable.J2s(71054));
							}
							stringBuilder.AppendFormat(StringTable.J2s(71086), file.Properties.AudioChannels);
							stringBuilder.AppendFormat(StringTable.J2s(71120), file.Properties.AudioSampleRate);
							stringBuilder.AppendFormat(StringTable.J2s(71170), file.Properties.Duration);
							stringBuilder.AppendFormat(StringTable.J2s(71214), file.InvariantStartPosition, file.InvariantEndPosition);
							// Codecs can hold several entries. Each is tested against the chain of
							// type checks in order and only the first matching branch writes its
							// fields; a codec that matches no branch adds nothing.
							foreach (ICodec codec in file.Properties.Codecs)
							{
								if (codec is AudioHeader)
								{
									AudioHeader audioHeader = (AudioHeader)codec;
									stringBuilder.AppendFormat(StringTable.J2s(71284), audioHeader.Description);
									stringBuilder.AppendFormat(StringTable.J2s(71328), audioHeader.AudioFrameLength);
									stringBuilder.AppendFormat(StringTable.J2s(71394), audioHeader.ChannelMode);
									stringBuilder.AppendFormat(StringTable.J2s(71442), audioHeader.Version, audioHeader.AudioLayer);
									stringBuilder.AppendFormat(StringTable.J2s(71486), new object[]
									{
										audioHeader.IsCopyrighted,
										audioHeader.IsOriginal,
										audioHeader.IsPadded,
										audioHeader.IsProtected
									});
									// The Xing fields are written only when the header differs
									// from XingHeader.Unknown; the VBRI block below uses the same
									// test.
									if (!audioHeader.XingHeader.Equals(XingHeader.Unknown))
									{
										stringBuilder.AppendFormat(StringTable.J2s(71612), audioHeader.XingHeader.Present);
										stringBuilder.AppendFormat(StringTable.J2s(71658), audioHeader.XingHeader.TotalFrames);
										stringBuilder.AppendFormat(StringTable.J2s(71722), audioHeader.XingHeader.TotalSize);
									}
									if (!audioHeader.VBRIHeader.Equals(VBRIHeader.Unknown))
									{
										stringBuilder.AppendFormat(StringTable.J2s(71782), audioHeader.VBRIHeader.Present);
										stringBuilder.AppendFormat(StringTable.J2s(71828), audioHeader.VBRIHeader.TotalFrames);
										stringBuilder.AppendFormat(StringTable.J2s(71892), audioHeader.VBRIHeader.TotalSize);
									}
								}
								else if (codec is WaveFormatEx)
								{
									WaveFormatEx waveFormatEx = (WaveFormatEx)codec;
									stringBuilder.AppendFormat(StringTable.J2s(71952), waveFormatEx.Description);
									stringBuilder.AppendFormat(StringTable.J2s(71996), waveFormatEx.AverageBytesPerSecond);
									stringBuilder.AppendFormat(StringTable.J2s(72074), waveFormatEx.BitsPerSample);
								}
								else if (codec is TagLib.Ape.StreamHeader)
								{
									TagLib.Ape.StreamHeader streamHeader = (TagLib.Ape.StreamHeader)codec;
									stringBuilder.AppendFormat(StringTable.J2s(72132), streamHeader.Description);
									stringBuilder.AppendFormat(StringTable.J2s(72174), streamHeader.BitsPerSample);
									stringBuilder.AppendFormat(StringTable.J2s(72228), streamHeader.Compression);
									stringBuilder.AppendFormat(StringTable.J2s(72286), streamHeader.Version);
								}
								else if (codec is Vorbis)
								{
									Vorbis vorbis = (Vorbis)codec;
									stringBuilder.AppendFormat(StringTable.J2s(72328), vorbis.Description);
									stringBuilder.AppendFormat(StringTable.J2s(72370), vorbis.CommentData);
								}
								else if (codec is Opus)
								{
									Opus opus = (Opus)codec;
									stringBuilder.AppendFormat(StringTable.J2s(72422), opus.Description);
									// Opus uses the same format string as Vorbis for its comment
									// data, and the Theora branch does too.
									stringBuilder.AppendFormat(StringTable.J2s(72370), opus.CommentData);
								}
								else if (codec is Theora)
								{
									Theora theora = (Theora)codec;
									stringBuilder.AppendFormat(StringTable.J2s(72328), theora.Description);
									stringBuilder.AppendFormat(StringTable.J2s(72370), theora.CommentData);
								}
								else if (codec is IsoAudioSampleEntry)
								{
									IsoAudioSampleEntry isoAudioSampleEntry = (IsoAudioSampleEntry)codec;
									stringBuilder.AppendFormat(StringTable.J2s(72466), isoAudioSampleEntry.Description);
									stringBuilder.AppendFormat(StringTable.J2s(72508), isoAudioSampleEntry.AudioSampleSize);
								}
								else if (codec is TagLib.MusePack.StreamHeader)
								{
									TagLib.MusePack.StreamHeader streamHeader2 = (TagLib.MusePack.StreamHeader)codec;
									stringBuilder.AppendFormat(StringTable.J2s(72576), streamHeader2.Description);
									// MusePack and WavPack share the version format string with
									// the APE branch.
									stringBuilder.AppendFormat(StringTable.J2s(72286), streamHeader2.Version);
								}
								else if (codec is TagLib.WavPack.StreamHeader)
								{
									TagLib.WavPack.StreamHeader streamHeader3 = (TagLib.WavPack.StreamHeader)codec;
									stringBuilder.AppendFormat(StringTable.J2s(72628), streamHeader3.Description);
									stringBuilder.AppendFormat(StringTable.J2s(72174), streamHeader3.BitsPerSample);
									stringBuilder.AppendFormat(StringTable.J2s(72286), streamHeader3.Version);
								}
							}
							// Tag fields are appended only when file.Tag is non-null; otherwise
							// the report ends after the codec details.
							if (file.Tag != null)
							{
								stringBuilder.AppendFormat(StringTable.J2s(72678), file.Tag.Title);
								stringBuilder.AppendFormat(StringTable.J2s(72706), file.Tag.JoinedPerformers);
								stringBuilder.AppendFormat(StringTable.J2s(72736), file.Tag.Album);
								stringBuilder.AppendFormat(StringTable.J2s(72764), file.Tag.JoinedAlbumArtists);
								stringBuilder.AppendFormat(StringTable.J2s(72806), file.Tag.Date);
								stringBuilder.AppendFormat(StringTable.J2s(72832), file.Tag.JoinedGenres);
								stringBuilder.AppendFormat(StringTable.J2s(72860), file.Tag.Mood);
								stringBuilder.AppendFormat(StringTable.J2s(72886), file.Tag.Grouping);
								stringBuilder.AppendFormat(StringTable.J2s(72920), file.Tag.Rating);
								// Track and track count go into one format string with two
								// placeholders.
								stringBuilder.AppendFormat(StringTable.J2s(72950), file.Tag.Track, file.Tag.TrackCount);
								stringBuilder.AppendFormat(StringTable.J2s(72988), file.Tag.EncodedBy);
								stringBuilder.AppendFormat(StringTable.J2s(73026), file.Tag.ISRC);
								stringBuilder.AppendFormat(StringTable.J2s(73052), file.Tag.JoinedComposers);
								stringBuilder.AppendFormat(StringTable.J2s(73086), file.Tag.Publisher);
								stringBuilder.AppendFormat(StringTable.J2s(73122), file.Tag.Copyright);
								stringBuilder.AppendFormat(StringTable.J2s(73158), file.Tag.Conductor);
								stringBuilder.AppendFormat(StringTable.J2s(73194), file.Tag.Lyricist);
								stringBuilder.AppendFormat(StringTable.J2s(73228), file.Tag.Remixer);
								stringBuilder.AppendFormat(StringTable.J2s(73260), file.Tag.Producer);
								stringBuilder.AppendFormat(StringTable.J2s(73294), file.Tag.Style);
								stringBuilder.AppendFormat(StringTable.J2s(73322), file.Tag.Energy);
								stringBuilder.AppendFormat(StringTable.J2s(73352), file.Tag.BeatsPerMinute);
								stringBuilder.AppendFormat(StringTable.J2s(73376), file.Tag.ReplayGain_TrackGain);
								stringBuilder.AppendFormat(StringTable.J2s(73436), file.Tag.ReplayGain_TrackPeak);
								stringBuilder.AppendFormat(StringTable.J2s(73496), file.Tag.ReplayGain_AlbumGain);
								stringBuilder.AppendFormat(StringTable.J2s(73556), file.Tag.ReplayGain_AlbumPeak);
								stringBuilder.AppendFormat(StringTable.J2s(73616), file.Tag.Comment);
							}
						}
						// The report is made read-only before the dialog is shown modally over
						// this form.
						info.memoEditMessage.Text = stringBuilder.ToString();
						info.memoEditMessage.Properties.ReadOnly = true;
						info.ShowDialog(this);
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Removes Id3v1 tags from the file on disk. Like every removal handler below, it does
		/// nothing when no media is loaded.
		/// </summary>
		private void OnRemoveId3v2Click(object sender, ItemClickEventArgs e)
		{
			if (currentMedia != null)
			{
				try
				{
                    using (var file = File.Create(currentMedia.Filename))
					{
						// TagTypes can include types present only on the in-memory file object;
						// removing them before Save keeps Save from writing them as new tags.
						// Example: TagTypes Id3v1|Id3v2 with TagTypesOnDisk Id3v2 gives the mask
						// Id3v1, which is removed.
						if (file.TagTypes != file.TagTypesOnDisk)
						{
							file.RemoveTags(file.TagTypes & ~file.TagTypesOnDisk);
						}
						file.RemoveTags(TagTypes.Id3v1);
						file.Save();
					}
				}
                catch (Exception ex)
				{
                    // The error text is a looked-up prefix plus the exception message. The 73730
                    // title is shared by every removal handler.
                    XtraMessageBox.Show(this, StringTable.J2s(73648) + ex.Message, StringTable.J2s(73730), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		/// <summary>
		/// Removes Id3v2 tags using the same open, trim, remove and save steps.
		/// </summary>
		private void OnRemoveAppleClick(object sender, ItemClickEventArgs e)
		{
			if (currentMedia != null)
			{
				try
				{
                    using (var file = File.Create(currentMedia.Filename))
					{
						if (file.TagTypes != file.TagTypesOnDisk)
						{
							file.RemoveTags(file.TagTypes & ~file.TagTypesOnDisk);
						}
						file.RemoveTags(TagTypes.Id3v2);
						file.Save();
					}
				}
                catch (Exception ex)
				{
                    XtraMessageBox.Show(this, StringTable.J2s(73768) + ex.Message, StringTable.J2s(73730), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		/// <summary>
		/// Removes Asf tags using the same steps.
		/// </summary>
		private void OnRemoveFlacClick(object sender, ItemClickEventArgs e)
		{
			if (currentMedia != null)
			{
				try
				{
                    using (var file = File.Create(currentMedia.Filename))
					{
						if (file.TagTypes != file.TagTypesOnDisk)
						{
							file.RemoveTags(file.TagTypes & ~file.TagTypesOnDisk);
						}
						file.RemoveTags(TagTypes.Asf);
						file.Save();
					}
				}
                catch (Exception ex)
				{
                    XtraMessageBox.Show(this, StringTable.J2s(73850) + ex.Message, StringTable.J2s(73730), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		/// <summary>
		/// Removes Xiph tags using the same steps.
		/// </summary>
		private void OnRemoveId3v1Click(object sender, ItemClickEventArgs e)
		{
			if (currentMedia != null)
			{
				try
				{
                    using (var file = File.Create(currentMedia.Filename))
					{
						if (file.TagTypes != file.TagTypesOnDisk)
						{
							file.RemoveTags(file.TagTypes & ~file.TagTypesOnDisk);
						}
						file.RemoveTags(TagTypes.Xiph);
						file.Save();
					}
				}
                catch (Exception ex)
				{
                    XtraMessageBox.Show(this, StringTable.J2s(73928) + ex.Message, StringTable.J2s(73730), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		/// <summary>
		/// Removes Ape tags using the same steps.
		/// </summary>
		private void OnRemoveApeClick(object sender, ItemClickEventArgs e)
		{
			if (currentMedia != null)
			{
				try
				{
                    using (var file = File.Create(currentMedia.Filename))
					{
						if (file.TagTypes != file.TagTypesOnDisk)
						{
							file.RemoveTags(file.TagTypes & ~file.TagTypesOnDisk);
						}
						file.RemoveTags(TagTypes.Ape);
						file.Save();
					}
				}
                catch (Exception ex)
				{
                    XtraMessageBox.Show(this, StringTable.J2s(74006) + ex.Message, StringTable.J2s(73730), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		/// <summary>
		/// Removes FlacMetadata tags using the same steps.
		/// </summary>
		private void OnRemoveMatroskaClick(object sender, ItemClickEventArgs e)
		{
			if (currentMedia != null)
			{
				try
				{
                    using (var file = File.Create(currentMedia.Filename))
					{
						if (file.TagTypes != file.TagTypesOnDisk)
						{
							file.RemoveTags(file.TagTypes & ~file.TagTypesOnDisk);
						}
						file.RemoveTags(TagTypes.FlacMetadata);
						file.Save();
					}
				}
                catch (Exception ex)
				{
                    XtraMessageBox.Show(this, StringTable.J2s(74084) + ex.Message, StringTable.J2s(73730), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		/// <summary>
		/// Removes Apple tags using the same steps.
		/// </summary>
		private void OnRemoveAsfClick(object sender, ItemClickEventArgs e)
		{
			if (currentMedia != null)
			{
				try
				{
                    using (var file = File.Create(currentMedia.Filename))
					{
						if (file.TagTypes != file.TagTypesOnDisk)
						{
							file.RemoveTags(file.TagTypes & ~file.TagTypesOnDisk);
						}
						file.RemoveTags(TagTypes.Apple);
						file.Save();
					}
				}
                catch (Exception ex)
				{
                    XtraMessageBox.Show(this, StringTable.J2s(74164) + ex.Message, StringTable.J2s(73730), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		/// <summary>
		/// Removes RiffInfo tags using the same steps.
		/// </summary>
		private void OnRemoveXiphClick(object sender, ItemClickEventArgs e)
		{
			if (currentMedia != null)
			{
				try
				{
                    using (var file = File.Create(currentMedia.Filename))
					{
						if (file.TagTypes != file.TagTypesOnDisk)
						{
							file.RemoveTags(file.TagTypes & ~file.TagTypesOnDisk);
						}
						file.RemoveTags(TagTypes.RiffInfo);
						file.Save();
					}
				}
                catch (Exception ex)
				{
                    XtraMessageBox.Show(this, StringTable.J2s(74242) + ex.Message, StringTable.J2s(73730), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		/// <summary>
		/// Removes TiffIFD tags from disk, then also removes named native entries from
		/// currentMedia.TAGs.
		/// </summary>
		private void OnRemoveListTagsClick(object sender, ItemClickEventArgs e)
		{
			if (currentMedia != null)
			{
				try
				{
                    using (var file = File.Create(currentMedia.Filename))
					{
						if (file.TagTypes != file.TagTypesOnDisk)
						{
							file.RemoveTags(file.TagTypes & ~file.TagTypesOnDisk);
						}
						file.RemoveTags(TagTypes.TiffIFD);
						file.Save();
						// These removals run only after Save succeeds, because an exception jumps
						// straight to the catch. If TAGs is null, the file is already saved and
						// the resulting exception is shown in the message box.
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(74332));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(74364));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(74394));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(74442));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(74482));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(74522));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(74558));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(74576));
					}
				}
                catch (Exception ex)
				{
                    XtraMessageBox.Show(this, StringTable.J2s(74612) + ex.Message, StringTable.J2s(73730), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		/// <summary>
		/// Removes XMP tags from disk, then removes a longer list of native entries from
		/// currentMedia.TAGs, in the same order as the TiffIFD handler.
		/// </summary>
		private void OnRemoveNativeTagsClick(object sender, ItemClickEventArgs e)
		{
			if (currentMedia != null)
			{
				try
				{
                    using (var file = File.Create(currentMedia.Filename))
					{
						if (file.TagTypes != file.TagTypesOnDisk)
						{
							file.RemoveTags(file.TagTypes & ~file.TagTypesOnDisk);
						}
						file.RemoveTags(TagTypes.XMP);
						file.Save();
						// The first key removed here is also the key UpdateItemStates checks to
						// decide whether RemoveNativeTagsItem is enabled.
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(74692));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(74718));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(74740));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(74764));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(74786));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(74814));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(74842));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(74882));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(74906));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(74936));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(74966));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(74992));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(75018));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(75056));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(75104));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(75130));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(14930));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(14896));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(14998));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(14964));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(15066));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(15032));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(15134));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(15100));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(15202));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(15168));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(15270));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(15236));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(15338));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(15304));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(15406));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(15372));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(75170));
						currentMedia.TAGs.RemoveNativeTag(StringTable.J2s(75188));
					}
				}
                catch (Exception ex)
				{
                    XtraMessageBox.Show(this, StringTable.J2s(75214) + ex.Message, StringTable.J2s(73730), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		/// <summary>
		/// Sets each removal item's state from one bit test on TagTypesOnDisk, matching the tag
		/// type that item's handler removes. Example: if only Id3v2 is on disk, RemoveAppleItem is
		/// the only bit-tested item that gets enabled.
		/// </summary>
		private void UpdateItemStates(object sender, EventArgs e)
		{
			if (currentMedia == null)
			{
				// With no media loaded, every removal item is disabled, including RemoveAllItem.
				RemoveAllItem.Enabled = false;
				RemoveId3v2Item.Enabled = false;
				RemoveAppleItem.Enabled = false;
				RemoveFlacItem.Enabled = false;
				RemoveId3v1Item.Enabled = false;
				RemoveApeItem.Enabled = false;
				RemoveMatroskaItem.Enabled = false;
				RemoveAsfItem.Enabled = false;
				RemoveXiphItem.Enabled = false;
				RemoveListTagsItem.Enabled = false;
				RemoveNativeTagsItem.Enabled = false;
			}
			else
			{
				// RemoveAllItem is enabled before the file is opened, and the catch turns it off
				// again if the file cannot be read.
				RemoveAllItem.Enabled = true;
				try
				{
					using (var file = File.Create(currentMedia.Filename))
					{
						RemoveId3v2Item.Enabled = ((file.TagTypesOnDisk & TagTypes.Id3v1) != TagTypes.None);
						RemoveAppleItem.Enabled = ((file.TagTypesOnDisk & TagTypes.Id3v2) != TagTypes.None);
						RemoveFlacItem.Enabled = ((file.TagTypesOnDisk & TagTypes.Asf) != TagTypes.None);
						RemoveId3v1Item.Enabled = ((file.TagTypesOnDisk & TagTypes.Xiph) != TagTypes.None);
						RemoveApeItem.Enabled = ((file.TagTypesOnDisk & TagTypes.Ape) != TagTypes.None);
						RemoveMatroskaItem.Enabled = ((file.TagTypesOnDisk & TagTypes.FlacMetadata) != TagTypes.None);
						RemoveAsfItem.Enabled = ((file.TagTypesOnDisk & TagTypes.Apple) != TagTypes.None);
						RemoveXiphItem.Enabled = ((file.TagTypesOnDisk & TagTypes.RiffInfo) != TagTypes.None);
						// These two items also turn on when a specific native entry in
						// currentMedia.TAGs is non-empty, so in-memory tag data alone can enable
						// them even with no matching on-disk tag.
						RemoveListTagsItem.Enabled = ((file.TagTypesOnDisk & TagTypes.TiffIFD) != TagTypes.None || !string.IsNullOrEmpty(currentMedia.TAGs.NativeTag(StringTable.J2s(74332))));
						RemoveNativeTagsItem.Enabled = ((file.TagTypesOnDisk & TagTypes.XMP) != TagTypes.None || !string.IsNullOrEmpty(currentMedia.TAGs.NativeTag(StringTable.J2s(74692))));
					}
				}
				catch
				{
					// Any failure to open or inspect the file gives the same all-disabled state as
					// having no media.
					RemoveAllItem.Enabled = false;
					RemoveId3v2Item.Enabled = false;
					RemoveAppleItem.Enabled = false;
					RemoveFlacItem.Enabled = false;
					RemoveId3v1Item.Enabled = false;
					RemoveApeItem.Enabled = false;
					RemoveMatroskaItem.Enabled = false;
					RemoveAsfItem.Enabled = false;
					RemoveXiphItem.Enabled = false;
					RemoveListTagsItem.Enabled = false;
					RemoveNativeTagsItem.Enabled = false;
				}
			}
		}

		#region Restrictions-methods

		/// <summary>
		/// Parses data with PFRestriction.FromStringConfig. A null result resets every filter
		/// through ResetFilters and returns before any editor is touched.
		/// </summary>
		private void LoadRestrictionConfig(string data)
		{
			PFRestriction pfrestriction = PFRestriction.FromStringConfig(data);
			if (pfrestriction == null)
			{
	            ResetFilters(null, EventArgs.Empty);
				return;
			}
			// TimeStart and TimeEnd are added to today's date because the time editors hold
			// DateTime values; for example, a TimeStart of 08:30 becomes today at 08:30.
			StartTime.Time = DateTime.Today.Add(pfrestriction.TimeStart);
            EndTime.EditValue = DateTime.Today.Add(pfrestriction.TimeEnd);
			// Days and Months are passed unchanged to their checked editors through SetEditValue.
			DaysEdit.SetEditValue(pfrestriction.Days);
			MonthsEdit.SetEditValue(pfrestriction.Months);
			DateStartEdit.DateTime = pfrestriction.DateStart;
			DateEndEdit.DateTime = pfrestriction.DateEnd;
			DateRepeatCheck.Checked = pfrestriction.DateRepeated;
			// NoRepeatDays is cast to decimal because the spin editor's Value is a decimal.
			NoRepeatDays.Value = (decimal)pfrestriction.NoRepeatDays;
		    try
		    {

                // The RuleSets entries are joined with a looked-up separator into one string for
                // the token editor.
                RuleSetTokens.EditValue = string.Join(StringTable.J2s(16110), pfrestriction.RuleSets);

		    }
		    catch (Exception ex)
		    {
		        // If that assignment throws, the rule-set config is reloaded and the assignment is
		        // tried once more. A second failure is ignored and the fields already set stay as
		        // they are.
		        LoadRuleSetConfig();
                try
		        {

                    RuleSetTokens.EditValue = string.Join(StringTable.J2s(16110), pfrestriction.RuleSets);
		        }
		        catch (Exception e)
		        {
		            // ignored
		        }
		    }
		}

		#endregion
    }
}
