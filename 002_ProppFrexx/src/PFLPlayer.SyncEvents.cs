/*
 * Drives a deck's BPM display, its tap-tempo input and its cue buttons, and turns BASS sync
 * callbacks into actions on the form's thread. A periodic tick refreshes the LED from the analysed
 * BPM and ends a tap session after a few idle ticks. The LED mouse handlers switch between
 * tapping, a doubled or halved display, and the stored metadata BPM. Sync events are registered
 * with BASS under an integer ID that is also the key in activeSyncEvents. The callback looks the
 * event up by that ID and queues syncCallbackWorker through BeginInvoke. The cue handlers share
 * CuePointCurrent, localPosition, the cueing flag and the pending wlpCueSyncEvent with that
 * worker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Threading.Tasks;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.AddOn.Mix;
using Un4seen.Bass.AddOn.Tags;
using ProppFrexx.UI.Adapters;

 

namespace ProppFrexx
{
  public partial class PFLPlayer : XtraForm
  {
    #region Playback Rate
    private void tickLedClock()
    {
      // Nothing is refreshed while the BPM popup menu is open, so the value being edited there is
      // not overwritten.
      if (bpmMetaData == null || pmBPM.Opened)
        return;

      float adjBPM = bpmMetaData.BPM;

      // During a tap session each tick counts as idle time. AddTap resets tapCount on every
      // accepted tap, so five ticks without an accepted tap end the session.
      if (isTapping)
      {
        tapCount++;
        if (tapCount == 5)
          stopTapping();
        return;
      }

      // With the CC label shown, the LED holds the stored metadata BPM from Ctrl+right-click, so
      // analysed values must not replace it.
      if (lblEffects.Text == Strings.BPMLabelCC) 
        return;

      // A zero or negative BPM means no usable analysis; the gray colour also disables Export in
      // the popup menu.
      if (adjBPM <= 0)
      {
        ledClock1.ForeColor = Color.DarkGray;
        return;
      }

      //divide or multiply BPM once to get it within the BPM range
      if (adjBPM < config.AUDIO_BPMmin)
      {
        // The value is folded only once. With a range of 70 to 140, a BPM of 60 becomes 120 and
        // 160 becomes 80; a value still outside after one step is clamped to the nearest bound.
        adjBPM = adjBPM * 2;
        if (adjBPM > config.AUDIO_BPMmax)
          adjBPM = config.AUDIO_BPMmax;
      }
      else if (adjBPM > config.AUDIO_BPMmax)
      {
        adjBPM = adjBPM / 2;
        if (adjBPM < config.AUDIO_BPMmin)
          adjBPM = config.AUDIO_BPMmin;
      }
      if (ledClock1.ForeColor != Color.Red)
        ledClock1.ForeColor = Color.Red;

      // BPMMulti is 1, 2 or 0.5, so the LED shows the folded BPM as it is, doubled or halved.
      ledClock1.Number = adjBPM * BPMMulti;
      // Auto-export runs only when a usable BPM was calculated and the metadata has none yet, so
      // an existing stored BPM is never replaced this way.
      if (AutoCalcBPM && wlpMetaData != null && adjBPM >= 1f && wlpMetaData.BPM < 1f)
        miExportBPM_ItemClick(null, null);
    }

    private void miAutoCalcBPM_ItemClick(object sender, ItemClickEventArgs e)
    {
      AutoCalcBPM = miAutoCalcBPM.Checked;
    }

    private void miAutoSaveBPM_ItemClick(object sender, ItemClickEventArgs e)
    {
      AutoSaveBPM = miAutoSaveBPM.Checked;
    }

    /// <summary>
    /// Also called with null arguments from the tick, the BPM editor and after loading. It stores
    /// the LED value in the metadata and flags it for saving.
    /// </summary>
    private void miExportBPM_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (wlpMetaData != null && ledClock1.Number > 0)
      {
        // Only local files or finished downloads are written; live URL streams and embedded types
        // are skipped.
        if (!wlpMetaData.IsURL || wlpMetaData.IsDownload)
        {
          if (!wlpMetaData.IsEmbeddedType)
          {
            // The displayed number is passed through TranslateOriginalTempo before it is stored.
            wlpMetaData.BPM = (float)TranslateOriginalTempo(ledClock1.Number);
            saveMetaDatas |= SaveMetaDataType.SAVE_BPM;
            // Repaints the browser row so the new BPM shows at once.
            if (lstBrowserNode != null && lstBrowserNode.TreeList != null)
              lstBrowserNode.TreeList.RefreshNode(lstBrowserNode);
          }
        }
      }
    }

    private void pmBpmResult_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // When there is no source, the check stops before wlpMetaData is dereferenced. Streams,
      // undownloaded URLs and embedded types get no popup.
      if (!HasSource || wlpMetaData.IsURL && !wlpMetaData.IsDownload || wlpMetaData.IsEmbeddedType)
      {
        miExportBPM.Enabled = false;
        beWLPBPM.Enabled = false;
        miAutoCalcBPM.Enabled = true;
        miAutoSaveBPM.Enabled = true;

        e.Cancel = true;
        return;
      }

      miExportBPM.Caption = string.Format(Strings.BPMLabelExport, (float)TranslateOriginalTempo(ledClock1.Number));
      // Gray LED means no valid BPM (see tickLedClock), so there is nothing to export.
      miExportBPM.Enabled = ledClock1.ForeColor != Color.DarkGray;
      beWLPBPM.EditValue = wlpMetaData.BPM;
      beWLPBPM.Enabled = true;
      miAutoCalcBPM.Enabled = true;
      miAutoSaveBPM.Enabled = true;
    }

    private void beiWlpBpm_EditValueChanged(object sender, EventArgs e)
    {
      // Reacts only to edits made while the menu or BPM form is open, not to the EditValue
      // assignment in BeforePopup.
      if (pmBPM.Opened || bpmForm.Opened)
      {
        // The stored BPM is scaled by the current tempo offset: 128 BPM at +5 % shows 128 × 1.05 =
        // 134.4.
        ledClock1.Number = Convert.ToDouble(beWLPBPM.EditValue) * (1 + tempoPercent / 100d);
        if (AutoSaveBPM)
          miExportBPM_ItemClick(null, null);
      }
    }

    private void ledClock1_MouseDown(object sender, MouseEventArgs e)
    {
      //left-click
      if (e.Button == MouseButtons.Left 
        && ModifierKeys == Keys.None)
      {
        //turn off multiplier
        if (BPMMulti != 1)
          BPMMulti = 1;

        // A plain left-click on the LED is one tap; the label marks tap mode.
        lblEffects.Text = Strings.BPMTap;

        tapTempo();

        // Shows the running average of the accepted taps at once, before the next tick.
        ledClock1.Number = GetCalculatedTap();
      }
      //ctrl + left-click
      else if (e.Button == MouseButtons.Left 
        && ModifierKeys == Keys.Control)
      {
        //no multiplier is selected -> set to double up
        if (BPMMulti == 1)
        {
          BPMMulti = 2;
          lblEffects.Text = Strings.BPMDoubleup;
          // Going from 1 to 2 doubles the display, for example 120 becomes 240.
          ledClock1.Number = ledClock1.Number * BPMMulti;
        }
        //other multiplier is selected
        //set final multipler
        else if (BPMMulti > 1)
        {
          BPMMulti = 0.5;
          lblEffects.Text = Strings.BPMHalftime;
          // Going from 2 to 0.5 must undo the doubling and then halve, hence the factor 0.25: 240
          // becomes 60.
          ledClock1.Number = ledClock1.Number * BPMMulti * BPMMulti;
        }
        //one of the middle multipliers is selected -> turn all off
        else if (BPMMulti < 1)
        {
          BPMMulti = 1;
          lblEffects.Text = "";
          // Going from 0.5 back to 1 doubles the halved value: 60 returns to 120.
          ledClock1.Number = ledClock1.Number * 2;
        }
      }
      //ctrl + right click
      else if (e.Button == MouseButtons.Right 
        && ModifierKeys == Keys.Control)
      {
        // Ctrl+right-click toggles the CC label and loads the stored metadata BPM into the LED. It
        // is ignored when no BPM is stored.
        if (wlpMetaData == null || wlpMetaData.BPM < 1)
          return;

        BPMMulti = 1;
        //CC selected -> set back
        if (lblEffects.Text == Strings.BPMLabelCC)
        {
          lblEffects.Text = "";
        }
        //no multiplier -> take CC
        else
        {
          lblEffects.Text = Strings.BPMLabelCC;
        }

        ledClock1.Number = wlpMetaData.BPM;
      }
    }

    private void ledClock1_MouseUp(object sender, MouseEventArgs e)
    {
      // Ctrl+right-click is handled in MouseDown, so only a plain right-click opens the BPM menu.
      if (e.Button == MouseButtons.Right 
        && ModifierKeys != Keys.Control)
      {
        pmBPM.ShowPopup(MousePosition);
      }
    }

    private void tapTempo()
    {
      DateTime now = DateTime.Now;
      // The interval since the previous tap is converted to BPM: 500 ms gives 60000 / 500 = 120.
      // The first tap only starts the session.
      if (isTapping)
        AddTap(60000 / (now - lastTap).TotalMilliseconds);
      else
        ledClock1.ForeColor = Color.PaleGreen; //used as LED flicker effect

      lastTap = now;
      isTapping = true;
    }

    private void stopTapping()
    {
      isTapping = false;
      // Resetting lastTap and clearing Taps makes the next tap start a fresh session with an empty
      // average.
      lastTap = DateTime.MinValue;
      Array.Clear(Taps, 0, Taps.Length);
      tapCount = 0;
      BPMMulti = 1;
      lblEffects.Text = "";
      ledClock1.ForeColor = Color.Red;
    }

    /// <summary>
    /// Averages only the positive entries of Taps; zero slots are ones not yet filled.
    /// </summary>
    private double GetCalculatedTap()
    {
      double avg = 0;
      int n = 0;
      foreach (double d in Taps)
      {
        if (d > 0)
        {
          avg += d;
          n++;
        }
      }
      return avg / n;
    }

    /// <summary>
    /// Normalises a tapped BPM into the 60–200 band and keeps the newest accepted value at index 0.
    /// </summary>
    private void AddTap(double value)
    {
      var tap = value;

      //Adjust double/half values
      while (tap < 60)
      {
        // Slow taps are doubled until they reach 60: a 1200 ms interval gives 50, which becomes
        // 100.
        tap *= 2;
      }

      if (Taps[0] == 0) //No first
      {
        // The first value is halved until it is at most 200: a 250 ms interval gives 240, stored
        // as 120.
        while (tap > 200)
        {
          tap /= 2;
        }
        Taps[0] = tap; //Just add any value
      }
      else
      {
        // Later taps more than 15 % away from the newest stored value are dropped. Against 120
        // that means anything outside 102–138 is ignored and does not reset the idle countdown.
        if (tap < Taps[0] * 0.85)
          return;
        if (tap > Taps[0] * 1.15)
          return;
        tapCount = 0; //Reset Countdown

        while (tap > 200)
        {
          tap /= 2;
        }

        // Shifts every entry one slot to the right, dropping the oldest, so the average covers the
        // last Taps.Length accepted taps.
        for (var n = Taps.Length - 2; n >= 0; n--)
        {
          Taps[n + 1] = Taps[n];
        }
        Taps[0] = tap;  //Add to beginning of average array pushing old values off
      }
    }

    private void calculateBPM()
    {
      // Analyses only when no BPM is stored yet and the setting is on; CD tracks, non-audio
      // entries and URLs are skipped further down.
      if (wlpMetaData == null || wlpMetaData.BPM >= 1 || !config.PLAYER_CalcBPMAfterLoading)
        return;
      if ((Un4seen.Bass.BASSChannelType)audioInfo.ctype == Un4seen.Bass.BASSChannelType.BASS_CTYPE_STREAM_CD)
        return;
      if (!wlpMetaData.IsAudioFile || wlpMetaData.IsURL)
        return;

      float tmpFloat = -1;

      // If the track is held in pinned memory, that buffer is analysed instead of reading the file
      // again.
      if (gch.IsAllocated)
        tmpFloat = PlayerHelper.GetFileBPM(gch.AddrOfPinnedObject(), (long)((byte[])gch.Target).Length);
      else
        tmpFloat = PlayerHelper.GetFileBPM(wlpMetaData.Filename);

      if (tmpFloat >= 1)
      {
        // The result is stored in the metadata only with AutoCalcBPM on; the LED shows it either
        // way.
        if (AutoCalcBPM)
        {
          wlpMetaData.BPM = tmpFloat;
          saveMetaDatas |= SaveMetaDataType.SAVE_BPM;
        }

        // BeginInvoke runs the LED update on the form's thread.
        BeginInvoke(new MethodInvoker(() =>
        {
          ledClock1.Number = tmpFloat;
        }));
      }
    }
    #endregion

    #region Synchronisations

    /// <summary>
    /// Registers or re-registers a sync event and returns its ID, or 0 when no source is loaded.
    /// </summary>
    private int LoadSyncEvent(SyncEvent e)
    {
      if (!HasSource)
        return 0;

      // An event that already has an ID or a handle is re-registered: its old BASS sync and
      // dictionary entry are dropped before AddSyncEvent sets a new one.
      if (e.ID != 0 || e.SyncHandle != 0)
        RemoveSyncEvent(e);
      else
      {
        //Fix for unwanted sync events.
        //We must slightly offset positions to prevent multiple triggers.
        while (GetSyncEvent(e.Position, e.SyncType) != null)
        {
          // Each step moves the position forward by 1 ms of mixer bytes, realigned by
          // AdjustPosition, until no active event of the same type sits at that exact position.
          e.Position = PlayerHelper.AdjustPosition(mixer, e.Position + Bass.BASS_ChannelSeconds2Bytes(mixer, 0.001f));
        }
      }

      AddSyncEvent(e);

      // Only events BASS accepted are tracked. The ContainsKey check matters because TrackEnd and
      // MetaUpdate always reuse the fixed IDs -1 and -2, and Add would throw on a duplicate key.
      if (e.SyncHandle != 0 && !activeSyncEvents.ContainsKey(e.ID))
        activeSyncEvents.Add(e.ID, e);

      return e.ID;
    }

    /// <summary>
    /// The ID is also passed to BASS as the sync's user data, which is how DspCallback finds the
    /// event again.
    /// </summary>
    private void AddSyncEvent(SyncEvent e)
    {
      //Will return a BASS handle if a BASS synchronisation has been added.
      e.SyncHandle = 0;
      switch (e.SyncType)
      {
        case SyncEventType.TrackEnd:
          e.ID = -1;
          // The end sync is set on the mixer source, not on the mixer output.
          e.SyncHandle = BassMix.BASS_Mixer_ChannelSetSync(mixer, BASSSync.BASS_SYNC_END, 0, syncDelegate, new IntPtr(e.ID));
          break;

        //Signal from tag stream    
        case SyncEventType.MetaUpdate:
          e.ID = -2;
          // Metadata syncs go on netStream, and the sync type depends on the container: Ogg,
          // FLAC-in-Ogg and Opus use OGG_CHANGE, WMA uses WMA_META/WMA_CHANGE, HLS uses segment
          // syncs and the rest use META.
          if (audioInfo != null && ((Un4seen.Bass.BASSChannelType)audioInfo.ctype == Un4seen.Bass.BASSChannelType.BASS_CTYPE_STREAM_OGG ||
            (Un4seen.Bass.BASSChannelType)audioInfo.ctype == Un4seen.Bass.BASSChannelType.BASS_CTYPE_STREAM_FLAC_OGG ||
              (Un4seen.Bass.BASSChannelType)audioInfo.ctype == Un4seen.Bass.BASSChannelType.BASS_CTYPE_STREAM_OPUS))
            e.SyncHandle = Bass.BASS_ChannelSetSync(netStream, BASSSync.BASS_SYNC_OGG_CHANGE, 0, syncDelegate, new IntPtr(e.ID));
          else if (audioInfo != null && (Un4seen.Bass.BASSChannelType)audioInfo.ctype == Un4seen.Bass.BASSChannelType.BASS_CTYPE_STREAM_WMA)
          {
            Bass.BASS_ChannelSetSync(netStream, BASSSync.BASS_SYNC_WMA_META, 0, syncDelegate, new IntPtr(e.ID));
            // Both WMA syncs share ID -2, but SyncHandle keeps only the WMA_CHANGE handle.
            e.SyncHandle = Bass.BASS_ChannelSetSync(netStream, BASSSync.BASS_SYNC_WMA_CHANGE, 0, syncDelegate, new IntPtr(e.ID));
          }
          else if (Bass.BASS_StreamGetFilePosition(netStream, BASSStreamFilePosition.BASS_FILEPOS_HLS_SEGMENT) != -1)
            e.SyncHandle = Bass.BASS_ChannelSetSync(netStream, BASSSync.BASS_SYNC_HLS_SEGMENT, 0, syncDelegate, new IntPtr(e.ID));
          else
            e.SyncHandle = Bass.BASS_ChannelSetSync(netStream, BASSSync.BASS_SYNC_META, 0, syncDelegate, new IntPtr(e.ID));
          break;

        default:
          // Positional events keep an existing ID on re-registration; new ones take the next
          // counter value, so their IDs are always positive.
          if (e.ID == 0)
            e.ID = ++syncCounter;
          //Adds the configured adjustment delay.
          double delay = config.MIXING_AdjustmentDelay / 1000d;
          // The configured delay is in milliseconds: 50 becomes 0.05 s, converted to mixer bytes
          // and added to the sync position.
          long tDelay = Bass.BASS_ChannelSeconds2Bytes(mixer, delay);
        
          // MIXTIME syncs fire while the mixer processes the data, ahead of audible output.
          e.SyncHandle = BassMix.BASS_Mixer_ChannelSetSync(mixer, BASSSync.BASS_SYNC_MIXTIME, e.Position + tDelay, syncDelegate, new IntPtr(e.ID));
          break;
      }
    }

    private void RemoveSyncEvent(SyncEvent e)
    {
      if (e == null)
        return;

      RemoveSyncHandle(e);
      activeSyncEvents.Remove(e.ID);
    }

    /// <summary>
    /// Removes active events of one type whose position lies strictly between start and stop;
    /// events exactly on a bound stay.
    /// </summary>
    private void RemoveSyncType(long start, long stop, SyncEventType syncType)
    {
      //SyncEvents for removal
      List<SyncEvent> eventsForRemove = new List<SyncEvent>();
      // Matches are collected first because removing from activeSyncEvents while enumerating its
      // Values would throw.
      foreach (SyncEvent se in activeSyncEvents.Values)
      {
        if (se.SyncType == syncType && se.Position > start && se.Position < stop)
          eventsForRemove.Add(se);
      }

      foreach (SyncEvent se in eventsForRemove)
        RemoveSyncEvent(se);
    }

    /// <summary>
    /// Removes sync only, not the event
    /// </summary>
    /// <param name="syncEvent"></param>
    private void RemoveSyncHandle(SyncEvent syncEvent)
    {
      if (syncEvent == null)
        return;

      // MetaUpdate syncs live on netStream and all others on the mixer source, so removal has to
      // use the matching API. The handle is zeroed only when BASS confirms removal.
      if (syncEvent.SyncType == SyncEventType.MetaUpdate)
      {
        if (Bass.BASS_ChannelRemoveSync(netStream, syncEvent.SyncHandle))
          syncEvent.SyncHandle = 0;
      }
      else if (BassMix.BASS_Mixer_ChannelRemoveSync(mixer, syncEvent.SyncHandle))
        syncEvent.SyncHandle = 0;
    }

    private SyncEvent GetSyncEvent(int ID)
    {
      try
      {
        // The dictionary indexer throws for an unknown ID; the catch turns that into null, for
        // example when a callback arrives for an event already removed.
        return activeSyncEvents[ID];
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// Linear scan for an active event at exactly this byte position and type; returns the first
    /// match or null.
    /// </summary>
    private SyncEvent GetSyncEvent(long pos, SyncEventType syncType)
    {
      SyncEvent foundESD = null;
      //Sync Event exists, so lets change it.
      foreach (SyncEvent se in activeSyncEvents.Values)
      {
        if (pos == se.Position && syncType == se.SyncType)
        {
          foundESD = se;
          break;
        }
      }
      return foundESD;
    }

    //Handler for stream sync events.
    //Note that this is always called in a background thread, hence the BeginInvoke's.
    private void DspCallback(int handle, int channel, int data, IntPtr userData)
    {
      //Retrieve sync event.
      SyncEvent syncEvent = GetSyncEvent(userData.ToInt32());
      // A sync that fires after its event was removed is ignored.
      if (syncEvent == null)
        return;

      //Start new thread for every callback.
      Task.Run(() => {
        // BeginInvoke queues the worker on the form's thread, where the controls and deck state
        // may be touched.
        BeginInvoke(new MethodInvoker(() => syncCallbackWorker(handle, channel, data, syncEvent)));
      });
    }

    //Handles sync events created for mixer.
    private void syncCallbackWorker(int handle, int channel, int data, SyncEvent syncEvent)
    {
      SyncEventType syncEventType = syncEvent.SyncType;

      switch (syncEventType)
      {
        case SyncEventType.CueOut:
        case SyncEventType.TrackEnd:
          // Cue-out and track-end act only during forward playback; in reverse they are ignored.
          if (!HasSource || PlayDirection != BASSFXReverse.BASS_FX_RVS_FORWARD)
            break;

          if (wlpMetaData.IsEmbeddedType)
          {
            // Embedded streams are restarted instead of being parked at the cue-out point.
            Start(null, true, false);
            return;
          }

          // Other tracks pause at CueOutPosition, and the position, cue and waveform zoom are
          // moved there.
          Pause();
          SyncGotoCue(CueOutPosition);
          localPosition = CueOutPosition;
          oldSmartWave = false;
          if (!waveformZooming)
            lastStepSmartWaveOut = medStep;
          ZoomWaveform(true, CueOutPosition);
          CalcGlobalCurrentSeconds(CueOutPosition);
          selectionRectangle = Rectangle.Empty;
          break;

        case SyncEventType.FinishAndPause:
          if (waveForm != null)
          {
            waveForm.RemoveMarker(Strings.MarkerCuein);
            waveForm.RemoveMarker(Strings.MarkerCueout);
            waveForm.RemoveMarker(Strings.MarkerGain);
          }
          //calc loopin length -> adjust play time after playback
          if ((bool)syncEvent.EventValue)
          {
            if (!wlpMetaData.IsURL || wlpMetaData.IsDownload)
              SyncGotoCue(TrackPosition); //Setup play cue
          }
          Pause();
          // Volume is set back to full at once (slide time 0).
          Bass.BASS_ChannelSlideAttribute(mixer, BASSAttribute.BASS_ATTRIB_VOL, 1, 0);
          oldSmartWave = SmartWaveZoom;
          // The event is one-shot and unregisters itself once handled.
          RemoveSyncEvent(syncEvent);
          restoreLoopingandCueing();
          break;

        case SyncEventType.TempoChange:
          if (HasSource && PlayDirection == BASSFXReverse.BASS_FX_RVS_FORWARD)
          {
            try
            {
              // Tempo errors are swallowed so one failed sync does not interrupt playback.
              SetTempo((float)syncEvent.EventValue, TempoMode == TempoModeType.CDJ_MT);
            }
            catch (Exception)
            {
            }
          }

          break;

        //Insert track from within a playlist.
        case SyncEventType.TrackInsert:
          if (HasSource && PlayDirection == BASSFXReverse.BASS_FX_RVS_FORWARD)
          {
            try
            {
              long len = 0;
              int plOrder = 0;
              long gainLenCue = long.MaxValue;

              // EventValue is either a MediaEntry or a path string, which is wrapped in a one-item
              // list.
              var item = new List<MediaEntry> { syncEvent.EventValue is MediaEntry ? 
                (MediaEntry)syncEvent.EventValue :
                new MediaEntry(syncEvent.EventValue as string, string.Empty, TimeSpan.Zero) };

              int handleNew = PlayerHelper.CreateEmbeddedPlaylistStream(item, Output.Instance.OutputFrequency, false, true, true, false, ref len, ref plOrder, ref gainLenCue);

              if (handleNew != 0) //stream was created
              {
                // A deck with fader volume other than 1 sets the new stream's volume to 1 /
                // fVolume: with fVolume 0.5 it gets volume 2.
                if (fader != null && fader.fVolume != 1) //if deck is faded, fade newly added too
                  Bass.BASS_ChannelSetAttribute(handleNew, BASSAttribute.BASS_ATTRIB_VOL, 1 / fader.fVolume);

                // If the mixer does not take the new stream, it is freed here.
                if (!AddMixerOtherSource(handleNew, false, BASSFlag.BASS_STREAM_AUTOFREE))
                  PlayerHelper.FreeStream(handleNew);
              }

              // Recalculated because the mixer now holds more material.
              CalcGlobalCurrentSeconds();
            }
            catch
            {
              //oh well, could not insert
            }

          }
          break;

        //Insert playlist stream as new with synchronisation.
        case SyncEventType.PlaylistInsert:
          if (HasSource && PlayDirection == BASSFXReverse.BASS_FX_RVS_FORWARD)
          {
            try
            {
              long tmpLenSec = 0;
              int tmpOrderSecs = 0;
              string strItemInfo = string.Empty;
              long gainLenSec2 = long.MaxValue;

              int handleNextPlaylist = PlayerHelper.CreateEmbeddedPlaylistStream(syncEvent.EventValue as string, Output.Instance.OutputFrequency, false, true, true, false,
                ref tmpLenSec, ref tmpOrderSecs, ref strItemInfo, ref gainLenSec2);

              if (handleNextPlaylist != 0) //stream was created
              {
                if (fader != null && fader.fVolume != 1) //if deck is faded, fade newly added too
                  Bass.BASS_ChannelSetAttribute(handleNextPlaylist, BASSAttribute.BASS_ATTRIB_VOL, 1 / fader.fVolume);

                //playlist to mix and play after
                if (!AddMixerOtherSource(handleNextPlaylist, false, BASSFlag.BASS_STREAM_AUTOFREE))
                  PlayerHelper.FreeStream(handleNextPlaylist);
              }

              CalcGlobalCurrentSeconds();
            }
            catch
            {
              //oh well, could not insert
            }
          }

          break;

        //New metadata available.
        case SyncEventType.MetaUpdate:

          var tags = new TAG_INFO();
          bool updated = false;

          // Tags are read from the firing channel with a source chosen by container type, as in
          // AddSyncEvent.
          if (audioInfo != null && ((Un4seen.Bass.BASSChannelType)audioInfo.ctype == Un4seen.Bass.BASSChannelType.BASS_CTYPE_STREAM_OGG ||
            (Un4seen.Bass.BASSChannelType)audioInfo.ctype == Un4seen.Bass.BASSChannelType.BASS_CTYPE_STREAM_FLAC_OGG ||
            (Un4seen.Bass.BASSChannelType)audioInfo.ctype == Un4seen.Bass.BASSChannelType.BASS_CTYPE_STREAM_OPUS))
            updated = tags.UpdateFromMETA(Bass.BASS_ChannelGetTags(channel, BASSTag.BASS_TAG_OGG), TAGINFOEncoding.Utf8, false);
          else if (audioInfo != null && (Un4seen.Bass.BASSChannelType)audioInfo.ctype == Un4seen.Bass.BASSChannelType.BASS_CTYPE_STREAM_WMA)
          {
            updated = tags.UpdateFromMETA(Bass.BASS_ChannelGetTags(channel, BASSTag.BASS_TAG_WMA_META), TAGINFOEncoding.Utf8OrLatin1, true);
            updated |= tags.UpdateFromMETA(Bass.BASS_ChannelGetTags(channel, BASSTag.BASS_TAG_WMA), TAGINFOEncoding.Utf8, false);
          }
          else if (Bass.BASS_StreamGetFilePosition(channel, BASSStreamFilePosition.BASS_FILEPOS_HLS_SEGMENT) != -1)
          {
            IntPtr extInfPtr = Bass.BASS_ChannelGetTags(channel, BASSTag.BASS_TAG_HLS_EXTINF);
            if (extInfPtr != IntPtr.Zero)
              updated = tags.UpdateFromMETA("ICY" + Utils.IntPtrAsStringUtf8(extInfPtr));
            updated |= BassTags.ReadID3v2(Bass.BASS_ChannelGetTags(channel, BASSTag.BASS_TAG_ID3V2), tags);
          }
          else
            updated = tags.UpdateFromMETA(Bass.BASS_ChannelGetTags(channel, BASSTag.BASS_TAG_META), TAGINFOEncoding.Utf8OrLatin1, true);

          if (updated)
          {
            // Title and artist are always replaced. Album, comment, year and genre change only
            // when the new tags carry them, so earlier values stay.
            tbTitle.Text = tags.title;
            tbTitle.ToolTip = tbTitle.Text;
            tbArtist.Text = tags.artist;
            tbArtist.ToolTip = tbArtist.Text;
            if (!string.IsNullOrEmpty(tags.album))
            {
              tbAlbum.Text = tags.album;
              tbAlbum.ToolTip = tbAlbum.Text;
            }
            if (!string.IsNullOrEmpty(tags.comment))
            {
              tbComment.Text = tags.comment;
              tbComment.ToolTip = tbComment.Text;
            }
            if (!string.IsNullOrEmpty(tags.year))
            {
              tbYear.Text = tags.year;
              tbYear.ToolTip = tbYear.Text;
            }
            if (!string.IsNullOrEmpty(tags.genre))
            {
              tbGenre.Text = tags.genre;
              tbGenre.ToolTip = tbGenre.Text;
            }

            // Only metadata without any TAGs adopts this object; existing TAGs keep their fields
            // apart from the properties set below.
            if (wlpMetaData.TAGs == null) //metadata file has no TAGs, init with new ones
              wlpMetaData.TAGs = tags;

            wlpMetaData.Title = tags.title;
            wlpMetaData.Artist = tags.artist;
            if (!string.IsNullOrEmpty(tags.album))
              wlpMetaData.Album = tags.album;
            if (!string.IsNullOrEmpty(tags.genre))
              wlpMetaData.Genre = tags.genre;

            //update Playlist selected item, maybe TAGs were missing titles or artist
            if (lstBrowserNode != null && Form1.ToolWindows.CurrentExplorer != null)
              Form1.ToolWindows.CurrentExplorer.UpdatePlaylistTAGs(lstBrowserNode);
          }
          break;
      }
    }

    #endregion

    #region Cueing

    /// <summary>
    /// A value of -1 means no cue point, and setting it also ends cueing.
    /// </summary>
    public long CuePointCurrent
    {
      get { return cuePointCurrent; }
      set
      {
        cuePointCurrent = value;

        if (cuePointCurrent == -1)
          IsCurrentlyCueing = false;
      }
    }

    /// <summary>
    /// The cueing flag is stored in the field stopped, which some handlers below write directly.
    /// </summary>
    public bool IsCurrentlyCueing
    {
      get { return stopped; }
      set { stopped = value; }
    }

    private void SetActiveCue(long p)
    {
      CuePointCurrent = p;
      IsCurrentlyCueing = true;
      CalcGlobalCurrentSeconds(CuePointCurrent);
      btnCue.GlowColor = btnCue.OuterBorderColor = Color.Tomato;
    }

    /// <summary>
    /// Unlike SetActiveCue, this moves localPosition to the cue as well and leaves cueing mode.
    /// </summary>
    internal void SyncGotoCue(long p)
    {
      CuePointCurrent = p;
      localPosition = p;
      IsCurrentlyCueing = false;
      CalcGlobalCurrentSeconds(CuePointCurrent);
      btnCue.GlowColor = btnCue.OuterBorderColor = Color.Tomato;
    }

    private void CurrentCueClear()
    {
      IsCurrentlyCueing = false;
      CuePointCurrent = -1;
      // The Cue button glows Khaki with no cue point and Tomato with one.
      btnCue.GlowColor = btnCue.OuterBorderColor = Color.Khaki;
    }

    private void btnPlay_MouseDown(object sender, MouseEventArgs e)
    {
      if (!HasSource || wlpMetaData == null)
        return;

      //left-click
      if (e.Button == MouseButtons.Left)
      {
        // Embedded types and URLs have no cueing: left-click just toggles play and pause, and
        // pausing a local or downloaded source sets the cue there.
        if (wlpMetaData.IsEmbeddedType || wlpMetaData.IsURL)
        {
          if (IsPlayingPaused)
            Play();
          else
          {
            if (!wlpMetaData.IsURL || wlpMetaData.IsDownload)
              SyncGotoCue(TrackPosition);
            Pause();
          }
          return;
        }

        // In ExactPitch and CDJ_MT modes, a left-click while playing and not cueing acts on the
        // cue instead of pausing.
        if (TempoMode == TempoModeType.ExactPitch || TempoMode == TempoModeType.CDJ_MT)
        {
          if (!IsCurrentlyCueing && !IsPlayingPaused)
          {
            //ctrl + play = play from track start
            if (ModifierKeys == Keys.Control)
            {
              if (!wlpMetaData.IsURL || wlpMetaData.IsDownload)
                SyncGotoCue(TrackPosition); //sync loopcue with trackposition
              Pause();
              return;
            }
            //shift + play = play from CueInPosition
            if (ModifierKeys == Keys.Shift)
            {
              if (CuePointCurrent != -1)
                TrackPosition = CuePointCurrent;
              else
                TrackPosition = CueInPosition;

              if (mixerSource != 0)
                return;

              BassMix.BASS_Mixer_ChannelSetPosition(mixerSource, 0);

              return;
            }

            // A plain click marks the current position and enters cueing mode without stopping
            // playback.
            localPosition = TrackPosition;
            IsCurrentlyCueing = true;

            //zooming is active -> keep at same place
            if (SmartWaveZoom && !waveformZooming)
            {
              lastStepSmartWaveOut = medStep;
              // Subtracting a third of the view width places the position about one third into the
              // zoomed waveform.
              ZoomWaveform(true, localPosition - waveFormWidthBytes / 3);
            }

            CalcGlobalCurrentSeconds(localPosition);
            return;
          }
        }

        // The checks below run in order, and each ends the handler: a paused deck plays, cueing
        // stops, and otherwise Shift jumps back to the cue and a plain click pauses.
        if (!IsCurrentlyCueing && IsPlayingPaused)
        {
          Play();
          return;
        }

        if (IsPlayingPaused)
        {
          IsCurrentlyCueing = false;
          Play();
          return;
        }

        if (IsCurrentlyCueing && !IsPlayingPaused)
        {
          IsCurrentlyCueing = false;
          return;
        }

        if (!IsPlayingPaused)
        {
          //shift + play = jump back to cue point
          if (ModifierKeys == Keys.Shift)
          {
            if (CuePointCurrent != -1)
              TrackPosition = CuePointCurrent;
            else
              TrackPosition = CueInPosition;

            if (mixerSource == 0)
              BassMix.BASS_Mixer_ChannelSetPosition(mixerSource, 0);
          }
          else
            Pause();
        }
      }
      //right-click
      else if (e.Button == MouseButtons.Right)
        Rewind(ModifierKeys == Keys.Control);

    }

    /// <summary>
    /// Left-click while cueing fixes the cue at the current position and pauses. While paused it
    /// plays from the cue as long as the button is held, and MouseUp pauses again. Right-click
    /// clears the cue.
    /// </summary>
    private void btnCue_MouseDown(object sender, MouseEventArgs e)
    {
      if (!HasSource || !wlpMetaData.IsAudioFile || wlpMetaData.IsURL)
        return;

      if (e.Button == MouseButtons.Left)
      {
        if (IsCurrentlyCueing)
        {
          SyncGotoCue(localPosition);

          Pause();

          // In the vinyl modes the play position also jumps back to the cue point.
          if (TempoMode == TempoModeType.Vinyl33 || TempoMode == TempoModeType.Vinyl45)
            TrackPosition = CuePointCurrent;
        }
        else
        {
          if (IsPlayingPaused)
          {
            if (localPosition != CuePointCurrent)
              SyncGotoCue(localPosition);
            Play();
            return;
          }
          Pause();
          if (TempoMode == TempoModeType.Vinyl33 || TempoMode == TempoModeType.Vinyl45)
            TrackPosition = CuePointCurrent;
        }
      }
      else
        CurrentCueClear();
    }
    private void btnCue_MouseUp(object sender, MouseEventArgs e)
    {
      if (!HasSource || !wlpMetaData.IsAudioFile || wlpMetaData.IsURL)
        return;

      // Releasing the button while the cue preview plays pauses it again.
      if (CuePointCurrent != -1 && !IsPlayingPaused)
      {
        Pause();
        if (TempoMode == TempoModeType.Vinyl33 || TempoMode == TempoModeType.Vinyl45)
          TrackPosition = CuePointCurrent;
      }
    }

    // sets current position as CuePoint, toggles pause/play)
    private void btnPause_MouseDown(object sender, MouseEventArgs e)
    {
      if (!HasSource)
        return;

      if (IsPlayingPaused)
        Play();
      else
      {
        // Pausing a local or downloaded source makes the current position the cue; streams only
        // pause.
        if (!wlpMetaData.IsURL || wlpMetaData.IsDownload)
          SyncGotoCue(TrackPosition);
        Pause();
      }
    }

    /// <summary>
    /// Starts a preview that runs up to p and pauses there through a FinishAndPause sync.
    /// </summary>
    private void SmartCueCalc(long p)
    {
      //only pass to play again with cuein if not in normal cueing mode
      if (!IsCurrentlyCueing && IsPlayingPaused && !unpauseCue && wlpCueSyncEvent == null)
      {
        double preCueTime = 3;

        long tch = p - Bass.BASS_ChannelSeconds2Bytes(mixer, preCueTime);
        // Pre-roll is clamped at the track start: a point at 2 s starts at 0, not at -1 s.
        if (tch < 0)
          tch = 0;

        TrackPosition = tch; //playback starts 3 seconds BEFORE the cue point
        unpauseCue = true; //so that we dont create any other events from loop callbacks
        wlpCueSyncEvent = new SyncEvent(p, SyncEventType.FinishAndPause, true);
        LoadSyncEvent(wlpCueSyncEvent);
        Play();
      }
    }
    /// <summary>
    /// Right-click clears an existing CueIn point. Left-click on a set point jumps or previews
    /// there, and Ctrl+left-click or a click with no point stores the current position.
    /// </summary>
    private void btnCueIn_MouseDown(object sender, MouseEventArgs e)
    {
      if (!HasSource || !wlpMetaData.IsAudioFile || wlpMetaData.IsURL)
        return;

      //clear on right click, if we have a point
      if (IsCueInPositionSet && e.Button == MouseButtons.Right)
      {
        CueInPositionClear();
        return;
      }

      //always stop cueing flash
      stopped = false;

      if (IsCueInPositionSet && ModifierKeys != Keys.Control)
      {
        CuePointCurrent = CueInPosition;
        if (IsPlayingPaused)
        {
          if (ModifierKeys == Keys.Shift)
          {
            // Shift+click while paused previews the last 3 s before CueIn and stops there.
            SmartCueCalc(CueInPosition);
            return;
          }

          TrackPosition = CueInPosition;
          unpauseCue = true;
          Play();
          return;
        }

        Pause();
        return;
      }

      // While cueing or paused, localPosition is the position to store; during playback
      // TrackPosition is read instead.
      if (IsCurrentlyCueing || IsPlayingPaused)
      {
        CueInPosition = localPosition;
        CuePointCurrent = localPosition;
        Pause();
        return;
      }

      localPosition = TrackPosition;
      CueInPosition = localPosition;
      CuePointCurrent = localPosition;
    }
    /// <summary>
    /// On release the waveform is recentred on CueIn and any pending preview sync is dropped, so it
    /// cannot pause the deck later.
    /// </summary>
    private void btnCueIn_MouseUp(object sender, MouseEventArgs e)
    {
      if (!HasSource || !wlpMetaData.IsAudioFile || wlpMetaData.IsURL)
        return;

      if (IsCueInPositionSet)
      {
        //zooming is active -> keep at same place
        if (SmartWaveZoom && !waveformZooming)
        {
          lastStepSmartWaveOut = medStep;
          ZoomWaveform(true, CueInPosition - waveFormWidthBytes / 3);
        }
        else if (SmartWaveZoom)
          ZoomWaveform(true, CueInPosition - Bass.BASS_ChannelSeconds2Bytes(mixer, lastStepSmartWaveOut / 3d));

        if (wlpCueSyncEvent != null)
          RemoveSyncEvent(wlpCueSyncEvent);
        
        // Clearing both guards lets SmartCueCalc start a new preview.
        wlpCueSyncEvent = null;
        unpauseCue = false;

        // Ends playback that the press started and leaves the deck cued at CueIn.
        if (!IsPlayingPaused)
        {
          CuePointCurrent = CueInPosition;
          Pause();
          return;
        }

        CalcGlobalCurrentSeconds(CueInPosition);
      }
    }

    /// <summary>
    /// Works like the CueIn handler, but on FullLevelPosition, whose right-click clears it with
    /// FullLevelPositionClear.
    /// </summary>
    private void btnGain_MouseDown(object sender, MouseEventArgs e)
    {
      if (!HasSource || !wlpMetaData.IsAudioFile || wlpMetaData.IsURL)
        return;

      //clear on right click, if we have a point
      if (IsFullLevelPositionSet && e.Button == MouseButtons.Right)
      {
        FullLevelPositionClear();
        return;
      }

      //always stop cueing flash
      stopped = false;

      if (IsFullLevelPositionSet && ModifierKeys != Keys.Control)
      {
        CuePointCurrent = FullLevelPosition;
        if (IsPlayingPaused)
        {
          if (ModifierKeys == Keys.Shift)
          {
            // Shift+click while paused previews the 3 s leading to the full-level point.
            SmartCueCalc(FullLevelPosition);
            return;
          }

          TrackPosition = FullLevelPosition;
          unpauseCue = true;
          Play();
          return;
        }

        Pause();
        return;
      }

      // While cueing or paused, localPosition is the position to store; during playback
      // TrackPosition is read instead.
      if (IsCurrentlyCueing || IsPlayingPaused)
      {
        FullLevelPosition = localPosition;
        CuePointCurrent = localPosition;
        Pause();
        return;
      }

      localPosition = TrackPosition;
      FullLevelPosition = localPosition;
      CuePointCurrent = localPosition;
    }

    #endregion
  }
}
