using System;
using System.Drawing;
using System.Threading;
using Un4seen.Bass.AddOn.Tags;
using Un4seen.Bass.Misc;

namespace ProppFrexx
{
	// The state and steps the player hands to background tasks and to its UI thread.
	public partial class PFLPlayer
	{
		// Flashes the header a few times (SetBlink), then lets it be flashed again.
		private sealed class BackColorFlasher
		{
			public PFLPlayer player;
			public Color flashColor;

			public void RunFlashSequence()
			{
				try
				{
					// Six steps of 150 ms take about 0.9 s. The last step has i = 5, which is odd,
					// so the header ends on flashColor.
					for (int i = 0; i < 6; i++)
					{
						Color c = i % 2 == 0 ? Color.Orange : flashColor;
						player.Invoke(new Action(() => player.headerLabel.Appearance.BackColor = c));
						Thread.Sleep(150);
					}
				}
				catch
				{
				}
				// Outside the try, so it is reset even when Invoke throws.
				player.isRepeat = false;
			}
		}

		// Start: loads the streams in the background, then begins playback with them.
		private sealed class StartState
		{
			public PFLPlayer player;
			public WaveForm waveForm;
			public bool restartPlayback;
			public bool applyCue;

			public void LoadWaveFormSafely()
			{
				// The load must finish first, because its returned cue-in position is passed to
				// BeginPlayback.
				long cueInPos = player.LoadSourceStreams();
				player.BeginPlayback(waveForm, cueInPos, restartPlayback, applyCue);
			}
		}

		// Stream TAGs read while loading: shows them.
		private sealed class TagDisplayUpdater
		{
			public PFLPlayer player;
			public TAG_INFO tagInfo;
			public bool overwriteFromTags;

			public void ApplyTrackInfo()
			{
				// Drops a trailing ", ", so "Song, " becomes "Song".
				if (player.currentMedia.Title != null && player.currentMedia.Title.EndsWith(", "))
					player.currentMedia.Title = player.currentMedia.Title.Substring(0, player.currentMedia.Title.Length - 2);
				player.UpdateDisplay();
			}
		}

		// BeginPlayback's outcomes, shown on the UI thread.
		private sealed class BeginState
		{
			public PFLPlayer player;
			public bool cueAtIn;
			public bool autoPlay;

			public void ShowEmptyState()
			{
				player.ResetUiState();
				player.currentMedia = null;
			}

			public void ShowCueErrorState()
			{
				ShowEmptyState();
			}

			public void CueTrack()
			{
				player.UpdateDisplay();
				if (cueAtIn)
					player.SetCuePosition(player.CueInPosition);
				player.Status = PlayerStatus.Cued;
				if (autoPlay)
					player.Play();
			}
		}

		private sealed class ErrorDisplayUpdater
		{
			public BeginState owner;
			public Exception exception;

			public void ShowFailure()
			{
				owner.ShowEmptyState();
				ReportException(exception);
			}
		}

		// Loads the wave form of the loaded track in the background (display mode changed).
		private sealed class TrackDataRefresher
		{
			public PFLPlayer player;
			public bool replayGainRecalc;

			public void RefreshTrackData()
			{
				// LoadWaveForm may set replayGainRecalc through ref; peak analysis is queued only
				// then.
				player.LoadWaveForm(ref replayGainRecalc);
				if (replayGainRecalc)
					player.QueuePeakAnalysis();
			}
		}

		private sealed class BpmDetectionContext
		{
			public PFLPlayer player;
			public float bpm;

			public void ApplyBpm()
			{
				player.currentMedia.BPM = bpm;
				player.UpdateBpmDisplay();
			}
		}

		// A BASS sync of one of the player's sync events: handled off the BASS thread.
		private sealed class SyncCallbackContext
		{
			public PFLPlayer player;
			public int syncType;
			public int channel;
			public int syncParam;
			public SyncEvent syncEvent;

			public void HandleSync()
			{
				player.playerSyncProc(syncType, channel, syncParam, syncEvent);
			}
		}

		// Stream metadata changed while playing: shows the new title.
		private sealed class TagInfoDisplayUpdater
		{
			public PFLPlayer player;
			public TAG_INFO tagInfo;

			public void ApplyTagInfoToLabels()
			{
				// Nothing is loaded, so there is nothing to label.
				if (player.currentMedia == null)
					return;
				player.currentMedia.Title = tagInfo.title;
				player.currentMedia.Artist = tagInfo.artist;
				// Title and artist are always overwritten, but the album is kept when the new tag
				// has none.
				if (!string.IsNullOrEmpty(tagInfo.album))
					player.currentMedia.Album = tagInfo.album;
				player.UpdateDisplay();
			}
		}
	}
}
