/*
 * Handles the pre-listen player's mouse and menu events for its cue-point buttons, its ten
 * hot-start slots, the progress bar, the popup menu, the tempo fader and the reverse button. Each
 * named cue point has a Set handler and a GoTo handler. The Set handler stores, clears or jumps to
 * the point, depending on the mouse button, the modifier keys and the play state. The GoTo handler
 * scrolls the waveform towards the point and moves the cue there. Long positions are byte offsets
 * in channel okL, while hot-start slots are kept in seconds on ELB and converted at each access.
 * The reverse handlers run as a mouse-down/mouse-up pair and share leS, zey and neB between the
 * two calls.
 */
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using ProppFrexx.UI;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Fx;

namespace ProppFrexx;

public partial class PFLPlayer : XtraForm
{
  /// <summary>
  /// Moves the cue to the full-level point, if one is set. The pattern is repeated by every other
  /// GoTo handler except the hot-start one.
  /// </summary>
  private void OnFullLevelGoTo(object sender, MouseEventArgs e)
  {
    // Each cue handler ignores clicks unless a source is loaded and ELB is a local audio file, not
    // a URL.
    if (!HasSource || !ELB.IsAudioFile || ELB.IsURL)
      return;
    if (IsFullLevelPositionSet)
    {
      // The view is placed so that the target sits a third of the visible span in from the left.
      // For example, with JkP at 300000 bytes, the view starts 100000 bytes before the target.
      if (SmartWaveZoom && !fLq)
      {
        HLX = ALN;
        // When fLq is set, HLX is kept, and the offset is a third of HLX seconds converted to
        // bytes. For example, HLX = 6.0 gives 2 seconds' worth of bytes.
        taF(true, FullLevelPosition - JkP / 3L);
      }
      else if (SmartWaveZoom)
        taF(true, FullLevelPosition - Bass.BASS_ChannelSeconds2Bytes(okL, HLX / 3.0));
      // zeK is handed to v4l before being dropped, so the reference is not lost without that call.
      if (zeK != null)
        v4l(zeK);
      zeK = null;
      Wet = false;
      // IsPlayingPaused is true while paused. A playing track is stopped at the point, while a
      // paused one is passed to Yaf.
      if (!IsPlayingPaused)
      {
        CuePointCurrent = FullLevelPosition;
        Pause();
      }
      else
        Yaf(FullLevelPosition);
    }
  }

  /// <summary>
  /// Right-click always clears the ramp point. Left-click without Ctrl jumps to an existing point;
  /// Ctrl-click, or a click when none is set, stores a new point.
  /// </summary>
  private void OnRampSet(object sender, MouseEventArgs e)
  {
    if (!HasSource || !ELB.IsAudioFile || ELB.IsURL)
      return;
    if (e.Button == MouseButtons.Right)
    {
      RampPositionClear();
      if (!IsPlayingPaused)
        return;
      // After a clear while paused, Yaf is re-run at the unchanged track position.
      Yaf(TrackPosition);
    }
    else
    {
      JeW = false;
      // Holding Ctrl skips the jump branch, so an existing point can be overwritten.
      if (IsRampPositionSet && Control.ModifierKeys != Keys.Control)
      {
        CuePointCurrent = RampPosition;
        if (IsPlayingPaused)
        {
          // Shift while paused hands the point to W4n and leaves the track position untouched.
          if (Control.ModifierKeys == Keys.Shift)
          {
            W4n(RampPosition);
            return;
          }
          // Without Shift, the paused track is moved to the point and Wet is set before playback
          // resumes from there.
          TrackPosition = RampPosition;
          Wet = true;
          Play();
        }
        else
          Pause();
      }
      else if (IsCurrentlyCueing || IsPlayingPaused)
      {
        RampPosition = Sex;
        CuePointCurrent = Sex;
        Pause();
      }
      else
      {
        // While playing normally, the current position is captured into Sex first, so the new
        // point and CuePointCurrent both match it.
        Sex = TrackPosition;
        RampPosition = Sex;
        CuePointCurrent = Sex;
      }
    }
  }

  private void OnRampGoTo(object sender, MouseEventArgs e)
  {
    if (!HasSource || !ELB.IsAudioFile || ELB.IsURL)
      return;
    if (IsRampPositionSet)
    {
      if (SmartWaveZoom && !fLq)
      {
        HLX = ALN;
        taF(true, RampPosition - JkP / 3L);
      }
      else if (SmartWaveZoom)
        taF(true, RampPosition - Bass.BASS_ChannelSeconds2Bytes(okL, HLX / 3.0));
      if (zeK != null)
        v4l(zeK);
      zeK = null;
      Wet = false;
      if (!IsPlayingPaused)
      {
        CuePointCurrent = RampPosition;
        Pause();
      }
      else
        Yaf(RampPosition);
    }
  }

