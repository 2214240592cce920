/*
 * Handles mouse input on the player's waveform view: pressing, dragging, releasing and the wheel,
 * plus the volume-point envelope that these edits change. MouseDown hit-tests the press into XeA
 * and records the drag box PLb, the start point SLz and the saved status text IeI. It also picks a
 * marker mode in Kem from the modifier keys or from the corner that was hit. MouseMove then turns
 * the press into a marker drag chosen by Kem, moves markers and volume points live in XLy, or pans
 * the view. MouseUp commits the final positions to the track properties and ELB, restores cursor
 * and text, and clears XeA. Volume-point edits end in UpdateVolumeEnvelopeFX, which keeps the two
 * BASS volume-envelope effects on zkQ in hkX and Pkq.
 */
using System;
using System.Drawing;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Vst;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.Misc;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;

namespace ProppFrexx
{
    public partial class PFLPlayer : XtraForm
    {
        /// <summary>
        /// Starts a press on the waveform; the hit result stored in XeA, together with PLb, SLz and
        /// Kem, is the shared state that waveForm_MouseMove and waveForm_MouseUp read until the
        /// button is released.
        /// </summary>
        private void waveForm_MouseDown(object sender, MouseEventArgs e)
        {
            if ((object)XLy == null || !HasSource || aLt == 4 || Per != 0)
            {
                return;
            }

            // A double click without Control removes a volume point, toggles the view through Ua3
            // in the lower half, or adds a volume point in the upper half.
            bool isDoubleClick = (e.Clicks > 1);
            PLb = Rectangle.Empty;
            // SLz is the reference point MouseMove uses to turn pointer travel into a pan
            // distance, and IeI keeps the status text so MouseUp can restore it after the drag
            // messages.
            SLz = new Point(e.X, e.Y);
            IeI = cej.Text;

            // The hit test works on the visible frame range sLY..LLv and the control size; when
            // nothing is hit the press is ignored and no drag state beyond the reset above is
            // created.
            XeA = WaveFormHitTest.HitTest(XLy, sLY, LLv, e.X, e.Y, qeb.Width, qeb.Height);

            if (XeA == null)
            {
                return;
            }

            // Kem 0 means no marker mode. Values 1 to 8 select which marker name MouseMove gives
            // to a new marker hit, and MouseUp maps those names to CueIn (1), FullLevel (2),
            // FadeOut (3), Next (4), CueOut (5), Ramp (6), Ramp2 (7) and Outro (8).
            Kem = 0;

            if (e.Button == MouseButtons.Left)
            {
                // The drag box is centred on the press point with the system drag size, and drags
                // only start once the pointer leaves it; with a 4x4 drag size a press at (100,50)
                // gives a box from (98,48) to (102,52).
                PLb = new Rectangle(new Point(e.X - SystemInformation.DragSize.Width / 2, e.Y - SystemInformation.DragSize.Height / 2), SystemInformation.DragSize);

                long position = 0;

                // When the waveform is rendered, the pixel is mapped through the visible frame
                // range and aligned by AdjustPosition. Otherwise it is scaled over the whole
                // track: 1,000,000 bytes, width 500 and X 125 give 250,000.
                if ((object)XLy != null && XLy.IsRendered)
                {
                    position = PlayerHelper.AdjustPosition(okL, XLy.GetBytePositionFromX(e.X, qeb.Width, sLY, LLv));
                }
                else
                {
                    position = (long)(TrackLength * ((double)e.X / (double)qeb.Width));
                }

                // The equality test means Alt must be the only modifier, so Alt+Shift reaches none
                // of the modifier branches.
                if (ModifierKeys == Keys.Alt)
                {
                    // The click goes to whichever cue point is nearer, and a tie counts as nearer
                    // to cue-out: with CueIn 1000, CueOut 9000 and position 4000 the distances are
                    // 3000 and 5000, so the ramp is set.
                    long distanceToCueIn;

                    distanceToCueIn = Math.Abs(position - CueInPosition);
                    long distanceToCueOut = Math.Abs(CueOutPosition - position);
                    if (distanceToCueIn < distanceToCueOut)
                    {
                        // The first Alt click near cue-in sets RampPosition; once that exists,
                        // further ones set Ramp2Position.
                        if (IsRampPositionSet)
                        {
                            Ramp2Position = TrackPosition = position;
                            Kem = 7;
                        }
                        else
                        {
                            RampPosition = TrackPosition = position;
                            Kem = 6;
                        }
                    }
                    else
                    {
                        // Each of these assignments also seeks, because TrackPosition receives the
                        // same value.
                        OutroPosition = TrackPosition = position;
                        Kem = 8;
                    }
                }
                else if (ModifierKeys == Keys.Shift)
                {
                    // With JLV set and no cue-in yet, a Shift click sets cue-in directly.
                    // Otherwise the click sets cue-in when nearer to it, the next position when
                    // both fade-out and cue-out exist, and fade-out in every other case.
                    if (JLV && !IsCueInPositionSet)
                    {
                        CueInPosition = TrackPosition = position;
                        Kem = 5;
                    }
                    else
                    {
                        long distanceToCueIn = Math.Abs(position - CueInPosition);
                        long distanceToCueOut = Math.Abs(CueOutPosition - position);

                        if (distanceToCueIn < distanceToCueOut)
                        {
                            CueInPosition = TrackPosition = position;
                            Kem = 2;
                        }
                        else if (IsFadeOutPositionSet && IsCueOutPositionSet)
                        {
                            NextPosition = TrackPosition = position;
                            Kem = 4;
                        }
                        else
                        {
                            FadeOutPosition = TrackPosition = position;
                            Kem = 5;
                        }
                    }
                }
                else if ((XeA.HitPosition == WaveFormHitTest.WaveFormPosition.LeftBottom && !IsCueInPositionSet))
                {
                    // The second marker of a corner (ramp, next, outro) is offered only after the
                    // first marker of that corner exists, because the "not set" tests come first
                    // in this chain.
                    XeA.TAG = AO.ON.bbQ(245950);
                    Kem = 1;
                    qeb.Cursor = Cursors.SizeWE;
                    // The status line shows the hit's NewPosition in bytes, converted to seconds
                    // on channel okL and formatted by FixTimespan.
                    cej.Text = string.Format(AO.ON.bbQ(245974), Un4seen.Bass.Utils.FixTimespan(Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(okL, XeA.NewPosition), AO.ON.bbQ(245990)));
                }
                else if ((XeA.HitPosition == WaveFormHitTest.WaveFormPosition.LeftTop && !IsFullLevelPositionSet))
                {
                    XeA.TAG = AO.ON.bbQ(245950);
                    Kem = 2;
                    qeb.Cursor = Cursors.SizeWE;
                    cej.Text = string.Format(AO.ON.bbQ(245974), Un4seen.Bass.Utils.FixTimespan(Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(okL, XeA.NewPosition), AO.ON.bbQ(245990)));
                }
                else if (XeA.HitPosition == WaveFormHitTest.WaveFormPosition.LeftTop && IsFullLevelPositionSet && !IsRampPositionSet)
                {
                    XeA.TAG = AO.ON.bbQ(245950);
                    Kem = 6;
                    qeb.Cursor = Cursors.SizeWE;
                    cej.Text = string.Format(AO.ON.bbQ(245974), Un4seen.Bass.Utils.FixTimespan(Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(okL, XeA.NewPosition), AO.ON.bbQ(245990)));
                }
                else if ((XeA.HitPosition == WaveFormHitTest.WaveFormPosition.RightBottom && !IsCueOutPositionSet))
                {
                    XeA.TAG = AO.ON.bbQ(245950);
                    Kem = 5;
                    qeb.Cursor = Cursors.SizeWE;
                    cej.Text = string.Format(AO.ON.bbQ(245974), Un4seen.Bass.Utils.FixTimespan(Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(okL, XeA.NewPosition), AO.ON.bbQ(245990)));
                }
                else if ((XeA.HitPosition == WaveFormHitTest.WaveFormPosition.RightTop && !IsFadeOutPositionSet))
                {
                    XeA.TAG = AO.ON.bbQ(245950);
                    Kem = 3;
                    qeb.Cursor = Cursors.SizeWE;
                    cej.Text = string.Format(AO.ON.bbQ(245974), Un4seen.Bass.Utils.FixTimespan(Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(okL, XeA.NewPosition), AO.ON.bbQ(245990)));
                }
                else if (XeA.HitPosition == WaveFormHitTest.WaveFormPosition.RightBottom && IsCueOutPositionSet && !IsNextPositionSet)
                {
                    XeA.TAG = AO.ON.bbQ(245950);
                    Kem = 4;
                    qeb.Cursor = Cursors.SizeWE;
                    cej.Text = string.Format(AO.ON.bbQ(245974), Un4seen.Bass.Utils.FixTimespan(Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(okL, XeA.NewPosition), AO.ON.bbQ(245990)));
                }
                else if (XeA.HitPosition == WaveFormHitTest.WaveFormPosition.RightTop && IsFadeOutPositionSet && !IsOutroPositionSet)
                {
                    XeA.TAG = AO.ON.bbQ(245950);
                    Kem = 8;
                    qeb.Cursor = Cursors.SizeWE;
                    cej.Text = string.Format(AO.ON.bbQ(245974), Un4seen.Bass.Utils.FixTimespan(Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(okL, XeA.NewPosition), AO.ON.bbQ(245990)));
                }
                else
                {
                    // This is reached only when no corner rule applied, and it acts on the kind of
                    // object that was hit.
                    switch (XeA.HitObjectType)
                    {
                        case WaveFormHitTest.WaveFormObjectType.VolumePoint:
                            // A double click deletes the point and clears PLb so the rest of the
                            // press cannot start a drag. A single press shows the point's time and
                            // its level in dB, read from HitObject as a float.
                            if (isDoubleClick && ModifierKeys != Keys.Control)
                            {
                                RemoveTrackVolumePoint(XeA.Position, true);
                                PLb = Rectangle.Empty;
                            }
                            else
                            {
                                qeb.Cursor = Cursors.Cross;
                                cej.Text = string.Format(AO.ON.bbQ(246008), Un4seen.Bass.Utils.FixTimespan(Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(okL, XeA.NewPosition), AO.ON.bbQ(245990)), Un4seen.Bass.Utils.LevelToDB((float)XeA.HitObject, 1));
                            }
                            break;

                        // Markers are moved in MouseMove and committed in MouseUp; the press only
                        // sets the cursor and the time text.
                        case WaveFormHitTest.WaveFormObjectType.Marker:
                            qeb.Cursor = Cursors.SizeWE;
                            cej.Text = string.Format(AO.ON.bbQ(245974), Un4seen.Bass.Utils.FixTimespan(Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(okL, XeA.NewPosition), AO.ON.bbQ(245990)));
                            break;

                        case WaveFormHitTest.WaveFormObjectType.LowerHalf:
                            // Before toggling while fLq is false, HLX is reset to ALN. With Shift,
                            // the view is placed so the clicked position sits a third of JkP from
                            // its start, and kL1 is cleared when TrackPosition falls outside that
                            // view of KLZ length. Without Shift, Ua3 gets the inverse of fLq.
                            if (isDoubleClick && ModifierKeys != Keys.Control)
                            {
                                position = XLy.GetBytePositionFromX(e.X, qeb.Width, sLY, LLv);
                                dLk = false;
                                if (!fLq)
                                {
                                    HLX = ALN;
                                }
                                if (ModifierKeys == Keys.Shift)
                                {
                                    taF(!fLq, position - JkP / 3);
                                    if (TrackPosition > position + KLZ || TrackPosition < position)
                                    {
                                        kL1 = false;
                                    }
                                }
                                else
                                {
                                    Ua3(!fLq);
                                }
                                Yaf(TrackPosition);
                                // PLb is cleared so the double click does not also pan on the next
                                // mouse move.
                                PLb = Rectangle.Empty;
                            }
                            else
                            {
                                qeb.Cursor = Cursors.Hand;
                                // With fLq set, the text shows the visible range (frames sLY and
                                // LLv converted to bytes, then to seconds) and the span HLX;
                                // otherwise it shows the track length.
                                if (fLq)
                                {
                                    cej.Text = string.Format(AO.ON.bbQ(246054), Un4seen.Bass.Utils.FixTimespan(Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(okL, XLy.Frame2Bytes(sLY)), AO.ON.bbQ(246100)), Un4seen.Bass.Utils.FixTimespan(Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(okL, XLy.Frame2Bytes(LLv)), AO.ON.bbQ(246100)), Un4seen.Bass.Utils.FixTimespan(HLX, AO.ON.bbQ(246116)));
                                }
                                else
                                {
                                    cej.Text = string.Format(AO.ON.bbQ(246130), Un4seen.Bass.Utils.FixTimespan(TrackLengthSeconds, AO.ON.bbQ(192010)));
                                }
                            }
                            break;

                        case WaveFormHitTest.WaveFormObjectType.UpperHalf:
                            // The new point takes the level that GetEffectiveVolumeLevel reports
                            // at the aligned hit position, and the waveform is updated at once.
                            if (isDoubleClick && ModifierKeys != Keys.Control)
                            {
                                int pointIndex = 0;
                                float pointLevel = 0;
                                long pointPosition = PlayerHelper.AdjustPosition(okL, XeA.Position);
                                float level = GetEffectiveVolumeLevel(pointPosition, ref pointIndex, ref pointLevel);

                                AddTrackVolumePoint(pointPosition, level, true);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Ends a press and commits whatever MouseMove changed; XeA is cleared at the end so later
        /// moves do nothing until the next press.
        /// </summary>
        private void waveForm_MouseUp(object sender, MouseEventArgs e)
        {
            // While Per is non-zero, each release advances it through 1 to 4 and wraps (4 becomes
            // 5 and then 1), drops the images and skips all marker handling.
            if (Per > 0)
            {
                Per++;
                if (Per > 4)
                {
                    Per = 1;
                }

                qeb.Image = null;
                qeb.BackgroundImage = null;
                return;
            }
            else
            {
                // Unlike the press and move handlers, committing also requires ELB, because marker
                // and volume-point changes are written to it.
                if ((object)XLy == null || !HasSource || ELB == null || aLt == 4)
                {
                    return;
                }

                // This ends the drag: the box and start point are cleared, and the cursor and the
                // status text saved at the press are restored.
                PLb = Rectangle.Empty;
                SLz = Point.Empty;
                qeb.Cursor = Cursors.Default;
                cej.Text = IeI;

                // A right click, or a left release with no hit, runs ajF and opens the MOy popup
                // at the pointer.
                if (e.Button == MouseButtons.Left && XeA != null)
                {
                    long newPosition = 0;

                    switch (XeA.HitObjectType)
                    {
                        // A release in the upper half seeks, using the same pixel-to-byte mapping
                        // as MouseDown. If the pointer left PLb, MouseMove has already turned the
                        // hit into LowerHalf, so a drag never seeks here.
                        case WaveFormHitTest.WaveFormObjectType.UpperHalf:

                            newPosition = 0;

                            if ((object)XLy != null && XLy.IsRendered)
                            {
                                newPosition = PlayerHelper.AdjustPosition(okL, XLy.GetBytePositionFromX(e.X, qeb.Width, sLY, LLv));
                            }
                            else
                            {
                                newPosition = (long)(TrackLength * ((double)e.X / (double)qeb.Width));
                            }

                            TrackPosition = newPosition;
                            break;

                        case WaveFormHitTest.WaveFormObjectType.VolumePoint:
                            // When position and level are unchanged, nothing is committed.
                            // Otherwise the old point is replaced in ELB only, passing false
                            // because MouseMove already moved it in XLy.
                            if (XeA.Position == XeA.NewPosition && (float)XeA.HitObject == (float)XeA.NewHitObject)
                            {
                                break;
                            }
                            RemoveTrackVolumePoint(XeA.Position, false);
                            AddTrackVolumePoint(XeA.NewPosition, (float)XeA.NewHitObject, false);
                            if (Dk4 != null)
                            {
                                Dk4.ReassignTrackData(true);
                            }
                            break;

                        case WaveFormHitTest.WaveFormObjectType.Marker:
                            // The name is compared with the same strings MouseMove assigns for
                            // each Kem value. Moving cue-in, cue-out, ramp, ramp2, outro or next
                            // while playing or paused calls Yaf(TrackPosition) again; full level
                            // and fade-out do not.
                            string markerName = (string)XeA.HitObject;
                            if (markerName == AO.ON.bbQ(68344))
                            {
                                CueInPosition = XeA.NewPosition;
                                if (IsPlayingPaused)
                                {
                                    Yaf(TrackPosition);
                                }
                            }
                            else if (markerName == AO.ON.bbQ(68388))
                            {
                                CueOutPosition = XeA.NewPosition;
                                if (IsPlayingPaused)
                                {
                                    Yaf(TrackPosition);
                                }
                            }
                            else if (markerName == AO.ON.bbQ(68352))
                            {
                                FullLevelPosition = XeA.NewPosition;
                            }
                            else if (markerName == AO.ON.bbQ(234442))
                            {
                                RampPosition = XeA.NewPosition;
                                if (IsPlayingPaused)
                                {
                                    Yaf(TrackPosition);
                                }
                            }
                            else if (markerName == AO.ON.bbQ(22526))
                            {
                                Ramp2Position = XeA.NewPosition;
                                if (IsPlayingPaused)
                                {
                                    Yaf(TrackPosition);
                                }
                            }
                            else if (markerName == AO.ON.bbQ(22540))
                            {
                                OutroPosition = XeA.NewPosition;
                                if (IsPlayingPaused)
                                {
                                    Yaf(TrackPosition);
                                }
                            }
                            else if (markerName == AO.ON.bbQ(68364))
                            {
                                FadeOutPosition = XeA.NewPosition;
                            }
                            else if (markerName == AO.ON.bbQ(68376))
                            {
                                NextPosition = XeA.NewPosition;
                                if (IsPlayingPaused)
                                {
                                    Yaf(TrackPosition);
                                }
                            }
                            else if (markerName == AO.ON.bbQ(246156) || markerName == AO.ON.bbQ(246190) || markerName == AO.ON.bbQ(246224) || markerName == AO.ON.bbQ(246258) || markerName == AO.ON.bbQ(246292) || markerName == AO.ON.bbQ(246326) || markerName == AO.ON.bbQ(246360) || markerName == AO.ON.bbQ(246394) || markerName == AO.ON.bbQ(246428) || markerName == AO.ON.bbQ(246462))
                            {
                                // The first character of the marker name is parsed as the
                                // hot-start number, so every one of these ten names must begin
                                // with a digit or int.Parse throws.
                                SetHotStartPosition(int.Parse(((string)XeA.HitObject).Substring(0, 1)), XeA.NewPosition, true);
                            }
                            else if (markerName == AO.ON.bbQ(246496))
                            {
                                SetLoopStartPosition(XeA.NewPosition, true);
                            }
                            else if (markerName == AO.ON.bbQ(246538))
                            {
                                SetLoopEndPosition(XeA.NewPosition, true);
                            }
                            else
                            {
                                if (ELB != null)
                                {
                                    // The event entry is looked up at the old position converted
                                    // to seconds. For names with one of the five prefixes and a
                                    // found entry, vQZ moves the event and the break leaves the
                                    // switch.
                                    string name = (string)XeA.HitObject;
                                    EventEntry eventEntry = ELB.GetEventEntry(Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(okL, XeA.Position));

                                    if (name.StartsWith(AO.ON.bbQ(244916)) || name.StartsWith(AO.ON.bbQ(244926)) || name.StartsWith(AO.ON.bbQ(244936)) || name.StartsWith(AO.ON.bbQ(244946)) || name.StartsWith(AO.ON.bbQ(244956)))
                                    {
                                        if (eventEntry != null)
                                        {
                                            vQZ(XeA.Position, XeA.NewPosition, eventEntry.EventType, eventEntry.Data, false);
                                            break;
                                        }
                                    }

                                    // Any other marker is put back at its original Position in
                                    // XLy, undoing the live move made during the drag, and the
                                    // view is redrawn with eac.
                                    if ((object)XLy != null)
                                    {
                                        XLy.AddMarker(name, XeA.Position);
                                        eac();
                                    }
                                }
                            }
                            break;
                    }
                }
                else
                {
                    ajF();
                    MOy.ShowPopup(MousePosition);
                }
            }
            XeA = null;
        }

        /// <summary>
        /// Updates the view while the pointer moves. With Per at 1 or 2 it only reports the
        /// frequency and level under the pointer through ve5; otherwise it runs the drag that a
        /// press started.
        /// </summary>
        private void waveForm_MouseMove(object sender, MouseEventArgs e)
        {
            if (Per > 0 && Per < 3 && HasSource && (object)ve5 != null)
            {
                cej.Text = string.Format(AO.ON.bbQ(246580), ve5.GetFrequencyFromPosX(e.X, ikY.freq), Un4seen.Bass.Utils.LevelToDB(ve5.GetAmplitudeFromPosY(e.Y, qeb.Height), 1));
                return;
            }
            if ((object)XLy == null || !HasSource || aLt == 4 || Per != 0)
            {
                return;
            }

            // A drag needs a live press: PLb is empty after a release or after a double-click
            // action, and XeA is null after MouseUp.
            if (PLb != Rectangle.Empty && (object)XLy != null && XeA != null)
            {
                if (ModifierKeys == Keys.Shift || ModifierKeys == Keys.Alt || XeA.TAG as string == AO.ON.bbQ(245950))
                {
                    // Outside the drag box, XeA is rebuilt on every move as a marker hit at the
                    // pointer, so Position and NewPosition both follow the pointer and the Marker
                    // case below moves the marker named by Kem.
                    if (!PLb.Contains(e.X, e.Y))
                    {
                        XeA = new WaveFormHitTest();
                        XeA.Position = XeA.NewPosition = PlayerHelper.AdjustPosition(okL, XLy.GetBytePositionFromX(e.X, qeb.Width, sLY, LLv));
                        XeA.HitObjectType = WaveFormHitTest.WaveFormObjectType.Marker;

                        switch (Kem)
                        {
                            case 1:
                                XeA.HitObject = XeA.NewHitObject = AO.ON.bbQ(68344);
                                break;
                            case 2:
                                XeA.HitObject = XeA.NewHitObject = AO.ON.bbQ(68352);
                                break;
                            case 3:
                                XeA.HitObject = XeA.NewHitObject = AO.ON.bbQ(68364);
                                break;
                            case 4:
                                XeA.HitObject = XeA.NewHitObject = AO.ON.bbQ(68376);
                                break;
                            case 5:
                                XeA.HitObject = XeA.NewHitObject = AO.ON.bbQ(68388);
                                break;
                            case 6:
                                XeA.HitObject = XeA.NewHitObject = AO.ON.bbQ(234442);
                                break;
                            case 7:
                                XeA.HitObject = XeA.NewHitObject = AO.ON.bbQ(22526);
                                break;
                            case 8:
                                XeA.HitObject = XeA.NewHitObject = AO.ON.bbQ(22540);
                                break;
                        }
                    }
                }

                switch (XeA.HitObjectType)
                {
                    case WaveFormHitTest.WaveFormObjectType.LowerHalf:
                        // Panning moves the view by the pointer travel times bytes-per-pixel. With
                        // KLZ 2,000,000 and width 1000, eLM is 2000; dragging from X 500 to 450
                        // gives deltaX 50 and a view start 100,000 later. SLz is then reset, so
                        // each move pans only by the new travel.
                        if (fLq && !PLb.Contains(e.X, e.Y))
                        {
                            eLM = (double)KLZ / (double)qeb.Width;
                            int deltaX = SLz.X - e.X;
                            long viewStart = FLP + (long)(deltaX * eLM);

                            // When the playing position leaves the new view, kL1 is cleared, which
                            // stops the Yaf call below from following it.
                            if (TrackPosition > viewStart + KLZ || TrackPosition < viewStart)
                            {
                                kL1 = false;
                            }

                            taF(true, viewStart);
                            if (kL1)
                            {
                                Yaf(TrackPosition);
                            }
                            SLz = new Point(e.X, e.Y);
                            cej.Text = string.Format(AO.ON.bbQ(246054), Un4seen.Bass.Utils.FixTimespan(Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(okL, XLy.Frame2Bytes(sLY)), AO.ON.bbQ(246100)), Un4seen.Bass.Utils.FixTimespan(Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(okL, XLy.Frame2Bytes(LLv)), AO.ON.bbQ(246100)), Un4seen.Bass.Utils.FixTimespan(HLX, AO.ON.bbQ(246116)));
                        }
                        break;

                    case WaveFormHitTest.WaveFormObjectType.VolumePoint:
                        long pointPosition = PlayerHelper.AdjustPosition(okL, XLy.GetBytePositionFromX(e.X, qeb.Width, sLY, LLv));
                        // A move is skipped when another volume point already occupies the target
                        // position, so two points are never merged into one.
                        int pointIndex = XLy.SearchVolumePoint(pointPosition);

                        if ((pointIndex >= 0 && pointIndex != XLy.SearchVolumePoint(XeA.NewPosition)))
                        {
                            break; 
                        }

                        if (XLy.RemoveVolumePoint(XeA.NewPosition))
                        {
                            // The level comes from the height, with the top at 1 and the bottom at
                            // 0, and is clamped when the pointer leaves the control: height 200
                            // and Y 50 give 0.75, and Y 250 gives 0.
                            float level = (float)(qeb.Height - e.Y) / (float)qeb.Height;
                            if (level < 0)
                            {
                                level = 0;
                            }
                            else if (level > 1)
                            {
                                level = 1;
                            }

                            // Only XLy and the hit record change during the drag; ELB and the
                            // envelope effect are updated once, in MouseUp.
                            XeA.NewPosition = pointPosition;
                            XeA.NewHitObject = level;

                            XLy.AddVolumePoint(XeA.NewPosition, level);

                            eac();

                            cej.Text = string.Format(AO.ON.bbQ(246008), Un4seen.Bass.Utils.FixTimespan(Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(okL, XeA.NewPosition), AO.ON.bbQ(245990)), Un4seen.Bass.Utils.LevelToDB(level, 1));
                        }
                        break;

                    case WaveFormHitTest.WaveFormObjectType.Marker:

                        long markerPosition = PlayerHelper.AdjustPosition(okL, XLy.GetBytePositionFromX(e.X, qeb.Width, sLY, LLv));
                        // AddMarker with the same name moves the marker; NewPosition changes only
                        // when it reports success, and MouseUp uses that value.
                        if (XLy.AddMarker((string)XeA.HitObject, markerPosition))
                        {
                            XeA.NewPosition = markerPosition;

                            eac();

                            cej.Text = string.Format(AO.ON.bbQ(245974), Un4seen.Bass.Utils.FixTimespan(Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(okL, XeA.NewPosition), AO.ON.bbQ(245990)));
                        }
                        break;

                    default:
                        // An upper-half press becomes a pan once the pointer leaves PLb, so later
                        // moves use the LowerHalf case and the release does not seek.
                        if (XeA.HitObjectType == WaveFormHitTest.WaveFormObjectType.UpperHalf && !PLb.Contains(e.X, e.Y))
                        {
                            XeA.HitObjectType = WaveFormHitTest.WaveFormObjectType.LowerHalf;
                            qeb.Cursor = Cursors.Hand;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// With Control alone the wheel changes the visible span HLX, compared against the track
        /// length in seconds; without Control, while fLq is set, it pans the view.
        /// </summary>
        private void waveForm_MouseWheel(object sender, MouseEventArgs e)
        {
            if ((object)XLy == null || !HasSource || aLt == 4 || Per != 0)
            {
                return;
            }

            if (ModifierKeys == Keys.Control)
            {
                bool zoomed = true;
                // Wheel up shrinks the span and wheel down grows it, with steps that grow with the
                // span: 12 becomes 10 going up and 14 going down, and 0.5 becomes 0.4 or 0.6.
                if (e.Delta > 0)
                {
                    if (HLX < 1)
                    {
                        HLX -= 0.1;
                    }
                    else if (HLX < 5)
                    {
                        HLX -= 0.5;
                    }
                    else if (HLX < 10)
                    {
                        --HLX;
                    }
                    else if (HLX < 16)
                    {
                        HLX -= 2;
                    }
                    else if (HLX < 30)
                    {
                        HLX -= 5;
                    }
                    else if (HLX < 60)
                    {
                        HLX -= 10;
                    }
                    else
                    {
                        HLX -= 30;
                    }
                }
                else if (e.Delta < 0)
                {
                    if (HLX < 1)
                    {
                        HLX += 0.1;
                    }
                    else if (HLX < 5)
                    {
                        HLX += 0.5;
                    }
                    else if (HLX < 10)
                    {
                        ++HLX;
                    }
                    else if (HLX < 16)
                    {
                        HLX += 2;
                    }
                    else if (HLX < 30)
                    {
                        HLX += 5;
                    }
                    else if (HLX < 60)
                    {
                        HLX += 10;
                    }
                    else
                    {
                        HLX += 30;
                    }
                }

                // The span is held between 0.2 and the track length. Reaching the full length
                // passes false to Ua3; for example 0.25 minus 0.1 gives 0.15, which is raised to
                // 0.2.
                if (HLX < 0.2)
                {
                    HLX = 0.2;
                }
                else if (HLX >= TrackLengthSeconds)
                {
                    HLX = TrackLengthSeconds;
                    zoomed = false;
                }
                Ua3(zoomed);
                Yaf(TrackPosition);
            }
            else if (fLq)
            {
                eLM = (double)KLZ / (double)qeb.Width;

                // Each wheel notch pans by 40 pixels' worth of bytes, later for wheel up and
                // earlier for wheel down, and clears kL1 when the playing position leaves the
                // view, as in drag panning.
                long viewStart = FLP + (long)((e.Delta > 0 ? 40 : -40) * eLM);

                if (TrackPosition > viewStart + KLZ || TrackPosition < viewStart)
                {
                    kL1 = false;
                }

                taF(true, viewStart);
                if (kL1)
                {
                    Yaf(TrackPosition);
                }
            }
        }

        /// <summary>
        /// Keeps the two BASS volume-envelope effects on zkQ in line with ELB. hkX (priority 1) is
        /// built from the cue-point nodes using RLn, and Pkq (priority 0) from the volume points.
        /// BASS applies the higher-priority effect first.
        /// </summary>
        private void UpdateVolumeEnvelopeFX(bool cuePointEnvelope, bool volumePointEnvelope)
        {
            if (ELB == null || !ALW || ELB.IsEmbeddedType || ELB.ShouldSuppressFading)
            {
                return;
            }

            // When gL8 is 1 or less, both effects are removed instead of updated.
            if (gL8 > 1)
            {
                if (cuePointEnvelope)
                {
                    // For a URL stream that is not a download, TrackPositionSeconds is passed as
                    // the node offset; otherwise the offset is 0.
                    BASS_BFX_VOLUME_ENV cueEnvelope = new BASS_BFX_VOLUME_ENV(ELB.VolumePointsToBFXNodes(RLn, TrackLengthSeconds, (ELB.IsURL && !ELB.IsDownload) ? TrackPositionSeconds : 0));

                    if ((object)cueEnvelope != null && cueEnvelope.lNodeCount > 0)
                    {
                        // A handle of 0 means no effect is attached. The effect is created once,
                        // and every later update only sets new parameters.
                        if (hkX == 0)
                        {
                            hkX = Bass.BASS_ChannelSetFX(zkQ, BASSFXType.BASS_FX_BFX_VOLUME_ENV, 1);
                        }
                        Bass.BASS_FXSetParameters(hkX, cueEnvelope);
                    }
                    else
                    {
                        // An empty node list detaches the effect. Errors from the removal are
                        // ignored and the handle is zeroed anyway, so the next non-empty update
                        // creates a fresh effect.
                        if (hkX != 0)
                        {
                            try
                            {
                                Bass.BASS_ChannelRemoveFX(zkQ, hkX);
                            }
                            catch { }
                            hkX = 0;
                        }
                    }
                }
                if (volumePointEnvelope)
                {
                    BASS_BFX_VOLUME_ENV volumeEnvelope = new BASS_BFX_VOLUME_ENV(ELB.VolumePointsToBFXNodes(TrackLengthSeconds, (ELB.IsURL && !ELB.IsDownload) ? TrackPositionSeconds : 0, false));
                    if ((object)volumeEnvelope != null && volumeEnvelope.lNodeCount > 0)
                    {
                        if (Pkq == 0)
                        {
                            Pkq = Bass.BASS_ChannelSetFX(zkQ, BASSFXType.BASS_FX_BFX_VOLUME_ENV, 0);
                        }
                        Bass.BASS_FXSetParameters(Pkq, volumeEnvelope);
                    }
                    else
                    {
                        if (Pkq != 0)
                        {
                            try
                            {
                                Bass.BASS_ChannelRemoveFX(zkQ, Pkq);
                            }
                            catch { }
                            Pkq = 0;
                        }
                    }
                }
            }
            else
            {
                RemoveVolumeEnvelopeFX();
            }
        }

        /// <summary>
        /// Detaches both envelope effects and zeroes their handles, so a later
        /// UpdateVolumeEnvelopeFX call creates them again.
        /// </summary>
        private void RemoveVolumeEnvelopeFX()
        {
            if (hkX != 0)
            {
                try
                {
                    Bass.BASS_ChannelRemoveFX(zkQ, hkX);
                }
                catch { }
                hkX = 0;
            }
            if (Pkq != 0)
            {
                try
                {
                    Bass.BASS_ChannelRemoveFX(zkQ, Pkq);
                }
                catch { }
                Pkq = 0;
            }
        }

        /// <summary>
        /// Adds a volume point given in bytes. ELB stores it in seconds only when MLQ is set, and
        /// pkz is then flagged for a metadata save if either auto-save option is on.
        /// </summary>
        private void AddTrackVolumePoint(long position, float level, bool updateWaveForm)
        {
            if (ELB != null && MLQ)
            {
                ELB.AddVolumePoint(Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(okL, position), level);
                if (xP.Ga.Config.AutoSaveEventDataTAG || xP.Ga.Config.AutoSaveMetaDataFile)
                {
                    pkz |= SaveMetaDataType.SAVE_METADATA;
                }
            }
            // Callers pass false when XLy already holds the point, as MouseUp does after a drag; a
            // redraw happens only when the waveform is rendered.
            if (updateWaveForm && (object)XLy != null)
            {
                XLy.AddVolumePoint(position, level);
                if (XLy.IsRendered)
                {
                    eac();
                }
            }
            // Only the volume-point envelope is rebuilt; the cue-point envelope in hkX is left as
            // it is.
            if (MLQ)
            {
                UpdateVolumeEnvelopeFX(false, true);
            }
        }

        /// <summary>
        /// Mirrors AddTrackVolumePoint: the point is removed from ELB in seconds when MLQ is set,
        /// from XLy only when asked, and the volume-point envelope is rebuilt.
        /// </summary>
        private void RemoveTrackVolumePoint(long position, bool updateWaveForm)
        {
            if (ELB != null && MLQ)
            {
                ELB.RemoveVolumePoint(Un4seen.Bass.Bass.BASS_ChannelBytes2Seconds(okL, position));
                if (xP.Ga.Config.AutoSaveEventDataTAG || xP.Ga.Config.AutoSaveMetaDataFile)
                {
                    pkz |= SaveMetaDataType.SAVE_METADATA;
                }
            }
            if ((object)XLy != null && updateWaveForm)
            {
                XLy.RemoveVolumePoint(position);
                if (XLy.IsRendered)
                {
                    eac();
                }
            }
            if (MLQ)
            {
                UpdateVolumeEnvelopeFX(false, true);
            }
        }

        /// <summary>
        /// Menu action that adds a volume point at the hit stored in zOS.Tag, with the level
        /// GetEffectiveVolumeLevel reports there. The tag is then cleared so the same hit is not
        /// reused, and Dk4 gets the changed track data.
        /// </summary>
        private void addVolumePointItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (zOS.Tag != null)
            {
                WaveFormHitTest hitTest = zOS.Tag as WaveFormHitTest;
                int pointIndex = 0;
                float pointLevel = 0;
                long position = PlayerHelper.AdjustPosition(okL, hitTest.Position);
                float level = GetEffectiveVolumeLevel(position, ref pointIndex, ref pointLevel);

                AddTrackVolumePoint(position, level, true);
                zOS.Tag = null;

                if (Dk4 != null)
                {
                    Dk4.ReassignTrackData(true);
                }
            }
        }
    }
}
