/*
 * Handles the player's loop sampler button and menu, and the editing of per-track events (inserted
 * tracks, inserted playlists, FX changes, tempo changes and commands). Every event change goes
 * through AddEventEntry or RemoveEventEntry, which keep three views in step: the current media
 * entry's event list, keyed by position in seconds; the player's sync events, keyed by byte
 * position on playerStream; and waveform markers, whose names come from Event2Text. The insert
 * handlers read a WaveFormHitTest from the menu item's Tag, or build one at TrackPosition while
 * the events popup is open, and reset the Tag when they finish. Tree list editors validate cell
 * edits and write them back into the EventEntry and its matching sync event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using Un4seen.Bass;
using Un4seen.Bass.AddOn.Fx;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraBars;

namespace ProppFrexx
{
	partial class PFLPlayer
	{
		#region Handlers and Methods

		/// <summary>
		/// Swaps the button image between index 25 and 26; any other current index is set to 25.
		/// </summary>
		private void toggleButton_Click(object sender, EventArgs e)
		{
			if (toggleButton.Appearance.ImageIndex == 25)
			{
				toggleButton.Appearance.ImageIndex = 26;
			}
			else
			{
				toggleButton.Appearance.ImageIndex = 25;
			}
		}

		/// <summary>
		/// On a left press, any playing sample is stopped first. If the player is playing or paused
		/// with a loop set, the loop is recorded right away. Otherwise live recording starts here
		/// and is stopped by buttonSample_MouseUp.
		/// </summary>
		private void buttonSample_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				samplers[currentSampler].StopSampleStream();
				buttonSample.Text = Localizer.Current.GetString(77762);

				// A LoopEnd of 0 is treated as no loop, so recording falls back to the
				// press-and-hold path.
				if (IsPlayingPaused && samplers[currentSampler].LoopEnd != 0L)
				{
					this.Cursor = Cursors.WaitCursor;
					RecordLoopSample(currentSampler);
					this.Cursor = Cursors.Default;
					// The button stays usable only while a sample exists. Its border color mirrors
					// that state: green when present, gray when not.
					buttonSample.Enabled = samplers[currentSampler].IsSamplePresent;

					if (buttonSample.Enabled)
					{
						buttonSample.Appearance.BorderColor = Color.LightGreen;
					}
					else
					{
						buttonSample.Appearance.BorderColor = Color.LightGray;
					}
				}
				else
				{
					samplers[currentSampler].StartRecord();
				}
			}
		}

		/// <summary>
		/// Ends the hold-to-record started in buttonSample_MouseDown. It only stops recording when
		/// the player is neither playing nor paused, which is the same condition under which the
		/// press started it.
		/// </summary>
		private void buttonSample_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				if (!IsPlayingPaused)
				{
					samplers[currentSampler].StopRecord();
					buttonSample.Enabled = samplers[currentSampler].IsSamplePresent;

					if (buttonSample.Enabled)
					{
						buttonSample.Appearance.BorderColor = Color.LightGreen;
					}
					else
					{
						buttonSample.Appearance.BorderColor = Color.LightGray;
					}
				}
				
				// Failures from a missing SuperTip, fewer than three tooltip items, or a non-title
				// item are swallowed, so the tooltip text is simply left as it was.
				try 
				{
					double length = samplers[currentSampler].SampleLength;
					((ToolTipTitleItem)buttonSample.SuperTip.Items[2]).Text = Localizer.Current.GetString(248282) + Utils.FixTimespan(length, Localizer.Current.GetString(248316));
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Records the loop range of the given sampler. It first stops that sampler's playback, and
		/// records only when playing or paused with a loop end set.
		/// </summary>
		private void RecordLoopSample(int samplerIndex)
		{
			samplers[samplerIndex].StopSampleStream();

			if (IsPlayingPaused && samplers[samplerIndex].LoopEnd != 0L)
			{
				// AutoCalcBPM is turned off while recording and set back to its previous value
				// afterwards.
				bool prevAutoCalcBPM = AutoCalcBPM;
				AutoCalcBPM = false;
				int searchlength = 0;
				// searchlength stays 0 unless the tempo ratio is neither 0 nor 1. Otherwise the
				// loop's byte length is divided by the ratio and rounded. Example: a 441000-byte
				// loop at ratio 1.05 gives 420000.
				float combinedTempo = BassFx.BASS_FX_TempoGetRateRatio(playerStream);

				if (combinedTempo != 0 && combinedTempo != 1f)
				{
					searchlength = (int)Math.Round((samplers[samplerIndex].LoopEnd - samplers[samplerIndex].LoopStart) / combinedTempo);
				}

				samplers[samplerIndex].RecordSamples(searchlength);
				AutoCalcBPM = prevAutoCalcBPM;
			}
		}

		/// <summary>
		/// Stops a playing sample and resets the button caption. The clear-sample menu item is
		/// enabled only when the current sampler holds a sample.
		/// </summary>
		private void PFLPlayer_ClosingFromUI(object sender, CancelEventArgs e)
		{
			if (samplers[currentSampler].IsSamplePlaying)
			{
				samplers[currentSampler].StopSampleStream();
				buttonSample.Text = Localizer.Current.GetString(77762);
			}

			if (samplers[currentSampler].IsSamplePresent)
			{
				barButtonItemClearSample.Enabled = true;
			}
			else
			{
				barButtonItemClearSample.Enabled = false;
			}
		}

		/// <summary>
		/// Stops playback and frees the sample, then refreshes the caption, enabled state, border
		/// color and tooltip length the same way the mouse-up handler does.
		/// </summary>
		private void barButtonItemClearSample_ItemClick(object sender, ItemClickEventArgs e)
		{
			samplers[currentSampler].StopSampleStream();
			samplers[currentSampler].FreeSample();
			buttonSample.Text = Localizer.Current.GetString(77762);
			buttonSample.Enabled = samplers[currentSampler].IsSamplePresent;

			if (buttonSample.Enabled)
			{
				buttonSample.Appearance.BorderColor = Color.LightGreen;
			}
			else
			{
				buttonSample.Appearance.BorderColor = Color.LightGray;
			}

			try 
			{
				double length = samplers[currentSampler].SampleLength;
				((ToolTipTitleItem)buttonSample.SuperTip.Items[2]).Text = Localizer.Current.GetString(248282) + Utils.FixTimespan(length, Localizer.Current.GetString(248316));
			}
			catch
			{
			}
		}

		/// <summary>
		/// The label's ForeColor acts as a two-state toggle. OrangeRed switches it to DarkGray
		/// showing the loop range length, which is converted from playerStream bytes to seconds.
		/// Any other color switches it to OrangeRed showing the recorded sample length.
		/// </summary>
		private void labelSampleLength_Click(object sender, EventArgs e)
		{
			double seconds;

			if (labelSampleLength.ForeColor == Color.OrangeRed)
			{
				labelSampleLength.ForeColor = Color.DarkGray;
				seconds = Bass.BASS_ChannelBytes2Seconds(playerStream, (samplers[currentSampler].LoopEnd - samplers[currentSampler].LoopStart));
				labelSampleLength.Text = Utils.FixTimespan(seconds, Localizer.Current.GetString(248316));
			}
			else
			{
				labelSampleLength.ForeColor = Color.OrangeRed;
				seconds = samplers[currentSampler].SampleLength;
				labelSampleLength.Text = Utils.FixTimespan(seconds, Localizer.Current.GetString(248316));
			}
		}

		/// <summary>
		/// Cancels the grid popup when there is no source, the entry is not a local audio file, it
		/// is a URL, or events are locked. The shared PFLPlayer_PopupOpening still runs afterwards
		/// and receives the already-set Cancel flag.
		/// </summary>
		private void PFLPlayer_GridPopupOpening(object sender, CancelEventArgs e)
		{
			if (!HasSource || !currentEntry.IsAudioFile || currentEntry.IsURL || eventsLocked)
			{
				e.Cancel = true;
			}

			PFLPlayer_PopupOpening(sender, e);
		}

		/// <summary>
		/// Builds a marker name from a localized prefix per event type, the index, and a suffix.
		/// RemoveEventEntry finds markers again only by rebuilding this exact text, so the same
		/// index and data must be passed when adding and removing. Unknown event types yield an
		/// empty string.
		/// </summary>
		private string Event2Text(int index, TrackEventType eventType, object eventData)
		{
			string text = string.Empty;

			switch (eventType)
			{
			case TrackEventType.TrackInsert:
				// The index is incremented before formatting for track inserts only, so entry
				// index 0 shows as 1. The other types show the index unchanged.
				text = Localizer.Current.GetString(244916) + (++index) + Localizer.Current.GetString(248382);

				if (eventData != null)
				{
					long length = 0;
					int channels = 0;
					// searchpos starts at long.MaxValue and is passed by ref into the stream
					// builder.
					long searchpos = long.MaxValue;
					List<MediaEntry> list = new List<MediaEntry>(1);

					// Event data for a track insert may be a MediaEntry or a plain path string. A
					// string is wrapped in a MediaEntry with an empty name and zero length.
					if (eventData is MediaEntry entry)
					{
						list.Add(entry);
					}
					else
					{
						list.Add(new MediaEntry(eventData as string, string.Empty, TimeSpan.Zero));
					}

					int stream = PlayerHelper.CreateEmbeddedPlaylistStream(list, Output.Engine.OutputFrequency, false, true, true, false, ref length, ref channels, ref searchpos);
					
					if (length > 0)
					{
						// The inserted stream's length is converted to seconds, scaled by the
						// track tempo, and expressed in playerStream bytes. Example: 180 s at
						// Track.Tempo 5 gives 180 × 1.05 = 189 s worth of player bytes.
						length = Bass.BASS_ChannelSeconds2Bytes(playerStream, Bass.BASS_ChannelBytes2Seconds(stream, length) * (1d + (Track.Tempo / 100d)));
						text += Localizer.Current.GetString(248422) + length + Localizer.Current.GetString(109470);
					}

					// The temporary stream exists only to measure length and is freed whether or
					// not a length was found.
					Bass.BASS_StreamFree(stream);
				}
				break;
			case TrackEventType.PlaylistInsert:
				text = Localizer.Current.GetString(244926) + index + Localizer.Current.GetString(248442);
				
				if (eventData != null)
				{
					long length = 0;
					int channels = 0;
					string cmdstr = string.Empty;
					long searchpos = long.MaxValue;
					// Playlist event data is read as a file path string. This matches
					// barButtonItemInsertPlaylist_ItemClick, which stores entry.Filename rather
					// than the MediaEntry.
					int stream = PlayerHelper.CreateEmbeddedPlaylistStream(eventData as string, Output.Engine.OutputFrequency, false, true, true, false, ref length, ref channels, ref cmdstr, ref searchpos);

					if (length > 0)
					{
						length = Bass.BASS_ChannelSeconds2Bytes(playerStream, Bass.BASS_ChannelBytes2Seconds(stream, length) * (1d + (Track.Tempo / 100d)));
						text += Localizer.Current.GetString(248422) + length + Localizer.Current.GetString(109470);
					}

					Bass.BASS_StreamFree(stream);
				}
				break;
			case TrackEventType.FXChange:
				text = Localizer.Current.GetString(244936) + index + Localizer.Current.GetString(248486);
				break;
			case TrackEventType.TempoChange:
				text = Localizer.Current.GetString(244946) + index + Localizer.Current.GetString(248486);
				break;
			case TrackEventType.ExecuteCommand:
				text = Localizer.Current.GetString(244956) + index + Localizer.Current.GetString(248486);
				break;
			}

			return text;
		}

		/// <summary>
		/// Positions are byte offsets on playerStream. -1 is accepted, but anything below it aborts
		/// with no change. The entry at oldPosition is removed before the new one is added, so
		/// passing the same value for both replaces an event in place, and different values move
		/// it.
		/// </summary>
		private void AddEventEntry(long oldPosition, long newPosition, TrackEventType eventType, object eventData, bool updateMarker)
		{
			if (oldPosition < -1 || newPosition < -1)
			{
				return;
			}

			int evententryindex = -1;

			if (currentEntry != null && canStoreEvents)
			{
				// The media entry's list is touched only when events may be stored. The sync event
				// and marker below are updated either way.
				currentEntry.RemoveEventEntry(Bass.BASS_ChannelBytes2Seconds(playerStream, oldPosition));
				evententryindex = currentEntry.AddEventEntry(Bass.BASS_ChannelBytes2Seconds(playerStream, newPosition), eventType, eventData);

				if (MainWindow.Current.Settings.AutoSaveEventDataTAG)
				{
					// Only a flag is raised here; the tag write itself is deferred to whatever
					// later consumes pendingSaveMetaData.
					pendingSaveMetaData |= SaveMetaDataType.SAVE_METADATA;
				}
			}

			// An existing sync event of the same kind at oldPosition is reused and moved.
			// Otherwise a new one is created, and both cases are handed to SetNewSyncEvent.
			SyncEvent syncevent = GetSyncEventByPosition(oldPosition, PlayerHelper.TrackEventType2SyncEventType(eventType));

			if (syncevent == null)
			{
				syncevent = new SyncEvent(newPosition, PlayerHelper.TrackEventType2SyncEventType(eventType), eventData);
			}
			else
			{
				syncevent.Position = newPosition;
				syncevent.EventValue = eventData;
			}

			SetNewSyncEvent(syncevent);

			if (updateMarker && WaveFormControl != null)
			{
				// When nothing was stored, the index is looked up by position instead. With no
				// current entry it stays -1, which Event2Text turns into 0 for a track insert.
				if (evententryindex < 0 && currentEntry != null)
				{
					evententryindex = currentEntry.SearchEventEntry(Bass.BASS_ChannelBytes2Seconds(playerStream, newPosition));
				}

				string markername = Event2Text(evententryindex, eventType, eventData);

				WaveFormControl.AddMarker(markername, newPosition);

				if (WaveFormControl.IsRendered)
				{
					RedrawBottom();
				}
			}
		}

		/// <summary>
		/// The index and data are read before the entry is deleted, because Event2Text needs both
		/// to rebuild the marker name and they are gone after removal.
		/// </summary>
		private void RemoveEventEntry(long position, TrackEventType eventType, bool updateMarker)
		{
			int index = 0;
			object eventData = null;

			if (currentEntry != null)
			{
				index = currentEntry.SearchEventEntry(Bass.BASS_ChannelBytes2Seconds(playerStream, position));
				EventEntry ee = currentEntry.GetEventEntry(Bass.BASS_ChannelBytes2Seconds(playerStream, position));

				if (ee != null)
				{
					eventData = ee.Data;
				}
			}

			if (currentEntry != null && canStoreEvents)
			{
				currentEntry.RemoveEventEntry(Bass.BASS_ChannelBytes2Seconds(playerStream, position));

				if (MainWindow.Current.Settings.AutoSaveEventDataTAG)
				{
					pendingSaveMetaData |= SaveMetaDataType.SAVE_METADATA;
				}
			}

			// The sync event is removed even when canStoreEvents is false, so playback stops
			// reacting to it regardless of storage.
			SyncEvent se = GetSyncEventByPosition(position, PlayerHelper.TrackEventType2SyncEventType(eventType));

			if (se != null)
			{
				RemoveSyncEvent(se);
			}

			if (WaveFormControl != null && updateMarker)
			{
				string markername = Event2Text(index, eventType, eventData);
				WaveFormControl.RemoveMarker(markername);

				if (WaveFormControl.IsRendered)
				{
					RedrawBottom();
				}
			}
		}

		/// <summary>
		/// With the events popup open, the insert point is the current TrackPosition. Otherwise the
		/// Tag must already hold a hit test set elsewhere, or the handler returns.
		/// </summary>
		private void barButtonItemInsertTrack_ItemClick(object sender, ItemClickEventArgs e)
		{
			WaveFormHitTest wfht;

			if (popupContainerEditEvents.IsPopupOpen)
			{
				wfht = new WaveFormHitTest();
				wfht.HitObjectType = WaveFormHitTest.WaveFormObjectType.UpperHalf;
				wfht.Position = TrackPosition;
				barButtonItemInsertTrack.Tag = wfht;
			}

			if (MainWindow.Current.Dialogs == null || barButtonItemInsertTrack.Tag == null || eventsLocked)
			{
				return;
			}

			wfht = (barButtonItemInsertTrack.Tag as WaveFormHitTest);
			MainWindow.Current.Dialogs.openFileDialog.Title = Localizer.Current.GetString(192308);
			MainWindow.Current.Dialogs.openFileDialog.Filter = MainWindow.Current.AudioFileFilter;
			MainWindow.Current.Dialogs.openFileDialog.Multiselect = false;

			if (DialogResult.OK == MainWindow.Current.Dialogs.openFileDialog.ShowDialog(popupContainerEditEvents.IsPopupOpen ? popupContainerControlEvents : this))
			{
				// A length of -1 seconds is passed, and the file is accepted only when it yields a
				// track name and counts as an audio file.
				MediaEntry entry = new MediaEntry(MainWindow.Current.Dialogs.openFileDialog.FileName, Path.GetFileNameWithoutExtension(MainWindow.Current.Dialogs.openFileDialog.FileName), TimeSpan.FromSeconds(-1d));

				if (entry != null && entry.Trackname != null && entry.IsAudioFile)
				{
					// The hit position is snapped with AdjustPosition and used as both old and new
					// position, so an existing event of the same entry position is replaced.
					long position = PlayerHelper.AdjustPosition(playerStream, wfht.Position);
					AddEventEntry(position, position, TrackEventType.TrackInsert, entry, true);

					if (popupContainerEditEvents.IsPopupOpen)
					{
						// The tree list is rebuilt only when visible; it is refilled from
						// currentEntry on each open anyway.
						PopulateTreeList();
					}
				}
			}

			// The Tag is cleared after use so a stale hit test cannot drive a later click.
			barButtonItemInsertTrack.Tag = null;
		}

		/// <summary>
		/// Same flow as inserting a track, but the event data stored is the playlist's file name
		/// string. The dialog's title and filter are not set here.
		/// </summary>
		private void barButtonItemInsertPlaylist_ItemClick(object sender, ItemClickEventArgs e)
		{
			WaveFormHitTest wfht;

			if (popupContainerEditEvents.IsPopupOpen)
			{
				wfht = new WaveFormHitTest();
				wfht.HitObjectType = WaveFormHitTest.WaveFormObjectType.UpperHalf;
				wfht.Position = TrackPosition;
				barButtonItemInsertPlaylist.Tag = wfht;
			}

			if (MainWindow.Current.Dialogs == null || barButtonItemInsertPlaylist.Tag == null || eventsLocked)
			{
				return;
			}

			wfht = (barButtonItemInsertPlaylist.Tag as WaveFormHitTest);

			if (DialogResult.OK == MainWindow.Current.Dialogs.openPlaylistDialog.ShowDialog(popupContainerEditEvents.IsPopupOpen ? popupContainerControlEvents : this))
			{
				MediaEntry entry = new MediaEntry(MainWindow.Current.Dialogs.openPlaylistDialog.FileName, Path.GetFileNameWithoutExtension(MainWindow.Current.Dialogs.openPlaylistDialog.FileName), TimeSpan.FromSeconds(-1d));

				if (entry != null && entry.IsEmbeddedPlaylist)
				{
					long position = PlayerHelper.AdjustPosition(playerStream, wfht.Position);
					AddEventEntry(position, position, TrackEventType.PlaylistInsert, entry.Filename, true);

					if (popupContainerEditEvents.IsPopupOpen)
					{
						PopulateTreeList();
					}
				}
			}

			barButtonItemInsertPlaylist.Tag = null;
		}

		/// <summary>
		/// Stores the player's current Tempo as the event value without any dialog. Unlike the file
		/// inserts, it does not require MainWindow dialogs.
		/// </summary>
		private void barButtonItemInsertTempo_ItemClick(object sender, ItemClickEventArgs e)
		{
			WaveFormHitTest wfht;

			if (popupContainerEditEvents.IsPopupOpen)
			{
				wfht = new WaveFormHitTest();
				wfht.HitObjectType = WaveFormHitTest.WaveFormObjectType.UpperHalf;
				wfht.Position = TrackPosition;
				barButtonItemInsertTempo.Tag = wfht;
			}

			if (barButtonItemInsertTempo.Tag == null || eventsLocked)
			{
				return;
			}

			wfht = (barButtonItemInsertTempo.Tag as WaveFormHitTest);
			long position = PlayerHelper.AdjustPosition(playerStream, wfht.Position);
			AddEventEntry(position, position, TrackEventType.TempoChange, Tempo, true);

			if (popupContainerEditEvents.IsPopupOpen)
			{
				PopulateTreeList();
			}

			barButtonItemInsertTempo.Tag = null;
		}

		private void barButtonItemInsertCommand_ItemClick(object sender, ItemClickEventArgs e)
		{
			WaveFormHitTest wfht;

			if (popupContainerEditEvents.IsPopupOpen)
			{
				wfht = new WaveFormHitTest();
				wfht.HitObjectType = WaveFormHitTest.WaveFormObjectType.UpperHalf;
				wfht.Position = TrackPosition;
				barButtonItemInsertCommand.Tag = wfht;
			}

			if (barButtonItemInsertCommand.Tag == null || eventsLocked)
			{
				return;
			}

			wfht = (barButtonItemInsertCommand.Tag as WaveFormHitTest);

			// The command builder starts empty. An empty or null command string adds no event.
			using (ControlCommandBuilder ccf = new ControlCommandBuilder(string.Empty))
			{
				if (DialogResult.OK == ccf.ShowDialog(popupContainerEditEvents.IsPopupOpen ? popupContainerControlEvents : this))
				{
					string ccstr = ccf.ControlCommandString;

					if (!string.IsNullOrEmpty(ccstr))
					{
						long position = PlayerHelper.AdjustPosition(playerStream, wfht.Position);
						AddEventEntry(position, position, TrackEventType.ExecuteCommand, ccstr, true);

						if (popupContainerEditEvents.IsPopupOpen)
						{
							PopulateTreeList();
						}
					}
				}
			}

			barButtonItemInsertCommand.Tag = null;
		}

		/// <summary>
		/// Acts only on a marker hit whose name starts with one of the five event prefixes, so
		/// other waveform markers are left alone. The matching EventEntry is looked up by the hit
		/// position converted to seconds.
		/// </summary>
		private void barButtonItemRemoveEvent_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (barButtonItemRemoveEvent.Tag != null && currentEntry != null)
			{
				WaveFormHitTest wfht = barButtonItemRemoveEvent.Tag as WaveFormHitTest;

				if (wfht.HitObjectType == WaveFormHitTest.WaveFormObjectType.Marker)
				{
					string veventname = wfht.HitObject as string;
					EventEntry ee = currentEntry.GetEventEntry(Bass.BASS_ChannelBytes2Seconds(playerStream, wfht.Position));

					if (veventname.StartsWith(Localizer.Current.GetString(244916)) || veventname.StartsWith(Localizer.Current.GetString(244926)) || veventname.StartsWith(Localizer.Current.GetString(244936)) || veventname.StartsWith(Localizer.Current.GetString(244946)) || veventname.StartsWith(Localizer.Current.GetString(244956)))
					{
						if (ee != null)
						{
							RemoveEventEntry(wfht.Position, ee.EventType, true);

							if (popupContainerEditEvents.IsPopupOpen)
							{
								PopulateTreeList();
							}
						}
					}
				}

				barButtonItemRemoveEvent.Tag = null;
			}
		}

		private void barButtonItemRemoveAllEvents_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (currentEntry != null)
			{
				// Walks backwards because RemoveEventEntry can delete from the same list, and
				// descending indices stay valid as items disappear.
				for (int i = currentEntry.GetEventEntryCount() - 1; i >= 0; i--)
				{
					EventEntry ee = currentEntry.GetEventEntry(i);
					long position = Bass.BASS_ChannelSeconds2Bytes(playerStream, ee.Position);
					double fixedposition = Bass.BASS_ChannelBytes2Seconds(playerStream, PlayerHelper.AdjustPosition(playerStream, position));

					// The stored position is snapped to the AdjustPosition result before removal.
					if (ee.Position != fixedposition)
					{
						ee.Position = fixedposition;
					}

					RemoveEventEntry(position, ee.EventType, true);
				}
			}

			// After removing entry by entry, every sync event of each event kind is swept over the
			// full range. Four kinds use a lower bound of -1, while commands use long.MinValue.
			RemoveAllSyncEvents(-1, long.MaxValue, SyncEventType.TrackInsert);
			RemoveAllSyncEvents(-1, long.MaxValue, SyncEventType.PlaylistInsert);
			RemoveAllSyncEvents(-1, long.MaxValue, SyncEventType.FXChange);
			RemoveAllSyncEvents(-1, long.MaxValue, SyncEventType.TempoChange);
			RemoveAllSyncEvents(long.MinValue, long.MaxValue, SyncEventType.ExecuteCommand);

			if (WaveFormControl != null)
			{
				foreach (string mname in WaveFormControl.GetMarkers())
				{
					// Any remaining markers whose names carry an event prefix are dropped, then
					// the bottom view is redrawn unconditionally.
					if (mname.StartsWith(Localizer.Current.GetString(244916)) || mname.StartsWith(Localizer.Current.GetString(244926)) || mname.StartsWith(Localizer.Current.GetString(244936)) || mname.StartsWith(Localizer.Current.GetString(244946)) || mname.StartsWith(Localizer.Current.GetString(244956)))
					{
						WaveFormControl.RemoveMarker(mname);
					}
				}

				RedrawBottom();
			}

			if (currentEntry != null)
			{
				// Finally the entry's list is emptied outright, which covers anything left when
				// canStoreEvents blocked the per-entry removal.
				currentEntry.ClearAllEventEntries(true);

				if (popupContainerEditEvents.IsPopupOpen)
				{
					PopulateTreeList();
				}
			}
		}

		/// <summary>
		/// Rebuilds the events tree between BeginUnboundLoad and EndUnboundLoad. Nodes are always
		/// cleared but refilled only with a current entry and unlocked events. Each node's Tag
		/// holds its EventEntry, which the editors below rely on.
		/// </summary>
		private void PopulateTreeList()
		{
			treeListEvents.BeginUnboundLoad();
			treeListEvents.ClearNodes();

			if (currentEntry != null && !eventsLocked)
			{
				for (int i = currentEntry.GetEventEntryCount(), j = 0; j < i; j++)
				{
					EventEntry ee = currentEntry.GetEventEntry(j);

					// Entries at a negative position, such as -1, are kept in the list but not
					// shown.
					if (ee.Position >= 0d)
					{
						object displayValue = ee.Data;

						// FX data is a boxed int from 0 to 9, shown as a localized name; any other
						// value shows like 0. treeListEvents_ValidateEditor holds the reverse
						// table, and the two must stay in the same order.
						if (ee.EventType == TrackEventType.FXChange)
						{
							switch ((int)ee.Data)
							{
							case 0:
								displayValue = Localizer.Current.GetString(160090);
								break;
							case 1:
								displayValue = Localizer.Current.GetString(192206);
								break;
							case 2:
								displayValue = Localizer.Current.GetString(55018);
								break;
							case 3:
								displayValue = Localizer.Current.GetString(192218);
								break;
							case 4:
								displayValue = Localizer.Current.GetString(192236);
								break;
							case 5:
								displayValue = Localizer.Current.GetString(192244);
								break;
							case 6:
								displayValue = Localizer.Current.GetString(192254);
								break;
							case 7:
								displayValue = Localizer.Current.GetString(192270);
								break;
							case 8:
								displayValue = Localizer.Current.GetString(192282);
								break;
							case 9:
								displayValue = Localizer.Current.GetString(192294);
								break;
							default:
								displayValue = Localizer.Current.GetString(160090);
								break;
							}
						}

						// Track insert data may be a MediaEntry, shown by file name, or a plain
						// string, shown as is.
						if (ee.EventType == TrackEventType.TrackInsert && ee.Data is MediaEntry me)
						{
							displayValue = me.Filename;
						}

						treeListEvents.AppendNode(new object[] { ee.EventType, TimeSpan.FromSeconds(ee.Position), displayValue }, null, ee);
					}
				}
			}

			treeListEvents.EndUnboundLoad();
		}

		/// <summary>
		/// Picks a per-type editor only for the value column. Other columns, or nodes without an
		/// EventEntry, get null and fall back to the column's default editor.
		/// </summary>
		private void treeListEvents_GetCustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
		{
			RepositoryItem r = null;

			if (treeListEvents.FocusedNode != null && e.Node != null && e.Column != null && e.Column == treeListColumnValue)
			{
				EventEntry ee = e.Node.Tag as EventEntry;

				if (ee != null)
				{
					switch (ee.EventType)
					{
					case TrackEventType.TrackInsert:
						r = repositoryItemTrackEdit;
						break;
					case TrackEventType.PlaylistInsert:
						r = repositoryItemPlaylistEdit;
						break;
					case TrackEventType.TempoChange:
						r = repositoryItemTempoEdit;
						break;
					case TrackEventType.FXChange:
						r = repositoryItemFXEdit;
						break;
					case TrackEventType.ExecuteCommand:
						r = repositoryItemCommandEdit;
						break;
					}
				}
			}

			e.RepositoryItem = r;
		}

		private void treeListEvents_ValidateEditor(object sender, BaseContainerValidateEditorEventArgs e)
		{
			// Edits are never rejected; invalid input is coerced or kept raw instead.
			e.Valid = true;
			TreeListNode fn = treeListEvents.FocusedNode;

			if (fn != null && currentEntry != null)
			{
				EventEntry ee = fn.Tag as EventEntry;

				if (ee != null)
				{
					if (treeListEvents.FocusedColumn == treeListColumnPosition)
					{
						// The position editor delivers a DateTime, and only its
						// hour-to-millisecond part is used. Example: 00:03:25.500 becomes 205.5 s.
						// The event is then moved through AddEventEntry, without AdjustPosition
						// snapping.
						DateTime dt = (DateTime)e.Value;
						double position = new TimeSpan(0, dt.Hour, dt.Minute, dt.Second, dt.Millisecond).TotalSeconds;

						AddEventEntry(Bass.BASS_ChannelSeconds2Bytes(playerStream, ee.Position), Bass.BASS_ChannelSeconds2Bytes(playerStream, position), ee.EventType, ee.Data, true);
					}
					else if (treeListEvents.FocusedColumn == treeListColumnValue)
					{
						// nd starts as the raw edited value. A track path becomes a MediaEntry
						// only when it is a valid audio file; playlist paths and unmatched track
						// paths stay strings.
						object nd = e.Value;

						switch (ee.EventType)
						{
						case TrackEventType.TrackInsert:
							MediaEntry me = new MediaEntry(e.Value as string, Path.GetFileNameWithoutExtension(e.Value as string), TimeSpan.FromSeconds(-1d));

							if (me != null && me.Trackname != null && me.IsAudioFile)
							{
								nd = me;
							}
							break;
						case TrackEventType.TempoChange:
							nd = Convert.ToSingle(e.Value);
							break;
						case TrackEventType.FXChange:
							// Maps the localized FX name back to its index by string comparison;
							// any unmatched text becomes 0.
							switch (e.Value as string)
							{
							case string fx when fx.Equals(Localizer.Current.GetString(160090)):
								nd = 0;
								break;
							case string fx when fx.Equals(Localizer.Current.GetString(192206)):
								nd = 1;
								break;
							case string fx when fx.Equals(Localizer.Current.GetString(55018)):
								nd = 2;
								break;
							case string fx when fx.Equals(Localizer.Current.GetString(192218)):
								nd = 3;
								break;
							case string fx when fx.Equals(Localizer.Current.GetString(192236)):
								nd = 4;
								break;
							case string fx when fx.Equals(Localizer.Current.GetString(192244)):
								nd = 5;
								break;
							case string fx when fx.Equals(Localizer.Current.GetString(192254)):
								nd = 6;
								break;
							case string fx when fx.Equals(Localizer.Current.GetString(192270)):
								nd = 7;
								break;
							case string fx when fx.Equals(Localizer.Current.GetString(192282)):
								nd = 8;
								break;
							case string fx when fx.Equals(Localizer.Current.GetString(192294)):
								nd = 9;
								break;
							default:
								nd = 0;
								break;
							}
							break;
						case TrackEventType.ExecuteCommand:
							nd = (e.Value as string);
							break;
						}

						// The new data is written to the EventEntry and, if found at the same byte
						// position, to its sync event.
						ee.Data = nd;
						SyncEvent se = GetSyncEventByPosition(Bass.BASS_ChannelSeconds2Bytes(playerStream, ee.Position), PlayerHelper.TrackEventType2SyncEventType(ee.EventType));

						if (se != null)
						{
							se.EventValue = nd;
						}
					}
				}
			}
		}

		/// <summary>
		/// Opens the audio file dialog pre-filled with the cell's current path and its folder. On a
		/// valid audio file it sets the value, marks it modified, and closes the editor, which
		/// commits the value through treeListEvents_ValidateEditor.
		/// </summary>
		private void addressEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			ButtonEdit buttonEdit = sender as ButtonEdit;

			if (buttonEdit != null)
			{
				MainWindow.Current.Dialogs.openFileDialog.Title = Localizer.Current.GetString(192308);
				MainWindow.Current.Dialogs.openFileDialog.Filter = MainWindow.Current.AudioFileFilter;
				MainWindow.Current.Dialogs.openFileDialog.Multiselect = false;
				MainWindow.Current.Dialogs.openFileDialog.FileName = buttonEdit.EditValue as string;

				if (!string.IsNullOrEmpty(MainWindow.Current.Dialogs.openFileDialog.FileName))
				{
					MainWindow.Current.Dialogs.openFileDialog.InitialDirectory = Path.GetDirectoryName(MainWindow.Current.Dialogs.openFileDialog.FileName);
				}

				if (DialogResult.OK == MainWindow.Current.Dialogs.openFileDialog.ShowDialog(this))
				{
					MediaEntry entry = new MediaEntry(MainWindow.Current.Dialogs.openFileDialog.FileName, Path.GetFileNameWithoutExtension(MainWindow.Current.Dialogs.openFileDialog.FileName), TimeSpan.FromSeconds(-1d));

					if (entry != null && entry.Trackname != null && entry.IsAudioFile)
					{
						buttonEdit.EditValue = entry.Filename;
						buttonEdit.IsModified = true;
						treeListEvents.CloseEditor();
					}
				}
			}
		}

		/// <summary>
		/// Same as the track browse button but for playlists, accepting only files recognised as
		/// embedded playlists.
		/// </summary>
		private void playlistEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			ButtonEdit buttonEdit = sender as ButtonEdit;

			if (buttonEdit != null)
			{
				MainWindow.Current.Dialogs.openPlaylistDialog.FileName = buttonEdit.EditValue as string;

				if (!string.IsNullOrEmpty(MainWindow.Current.Dialogs.openPlaylistDialog.FileName))
				{
					MainWindow.Current.Dialogs.openPlaylistDialog.InitialDirectory = Path.GetDirectoryName(MainWindow.Current.Dialogs.openPlaylistDialog.FileName);
				}

				if (DialogResult.OK == MainWindow.Current.Dialogs.openPlaylistDialog.ShowDialog(this))
				{
					MediaEntry entry = new MediaEntry(MainWindow.Current.Dialogs.openPlaylistDialog.FileName, Path.GetFileNameWithoutExtension(MainWindow.Current.Dialogs.openPlaylistDialog.FileName), TimeSpan.FromSeconds(-1d));

					if (entry != null && entry.IsEmbeddedPlaylist)
					{
						buttonEdit.EditValue = entry.Filename;
						buttonEdit.IsModified = true;
						treeListEvents.CloseEditor();
					}
				}
			}
		}

		private void memoEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			MemoExEdit memoEdit = sender as MemoExEdit;

			// Reacts only to the button whose Tag equals the localized command string, and seeds
			// the builder with the focused node's current value.
			if (memoEdit != null && (e.Button.Tag as string) == Localizer.Current.GetString(5966))
			{
				using (ControlCommandBuilder ccf = new ControlCommandBuilder(treeListEvents.FocusedNode.GetValue(treeListColumnValue) as string))
				{
					if (ccf.ShowDialog(this) == DialogResult.OK)
					{
						memoEdit.EditValue = ccf.ControlCommandString;
						memoEdit.IsModified = true;
						treeListEvents.CloseEditor();
					}
				}
			}
		}
		#endregion
	}
}