  /// <summary>
  /// Same flow as OnRampSet, applied to the second ramp point.
  /// </summary>
  private void OnRamp2Set(object sender, MouseEventArgs e)
  {
    if (!HasSource || !ELB.IsAudioFile || ELB.IsURL)
      return;
    if (e.Button == MouseButtons.Right)
    {
      Ramp2PositionClear();
      if (!IsPlayingPaused)
        return;
      Yaf(TrackPosition);
    }
    else
    {
      JeW = false;
      if (IsRamp2PositionSet && Control.ModifierKeys != Keys.Control)
      {
        CuePointCurrent = Ramp2Position;
        if (IsPlayingPaused)
        {
          if (Control.ModifierKeys == Keys.Shift)
          {
            W4n(Ramp2Position);
            return;
          }
          TrackPosition = Ramp2Position;
          Wet = true;
          Play();
        }
        else
          Pause();
      }
      else if (IsCurrentlyCueing || IsPlayingPaused)
      {
        Ramp2Position = Sex;
        CuePointCurrent = Sex;
        Pause();
      }
      else
      {
        Sex = TrackPosition;
        Ramp2Position = Sex;
        CuePointCurrent = Sex;
      }
    }
  }

  /// <summary>
  /// Same flow as OnRampGoTo, applied to the second ramp point.
  /// </summary>
  private void OnRamp2GoTo(object sender, MouseEventArgs e)
  {
    if (!HasSource || !ELB.IsAudioFile || ELB.IsURL)
      return;
    if (IsRamp2PositionSet)
    {
      if (SmartWaveZoom && !fLq)
      {
        HLX = ALN;
        taF(true, Ramp2Position - JkP / 3L);
      }
      else if (SmartWaveZoom)
        taF(true, Ramp2Position - Bass.BASS_ChannelSeconds2Bytes(okL, HLX / 3.0));
      if (zeK != null)
        v4l(zeK);
      zeK = null;
      Wet = false;
      if (!IsPlayingPaused)
      {
        CuePointCurrent = Ramp2Position;
        Pause();
      }
      else
        Yaf(Ramp2Position);
    }
  }

  /// <summary>
  /// Unlike the ramp handlers, a right-click only clears when the outro point is set. A right-click
  /// on an unset point falls through to the storing logic below.
  /// </summary>
  private void OnOutroSet(object sender, MouseEventArgs e)
  {
    if (!HasSource || !ELB.IsAudioFile || ELB.IsURL)
      return;
    if (IsOutroPositionSet && e.Button == MouseButtons.Right)
    {
      OutroPositionClear();
    }
    else
    {
      JeW = false;
      if (IsOutroPositionSet && Control.ModifierKeys != Keys.Control)
      {
        CuePointCurrent = OutroPosition;
        if (IsPlayingPaused)
        {
          if (Control.ModifierKeys == Keys.Shift)
          {
            W4n(OutroPosition);
            return;
          }
          TrackPosition = OutroPosition;
          Wet = true;
          Play();
        }
        else
          Pause();
      }
      else if (IsCurrentlyCueing || IsPlayingPaused)
      {
        OutroPosition = Sex;
        CuePointCurrent = Sex;
        Pause();
      }
      else
      {
        Sex = TrackPosition;
        OutroPosition = Sex;
        CuePointCurrent = Sex;
      }
    }
  }

  /// <summary>
  /// Same flow as OnRampGoTo, applied to the outro point.
  /// </summary>
  private void OnOutroGoTo(object sender, MouseEventArgs e)
  {
    if (!HasSource || !ELB.IsAudioFile || ELB.IsURL)
      return;
    if (IsOutroPositionSet)
    {
      if (SmartWaveZoom && !fLq)
      {
        HLX = ALN;
        taF(true, OutroPosition - JkP / 3L);
      }
      else if (SmartWaveZoom)
        taF(true, OutroPosition - Bass.BASS_ChannelSeconds2Bytes(okL, HLX / 3.0));
      if (zeK != null)
        v4l(zeK);
      zeK = null;
      Wet = false;
      if (!IsPlayingPaused)
      {
        CuePointCurrent = OutroPosition;
        Pause();
      }
      else
        Yaf(OutroPosition);
    }
  }

