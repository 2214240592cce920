/*
 * Drives the tagger's main ribbon window: file and view commands, the quick monitor player, the
 * master level meter, the clock and the PFL player window. Ribbon buttons and the explorer
 * settings stay in step in both directions: the properties push button states to the active
 * Explorer, and UpdateRibbon pulls them back when the active MDI child changes. The monitor player
 * (dPlayer) is started and stopped by the DoQuickMonitor methods, and a one-second clock loop
 * refreshes its progress bar and time caption through UpdateClock on the UI thread. The level
 * meter attaches an effect to the mixer stream when started; LevelTimer_Tick reads it until
 * LevelMeter_Stop removes it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Alerter;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using ProppFrexx.Properties;
using ProppFrexx.UI;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Nfx;
using Un4seen.Bass.AddOn.Tags;
using AO;

namespace ProppFrexx
{
	public partial class ProppFrexx_Tagger : RibbonForm
	{
		/// <summary>
		/// Passed as the effect type to BASS_ChannelSetFX on the mixer stream; the handle it
		/// returns is kept in PPz.
		/// </summary>
		private const int PeakLevelMeterFxType = 0x20420;

		private void CloseExplorer_ItemClick(object sender, ItemClickEventArgs e)
		{
			Explorer currentExplorer = CurrentExplorer;
			if (currentExplorer != null)
			{
				currentExplorer.Close();
				currentExplorer.Dispose();
			}
		}

		private void SaveAll_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Each explorer saves its own data first; media libraries are then saved one by one.
			this.Cursor = Cursors.WaitCursor;
			foreach (Explorer openExplorer in OpenExplorers)
			{
				openExplorer.SaveAll();
			}
			bool saveFailed = false;
			try
			{
				foreach (MediaLibrary value in xP.Ga.Libraries.Values)
				{
					// The inner try lets one failing library be reported while the loop goes on
					// with the rest.
					try
					{
						if (value.IsModified && value.IsAutoSaveSupported && !value.Save())
						{
							saveFailed = true;
							XtraMessageBox.Show(this, value.Name + Environment.NewLine + value.LastSaveException, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
					catch (Exception ex)
					{
						saveFailed = true;
						XtraMessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
			catch (Exception ex)
			{
				saveFailed = true;
				XtraMessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			// The save button is disabled only when no library save failed, so a failure leaves it
			// available for another try.
			if (!saveFailed)
			{
				barButtonItem13.Enabled = false;
			}
			this.Cursor = Cursors.Default;
		}

		private void Options_ItemClick(object sender, ItemClickEventArgs e)
		{
			using (OptionDialog optionDialog = new OptionDialog())
			{
				if (optionDialog.ShowDialog(this) == DialogResult.OK)
				{
					Application.DoEvents();
					UpdateConfig(false);
				}
			}
			// Local shares are refreshed whether the dialog was confirmed or cancelled.
			ShareCollection.RefreshLocalShares();
		}

		private void Exit_ItemClick(object sender, ItemClickEventArgs e)
		{
			Close();
		}

		private void IgnoredEvent(object sender, EventArgs e)
		{
		}

		private void UpdateRibbonStyleChecks(object sender, EventArgs e)
		{
			// Shows a check only on the item whose number matches the stored RibbonStyle code,
			// using the same 0 to 5 numbering that RibbonStyle_ItemClick writes.
			barCheckItem2.Checked = xP.Ga.AppConfig.RibbonStyle == 0;
			barCheckItem3.Checked = xP.Ga.AppConfig.RibbonStyle == 1;
			barCheckItem4.Checked = xP.Ga.AppConfig.RibbonStyle == 2;
			barCheckItem5.Checked = xP.Ga.AppConfig.RibbonStyle == 3;
			barCheckItem6.Checked = xP.Ga.AppConfig.RibbonStyle == 4;
			barCheckItem7.Checked = xP.Ga.AppConfig.RibbonStyle == 5;
		}

		private void RibbonStyle_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Items without a Tag are ignored; a Tag that matches none of the known strings falls
			// through to the default style with code 0.
			if (e.Item.Tag == null)
			{
				return;
			}
			string style = e.Item.Tag.ToString();
			if (style == AO.ON.bbQ(278588))
			{
				xP.Ga.AppConfig.RibbonStyle = 1;
				ribbonControl1.RibbonStyle = RibbonControlStyle.Office2007;
			}
			else if (style == AO.ON.bbQ(278612))
			{
				xP.Ga.AppConfig.RibbonStyle = 2;
				ribbonControl1.RibbonStyle = RibbonControlStyle.Office2010;
			}
			else if (style == AO.ON.bbQ(278636))
			{
				xP.Ga.AppConfig.RibbonStyle = 3;
				ribbonControl1.RibbonStyle = RibbonControlStyle.Office2013;
			}
			else if (style == AO.ON.bbQ(278660))
			{
				xP.Ga.AppConfig.RibbonStyle = 4;
				ribbonControl1.RibbonStyle = RibbonControlStyle.MacOffice;
			}
			else if (style == AO.ON.bbQ(278682))
			{
				xP.Ga.AppConfig.RibbonStyle = 5;
				ribbonControl1.RibbonStyle = RibbonControlStyle.TabletOffice;
			}
			else
			{
				xP.Ga.AppConfig.RibbonStyle = 0;
				ribbonControl1.RibbonStyle = RibbonControlStyle.Default;
			}
			// The application icon is shown only with the Office2007 style and cleared for every
			// other style.
			if (ribbonControl1.RibbonStyle == RibbonControlStyle.Office2007)
			{
				ribbonControl1.ApplicationIcon = ProppFrexx.Properties.Resources.PFTAG;
			}
			else
			{
				ribbonControl1.ApplicationIcon = null;
			}
		}

		private void FilterEnabled_ItemClick(object sender, ItemClickEventArgs e)
		{
			// One check item both turns filtering on or off and enables or disables the date
			// editor.
			FilterEnabled = (pFilterDate.Enabled = barCheckItem1.Checked);
		}

		private void FilterDate_EditValueChanged(object sender, EventArgs e)
		{
			// Values that are not a DateTime, such as an emptied editor, leave the current filter
			// date unchanged.
			if (pFilterDate.EditValue is DateTime)
			{
				FilterLessDate = (DateTime)pFilterDate.EditValue;
			}
		}

		private void About_ItemClick(object sender, ItemClickEventArgs e)
		{
			using (About about = new About())
			{
				about.wGo.Visible = true;
				about.StartPosition = FormStartPosition.CenterParent;
				about.ShowMemory();
				about.ShowDialog(this);
			}
		}

		private void DockManager_ActivePanelChanged(object sender, ActivePanelChangedEventArgs e)
		{
		}

		private void DockPanel_ClosingPanel(object sender, DockPanelCancelEventArgs e)
		{
			// Always cancelling means dock panels cannot be closed by the user.
			e.Cancel = true;
		}

		private void DockPanel_Initialize(object sender, DockPanelEventArgs e)
		{
			// Panels whose caption starts with the given prefix get a fixed caption and lose their
			// close button.
			if (e.Panel != null && e.Panel.Text.StartsWith(AO.ON.bbQ(278710)))
			{
				e.Panel.Text = AO.ON.bbQ(278742);
				e.Panel.Options.ShowCloseButton = false;
			}
		}

		private void DockPanel_StartDocking(object sender, DockPanelCancelEventArgs e)
		{
			// While a floating panel is being docked, its key forwarding is removed; checking
			// KeyPreview first keeps the handler from being removed twice.
			if (e.Panel != null && e.Panel.FloatForm != null && e.Panel.FloatForm.KeyPreview)
			{
				e.Panel.FloatForm.KeyDown -= FloatForm_KeyDown;
				e.Panel.FloatForm.KeyPreview = false;
			}
		}

		private void DockPanel_EndDocking(object sender, EndDockingEventArgs e)
		{
			// Once the panel floats again, key presses in its float form are routed to the main
			// form; KeyPreview is used as the flag that the handler is already attached, so it is
			// never added twice.
			if (e.Panel != null && e.Panel.FloatForm != null && !e.Panel.FloatForm.KeyPreview)
			{
				e.Panel.FloatForm.KeyPreview = true;
				e.Panel.FloatForm.KeyDown += FloatForm_KeyDown;
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
		}

		private void FloatForm_KeyDown(object sender, KeyEventArgs e)
		{
			OnKeyDown(e);
		}

		public OutputMixer Output => mixer;

		public DirectPlayer MonitorPlayer => dPlayer;

		/// <summary>
		/// Each of these setters stores the state on its ribbon button and copies it to the active
		/// Explorer, if there is one; the button stays the source of truth.
		/// </summary>
		public bool AutoCollaps
		{
			get
			{
				return barButtonItem6.Down;
			}
			set
			{
				barButtonItem6.Down = value;
				if (CurrentExplorer != null)
				{
					CurrentExplorer.AutoCollaps = barButtonItem6.Down;
				}
			}
		}

		public bool ShowAllFiles
		{
			get
			{
				return barButtonItem7.Down;
			}
			set
			{
				barButtonItem7.Down = value;
				if (CurrentExplorer != null)
				{
					CurrentExplorer.ShowAllFiles = barButtonItem7.Down;
				}
				// The caption changes with the button state so it tells which file view is active.
				barButtonItem7.Caption = (barButtonItem7.Down ? AO.ON.bbQ(278822) : AO.ON.bbQ(278776));
			}
		}

		public bool ShowInfoPanel
		{
			get
			{
				return barButtonItem8.Down;
			}
			set
			{
				barButtonItem8.Down = value;
				if (CurrentExplorer != null)
				{
					CurrentExplorer.ShowFileInfo = barButtonItem8.Down;
				}
			}
		}

		public bool FilterEnabled
		{
			get
			{
				return FP9;
			}
			// Setting the flag pushes it, together with the current date, to every open Explorer
			// right away.
			set
			{
				FP9 = value;
				ApplyFilterToExplorers();
			}
		}

		public DateTime FilterLessDate
		{
			get
			{
				return OPb;
			}
			set
			{
				// Besides updating open explorers, the date is written to the configuration as the
				// last filter date.
				OPb = value;
				ApplyFilterToExplorers();
				xP.Ga.Config.LastFilterDate = OPb;
			}
		}

		private void ApplyFilterToExplorers()
		{
			foreach (Explorer openExplorer in OpenExplorers)
			{
				openExplorer.UpdateFilter(FP9, OPb);
			}
		}

		/// <summary>
		/// Can be called from any thread: off the UI thread it queues itself with BeginInvoke and
		/// returns, and a failing BeginInvoke is ignored.
		/// </summary>
		public void ShowAlertWindow(string caption, string text, int imageIdx)
		{
			if (base.IsDisposed)
			{
				return;
			}
			if (base.InvokeRequired)
			{
				try
				{
					BeginInvoke(new Action<string, string, int>(ShowAlertWindow), caption, text, imageIdx);
				}
				catch
				{
				}
			}
			else if (base.IsHandleCreated)
			{
				AlertInfo alertInfo = new AlertInfo(caption, text, imageCollectionLarge.Images[imageIdx]);
				alertControl1.Show(this, alertInfo);
			}
		}

		private void AutoCollaps_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Assigning the button's new state to the property runs the setter, which passes it on
			// to the active Explorer.
			AutoCollaps = barButtonItem6.Down;
		}

		private void ShowAllFiles_ItemClick(object sender, ItemClickEventArgs e)
		{
			ShowAllFiles = barButtonItem7.Down;
		}

		private void ShowInfoPanel_ItemClick(object sender, ItemClickEventArgs e)
		{
			ShowInfoPanel = barButtonItem8.Down;
		}

		private void InitExplorer_ItemClick(object sender, ItemClickEventArgs e)
		{
			CurrentExplorer?.InitExplorer();
		}

		private void RefreshFolder_ItemClick(object sender, ItemClickEventArgs e)
		{
			CurrentExplorer?.RefreshFolder();
		}

		private void MonitorEject_ItemClick(object sender, ItemClickEventArgs e)
		{
			// The monitor display is cleared even when no track is loaded.
			if (dPlayer.Track != null)
			{
				dPlayer.MONStop(eject: true);
			}
			barButtonItem2.Caption = string.Empty;
			barStaticItem2.Caption = string.Empty;
			barButtonItem2.Hint = AO.ON.bbQ(278854);
			barEditItem1.EditValue = 0;
		}

		private void MonitorPosition_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (dPlayer.Track != null)
			{
				// Converts the click position into a fraction of the bar's width: a click 50 px
				// into a 200 px wide bar gives 0.25, so a track of length 1,000,000 seeks to
				// 250,000.
				double num = (double)(MousePosition.X - barEditItem1.Links[0].ScreenBounds.Left) / (double)barEditItem1.Links[0].ScreenBounds.Width;
				dPlayer.TrackPosition = (long)((double)dPlayer.TrackLength * num);
			}
		}

		public void DoQuickMonitor(string file, bool startDirect)
		{
			if (!string.IsNullOrEmpty(file))
			{
				// Only files recognised as audio are passed on; others are ignored.
				MediaEntry mediaEntry = new MediaEntry(file, Path.GetFileNameWithoutExtension(file), TimeSpan.FromSeconds(-1.0));
				if (mediaEntry != null && mediaEntry.IsAudioFile)
				{
					DoQuickMonitor(mediaEntry, startDirect);
				}
			}
		}

		public void DoQuickMonitor(MediaEntry entry, bool startDirect)
		{
			if (entry == null)
			{
				return;
			}
			// Asking to monitor the track that is already playing stops it without ejecting, so
			// the same command toggles playback.
			if (!dPlayer.IsPlayingPaused && dPlayer.Track != null && dPlayer.Track.Filename.Equals(entry.Filename))
			{
				DoQuickMonitorStop(eject: false);
				return;
			}
			dPlayer.Track = entry;
			// When the player cannot open a source for the entry, the display is cleared and
			// nothing is started.
			if (!dPlayer.HasSource)
			{
				barEditItem1.EditValue = 0;
				barButtonItem2.Caption = string.Empty;
				barStaticItem2.Caption = string.Empty;
				barButtonItem2.Hint = AO.ON.bbQ(278854);
				return;
			}
			dPlayer.MONStart(startDirect);
			// If a direct start leaves the player still not playing, the track is ejected and the
			// display cleared, as if it had failed to load.
			if (startDirect && dPlayer.IsPlayingPaused)
			{
				dPlayer.MONStop(eject: true);
				barEditItem1.EditValue = 0;
				barButtonItem2.Caption = string.Empty;
				barStaticItem2.Caption = string.Empty;
				barButtonItem2.Hint = AO.ON.bbQ(278854);
				return;
			}
			// Without a direct start the track is started and stopped at once, which leaves it
			// loaded without playing.
			if (!startDirect)
			{
				dPlayer.MONStop(eject: false);
			}
			// A progress value above zero makes UpdateClock keep refreshing the bar and the
			// remaining time on its next tick.
			barEditItem1.EditValue = 1;
			barButtonItem2.Caption = entry.Trackname.Replace(AO.ON.bbQ(114), AO.ON.bbQ(232160));
			// Album artist, year and genre are each added with a separator only when the tags hold
			// a value; a missing tag object gives empty parts.
			barButtonItem2.Hint = string.Format(AO.ON.bbQ(278872), Un4seen.Bass.Utils.FixTimespan((float)entry.Duration.TotalSeconds, AO.ON.bbQ(245818)), (string.IsNullOrEmpty(entry.Album) ? string.Empty : entry.Album), (entry.TAGs == null || string.IsNullOrEmpty(entry.TAGs.albumartist)) ? string.Empty : (AO.ON.bbQ(15022) + entry.TAGs.albumartist), (entry.TAGs == null || string.IsNullOrEmpty(entry.TAGs.year)) ? string.Empty : (AO.ON.bbQ(15022) + entry.TAGs.year), (entry.TAGs == null || string.IsNullOrEmpty(entry.TAGs.genre)) ? string.Empty : (AO.ON.bbQ(15022) + entry.TAGs.genre));
			barStaticItem2.Caption = AO.ON.bbQ(278906) + Un4seen.Bass.Utils.FixTimespan(dPlayer.RemainingTime, AO.ON.bbQ(245818)) + AO.ON.bbQ(245040) + Un4seen.Bass.Utils.FixTimespan(dPlayer.TrackLengthSeconds, AO.ON.bbQ(245818));
		}

		/// <summary>
		/// Both overloads eject the monitor only when it holds the same file, for example before
		/// that file is changed or removed.
		/// </summary>
		public void DoQuickMonitorCheckAndEject(MediaEntry entry)
		{
			if (dPlayer.Track != null && entry != null && dPlayer.Track.Filename.Equals(entry.Filename))
			{
				DoQuickMonitorStop(eject: true);
			}
		}

		public void DoQuickMonitorCheckAndEject(string fileName)
		{
			if (dPlayer.Track != null && dPlayer.Track.Filename.Equals(fileName))
			{
				DoQuickMonitorStop(eject: true);
			}
		}

		public void DoQuickMonitorStop(bool eject)
		{
			dPlayer.MONStop(eject);
			// Resetting the bar to 0 makes UpdateClock switch it to -1 on its next tick and show
			// only the track length; only an eject also clears the captions.
			barEditItem1.EditValue = 0;
			if (eject)
			{
				barButtonItem2.Caption = string.Empty;
				barStaticItem2.Caption = string.Empty;
				barButtonItem2.Hint = AO.ON.bbQ(278854);
			}
		}

		public void DoQuickMonitorPause()
		{
			if (!dPlayer.IsPlayingPaused && dPlayer.Track != null)
			{
				dPlayer.MONPause(rewind: false);
				barEditItem1.EditValue = 0;
			}
		}

		public void DoQuickMonitorFastFwd()
		{
			if (dPlayer.HasSource)
			{
				dPlayer.MONFastFwd();
			}
		}

		public void DoQuickMonitorFastRwd()
		{
			if (dPlayer.HasSource)
			{
				dPlayer.MONFastRwd();
			}
		}

		/// <summary>
		/// Seeking is allowed only while the monitor is playing.
		/// </summary>
		public bool QuickMonitorCanSeek()
		{
			return !dPlayer.IsPlayingPaused;
		}

		public bool QuickMonitorHasSource()
		{
			return dPlayer.HasSource;
		}

		public bool QuickMonitorHasCDTrack()
		{
			if (dPlayer.Track != null && dPlayer.Track.TAGs != null && dPlayer.Track.TAGs.channelinfo.ctype == BASSChannelType.BASS_CTYPE_STREAM_CD)
			{
				return true;
			}
			return false;
		}

		private void LevelMeter_Start(object sender, EventArgs e)
		{
			// The effect handle is kept in PPz; UpdatePLM does nothing while it is 0.
			PPz = Bass.BASS_ChannelSetFX(mixer.MixerStream, (BASSFXType)PeakLevelMeterFxType, 0);
			timer1.Enabled = true;
			// The fader position is derived from the mixer volume, which MasterFader_ValueChanged
			// maps back by dividing by Maximum; a volume of 0.75 with a Maximum of 100 puts the
			// fader at 75.
			avFader1.Value = avFader1.Maximum * mixer.Volume;
		}

		private void LevelMeter_Stop(object sender, EventArgs e)
		{
			// The timer is stopped before the effect is removed, and PPz is reset to 0 so any
			// later UpdatePLM call returns at once.
			timer1.Enabled = false;
			if (PPz != 0)
			{
				try
				{
					Bass.BASS_ChannelRemoveFX(mixer.MixerStream, PPz);
				}
				catch
				{
				}
				PPz = 0;
			}
			// Both meters go back to zero and the clip indicators are cleared.
			dvQ.Value = 0;
			Nvk.Value = 0;
			xMW.BackColor = Color.Transparent;
			FM2.BackColor = Color.Transparent;
		}

		private void MasterFader_ValueChanged(object sender, AVFader.AVFaderValueEventArgs e)
		{
			mixer.Volume = (float)(avFader1.Value / avFader1.Maximum);
		}

		private void LevelTimer_Tick(object sender, EventArgs e)
		{
			UpdatePLM();
		}

		public void UpdatePLM()
		{
			if (PPz == 0)
			{
				return;
			}
			// When the effect parameters can be read, any non-zero peak replaces the shown levels;
			// if both peaks are zero, each level is halved per tick, so 0.8 falls to 0.4 and then
			// 0.2, and the meter drops gradually instead of all at once.
			if (Bass.BASS_FXGetParameters(PPz, KvA))
			{
				if (KvA.fPeak[0] != 0f || KvA.fPeak[1] != 0f)
				{
					plmStereoLevel[0] = KvA.fPeak[0];
					plmStereoLevel[1] = KvA.fPeak[1];
				}
				else
				{
					if (plmStereoLevel[0] > 0f)
					{
						plmStereoLevel[0] /= 2f;
					}
					else if (plmStereoLevel[0] < 0.0005f)
					{
						plmStereoLevel[0] = 0f;
					}
					if (plmStereoLevel[1] > 0f)
					{
						plmStereoLevel[1] /= 2f;
					}
					else if (plmStereoLevel[1] < 0.0005f)
					{
						plmStereoLevel[1] = 0f;
					}
				}
			}
			else
			{
				plmStereoLevel[0] = 0f;
				plmStereoLevel[1] = 0f;
			}
			// Levels are scaled by the mixer volume into a 0 to 32768 range: a peak of 0.5 at
			// volume 0.8 gives 13107.
			plmMono = mixer.Volume;
			plmChannelMap[0] = (int)(32768f * plmStereoLevel[0] * plmMono);
			plmChannelMap[1] = (int)(32768f * plmStereoLevel[1] * plmMono);
			dvQ.Value = plmChannelMap[0];
			Nvk.Value = plmChannelMap[1];
			// Above 32768 the channel indicator turns red, from 32022 up it turns orange, and
			// below that it goes back to transparent; the comparison before the transparent
			// assignment avoids setting the colour on every tick.
			if (plmChannelMap[0] > 32768)
			{
				xMW.BackColor = Color.Red;
			}
			else if (plmChannelMap[0] >= 32022)
			{
				xMW.BackColor = Color.Orange;
			}
			else if (xMW.BackColor != Color.Transparent)
			{
				xMW.BackColor = Color.Transparent;
			}
			if (plmChannelMap[1] > 32768)
			{
				FM2.BackColor = Color.Red;
			}
			else if (plmChannelMap[1] >= 32022)
			{
				FM2.BackColor = Color.Orange;
			}
			else if (FM2.BackColor != Color.Transparent)
			{
				FM2.BackColor = Color.Transparent;
			}
		}

		/// <summary>
		/// Cancels the token source and disposes it, ignoring errors from either step; the field is
		/// set to null in every case, so calling this again does nothing.
		/// </summary>
		private void StopClockTask()
		{
			if (TagAnalyzerCancellationTokenSource == null)
			{
				return;
			}
			try
			{
				if (TagAnalyzerCancellationTokenSource != null)
				{
					TagAnalyzerCancellationTokenSource.Cancel();
				}
			}
			catch
			{
			}
			try
			{
				TagAnalyzerCancellationTokenSource.Dispose();
			}
			catch
			{
			}
			finally
			{
				TagAnalyzerCancellationTokenSource = null;
			}
		}

		/// <summary>
		/// Runs off the UI thread: about once a second it queues UpdateClock with BeginInvoke, and
		/// checks the token both before and after sleeping so that no update is queued once
		/// cancellation was asked for.
		/// </summary>
		private void ClockLoop(CancellationToken token)
		{
			try
			{
				while (true)
				{
					if (token.IsCancellationRequested)
					{
						break;
					}
					Thread.Sleep(1000);
					if (!token.IsCancellationRequested)
					{
						BeginInvoke(new MethodInvoker(UpdateClock));
						continue;
					}
					break;
				}
			}
			catch
			{
			}
		}

		private void UpdateClock()
		{
			barStaticItem1.Caption = DateTime.Now.ToString(AO.ON.bbQ(278926));
			// The bar value acts as a small state flag: above 0 means it is being tracked, 0 means
			// just stopped or paused, and -1 means idle, so a stopped player is redrawn once and
			// then left alone.
			if (!dPlayer.IsPlayingPaused || (int)barEditItem1.EditValue > 0)
			{
				// The relative position is scaled to 0 to 10000: 0.375 gives 3750; a result of 0
				// is raised to 1 so the next tick still counts as being tracked.
				barEditItem1.EditValue = (int)(10000.0 * dPlayer.RelativeTrackPosition);
				if ((int)barEditItem1.EditValue == 0)
				{
					barEditItem1.EditValue = 1;
				}
				barStaticItem2.Caption = AO.ON.bbQ(278906) + Un4seen.Bass.Utils.FixTimespan(dPlayer.RemainingTime, AO.ON.bbQ(245818)) + AO.ON.bbQ(245040) + Un4seen.Bass.Utils.FixTimespan(dPlayer.TrackLengthSeconds, AO.ON.bbQ(245818));
			}
			else if (dPlayer.IsPlayingPaused && (int)barEditItem1.EditValue == 0)
			{
				// A value of -1 is matched by neither branch, so later ticks leave the display
				// unchanged until playback starts again.
				barEditItem1.EditValue = -1;
				if (dPlayer.Track != null)
				{
					barStaticItem2.Caption = AO.ON.bbQ(278982) + Un4seen.Bass.Utils.FixTimespan(dPlayer.TrackLengthSeconds, AO.ON.bbQ(245818));
				}
				else
				{
					barStaticItem2.Caption = string.Empty;
				}
			}
		}

		public Explorer CreateNewExplorer(string folder)
		{
			// The new Explorer becomes an MDI child of this form; only a non-empty folder is added
			// to the recently used folders.
			this.Cursor = Cursors.WaitCursor;
			Explorer explorer = new Explorer(folder);
			explorer.MdiParent = this;
			explorer.Show();
			if (!string.IsNullOrEmpty(folder))
			{
				xP.Ga.Config.AddMRUFolders(folder);
			}
			UpdateText();
			this.Cursor = Cursors.Default;
			return explorer;
		}

		public void UpdateText()
		{
			// The ribbon caption follows the active explorer's path and is empty when no Explorer
			// is active.
			ribbonControl1.ApplicationCaption = ((CurrentExplorer != null) ? CurrentExplorer.ExplorerPath : null);
			ribbonControl1.ApplicationDocumentCaption = AO.ON.bbQ(67112);
		}

		public void UpdateRibbon()
		{
			ribbonControl1.SuspendLayout();
			// Without an active Explorer the explorer commands are disabled and the toggle buttons
			// go back to their default states; otherwise they copy the explorer's settings.
			if (base.MdiChildren == null || base.MdiChildren.Length == 0 || CurrentExplorer == null)
			{
				barButtonItem4.Enabled = false;
				barButtonItem6.Down = true;
				barButtonItem7.Down = false;
				barButtonItem8.Down = true;
				barButtonItem9.Enabled = false;
				barButtonItem10.Enabled = false;
			}
			else
			{
				barButtonItem4.Enabled = true;
				barButtonItem6.Down = CurrentExplorer.AutoCollaps;
				barButtonItem7.Down = CurrentExplorer.ShowAllFiles;
				barButtonItem8.Down = CurrentExplorer.ShowFileInfo;
				barButtonItem9.Enabled = true;
				barButtonItem10.Enabled = true;
			}
			ribbonControl1.ResumeLayout(performLayout: true);
		}

		private void MdiChild_Changed(object sender, EventArgs e)
		{
			UpdateText();
			UpdateRibbon();
		}

		protected override void OnMdiChildActivate(EventArgs e)
		{
			base.OnMdiChildActivate(e);
			try
			{
				// After the base handling, a non-public instance property, looked up by name, is
				// set to null through reflection; any error from that is ignored.
				typeof(ProppFrexx_Tagger).InvokeMember(AO.ON.bbQ(279000), BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.SetProperty, null, this, new object[1]);
			}
			catch (Exception)
			{
			}
		}

		public Explorer CurrentExplorer
		{
			get
			{
				// Returns null both when no child is active and when the active child is not an
				// Explorer; any exception also gives null.
				try
				{
					if (ActiveMdiChild == null)
					{
						return null;
					}
					return ActiveMdiChild as Explorer;
				}
				catch
				{
					return null;
				}
			}
		}

		public List<Explorer> OpenExplorers
		{
			get
			{
				// A new list is built on every call, so it is a snapshot of the MDI children that
				// are Explorers at that moment.
				List<Explorer> list = new List<Explorer>();
				Form[] mdiChildren = MdiChildren;
				foreach (Form form in mdiChildren)
				{
					if (form is Explorer)
					{
						list.Add(form as Explorer);
					}
				}
				return list;
			}
		}

		public PFLPlayer PFLPlayer
		{
			get
			{
				// The player window is created lazily and created again if it has been disposed.
				if (nowPlaying == null || nowPlaying.IsDisposed)
				{
					CreatePFLPlayer();
				}
				return nowPlaying;
			}
		}

		private void CreatePFLPlayer()
		{
			if (nowPlaying == null || nowPlaying.IsDisposed)
			{
				// The form is shown so the stored location and size can be applied, then hidden
				// until it is needed; the current location and size are passed along with each
				// configuration key.
				nowPlaying = new PFLPlayer(Output, new Arguments(null));
				nowPlaying.Show();
				nowPlaying.DesktopLocation = new Point(xP.Ga.AppConfig._config.GetValue(AO.ON.bbQ(1554), AO.ON.bbQ(276382), nowPlaying.Location.X), xP.Ga.AppConfig._config.GetValue(AO.ON.bbQ(1554), AO.ON.bbQ(276406), nowPlaying.Location.Y));
				nowPlaying.Width = xP.Ga.AppConfig._config.GetValue(AO.ON.bbQ(1554), AO.ON.bbQ(276430), nowPlaying.DesktopBounds.Width);
				nowPlaying.Height = xP.Ga.AppConfig._config.GetValue(AO.ON.bbQ(1554), AO.ON.bbQ(276462), nowPlaying.DesktopBounds.Height);
				nowPlaying.Hide();
				nowPlaying.Opacity = 1.0;
			}
		}

		public bool IsPFLPlayerShown
		{
			get
			{
				if (nowPlaying != null)
				{
					return nowPlaying.Visible;
				}
				return false;
			}
			set
			{
				// Only false has an effect: it stops and hides the player; true is ignored, and
				// the ribbon button is resynced with the real visibility.
				if (!value)
				{
					if (nowPlaying != null && nowPlaying.Visible)
					{
						nowPlaying.PFLStop(); nowPlaying.Hide();
					}
					barButtonItem12.Down = IsPFLPlayerShown;
				}
			}
		}

		private void PFL_ItemClick(object sender, ItemClickEventArgs e)
		{
			_ = dockManager1.ActivePanel;
			// The click has already toggled the button; released stops the player, while pressed
			// lets the active Explorer start PFL and reports whether that worked.
			if (!barButtonItem12.Down)
			{
				if (nowPlaying != null)
				{
					nowPlaying.PFLStop(); nowPlaying.Hide();
				}
			}
			else if (CurrentExplorer != null)
			{
				barButtonItem12.Down = CurrentExplorer.DoPFL(fromStart: true);
				return;
			}
			// Without an active Explorer, the button is set back to match whether the player is
			// actually shown.
			barButtonItem12.Down = IsPFLPlayerShown;
		}

		public bool DoPFL(bool fromStart, MediaEntry track, IPFLEnabled player, TreeListNode node)
		{
			if (track == null)
			{
				return false;
			}
			if (nowPlaying == null || nowPlaying.IsDisposed)
			{
				CreatePFLPlayer();
			}
			// The player is always shown before the entry is loaded; the return value and the
			// ribbon button both follow its visibility.
			nowPlaying.Show(); nowPlaying.LoadEntry(track);
			barButtonItem12.Down = nowPlaying.Visible;
			return nowPlaying.Visible;
		}

		public bool DoPFLStop()
		{
			// With no player created there is nothing to stop, so the result is true.
			if (nowPlaying == null)
			{
				return true;
			}
			if (nowPlaying.Visible)
			{
				nowPlaying.PFLStop(); nowPlaying.Hide();
			}
			return !nowPlaying.Visible;
		}

		public void TrackBoardAdd(MediaEntry entry)
		{
			trackboard.TrackBoardAdd(entry);
		}

		private void SyncFolders_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (CurrentExplorer != null && folderBrowserDialog.ShowDialog(this) == DialogResult.OK && !string.IsNullOrEmpty(folderBrowserDialog.SelectedPath))
			{
				// The chosen folder is added to the recently used sync folders before it is
				// checked.
				xP.Ga.Config.AddMRUSyncFolders(folderBrowserDialog.SelectedPath, DateTime.MinValue);
				string explorerPath = CurrentExplorer.ExplorerPath;
				string selectedPath = folderBrowserDialog.SelectedPath;
				if (Directory.Exists(explorerPath) && Directory.Exists(selectedPath))
				{
					// A trailing separator is added before comparing, so that "C:\Music" and
					// "C:\Music2" are not taken as nested, while "C:\Music\Rock" inside "C:\Music"
					// is.
					string explorerDir = explorerPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, selectedDir = selectedPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
					// Syncing a folder with itself, a parent or a child is refused with a warning;
					// the dialog opens only for two separate existing folders.
					if (explorerDir.StartsWith(selectedDir) || selectedDir.StartsWith(explorerDir))
					{
						XtraMessageBox.Show(this, AO.ON.bbQ(279048), AO.ON.bbQ(279150), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
					else
					{
						using (SyncFolders syncFolders = new SyncFolders(explorerPath, selectedPath))
						{
							syncFolders.ShowDialog(this);
						}
					}
				}
				else
				{
					XtraMessageBox.Show(this, AO.ON.bbQ(279216), AO.ON.bbQ(279296), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
		}
	}
}
