/*
 * Handles the file menu of the tag editor for the track held in qsc, which must be non-null for
 * every handler except the companion-file one. The file-info handler opens the audio file with
 * TagLib and builds a read-only text report from its properties, codecs and tags. Each removal
 * handler opens the file, strips one TagLib tag type and saves, and two of them also clear
 * matching entries in qsc.TAGs. The popup handler enables each removal item only when its tag type
 * is present, and the companion-file handler either deletes sibling files or opens one in an
 * RtfEditor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace ProppFrexx
{
	public partial class TAGEditor : DevExpress.XtraEditors.XtraForm, IPFLEnabled
	{
		/// <summary>
		/// Builds a report from what TagLib reads from qsc.Filename and shows it in a modal Info
		/// dialog. Any exception, such as a missing or unreadable file, ends the handler silently,
		/// so no dialog appears and no message is shown.
		/// </summary>
		private void barButtonItemFileInfo_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (this.qsc != null)
			{
				try
				{
					using (Info info = new Info())
					{
						info.Width = 520;
						info.Height = 320;
						// The window title is a looked-up prefix followed by the track's own
						// ToString text.
						info.Text = AO.ON.bbQ(188080) + this.qsc.ToString();
						StringBuilder stringBuilder = new StringBuilder();
						stringBuilder.Append(this.qsc.Filename + AO.ON.bbQ(46768));
						// The TagLib file is disposed when this block ends, which is before
						// ShowDialog runs, so the file handle is released while the user reads the
						// report.
						using (TagLib.File file = TagLib.File.Create(this.qsc.Filename))
						{
							// TagTypesOnDisk is reported rather than TagTypes because it lists
							// only the tag kinds actually stored in the file, not ones TagLib may
							// hold in memory.
							stringBuilder.AppendFormat(AO.ON.bbQ(188096), file.TagTypesOnDisk);
							stringBuilder.AppendFormat(AO.ON.bbQ(188122), file.Properties.Description, file.Properties.MediaTypes);
							// A bitrate of zero gets a fixed text instead of a formatted number,
							// so the report never shows a zero bitrate.
							if (file.Properties.AudioBitrate > 0)
							{
								stringBuilder.AppendFormat(AO.ON.bbQ(188172), file.Properties.AudioBitrate);
							}
							else
							{
								stringBuilder.Append(AO.ON.bbQ(188220));
							}
							stringBuilder.AppendFormat(AO.ON.bbQ(188252), file.Properties.AudioChannels);
							stringBuilder.AppendFormat(AO.ON.bbQ(188286), file.Properties.AudioSampleRate);
							stringBuilder.AppendFormat(AO.ON.bbQ(188336), file.Properties.Duration);
							// The invariant positions are the start and end offsets of the media
							// data, as TagLib reports them, excluding the tag blocks around it.
							stringBuilder.AppendFormat(AO.ON.bbQ(188380), file.InvariantStartPosition, file.InvariantEndPosition);
							// Each codec is matched against the type tests in order, and only the
							// first matching branch runs. A file with several codecs adds one
							// section per codec, and a codec type that is not listed adds nothing.
							foreach (TagLib.ICodec codec in file.Properties.Codecs)
							{
								if (codec is TagLib.Mpeg.AudioHeader)
								{
									TagLib.Mpeg.AudioHeader audioHeader = (TagLib.Mpeg.AudioHeader)codec;
									stringBuilder.AppendFormat(AO.ON.bbQ(188450), audioHeader.Description);
									stringBuilder.AppendFormat(AO.ON.bbQ(188494), audioHeader.AudioFrameLength);
									stringBuilder.AppendFormat(AO.ON.bbQ(188560), audioHeader.ChannelMode);
									stringBuilder.AppendFormat(AO.ON.bbQ(188608), audioHeader.Version, audioHeader.AudioLayer);
									stringBuilder.AppendFormat(AO.ON.bbQ(188652), audioHeader.IsCopyrighted, audioHeader.IsOriginal, audioHeader.IsPadded, audioHeader.IsProtected);
									// Xing fields are printed only when the header differs from
									// TagLib's Unknown value, meaning one was actually read from
									// the stream. The VBRI block below follows the same rule.
									if (!audioHeader.XingHeader.Equals(TagLib.Mpeg.XingHeader.Unknown))
									{
										stringBuilder.AppendFormat(AO.ON.bbQ(188778), audioHeader.XingHeader.Present);
										stringBuilder.AppendFormat(AO.ON.bbQ(188824), audioHeader.XingHeader.TotalFrames);
										stringBuilder.AppendFormat(AO.ON.bbQ(188888), audioHeader.XingHeader.TotalSize);
									}
									if (!audioHeader.VBRIHeader.Equals(TagLib.Mpeg.VBRIHeader.Unknown))
									{
										stringBuilder.AppendFormat(AO.ON.bbQ(188948), audioHeader.VBRIHeader.Present);
										stringBuilder.AppendFormat(AO.ON.bbQ(188994), audioHeader.VBRIHeader.TotalFrames);
										stringBuilder.AppendFormat(AO.ON.bbQ(189058), audioHeader.VBRIHeader.TotalSize);
									}
								}
								else if (codec is TagLib.Riff.WaveFormatEx)
								{
									TagLib.Riff.WaveFormatEx waveFormatEx = (TagLib.Riff.WaveFormatEx)codec;
									stringBuilder.AppendFormat(AO.ON.bbQ(189118), waveFormatEx.Description);
									stringBuilder.AppendFormat(AO.ON.bbQ(189162), waveFormatEx.AverageBytesPerSecond);
									stringBuilder.AppendFormat(AO.ON.bbQ(189240), waveFormatEx.BitsPerSample);
								}
								else if (codec is TagLib.Ape.StreamHeader)
								{
									TagLib.Ape.StreamHeader streamHeader = (TagLib.Ape.StreamHeader)codec;
									stringBuilder.AppendFormat(AO.ON.bbQ(189298), streamHeader.Description);
									stringBuilder.AppendFormat(AO.ON.bbQ(189340), streamHeader.BitsPerSample);
									stringBuilder.AppendFormat(AO.ON.bbQ(189394), streamHeader.Compression);
									stringBuilder.AppendFormat(AO.ON.bbQ(189452), streamHeader.Version);
								}
								else if (codec is TagLib.Ogg.Codecs.Vorbis)
								{
									TagLib.Ogg.Codecs.Vorbis vorbis = (TagLib.Ogg.Codecs.Vorbis)codec;
									stringBuilder.AppendFormat(AO.ON.bbQ(189494), vorbis.Description);
									// Opus and Theora reuse this same format key for their comment
									// data, so all three Ogg codecs label that line identically.
									stringBuilder.AppendFormat(AO.ON.bbQ(189536), vorbis.CommentData);
								}
								else if (codec is TagLib.Ogg.Codecs.Opus)
								{
									TagLib.Ogg.Codecs.Opus opus = (TagLib.Ogg.Codecs.Opus)codec;
									stringBuilder.AppendFormat(AO.ON.bbQ(189588), opus.Description);
									stringBuilder.AppendFormat(AO.ON.bbQ(189536), opus.CommentData);
								}
								else if (codec is TagLib.Ogg.Codecs.Theora)
								{
									TagLib.Ogg.Codecs.Theora theora = (TagLib.Ogg.Codecs.Theora)codec;
									stringBuilder.AppendFormat(AO.ON.bbQ(189494), theora.Description);
									stringBuilder.AppendFormat(AO.ON.bbQ(189536), theora.CommentData);
								}
								else if (codec is TagLib.Mpeg4.IsoAudioSampleEntry)
								{
									TagLib.Mpeg4.IsoAudioSampleEntry isoAudioSampleEntry = (TagLib.Mpeg4.IsoAudioSampleEntry)codec;
									stringBuilder.AppendFormat(AO.ON.bbQ(189632), isoAudioSampleEntry.Description);
									// Only the sample size is added here, beyond the description
									// shared by every codec branch.
									stringBuilder.AppendFormat(AO.ON.bbQ(189674), isoAudioSampleEntry.AudioSampleSize);
								}
								else if (codec is TagLib.MusePack.StreamHeader)
								{
									TagLib.MusePack.StreamHeader streamHeader2 = (TagLib.MusePack.StreamHeader)codec;
									stringBuilder.AppendFormat(AO.ON.bbQ(189742), streamHeader2.Description);
									stringBuilder.AppendFormat(AO.ON.bbQ(189452), streamHeader2.Version);
								}
								else if (codec is TagLib.WavPack.StreamHeader)
								{
									TagLib.WavPack.StreamHeader streamHeader3 = (TagLib.WavPack.StreamHeader)codec;
									stringBuilder.AppendFormat(AO.ON.bbQ(189794), streamHeader3.Description);
									stringBuilder.AppendFormat(AO.ON.bbQ(189340), streamHeader3.BitsPerSample);
									stringBuilder.AppendFormat(AO.ON.bbQ(189452), streamHeader3.Version);
								}
							}
							// When TagLib gives no tag object, the report ends after the codec
							// details.
							if (file.Tag != null)
							{
								stringBuilder.AppendFormat(AO.ON.bbQ(189844), file.Tag.Title);
								stringBuilder.AppendFormat(AO.ON.bbQ(189872), file.Tag.JoinedPerformers);
								stringBuilder.AppendFormat(AO.ON.bbQ(189902), file.Tag.Album);
								stringBuilder.AppendFormat(AO.ON.bbQ(189930), file.Tag.JoinedAlbumArtists);
								stringBuilder.AppendFormat(AO.ON.bbQ(189972), file.Tag.Date);
								stringBuilder.AppendFormat(AO.ON.bbQ(189998), file.Tag.JoinedGenres);
								stringBuilder.AppendFormat(AO.ON.bbQ(190026), file.Tag.Mood);
								stringBuilder.AppendFormat(AO.ON.bbQ(190052), file.Tag.Grouping);
								stringBuilder.AppendFormat(AO.ON.bbQ(190086), file.Tag.Rating);
								// Track number and track count share one format string, so both
								// appear on a single line.
								stringBuilder.AppendFormat(AO.ON.bbQ(190116), file.Tag.Track, file.Tag.TrackCount);
								stringBuilder.AppendFormat(AO.ON.bbQ(190154), file.Tag.EncodedBy);
								stringBuilder.AppendFormat(AO.ON.bbQ(190192), file.Tag.ISRC);
								stringBuilder.AppendFormat(AO.ON.bbQ(190218), file.Tag.JoinedComposers);
								stringBuilder.AppendFormat(AO.ON.bbQ(190252), file.Tag.Publisher);
								stringBuilder.AppendFormat(AO.ON.bbQ(190288), file.Tag.Copyright);
								stringBuilder.AppendFormat(AO.ON.bbQ(190324), file.Tag.Conductor);
								stringBuilder.AppendFormat(AO.ON.bbQ(190360), file.Tag.Lyricist);
								stringBuilder.AppendFormat(AO.ON.bbQ(190394), file.Tag.Remixer);
								stringBuilder.AppendFormat(AO.ON.bbQ(190426), file.Tag.Producer);
								stringBuilder.AppendFormat(AO.ON.bbQ(190460), file.Tag.Style);
								stringBuilder.AppendFormat(AO.ON.bbQ(190488), file.Tag.Energy);
								stringBuilder.AppendFormat(AO.ON.bbQ(190518), file.Tag.BeatsPerMinute);
								stringBuilder.AppendFormat(AO.ON.bbQ(190542), file.Tag.ReplayGain_TrackGain);
								stringBuilder.AppendFormat(AO.ON.bbQ(190602), file.Tag.ReplayGain_TrackPeak);
								stringBuilder.AppendFormat(AO.ON.bbQ(190662), file.Tag.ReplayGain_AlbumGain);
								stringBuilder.AppendFormat(AO.ON.bbQ(190722), file.Tag.ReplayGain_AlbumPeak);
								stringBuilder.AppendFormat(AO.ON.bbQ(190782), file.Tag.Comment);
							}
						}
						// The report is shown read-only, so the dialog only displays it and
						// nothing is written back.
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
		/// Removes Id3v1 tags from the file and saves it. Any failure is shown in an error box
		/// built from a looked-up prefix plus the exception message.
		/// </summary>
		private void barButtonItemRemoveAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (this.qsc != null)
			{
				try
				{
					using (TagLib.File file = TagLib.File.Create(this.qsc.Filename))
					{
						// TagLib can hold tag types in memory that are not in the file. Removing
						// those first keeps Save from writing them as new blocks. For example, if
						// TagTypes is Id3v1|Id3v2|Ape and only Id3v2 is on disk, the mask removes
						// Id3v1|Ape.
						if (file.TagTypes != file.TagTypesOnDisk)
						{
							file.RemoveTags(file.TagTypes & ~file.TagTypesOnDisk);
						}
						// Removing a type that is absent changes nothing, and Save still rewrites
						// the file.
						file.RemoveTags(TagLib.TagTypes.Id3v1);
						file.Save();
					}
				}
				catch (Exception ex)
				{
					DevExpress.XtraEditors.XtraMessageBox.Show(this, AO.ON.bbQ(190814) + ex.Message, AO.ON.bbQ(190896), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		/// <summary>
		/// Same steps as the handler above, but strips Id3v2 tags.
		/// </summary>
		private void barButtonItemRemoveApev2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (this.qsc != null)
			{
				try
				{
					using (TagLib.File file = TagLib.File.Create(this.qsc.Filename))
					{
						if (file.TagTypes != file.TagTypesOnDisk)
						{
							file.RemoveTags(file.TagTypes & ~file.TagTypesOnDisk);
						}
						file.RemoveTags(TagLib.TagTypes.Id3v2);
						file.Save();
					}
				}
				catch (Exception ex)
				{
					DevExpress.XtraEditors.XtraMessageBox.Show(this, AO.ON.bbQ(190934) + ex.Message, AO.ON.bbQ(190896), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		/// <summary>
		/// Same steps, but strips Asf tags.
		/// </summary>
		private void barButtonItemRemoveMed_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (this.qsc != null)
			{
				try
				{
					using (TagLib.File file = TagLib.File.Create(this.qsc.Filename))
					{
						if (file.TagTypes != file.TagTypesOnDisk)
						{
							file.RemoveTags(file.TagTypes & ~file.TagTypesOnDisk);
						}
						file.RemoveTags(TagLib.TagTypes.Asf);
						file.Save();
					}
				}
				catch (Exception ex)
				{
					DevExpress.XtraEditors.XtraMessageBox.Show(this, AO.ON.bbQ(191016) + ex.Message, AO.ON.bbQ(190896), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		/// <summary>
		/// Same steps, but strips Xiph comment tags.
		/// </summary>
		private void barButtonItemRemoveV1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (this.qsc != null)
			{
				try
				{
					using (TagLib.File file = TagLib.File.Create(this.qsc.Filename))
					{
						if (file.TagTypes != file.TagTypesOnDisk)
						{
							file.RemoveTags(file.TagTypes & ~file.TagTypesOnDisk);
						}
						file.RemoveTags(TagLib.TagTypes.Xiph);
						file.Save();
					}
				}
				catch (Exception ex)
				{
					DevExpress.XtraEditors.XtraMessageBox.Show(this, AO.ON.bbQ(191094) + ex.Message, AO.ON.bbQ(190896), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		/// <summary>
		/// Same steps, but strips Ape tags.
		/// </summary>
		private void barButtonItemRemoveFlac_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (this.qsc != null)
			{
				try
				{
					using (TagLib.File file = TagLib.File.Create(this.qsc.Filename))
					{
						if (file.TagTypes != file.TagTypesOnDisk)
						{
							file.RemoveTags(file.TagTypes & ~file.TagTypesOnDisk);
						}
						file.RemoveTags(TagLib.TagTypes.Ape);
						file.Save();
					}
				}
				catch (Exception ex)
				{
					DevExpress.XtraEditors.XtraMessageBox.Show(this, AO.ON.bbQ(191172) + ex.Message, AO.ON.bbQ(190896), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		/// <summary>
		/// Same steps, but strips FlacMetadata tags.
		/// </summary>
		private void barButtonItemRemoveXiph_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (this.qsc != null)
			{
				try
				{
					using (TagLib.File file = TagLib.File.Create(this.qsc.Filename))
					{
						if (file.TagTypes != file.TagTypesOnDisk)
						{
							file.RemoveTags(file.TagTypes & ~file.TagTypesOnDisk);
						}
						file.RemoveTags(TagLib.TagTypes.FlacMetadata);
						file.Save();
					}
				}
				catch (Exception ex)
				{
					DevExpress.XtraEditors.XtraMessageBox.Show(this, AO.ON.bbQ(191250) + ex.Message, AO.ON.bbQ(190896), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		/// <summary>
		/// Same steps, but strips Apple tags.
		/// </summary>
		private void barButtonItemRemoveJpg_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (this.qsc != null)
			{
				try
				{
					using (TagLib.File file = TagLib.File.Create(this.qsc.Filename))
					{
						if (file.TagTypes != file.TagTypesOnDisk)
						{
							file.RemoveTags(file.TagTypes & ~file.TagTypesOnDisk);
						}
						file.RemoveTags(TagLib.TagTypes.Apple);
						file.Save();
					}
				}
				catch (Exception ex)
				{
					DevExpress.XtraEditors.XtraMessageBox.Show(this, AO.ON.bbQ(191330) + ex.Message, AO.ON.bbQ(190896), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		/// <summary>
		/// Same steps, but strips RiffInfo tags.
		/// </summary>
		private void barButtonItemRemovePng_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (this.qsc != null)
			{
				try
				{
					using (TagLib.File file = TagLib.File.Create(this.qsc.Filename))
					{
						if (file.TagTypes != file.TagTypesOnDisk)
						{
							file.RemoveTags(file.TagTypes & ~file.TagTypesOnDisk);
						}
						file.RemoveTags(TagLib.TagTypes.RiffInfo);
						file.Save();
					}
				}
				catch (Exception ex)
				{
					DevExpress.XtraEditors.XtraMessageBox.Show(this, AO.ON.bbQ(191408) + ex.Message, AO.ON.bbQ(190896), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		/// <summary>
		/// Strips TiffIFD tags from the file and then drops the related native entries from
		/// qsc.TAGs.
		/// </summary>
		private void barButtonItemRemoveId3v1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (this.qsc != null)
			{
				try
				{
					using (TagLib.File file = TagLib.File.Create(this.qsc.Filename))
					{
						if (file.TagTypes != file.TagTypesOnDisk)
						{
							file.RemoveTags(file.TagTypes & ~file.TagTypesOnDisk);
						}
						file.RemoveTags(TagLib.TagTypes.TiffIFD);
						file.Save();
						// These removals run only after Save has succeeded, because an exception
						// skips to the catch. The in-memory native tags therefore change only once
						// the file on disk has changed. The first key is the same one the popup
						// handler checks for this item.
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(183760));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(183792));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(183822));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(183942));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(183982));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(184042));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(183870));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(183888));
					}
				}
				catch (Exception ex)
				{
					DevExpress.XtraEditors.XtraMessageBox.Show(this, AO.ON.bbQ(191498) + ex.Message, AO.ON.bbQ(190896), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		/// <summary>
		/// Strips XMP tags from the file and then removes a longer list of native entries from
		/// qsc.TAGs.
		/// </summary>
		private void barButtonItemRemoveId3v2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (this.qsc != null)
			{
				try
				{
					using (TagLib.File file = TagLib.File.Create(this.qsc.Filename))
					{
						if (file.TagTypes != file.TagTypesOnDisk)
						{
							file.RemoveTags(file.TagTypes & ~file.TagTypesOnDisk);
						}
						file.RemoveTags(TagLib.TagTypes.XMP);
						file.Save();
						// As in the handler above, the native entries are cleared only after Save
						// has succeeded. The first key is the one the popup handler tests when it
						// enables m0c.
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(184078));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(184104));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(184126));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(184150));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(184172));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(184200));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(184228));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(184268));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(184292));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(184322));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(184352));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(184378));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(184404));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(184442));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(184490));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(184516));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(19556));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(19522));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(19624));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(19590));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(19692));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(19658));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(19760));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(19726));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(19828));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(19794));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(19896));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(19862));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(19964));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(19930));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(20032));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(19998));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(184556));
						this.qsc.TAGs.RemoveNativeTag(AO.ON.bbQ(184574));
					}
				}
				catch (Exception ex)
				{
					DevExpress.XtraEditors.XtraMessageBox.Show(this, AO.ON.bbQ(191578) + ex.Message, AO.ON.bbQ(190896), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		/// <summary>
		/// Runs before the menu opens and sets which items are enabled from the file's current
		/// state.
		/// </summary>
		private void barButtonItemFileInfo_BeforePopup(object sender, EventArgs e)
		{
			// Without a track, every item is disabled, including D5Y, and the file is never
			// opened.
			if (this.qsc == null)
			{
				this.D5Y.Enabled = false;
				this.I5P.Enabled = false;
				this.T5v.Enabled = false;
				this.G5M.Enabled = false;
				this.q5Z.Enabled = false;
				this.W5w.Enabled = false;
				this.H51.Enabled = false;
				this.t59.Enabled = false;
				this.e5b.Enabled = false;
				this.acX.Enabled = false;
				this.m0c.Enabled = false;
				return;
			}
			// D5Y depends only on having a track, but the catch below turns it off again if the
			// file cannot be opened.
			this.D5Y.Enabled = true;
			try
			{
				using (TagLib.File file = TagLib.File.Create(this.qsc.Filename))
				{
					// Each item is enabled only when its tag flag is set on disk. For example,
					// with TagTypesOnDisk of Id3v1|Id3v2, (Id3v1|Id3v2) & Id3v1 equals Id3v1,
					// which gives true, while the Asf test gives None, which gives false.
					this.I5P.Enabled = (file.TagTypesOnDisk & TagLib.TagTypes.Id3v1) == TagLib.TagTypes.Id3v1;
					this.T5v.Enabled = (file.TagTypesOnDisk & TagLib.TagTypes.Id3v2) == TagLib.TagTypes.Id3v2;
					this.G5M.Enabled = (file.TagTypesOnDisk & TagLib.TagTypes.Asf) == TagLib.TagTypes.Asf;
					this.q5Z.Enabled = (file.TagTypesOnDisk & TagLib.TagTypes.Xiph) == TagLib.TagTypes.Xiph;
					this.W5w.Enabled = (file.TagTypesOnDisk & TagLib.TagTypes.Ape) == TagLib.TagTypes.Ape;
					this.H51.Enabled = (file.TagTypesOnDisk & TagLib.TagTypes.FlacMetadata) == TagLib.TagTypes.FlacMetadata;
					this.t59.Enabled = (file.TagTypesOnDisk & TagLib.TagTypes.Apple) == TagLib.TagTypes.Apple;
					this.e5b.Enabled = (file.TagTypesOnDisk & TagLib.TagTypes.RiffInfo) == TagLib.TagTypes.RiffInfo;
					// This item is also enabled when the track holds a non-empty native tag under
					// the looked-up key, even if the file has no TiffIFD block. m0c below follows
					// the same rule with XMP.
					this.acX.Enabled = (file.TagTypesOnDisk & TagLib.TagTypes.TiffIFD) == TagLib.TagTypes.TiffIFD || !string.IsNullOrEmpty(this.qsc.TAGs.NativeTag(AO.ON.bbQ(183760)));
					this.m0c.Enabled = (file.TagTypesOnDisk & TagLib.TagTypes.XMP) == TagLib.TagTypes.XMP || !string.IsNullOrEmpty(this.qsc.TAGs.NativeTag(AO.ON.bbQ(184078)));
				}
			}
			catch
			{
				// Any failure to open or read the file leaves every item disabled, D5Y included,
				// so no handler runs against a file that cannot be read.
				this.D5Y.Enabled = false;
				this.I5P.Enabled = false;
				this.T5v.Enabled = false;
				this.G5M.Enabled = false;
				this.q5Z.Enabled = false;
				this.W5w.Enabled = false;
				this.H51.Enabled = false;
				this.t59.Enabled = false;
				this.e5b.Enabled = false;
				this.acX.Enabled = false;
				this.m0c.Enabled = false;
			}
		}

		/// <summary>
		/// Looks for up to five sibling files named qsc.Filename plus looked-up suffixes. With
		/// Control held, it offers to delete them; otherwise it opens one in an RtfEditor. qsc is
		/// used without a null check.
		/// </summary>
		private void barButtonItemFileTags_ItemClick(object sender, EventArgs e)
		{
			List<string> list = new List<string>();
			// The checks run in a fixed order, so the list keeps that priority. The first existing
			// file later becomes the one the editor opens.
			if (System.IO.File.Exists(this.qsc.Filename + AO.ON.bbQ(145148)))
			{
				list.Add(this.qsc.Filename + AO.ON.bbQ(145148));
			}
			if (System.IO.File.Exists(this.qsc.Filename + AO.ON.bbQ(116632)))
			{
				list.Add(this.qsc.Filename + AO.ON.bbQ(116632));
			}
			if (System.IO.File.Exists(this.qsc.Filename + AO.ON.bbQ(116646)))
			{
				list.Add(this.qsc.Filename + AO.ON.bbQ(116646));
			}
			if (System.IO.File.Exists(this.qsc.Filename + AO.ON.bbQ(116618)))
			{
				list.Add(this.qsc.Filename + AO.ON.bbQ(116618));
			}
			if (System.IO.File.Exists(this.qsc.Filename + AO.ON.bbQ(116606)))
			{
				list.Add(this.qsc.Filename + AO.ON.bbQ(116606));
			}
			// The test needs exactly Control, so Ctrl+Shift or any other combination takes the
			// editor path instead.
			if (Control.ModifierKeys == Keys.Control)
			{
				if (list.Count > 0)
				{
					StringBuilder sb = new StringBuilder();
					list.ForEach(delegate(string str)
					{
						sb.AppendLine(str);
					});
					// The prompt shows how many files were found and lists each one on its own
					// line. Answering No skips the deletion and returns at the later return.
					if (DialogResult.Yes == DevExpress.XtraEditors.XtraMessageBox.Show(this, string.Format(AO.ON.bbQ(191658), list.Count, sb.ToString()), this.qsc.Filename, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
					{
						foreach (string text in list)
						{
							try
							{
								// A failed delete is ignored, and the remaining files are still
								// tried.
								System.IO.File.Delete(text);
							}
							catch
							{
							}
						}
						return;
					}
				}
				else
				{
					// With no sibling files found, only an information box is shown and nothing is
					// deleted.
					DevExpress.XtraEditors.XtraMessageBox.Show(this, AO.ON.bbQ(191890), this.qsc.Filename, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				return;
			}
			// If no sibling file exists, the editor gets the path built from the first suffix,
			// which may not exist yet.
			string path = this.qsc.Filename + AO.ON.bbQ(145148);
			if (list.Count > 0)
			{
				path = list[0];
			}
			using (RtfEditor rtfEditor = new RtfEditor(path, false))
			{
				rtfEditor.ShowDialog(this);
			}
		}
	}
}