  /// <summary>
  /// Same set, clear and jump rules as OnOutroSet, applied to the fade-out point.
  /// </summary>
  private void OnFadeOutSet(object sender, MouseEventArgs e)
  {
    if (!HasSource || !ELB.IsAudioFile || ELB.IsURL)
      return;
    if (IsFadeOutPositionSet && e.Button == MouseButtons.Right)
    {
      FadeOutPositionClear();
    }
    else
    {
      JeW = false;
      if (IsFadeOutPositionSet && Control.ModifierKeys != Keys.Control)
      {
        CuePointCurrent = FadeOutPosition;
        if (IsPlayingPaused)
        {
          if (Control.ModifierKeys == Keys.Shift)
          {
            W4n(FadeOutPosition);
            return;
          }
          TrackPosition = FadeOutPosition;
          Wet = true;
          Play();
        }
        else
          Pause();
      }
      else if (IsCurrentlyCueing || IsPlayingPaused)
      {
        FadeOutPosition = Sex;
        CuePointCurrent = Sex;
        Pause();
      }
      else
      {
        Sex = TrackPosition;
        FadeOutPosition = Sex;
        CuePointCurrent = Sex;
      }
    }
  }

  /// <summary>
  /// Same flow as OnRampGoTo, applied to the fade-out point.
  /// </summary>
  private void OnFadeOutGoTo(object sender, MouseEventArgs e)
  {
    if (!HasSource || !ELB.IsAudioFile || ELB.IsURL)
      return;
    if (IsFadeOutPositionSet)
    {
      if (SmartWaveZoom && !fLq)
      {
        HLX = ALN;
        taF(true, FadeOutPosition - JkP / 3L);
      }
      else if (SmartWaveZoom)
        taF(true, FadeOutPosition - Bass.BASS_ChannelSeconds2Bytes(okL, HLX / 3.0));
      if (zeK != null)
        v4l(zeK);
      zeK = null;
      Wet = false;
      if (!IsPlayingPaused)
      {
        CuePointCurrent = FadeOutPosition;
        Pause();
      }
      else
        Yaf(FadeOutPosition);
    }
  }

  /// <summary>
  /// Same set, clear and jump rules as OnOutroSet, applied to the next point.
  /// </summary>
  private void OnNextSet(object sender, MouseEventArgs e)
  {
    if (!HasSource || !ELB.IsAudioFile || ELB.IsURL)
      return;
    if (IsNextPositionSet && e.Button == MouseButtons.Right)
    {
      NextPositionClear();
    }
    else
    {
      JeW = false;
      if (IsNextPositionSet && Control.ModifierKeys != Keys.Control)
      {
        CuePointCurrent = NextPosition;
        if (IsPlayingPaused)
        {
          if (Control.ModifierKeys == Keys.Shift)
          {
            W4n(NextPosition);
            return;
          }
          TrackPosition = NextPosition;
          Wet = true;
          Play();
        }
        else
          Pause();
      }
      else if (IsCurrentlyCueing || IsPlayingPaused)
      {
        NextPosition = Sex;
        CuePointCurrent = Sex;
        Pause();
      }
      else
      {
        Sex = TrackPosition;
        NextPosition = Sex;
        CuePointCurrent = Sex;
      }
    }
  }

  /// <summary>
  /// Same flow as OnRampGoTo, applied to the next point.
  /// </summary>
  private void OnNextGoTo(object sender, MouseEventArgs e)
  {
    if (!HasSource || !ELB.IsAudioFile || ELB.IsURL)
      return;
    if (IsNextPositionSet)
    {
      if (SmartWaveZoom && !fLq)
      {
        HLX = ALN;
        taF(true, NextPosition - JkP / 3L);
      }
      else if (SmartWaveZoom)
        taF(true, NextPosition - Bass.BASS_ChannelSeconds2Bytes(okL, HLX / 3.0));
      if (zeK != null)
        v4l(zeK);
      zeK = null;
      Wet = false;
      if (!IsPlayingPaused)
      {
        CuePointCurrent = NextPosition;
        Pause();
      }
      else
        Yaf(NextPosition);
    }
  }

