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
			if (!saveFailed)
			{
				lvX.Enabled = false;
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
			av9.Checked = xP.Ga.AppConfig.RibbonStyle == 0;
			Qvb.Checked = xP.Ga.AppConfig.RibbonStyle == 1;
			cvz.Checked = xP.Ga.AppConfig.RibbonStyle == 2;
			oMA.Checked = xP.Ga.AppConfig.RibbonStyle == 3;
			TMI.Checked = xP.Ga.AppConfig.RibbonStyle == 4;
			nMT.Checked = xP.Ga.AppConfig.RibbonStyle == 5;
		}

		private void RibbonStyle_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (e.Item.Tag == null)
			{
				return;
			}
			string style = e.Item.Tag.ToString();
			if (style == AO.ON.bbQ(278588))
			{
				xP.Ga.AppConfig.RibbonStyle = 1;
				Vvd.RibbonStyle = RibbonControlStyle.Office2007;
			}
			else if (style == AO.ON.bbQ(278612))
			{
				xP.Ga.AppConfig.RibbonStyle = 2;
				Vvd.RibbonStyle = RibbonControlStyle.Office2010;
			}
			else if (style == AO.ON.bbQ(278636))
			{
				xP.Ga.AppConfig.RibbonStyle = 3;
				Vvd.RibbonStyle = RibbonControlStyle.Office2013;
			}
			else if (style == AO.ON.bbQ(278660))
			{
				xP.Ga.AppConfig.RibbonStyle = 4;
				Vvd.RibbonStyle = RibbonControlStyle.MacOffice;
			}
			else if (style == AO.ON.bbQ(278682))
			{
				xP.Ga.AppConfig.RibbonStyle = 5;
				Vvd.RibbonStyle = RibbonControlStyle.TabletOffice;
			}
			else
			{
				xP.Ga.AppConfig.RibbonStyle = 0;
				Vvd.RibbonStyle = RibbonControlStyle.Default;
			}
			if (Vvd.RibbonStyle == RibbonControlStyle.Office2007)
			{
				Vvd.ApplicationIcon = ProppFrexx.Properties.Resources.PFTAG;
			}
			else
			{
				Vvd.ApplicationIcon = null;
			}
		}

		private void FilterEnabled_ItemClick(object sender, ItemClickEventArgs e)
		{
			FilterEnabled = (cvM.Enabled = yvv.Checked);
		}

		private void FilterDate_EditValueChanged(object sender, EventArgs e)
		{
			if (cvM.EditValue is DateTime)
			{
				FilterLessDate = (DateTime)cvM.EditValue;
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
			e.Cancel = true;
		}

		private void DockPanel_Initialize(object sender, DockPanelEventArgs e)
		{
			if (e.Panel != null && e.Panel.Text.StartsWith(AO.ON.bbQ(278710)))
			{
				e.Panel.Text = AO.ON.bbQ(278742);
				e.Panel.Options.ShowCloseButton = false;
			}
		}

		private void DockPanel_StartDocking(object sender, DockPanelCancelEventArgs e)
		{
			if (e.Panel != null && e.Panel.FloatForm != null && e.Panel.FloatForm.KeyPreview)
			{
				e.Panel.FloatForm.KeyDown -= FloatForm_KeyDown;
				e.Panel.FloatForm.KeyPreview = false;
			}
		}

		private void DockPanel_EndDocking(object sender, EndDockingEventArgs e)
		{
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

		public OutputMixer Output => fPw;

		public DirectPlayer MonitorPlayer => WP1;

		public bool AutoCollaps
		{
			get
			{
				return Lv3.Down;
			}
			set
			{
				Lv3.Down = value;
				if (CurrentExplorer != null)
				{
					CurrentExplorer.AutoCollaps = Lv3.Down;
				}
			}
		}

		public bool ShowAllFiles
		{
			get
			{
				return TvF.Down;
			}
			set
			{
				TvF.Down = value;
				if (CurrentExplorer != null)
				{
					CurrentExplorer.ShowAllFiles = TvF.Down;
				}
				TvF.Caption = (TvF.Down ? AO.ON.bbQ(278822) : AO.ON.bbQ(278776));
			}
		}

		public bool ShowInfoPanel
		{
			get
			{
				return Dvn.Down;
			}
			set
			{
				Dvn.Down = value;
				if (CurrentExplorer != null)
				{
					CurrentExplorer.ShowFileInfo = Dvn.Down;
				}
			}
		}

		public bool FilterEnabled
		{
			get
			{
				return FP9;
			}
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
				AlertInfo alertInfo = new AlertInfo(caption, text, Mv2.Images[imageIdx]);
				wvw.Show(this, alertInfo);
			}
		}

		private void AutoCollaps_ItemClick(object sender, ItemClickEventArgs e)
		{
			AutoCollaps = Lv3.Down;
		}

		private void ShowAllFiles_ItemClick(object sender, ItemClickEventArgs e)
		{
			ShowAllFiles = TvF.Down;
		}

		private void ShowInfoPanel_ItemClick(object sender, ItemClickEventArgs e)
		{
			ShowInfoPanel = Dvn.Down;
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
			if (WP1.Track != null)
			{
				WP1.MONStop(eject: true);
			}
			VvH.Caption = string.Empty;
			Fv6.Caption = string.Empty;
			VvH.Hint = AO.ON.bbQ(278854);
			Ovf.EditValue = 0;
		}

		private void MonitorPosition_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (WP1.Track != null)
			{
				double num = (double)(MousePosition.X - Ovf.Links[0].ScreenBounds.Left) / (double)Ovf.Links[0].ScreenBounds.Width;
				WP1.TrackPosition = (long)((double)WP1.TrackLength * num);
			}
		}

		public void DoQuickMonitor(string file, bool startDirect)
		{
			if (!string.IsNullOrEmpty(file))
			{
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
			if (!WP1.IsPlayingPaused && WP1.Track != null && WP1.Track.Filename.Equals(entry.Filename))
			{
				DoQuickMonitorStop(eject: false);
				return;
			}
			WP1.Track = entry;
			if (!WP1.HasSource)
			{
				Ovf.EditValue = 0;
				VvH.Caption = string.Empty;
				Fv6.Caption = string.Empty;
				VvH.Hint = AO.ON.bbQ(278854);
				return;
			}
			WP1.MONStart(startDirect);
			if (startDirect && WP1.IsPlayingPaused)
			{
				WP1.MONStop(eject: true);
				Ovf.EditValue = 0;
				VvH.Caption = string.Empty;
				Fv6.Caption = string.Empty;
				VvH.Hint = AO.ON.bbQ(278854);
				return;
			}
			if (!startDirect)
			{
				WP1.MONStop(eject: false);
			}
			Ovf.EditValue = 1;
			VvH.Caption = entry.Trackname.Replace(AO.ON.bbQ(114), AO.ON.bbQ(232160));
			VvH.Hint = string.Format(AO.ON.bbQ(278872), Un4seen.Bass.Utils.FixTimespan((float)entry.Duration.TotalSeconds, AO.ON.bbQ(245818)), (string.IsNullOrEmpty(entry.Album) ? string.Empty : entry.Album), (entry.TAGs == null || string.IsNullOrEmpty(entry.TAGs.albumartist)) ? string.Empty : (AO.ON.bbQ(15022) + entry.TAGs.albumartist), (entry.TAGs == null || string.IsNullOrEmpty(entry.TAGs.year)) ? string.Empty : (AO.ON.bbQ(15022) + entry.TAGs.year), (entry.TAGs == null || string.IsNullOrEmpty(entry.TAGs.genre)) ? string.Empty : (AO.ON.bbQ(15022) + entry.TAGs.genre));
			Fv6.Caption = AO.ON.bbQ(278906) + Un4seen.Bass.Utils.FixTimespan(WP1.RemainingTime, AO.ON.bbQ(245818)) + AO.ON.bbQ(245040) + Un4seen.Bass.Utils.FixTimespan(WP1.TrackLengthSeconds, AO.ON.bbQ(245818));
		}

		public void DoQuickMonitorCheckAndEject(MediaEntry entry)
		{
			if (WP1.Track != null && entry != null && WP1.Track.Filename.Equals(entry.Filename))
			{
				DoQuickMonitorStop(eject: true);
			}
		}

		public void DoQuickMonitorCheckAndEject(string fileName)
		{
			if (WP1.Track != null && WP1.Track.Filename.Equals(fileName))
			{
				DoQuickMonitorStop(eject: true);
			}
		}

		public void DoQuickMonitorStop(bool eject)
		{
			WP1.MONStop(eject);
			Ovf.EditValue = 0;
			if (eject)
			{
				VvH.Caption = string.Empty;
				Fv6.Caption = string.Empty;
				VvH.Hint = AO.ON.bbQ(278854);
			}
		}

		public void DoQuickMonitorPause()
		{
			if (!WP1.IsPlayingPaused && WP1.Track != null)
			{
				WP1.MONPause(rewind: false);
				Ovf.EditValue = 0;
			}
		}

		public void DoQuickMonitorFastFwd()
		{
			if (WP1.HasSource)
			{
				WP1.MONFastFwd();
			}
		}

		public void DoQuickMonitorFastRwd()
		{
			if (WP1.HasSource)
			{
				WP1.MONFastRwd();
			}
		}

		public bool QuickMonitorCanSeek()
		{
			return !WP1.IsPlayingPaused;
		}

		public bool QuickMonitorHasSource()
		{
			return WP1.HasSource;
		}

		public bool QuickMonitorHasCDTrack()
		{
			if (WP1.Track != null && WP1.Track.TAGs != null && WP1.Track.TAGs.channelinfo.ctype == BASSChannelType.BASS_CTYPE_STREAM_CD)
			{
				return true;
			}
			return false;
		}

		private void LevelMeter_Start(object sender, EventArgs e)
		{
			PPz = Bass.BASS_ChannelSetFX(fPw.MixerStream, (BASSFXType)PeakLevelMeterFxType, 0);
			ovO.Enabled = true;
			bv4.Value = bv4.Maximum * fPw.Volume;
		}

		private void LevelMeter_Stop(object sender, EventArgs e)
		{
			ovO.Enabled = false;
			if (PPz != 0)
			{
				try
				{
					Bass.BASS_ChannelRemoveFX(fPw.MixerStream, PPz);
				}
				catch
				{
				}
				PPz = 0;
			}
			dvQ.Value = 0;
			Nvk.Value = 0;
			xMW.BackColor = Color.Transparent;
			FM2.BackColor = Color.Transparent;
		}

		private void MasterFader_ValueChanged(object sender, AVFader.AVFaderValueEventArgs e)
		{
			fPw.Volume = (float)(bv4.Value / bv4.Maximum);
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
			if (Bass.BASS_FXGetParameters(PPz, KvA))
			{
				if (KvA.fPeak[0] != 0f || KvA.fPeak[1] != 0f)
				{
					MvI[0] = KvA.fPeak[0];
					MvI[1] = KvA.fPeak[1];
				}
				else
				{
					if (MvI[0] > 0f)
					{
						MvI[0] /= 2f;
					}
					else if (MvI[0] < 0.0005f)
					{
						MvI[0] = 0f;
					}
					if (MvI[1] > 0f)
					{
						MvI[1] /= 2f;
					}
					else if (MvI[1] < 0.0005f)
					{
						MvI[1] = 0f;
					}
				}
			}
			else
			{
				MvI[0] = 0f;
				MvI[1] = 0f;
			}
			Pvm = fPw.Volume;
			OvT[0] = (int)(32768f * MvI[0] * Pvm);
			OvT[1] = (int)(32768f * MvI[1] * Pvm);
			dvQ.Value = OvT[0];
			Nvk.Value = OvT[1];
			if (OvT[0] > 32768)
			{
				xMW.BackColor = Color.Red;
			}
			else if (OvT[0] >= 32022)
			{
				xMW.BackColor = Color.Orange;
			}
			else if (xMW.BackColor != Color.Transparent)
			{
				xMW.BackColor = Color.Transparent;
			}
			if (OvT[1] > 32768)
			{
				FM2.BackColor = Color.Red;
			}
			else if (OvT[1] >= 32022)
			{
				FM2.BackColor = Color.Orange;
			}
			else if (FM2.BackColor != Color.Transparent)
			{
				FM2.BackColor = Color.Transparent;
			}
		}

		private void StopClockTask()
		{
			if (rPP == null)
			{
				return;
			}
			try
			{
				if (rPP != null)
				{
					rPP.Cancel();
				}
			}
			catch
			{
			}
			try
			{
				rPP.Dispose();
			}
			catch
			{
			}
			finally
			{
				rPP = null;
			}
		}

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
			nvl.Caption = DateTime.Now.ToString(AO.ON.bbQ(278926));
			if (!WP1.IsPlayingPaused || (int)Ovf.EditValue > 0)
			{
				Ovf.EditValue = (int)(10000.0 * WP1.RelativeTrackPosition);
				if ((int)Ovf.EditValue == 0)
				{
					Ovf.EditValue = 1;
				}
				Fv6.Caption = AO.ON.bbQ(278906) + Un4seen.Bass.Utils.FixTimespan(WP1.RemainingTime, AO.ON.bbQ(245818)) + AO.ON.bbQ(245040) + Un4seen.Bass.Utils.FixTimespan(WP1.TrackLengthSeconds, AO.ON.bbQ(245818));
			}
			else if (WP1.IsPlayingPaused && (int)Ovf.EditValue == 0)
			{
				Ovf.EditValue = -1;
				if (WP1.Track != null)
				{
					Fv6.Caption = AO.ON.bbQ(278982) + Un4seen.Bass.Utils.FixTimespan(WP1.TrackLengthSeconds, AO.ON.bbQ(245818));
				}
				else
				{
					Fv6.Caption = string.Empty;
				}
			}
		}

		public Explorer CreateNewExplorer(string folder)
		{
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
			Vvd.ApplicationCaption = ((CurrentExplorer != null) ? CurrentExplorer.ExplorerPath : null);
			Vvd.ApplicationDocumentCaption = AO.ON.bbQ(67112);
		}

		public void UpdateRibbon()
		{
			Vvd.SuspendLayout();
			if (base.MdiChildren == null || base.MdiChildren.Length == 0 || CurrentExplorer == null)
			{
				mvs.Enabled = false;
				Lv3.Down = true;
				TvF.Down = false;
				Dvn.Down = true;
				wvV.Enabled = false;
				Ivh.Enabled = false;
			}
			else
			{
				mvs.Enabled = true;
				Lv3.Down = CurrentExplorer.AutoCollaps;
				TvF.Down = CurrentExplorer.ShowAllFiles;
				Dvn.Down = CurrentExplorer.ShowFileInfo;
				wvV.Enabled = true;
				Ivh.Enabled = true;
			}
			Vvd.ResumeLayout(performLayout: true);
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
				if (nPv == null || nPv.IsDisposed)
				{
					CreatePFLPlayer();
				}
				return nPv;
			}
		}

		private void CreatePFLPlayer()
		{
			if (nPv == null || nPv.IsDisposed)
			{
				nPv = new PFLPlayer(Output, new Arguments(null));
				nPv.Show();
				nPv.DesktopLocation = new Point(xP.Ga.AppConfig._config.GetValue(AO.ON.bbQ(1554), AO.ON.bbQ(276382), nPv.Location.X), xP.Ga.AppConfig._config.GetValue(AO.ON.bbQ(1554), AO.ON.bbQ(276406), nPv.Location.Y));
				nPv.Width = xP.Ga.AppConfig._config.GetValue(AO.ON.bbQ(1554), AO.ON.bbQ(276430), nPv.DesktopBounds.Width);
				nPv.Height = xP.Ga.AppConfig._config.GetValue(AO.ON.bbQ(1554), AO.ON.bbQ(276462), nPv.DesktopBounds.Height);
				nPv.Hide();
				nPv.Opacity = 1.0;
			}
		}

		public bool IsPFLPlayerShown
		{
			get
			{
				if (nPv != null)
				{
					return nPv.Visible;
				}
				return false;
			}
			set
			{
				if (!value)
				{
					if (nPv != null && nPv.Visible)
					{
						nPv.PFLStop(); nPv.Hide();
					}
					gvN.Down = IsPFLPlayerShown;
				}
			}
		}

		private void PFL_ItemClick(object sender, ItemClickEventArgs e)
		{
			_ = Kv5.ActivePanel;
			if (!gvN.Down)
			{
				if (nPv != null)
				{
					nPv.PFLStop(); nPv.Hide();
				}
			}
			else if (CurrentExplorer != null)
			{
				gvN.Down = CurrentExplorer.DoPFL(fromStart: true);
				return;
			}
			gvN.Down = IsPFLPlayerShown;
		}

		public bool DoPFL(bool fromStart, MediaEntry track, IPFLEnabled player, TreeListNode node)
		{
			if (track == null)
			{
				return false;
			}
			if (nPv == null || nPv.IsDisposed)
			{
				CreatePFLPlayer();
			}
			nPv.Show(); nPv.LoadEntry(track);
			gvN.Down = nPv.Visible;
			return nPv.Visible;
		}

		public bool DoPFLStop()
		{
			if (nPv == null)
			{
				return true;
			}
			if (nPv.Visible)
			{
				nPv.PFLStop(); nPv.Hide();
			}
			return !nPv.Visible;
		}

		public void TrackBoardAdd(MediaEntry entry)
		{
			HMd.TrackBoardAdd(entry);
		}

		private void SyncFolders_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (CurrentExplorer != null && folderBrowserDialog.ShowDialog(this) == DialogResult.OK && !string.IsNullOrEmpty(folderBrowserDialog.SelectedPath))
			{
				xP.Ga.Config.AddMRUSyncFolders(folderBrowserDialog.SelectedPath, DateTime.MinValue);
				string explorerPath = CurrentExplorer.ExplorerPath;
				string selectedPath = folderBrowserDialog.SelectedPath;
				if (Directory.Exists(explorerPath) && Directory.Exists(selectedPath))
				{
					string explorerDir = explorerPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, selectedDir = selectedPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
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