  /// <summary>
  /// Same set, clear and jump rules as OnOutroSet, applied to the cue-out point.
  /// </summary>
  private void OnCueOutSet(object sender, MouseEventArgs e)
  {
    if (!HasSource || !ELB.IsAudioFile || ELB.IsURL)
      return;
    if (IsCueOutPositionSet && e.Button == MouseButtons.Right)
    {
      CueOutPositionClear();
    }
    else
    {
      JeW = false;
      if (IsCueOutPositionSet && Control.ModifierKeys != Keys.Control)
      {
        CuePointCurrent = CueOutPosition;
        if (IsPlayingPaused)
        {
          if (Control.ModifierKeys == Keys.Shift)
          {
            W4n(CueOutPosition);
            return;
          }
          TrackPosition = CueOutPosition;
          Wet = true;
          Play();
        }
        else
          Pause();
      }
      else if (IsCurrentlyCueing || IsPlayingPaused)
      {
        CueOutPosition = Sex;
        CuePointCurrent = Sex;
        Pause();
      }
      else
      {
        Sex = TrackPosition;
        CueOutPosition = Sex;
        CuePointCurrent = Sex;
      }
    }
  }

  /// <summary>
  /// Same flow as OnRampGoTo, applied to the cue-out point.
  /// </summary>
  private void OnCueOutGoTo(object sender, MouseEventArgs e)
  {
    if (!HasSource || !ELB.IsAudioFile || ELB.IsURL)
      return;
    if (IsCueOutPositionSet)
    {
      if (SmartWaveZoom && !fLq)
      {
        HLX = ALN;
        taF(true, CueOutPosition - JkP / 3L);
      }
      else if (SmartWaveZoom)
        taF(true, CueOutPosition - Bass.BASS_ChannelSeconds2Bytes(okL, HLX / 3.0));
      if (zeK != null)
        v4l(zeK);
      zeK = null;
      Wet = false;
      if (!IsPlayingPaused)
      {
        CuePointCurrent = CueOutPosition;
        Pause();
      }
      else
        Yaf(CueOutPosition);
    }
  }

  /// <summary>
  /// Rewinds to the start of the track. Right-click leaves it paused there, and left-click resumes
  /// playback only if it was paused.
  /// </summary>
  private void OnTrackStartClick(object sender, MouseEventArgs e)
  {
    if (!HasSource || !ELB.IsAudioFile || ELB.IsURL)
      return;
    IsCurrentlyCueing = false;
    o4r();
    TrackPosition = 0L;
    if (e.Button == MouseButtons.Right)
    {
      Pause();
      // The position is set to zero a second time after Pause, so the track is left at zero.
      TrackPosition = 0L;
    }
    else
    {
      if (!IsPlayingPaused)
        return;
      Play();
    }
  }

  /// <summary>
  /// Previews the end of the track from JkP bytes before cue-out. For example, cue-out 5,000,000
  /// and JkP 1,000,000 start at 4,000,000, unless cue-in is later.
  /// </summary>
  private void OnTrackEndPreviewClick(object sender, MouseEventArgs e)
  {
    if (!HasSource || !ELB.IsAudioFile || ELB.IsURL)
      return;
    IsCurrentlyCueing = false;
    if (IsCueOutPositionSet && e.Button == MouseButtons.Right)
    {
      Sex = CueOutPosition - JkP;
      // The start is clamped so the preview never begins before cue-in.
      if (Sex < CueInPosition)
        Sex = CueInPosition;
      // A right-click with cue-out set goes through Y4s and ends paused. Any other click goes
      // through P45 and ends playing.
      Y4s(Sex);
      TrackPosition = Sex;
      if (IsPlayingPaused)
        return;
      Pause();
    }
    else
    {
      Sex = CueOutPosition - JkP;
      if (Sex < CueInPosition)
        Sex = CueInPosition;
      P45(Sex);
      TrackPosition = Sex;
      if (!IsPlayingPaused)
        return;
      Play();
    }
  }

  private void OnClearAllCuePointsClick(
    object sender,
    DevExpress.XtraBars.ItemClickEventArgs e)
  {
    // gkb stays true while all eight points are cleared and qa4 runs. It is reset before eac, so
    // the final refresh runs with the flag off.
    gkb = true;
    CueInPositionClear();
    FullLevelPositionClear();
    Ramp2PositionClear();
    RampPositionClear();
    OutroPositionClear();
    FadeOutPositionClear();
    NextPositionClear();
    CueOutPositionClear();
    // The track's stored cue entry is updated only when MLQ is set.
    if (ELB != null && MLQ)
      ELB.SetCuePoint(AO.ON.bbQ(12144), null);
    qa4(true, true);
    gkb = false;
    eac();
  }

  private void OnResetCuePointsClick(
    object sender,
    DevExpress.XtraBars.ItemClickEventArgs e)
  {
    // Nothing is reset while JLV is set.
    if (JLV)
      return;
    gkb = true;
    // Only five points are cleared here. The ramp, second ramp and outro points are left
    // unchanged.
    CueInPositionClear();
    FullLevelPositionClear();
    FadeOutPositionClear();
    NextPositionClear();
    CueOutPositionClear();
    qa4(true, true);
    // uar runs on a thread-pool thread, so it may finish after eac. Its state argument is a bool
    // telling whether XLy exists.
    System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(uar), (object)(XLy != null));
    gkb = false;
    eac();
  }

  /// <summary>
  /// get HotStartPosition Time
  /// idx = 0-9	 
  /// </summary>
  /// <param name="idx"></param>
  /// <returns>set result to -1 if position not set</returns>
  public long GetHotStartPosition(int idx)
  {
    // Returns -1 when ELB is null or the slot holds a negative time. Otherwise the seconds are
    // converted to bytes for channel okL; for example, 2.5 s on a 44.1 kHz 16-bit stereo channel
    // gives 441000.
    long hotStartPosition = -1;
    if (ELB != null)
    {
      double hotStartPosition1 = ELB.GetHotStartPosition(idx);
      if (hotStartPosition1 >= 0.0)
        hotStartPosition = Bass.BASS_ChannelSeconds2Bytes(okL, hotStartPosition1);
    }
    return hotStartPosition;
  }

  /// <summary>
  /// set HotStartPosition Time
  /// </summary>
  /// <param name="idx">0-9 for each mediacontrol position</param>
  /// <param name="pos">-1 to clear position</param>
  /// <param name="setCurrentCuePoint">jump to postion if currently paused</param>
  public void SetHotStartPosition(int idx, long pos, bool setCurrentCuePoint)
  {
    // Positions below -1 are rejected. A position of -1 means clear, and it leaves s at -1.0 so
    // the slot is stored as unset.
    if (pos < -1L || ELB == null || !ELB.IsAudioFile || ELB.IsURL)
      return;
    double s = -1.0;
    if (pos >= 0L)
      s = Bass.BASS_ChannelBytes2Seconds(okL, pos);
    // The slot is stored on ELB, flagged for metadata saving and reassigned only when MLQ is set.
    // The button, tooltip and marker below are updated in either case.
    if (MLQ)
    {
      ELB.SetHotStartPosition(idx, s);
      if (xP.Ga.Config.AutoSaveEventDataTAG)
        pkz |= SaveMetaDataType.SAVE_METADATA;
      if (Dk4 != null)
        Dk4.ReassignTrackData(true);
    }
    SimpleButton simpleButton;
    // Indexes 0–9 each map to one button. Any other index falls back to the slot 0 button,
    // although ELB and the marker still receive the given index.
    switch (idx)
    {
      case 0:
        simpleButton = BEM;
        break;
      case 1:
        simpleButton = uEv;
        break;
      case 2:
        simpleButton = xEP;
        break;
      case 3:
        simpleButton = yEY;
        break;
      case 4:
        simpleButton = KEq;
        break;
      case 5:
        simpleButton = BEX;
        break;
      case 6:
        simpleButton = VEN;
        break;
      case 7:
        simpleButton = IEO;
        break;
      case 8:
        simpleButton = rEE;
        break;
      case 9:
        simpleButton = IEe;
        break;
      default:
        simpleButton = BEM;
        break;
    }
    if (pos != -1L)
    {
      simpleButton.Appearance.BorderColor = Color.CornflowerBlue;
      simpleButton.ToolTip = AO.ON.bbQ(246860) + Un4seen.Bass.Utils.FixTimespan(s, AO.ON.bbQ(192010));
      // When paused and asked to, the track is moved to the new slot, passed to P45 and left
      // paused.
      if (IsPlayingPaused & setCurrentCuePoint)
      {
        TrackPosition = pos;
        P45(pos);
        Pause();
      }
    }
    else
    {
      simpleButton.Appearance.BorderColor = Color.LightGray;
      simpleButton.ToolTip = AO.ON.bbQ(246886);
    }
    // Copies the tooltip into the third SuperTip item. Any exception, such as a missing SuperTip
    // or too few items, is ignored.
    try
    {
      var toolTipTitleItem = (ToolTipTitleItem)simpleButton.SuperTip.Items[2];
      toolTipTitleItem.Text = simpleButton.ToolTip;
    }
    catch
    {
    }
    // The waveform marker name is the slot index plus a fixed suffix, so setting the slot again
    // replaces the old marker. The view is redrawn only once rendered.
    if (XLy != null)
    {
      if (pos != -1L)
        XLy.AddMarker(idx.ToString() + AO.ON.bbQ(246930), pos);
      else
        XLy.RemoveMarker(idx.ToString() + AO.ON.bbQ(246930));
      if (XLy.IsRendered)
        eac();
    }
  }

  /// <summary>return true if the position is set, else return false</summary>
  /// <param name="idx"></param>
  /// <returns></returns>
  public bool IsHotStartPositionSet(int idx)
  {
    bool flag = false;
    // A slot counts as set only when ELB exists and returns a non-negative time.
    if (ELB != null && ELB.GetHotStartPosition(idx) >= 0.0)
      flag = true;
    return flag;
  }

  /// <summary>clear or reset HotStartPosition Time</summary>
  /// <param name="idx"></param>
  public void HotStartPositionClear(int idx)
  {
    if (ELB == null)
      return;
    // A negative index clears all ten slots, 0 through 9.
    if (idx >= 0)
    {
      this.SetHotStartPosition(idx, -1L, false);
    }
    else
    {
      for (int idx1 = 0; idx1 < 10; ++idx1)
        this.SetHotStartPosition(idx1, -1L, false);
    }
  }

  /// <summary>
  /// The slot number is parsed from the button's Tag string. Unlike the cue points, there is no
  /// Ctrl override and no Shift jump, and a click on a set slot during playback does not pause.
  /// </summary>
  private void OnHotStartSet(object sender, MouseEventArgs e)
  {
    if (!HasSource || !(sender is SimpleButton simpleButton))
      return;
    int int32 = int.Parse((string)simpleButton.Tag);
    if (IsHotStartPositionSet(int32) && e.Button == MouseButtons.Right)
    {
      HotStartPositionClear(int32);
    }
    else
    {
      JeW = false;
      if (IsHotStartPositionSet(int32))
      {
        CuePointCurrent = GetHotStartPosition(int32);
        TrackPosition = CuePointCurrent;
        if (!IsPlayingPaused)
          return;
        Play();
      }
      else if (IsCurrentlyCueing || IsPlayingPaused)
      {
        // SetHotStartPosition is passed true, so a paused player is also moved to the slot, passed
        // to P45 and paused.
        SetHotStartPosition(int32, Sex, true);
        CuePointCurrent = Sex;
        Pause();
      }
      else
      {
        Sex = TrackPosition;
        SetHotStartPosition(int32, Sex, true);
        CuePointCurrent = Sex;
      }
    }
  }

  /// <summary>
  /// Scrolls the view to the slot like the cue-point GoTo handlers. It leaves zeK and Wet
  /// untouched, calls Yaf only when paused, and does nothing while playing.
  /// </summary>
  private void OnHotStartGoTo(object sender, MouseEventArgs e)
  {
    if (!HasSource || !(sender is SimpleButton simpleButton))
      return;
    int int32 = int.Parse((string)simpleButton.Tag);
    if (IsHotStartPositionSet(int32))
    {
      if (SmartWaveZoom && !fLq)
      {
        HLX = ALN;
        taF(true, GetHotStartPosition(int32) - JkP / 3L);
      }
      else if (SmartWaveZoom)
        taF(true, GetHotStartPosition(int32) - Bass.BASS_ChannelSeconds2Bytes(okL, HLX / 3.0));
      if (!IsPlayingPaused)
        return;
      Yaf(GetHotStartPosition(int32));
    }
  }

  private void OnShowPopupMenu(object sender, MouseEventArgs e)
  {
    if (e.Button != MouseButtons.Right)
      return;
    YNu.ShowPopup(Control.MousePosition);
  }

  /// <summary>
  /// The four helper handlers run first. Cancel is then forced to false, so the menu opens whatever
  /// they set.
  /// </summary>
  private void OnPopupMenuOpening(object sender, CancelEventArgs e)
  {
    T42(sender, e);
    YjQ(sender, e);
    Gjt(sender, e);
    KaN(sender, e);
    e.Cancel = false;
    ajF();
    if (HasSource && ELB != null && ELB.IsAudioFile)
    {
      // Items are enabled only for local audio files. Gain is shown in dB and tempo is shown as a
      // raw value.
      HNx.Enabled = !ELB.IsURL;
      rNG.Enabled = !ELB.IsURL;
      RN2.Enabled = !ELB.IsURL;
      RNW.Enabled = !ELB.IsURL;
      WNk.Visibility = BarItemVisibility.Always;
      WNk.EditValue = (object)Un4seen.Bass.Utils.LevelToDB((double)ELB.Gain, 1.0);
      vNe.Visibility = BarItemVisibility.Always;
      vNe.EditValue = (object)ELB.Tempo;
      RNW.Enabled = !ELB.IsURL;
    }
    else
    {
      HNx.Enabled = false;
      rNG.Enabled = false;
      RN2.Enabled = false;
      RNW.Enabled = false;
      WNk.Visibility = BarItemVisibility.Never;
      vNe.Visibility = BarItemVisibility.Never;
      RNW.Enabled = false;
    }
    // tLD and WLo are shown on an integer scale of 10000. For example, 0.5 becomes 5000.
    TNh.EditValue = (object)(int)(tLD * 10000f);
    TNh.Enabled = true;
    mNR.EditValue = (object)(int)(WLo * 10000f);
    mNR.Enabled = true;
    // A zero tLD is shown as -99 dB instead of the logarithm of zero. WLo values 0, -1 and 1 get
    // fixed captions, and other values are formatted numerically.
    cN4.Caption = string.Format(AO.ON.bbQ(246962), (object)(tLD == 0f ? -99.0 : Un4seen.Bass.Utils.LevelToDB((double)tLD, 1.0)), (object)(WLo == 0f ? AO.ON.bbQ(247020) : (WLo == -1f ? AO.ON.bbQ(247008) : (WLo == 1f ? AO.ON.bbQ(246994) : WLo.ToString(AO.ON.bbQ(227062))))));
    pXs.Enabled = ELB != null;
  }

  private void OnMenuItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) => VQG();

  private void OnProgressScroll(object sender, ScrollEventArgs e)
  {
    // Applies to local audio or embedded sources only. The final EndScroll event is ignored so the
    // seek is not repeated.
    if (!HasSource || !ELB.IsAudioFile && !ELB.IsEmbeddedType || (ELB.IsURL || e.Type == ScrollEventType.EndScroll))
      return;
    // When the value did not move because the bar is at its step limit, an increment jumps to
    // Maximum and a decrement to Minimum. Other unchanged events are dropped.
    if (e.NewValue == ((ScrollBarBase)lOn).Value)
    {
      if (e.NewValue < ((ScrollBarBase)lOn).Maximum && (e.Type == ScrollEventType.LargeIncrement || e.Type == ScrollEventType.SmallIncrement))
        e.NewValue = ((ScrollBarBase)lOn).Maximum;
      else if (e.NewValue > ((ScrollBarBase)lOn).Minimum && (e.Type == ScrollEventType.LargeDecrement || e.Type == ScrollEventType.SmallDecrement))
        e.NewValue = ((ScrollBarBase)lOn).Minimum;
      else
        return;
    }
    // The bar runs 0–10000. For example, with TrackLength 8,000,000, a value of 2500 seeks to
    // 2,000,000 bytes.
    TrackPosition = (long)(TrackLength * (e.NewValue / 10000.0));
  }

  private void OnVolumeCurveToggle(object sender, EventArgs e) => UseVolumeCurve = !UseVolumeCurve;

  private void OnNoAction(object sender, EventArgs e)
  {
  }

  private void OnTempoFaderValueChanged(object sender, AVFader.AVFaderValueEventArgs e)
  {
    // The fader drives pitch or tempo. The second SetTempo argument is true only in CDJ_MT mode.
    if (TempoIsKeyPitch)
      SetPitch((float)e.Value);
    else
      SetTempo((float)e.Value, TempoMode == TempoModeType.CDJ_MT);
  }

  /// <summary>
  /// A left-click only flips the play direction. A right-button press starts a hold that
  /// OnReverseMouseUp ends.
  /// </summary>
  private void OnReverseMouseDown(object sender, MouseEventArgs e)
  {
    if (!HasSource || ELB.IsURL || ELB.IsEmbeddedType)
      return;
    if (e.Button == MouseButtons.Right)
    {
      if (Control.ModifierKeys == Keys.Control)
      {
        leS = 300f;
        zey = 9.0f;
        // The frequency of skE slides over 15 ms to ikY.freq × (1 + (MLx + leS)/100). For example,
        // 44100 Hz with MLx 0 gives 176400 Hz, and hLT is started with a 60 ms interval.
        Bass.BASS_ChannelSlideAttribute(skE, BASSAttribute.BASS_ATTRIB_FREQ, ikY.freq * (1f + (MLx + leS) / 100f), 15);
        hLT.Interval = 60;
        hLT.Start();
        if (PlayDirection == BASSFXReverse.BASS_FX_RVS_FORWARD)
          PlayDirection = BASSFXReverse.BASS_FX_RVS_REVERSE;
        else
          PlayDirection = BASSFXReverse.BASS_FX_RVS_FORWARD;
      }
      else if (Control.ModifierKeys == Keys.Shift)
      {
        // Shift uses a slightly lower factor and a faster timer. 44100 Hz with MLx 0 gives 163170
        // Hz.
        leS = 270f;
        zey = 11f;
        Bass.BASS_ChannelSlideAttribute(skE, BASSAttribute.BASS_ATTRIB_FREQ, ikY.freq * (1f + (MLx + leS) / 100f), 15);
        hLT.Interval = 40;
        hLT.Start();
        if (PlayDirection == BASSFXReverse.BASS_FX_RVS_FORWARD)
          PlayDirection = BASSFXReverse.BASS_FX_RVS_REVERSE;
        else
          PlayDirection = BASSFXReverse.BASS_FX_RVS_FORWARD;
      }
      else if (Control.ModifierKeys == Keys.Alt)
      {
        // Alt keeps the direction. leS records it as +1 for forward and -1 for reverse, and the
        // rate drops 20 points below MLx; for example, 44100 Hz becomes 35280 Hz at MLx 0.
        zey = float.PositiveInfinity;
        leS = PlayDirection == BASSFXReverse.BASS_FX_RVS_FORWARD ? 1f : -1f;
        Bass.BASS_ChannelSlideAttribute(skE, BASSAttribute.BASS_ATTRIB_FREQ, ikY.freq * (1f + (MLx - 20f) / 100f), 15);
        hLT.Interval = 180;
        hLT.Start();
      }
      else
      {
        leS = 0.0f;
        if (PlayDirection == BASSFXReverse.BASS_FX_RVS_FORWARD)
          PlayDirection = BASSFXReverse.BASS_FX_RVS_REVERSE;
        else
          PlayDirection = BASSFXReverse.BASS_FX_RVS_FORWARD;
      }
      // neB records whether the player was paused at press time, so mouse-up can restore that
      // state.
      neB = IsPlayingPaused;
      if (!neB)
        return;
      Play();
    }
    else
    {
      if (PlayDirection == BASSFXReverse.BASS_FX_RVS_FORWARD)
        PlayDirection = BASSFXReverse.BASS_FX_RVS_REVERSE;
      else
        PlayDirection = BASSFXReverse.BASS_FX_RVS_FORWARD;
    }
  }

  /// <summary>
  /// Only the right button acts. The modifier keys are read again at release and may differ from
  /// those held at press.
  /// </summary>
  private void OnReverseMouseUp(object sender, MouseEventArgs e)
  {
    if (!HasSource || ELB.IsURL || ELB.IsEmbeddedType)
      return;
    if (e.Button == MouseButtons.Right)
    {
      hLT.Stop();
      hLT.Interval = 50;
      // Pause or P45 here depends on leS, on neB and on whether a modifier is still held.
      if (leS != 0.0f && neB && Control.ModifierKeys != Keys.None)
        Pause();
      else if (leS != 0.0f && !neB && Control.ModifierKeys == Keys.None)
      {
        P45(TrackPosition);
        Pause();
      }
      else if (leS == 0.0f && neB)
        Pause();
      // With Alt at release, the direction is restored from the sign of leS. Otherwise the
      // press-time toggle is undone by toggling again.
      if (Control.ModifierKeys == Keys.Alt)
      {
        if (leS > 0.0f)
          PlayDirection = BASSFXReverse.BASS_FX_RVS_FORWARD;
        else
          PlayDirection = BASSFXReverse.BASS_FX_RVS_REVERSE;
      }
      else if (PlayDirection == BASSFXReverse.BASS_FX_RVS_FORWARD)
        PlayDirection = BASSFXReverse.BASS_FX_RVS_REVERSE;
      else
        PlayDirection = BASSFXReverse.BASS_FX_RVS_FORWARD;
      // A BASS frequency of 0 returns the channel to its default rate, and SetTempo then reapplies
      // MLx.
      Bass.BASS_ChannelSlideAttribute(skE, BASSAttribute.BASS_ATTRIB_FREQ, 0.0f, 15);
      SetTempo(MLx, TempoMode == TempoModeType.CDJ_MT);
      if (leS != 0.0f && !neB && Control.ModifierKeys != Keys.None)
        Play();
      // The shared hold state is reset to idle, with zey at negative infinity, ready for the next
      // press.
      neB = false;
      leS = 0.0f;
      zey = float.NegativeInfinity;
    }
  }
}
