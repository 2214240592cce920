/*
 * Draws the loaded track's waveform into the cover picture box and lets the mouse zoom, pan, drag
 * markers and edit volume points on it. The waveform goes into ThumbnailBitmap as the box's
 * background image. A red playback cursor goes into PreviewBitmap as its foreground image. All
 * methods share the visible-window state: selectedCue is the first frame, dragIndex the last
 * frame, selectionStart the window start in bytes, syncPosition the window length in bytes, and
 * isScrubbing tells whether the view is zoomed. SetWindow computes that window and then calls
 * RenderWaveBackground. RenderCursorOverlay may page the window to follow playback. MouseDown
 * picks a hit and a dragMode, MouseMove drags, and MouseUp commits the result to the player's
 * position properties.
 */
using Un4seen.Bass;
using Un4seen.Bass.Misc;
using Un4seen.BassAsio;
using Un4seen.BassWasapi;
using DevExpress.LookAndFeel;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using TagLib;
using DevExpress.XtraTab;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.StyleFormatConditions;
using DevExpress.Utils;
using ProppFrexx.UI;
using BASS_NFX;
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;


namespace ProppFrexx
{
	public partial class PFLPlayer : DevExpress.XtraEditors.XtraForm
	{
		/// <summary>
		/// Redraws the waveform for the current window. It does nothing while overlayMode is
		/// non-zero or a reset is running, and calls from other threads are marshalled to the UI
		/// thread.
		/// </summary>
		private void RenderWaveBackground()
		{
			if (overlayMode == 0 && !isResetting)
			{
				if (InvokeRequired)
				{
					try
					{
						// Invoke runs this method synchronously on the UI thread. Exceptions, for
						// example from a form already being torn down, are swallowed, and the
						// return keeps the body from running on the calling thread.
						Invoke(new Action(RenderWaveBackground));
					}
					catch
					{
					}
					return;
				}

				// Without a window handle the picture box cannot be painted, so drawing is
				// skipped.
				if (IsHandleCreated == false)
					return;

				if (waveForm != null && HasSource && displayMode != 4)
				{
					try
					{
						// The bitmap is reused while its size matches the picture box. It is
						// recreated when it is null, disposed or resized, so the drawing always
						// covers the whole client area.
						if (PlayerHelper.IsBitmapNullOrDisposed(ThumbnailBitmap))
						{
							ThumbnailBitmap = new Bitmap(coverPicture.Width, coverPicture.Height);
						}
						else if (ThumbnailBitmap != null)
						{
							if (ThumbnailBitmap.Width != coverPicture.Width || ThumbnailBitmap.Height != coverPicture.Height)
							{
								ThumbnailBitmap.Dispose();
								ThumbnailBitmap = new Bitmap(coverPicture.Width, coverPicture.Height);
							}
						}
					}
					catch
					{
						// Image creation failed, will be handled in rendering
					}
				}

				if (waveForm != null && HasSource && displayMode != 4)
				{
					try
					{
						// If the bitmap could not be created, Graphics.FromImage throws and the
						// catch below leaves the previous background in place.
						using (Graphics g = Graphics.FromImage(ThumbnailBitmap))
						{
							// The background image is replaced only when CreateBitmap reports
							// success for the frame range selectedCue..dragIndex.
							if (waveForm.CreateBitmap(g, coverPicture.ClientRectangle, selectedCue, dragIndex, true))
							{
								try
								{
									coverPicture.BackgroundImage = ThumbnailBitmap;
									coverPicture.Invalidate();
								}
								catch
								{
									// Background image assignment failed
								}
							}
						}
					}
					catch
					{
						// Graphics operation failed, continue without update
					}
				}
				else
				{
					// With no waveform, no source, or displayMode 4, the background is removed
					// instead of drawn.
					try
					{
						coverPicture.BackgroundImage = null;
					}
					catch
					{
						// Background clear failed
					}
				}

				// Resetting hoverCue to -1 forces the next RenderCursorOverlay to redraw the
				// cursor. A freshly drawn background would otherwise sit under a stale cursor,
				// because cursorX is clamped to at least 0 and so never equals -1.
				hoverCue = -1;
			}
		}

		/// <summary>
		/// Draws the red cursor line for a byte position. When zoomed, it pages the window so the
		/// position stays visible.
		/// </summary>
		private void RenderCursorOverlay(long position)
		{
			try
			{
				// No cursor is shown when cueStart is at most 1 or the media is a URL.
				if (cueStart <= 1 || currentMedia.IsURL == true)
				{
					try
					{
						coverPicture.Image = null;
					}
					catch
					{
						// Image clear failed
					}
					return;
				}

				if (position < 0)
				{
					position = 0;
				}

				// isDragging here only means that the position lies outside [selectionStart,
				// selectionStart + syncPosition]. For example, with a window from 100000 to 200000
				// bytes, position 250000 sets it to true.
				isDragging = false;

				if (position > selectionStart + syncPosition || position < selectionStart)
				{
					isDragging = true;
				}

				// isEnabled is cleared by panning away from the play position. In that state,
				// while the position stays outside the window, the cursor is hidden. As soon as
				// the position is back inside the window, the cursor is re-enabled.
				if (isEnabled || !isDragging)
				{
					isEnabled = true;
					try
					{
						if (isScrubbing && waveForm != null && waveForm.IsRendered)
						{
							if (isDragging)
							{
								// If playback moved before the window, the new window starts half
								// a window length earlier than the position, clamped to frame 0.
								// Otherwise, when it ran past the end, the window starts exactly
								// at the position, which pages forward.
								if (position < selectionStart)
								{
									selectedCue = waveForm.Position2Frames(position) - waveForm.Position2Frames(syncPosition / 2);
									if (selectedCue < 0)
									{
										selectedCue = 0;
									}
								}
								else
								{
									selectedCue = waveForm.Position2Frames(position);
								}

								selectionStart = waveForm.Frame2Bytes(selectedCue);

								// dragIndex is the last visible frame. With selectedCue 100 and a
								// window of 50 frames, it is 149.
								dragIndex = selectedCue + waveForm.Position2Frames(windowSeconds) - 1;

								// Near the end of the data, the window is shifted back so it ends
								// on the last frame. With 1000 frames, a window of 50 and a start
								// of 980, dragIndex becomes 999 and selectedCue becomes 950.
								if (dragIndex >= waveForm.Wave.data.Length)
								{
									dragIndex = waveForm.Wave.data.Length - 1;
									selectedCue = dragIndex - waveForm.Position2Frames(windowSeconds) + 1;
									if (selectedCue < 0)
									{
										selectedCue = 0;
									}
									selectionStart = waveForm.Frame2Bytes(selectedCue);
								}

								// The window length in bytes is recomputed from the final frames,
								// and the background is redrawn for the new range.
								syncPosition = waveForm.Frame2Bytes(dragIndex) - selectionStart;
								RenderWaveBackground();
							}

							// The position is made relative to the window start, so x is measured
							// from the left edge of the zoomed view.
							position -= selectionStart;
							// Example: a window of 441000 bytes over 441 pixels gives 1000 bytes
							// per pixel. A relative position of 250400 then rounds to cursorX 250.
							bytesPerPixel = (syncPosition) / (double)(coverPicture.Width);
						}
						else
						{
							// When not zoomed, SetWindow has set syncPosition to the whole
							// TrackLength, so the absolute position maps directly to x.
							bytesPerPixel = syncPosition / (double)(coverPicture.Width);
						}

						int cursorX = (int)(position / bytesPerPixel + 0.5);

						// The overlay is redrawn only when the cursor moves to another pixel
						// column.
						if (cursorX != hoverCue)
						{
							try
							{
								if (PlayerHelper.IsBitmapNullOrDisposed(PreviewBitmap))
								{
									PreviewBitmap = new Bitmap(coverPicture.Width, coverPicture.Height);
								}
								else if (PreviewBitmap != null)
								{
									if (PreviewBitmap.Width != coverPicture.Width || PreviewBitmap.Height != coverPicture.Height)
									{
										PreviewBitmap.Dispose();
										PreviewBitmap = new Bitmap(coverPicture.Width, coverPicture.Height);
									}
								}

								using (Graphics g = Graphics.FromImage(PreviewBitmap))
								{
									// The bitmap is cleared to transparent, so only the line
									// covers the waveform background.
									g.Clear(Color.Transparent);

									// The cached pen is fetched and drawn with while holding
									// GDICache.SyncRoot.
									lock (GDICache.SyncRoot)
									{
										// The line runs from -1 to Height, so it spans the full
										// height of the box.
										g.DrawLine(GDICache.Instance.GetColorPen(Color.Red), cursorX, -1, cursorX, coverPicture.Height);
									}
								}
							}
							catch
							{
								// Graphics operation failed
							}

							// hoverCue is updated even when drawing failed, so the same column is
							// not retried on every tick.
							hoverCue = cursorX;
							try
							{
								coverPicture.Image = PreviewBitmap;
							}
							catch
							{
								// Image assignment failed
							}
						}
					}
					catch
					{
						// Clear on error
						if (PreviewBitmap != null)
						{
							PreviewBitmap.Dispose();
						}
						try
						{
							// After a failure, the bitmap is dropped so the next call creates a
							// new one through IsBitmapNullOrDisposed.
							coverPicture.Image = PreviewBitmap = null;
						}
						catch
						{
							// Assignment failed
						}
					}
				}
				else
				{
					try
					{
						coverPicture.Image = null;
					}
					catch
					{
						// Image clear failed
					}
				}
			}
			catch
			{
				// General catch for any unexpected errors
			}
		}

		/// <summary>
		/// Moves only the view, not playback. The window is placed to start a third of
		/// windowSeconds before the cue cursor (while playing or paused) or before TrackPosition;
		/// with windowSeconds 9 that is 3 seconds earlier.
		/// </summary>
		private void SeekBackward(bool zoomed)
		{
			if (IsPlayingPaused)
			{
				SetWindow(zoomed, cueCursor - Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, windowSeconds / 3));
			}
			else
			{
				SetWindow(zoomed, TrackPosition - Bass.BASS_ChannelSeconds2Bytes(ChannelHandle, windowSeconds / 3));
			}
		}

		private void SetWindow(bool zoomed, long startPosition)
		{
			// Zoom requests are ignored when displayMode is 4 or an overlay is active. Unzoom
			// requests still pass, as long as a waveform and a source exist.
			if (waveForm == null || HasSource == false || (zoomed && (displayMode == 4 || overlayMode != 0)))
			{
				return;
			}

			if (!zoomed)
			{
				// Unzoomed means the whole track: the frame markers become -1, and the window
				// length equals the track length in seconds and in bytes. startPosition is
				// ignored.
				selectedCue = -1;
				selectionStart = -1;

				dragIndex = -1;

				windowSeconds = (double)(TrackLengthSeconds);
				syncPosition = TrackLength;

				isEnabled = true;
			}
			else
			{
				if (startPosition < 0)
				{
					startPosition = 0;
				}

				// The start frame is taken one frame before the frame that holds startPosition,
				// unless it is frame 0. For example, a start in frame 10 gives a window from frame
				// 9.
				selectedCue = waveForm.Position2Frames(startPosition);

				if (selectedCue > 0)
				{
					selectedCue--;
				}
				selectionStart = waveForm.Frame2Bytes(selectedCue);

				dragIndex = selectedCue + waveForm.Position2Frames(windowSeconds) - 1;

				// As in RenderCursorOverlay, a window that would run past the last frame is
				// shifted back to end on it.
				if (dragIndex >= waveForm.Wave.data.Length)
				{
					dragIndex = waveForm.Wave.data.Length - 1;
					selectedCue = dragIndex - waveForm.Position2Frames(windowSeconds) + 1;
					selectionStart = waveForm.Frame2Bytes(selectedCue);
				}

				syncPosition = waveForm.Frame2Bytes(dragIndex) - selectionStart;
			}

			// isScrubbing mirrors the zoom state; the cursor and mouse handlers branch on it.
			isScrubbing = zoomed;

			// This must run after windowSeconds has its final value, because cueMinLength depends
			// on it.
			UpdateTickInterval();

			// Beats are drawn only when the window spans no more than two beat lengths. Both
			// values are byte counts.
			if (syncPosition > beatLength * 2)
			{
				waveForm.DrawBeat = WaveForm.BEATDRAWTYPE.None;
			}
			else
			{
				waveForm.DrawBeat = WaveForm.BEATDRAWTYPE.Bottom;
			}

			RenderWaveBackground();
		}

		/// <summary>
		/// Picks cueMinLength from the window length, so shorter windows get finer steps. Below 1 s
		/// it is 0.2 ms, at 12 s it is 5 ms, and at 60 s and above it is 100 ms. The value is
		/// converted to bytes with positionCounter's format.
		/// </summary>
		private void UpdateTickInterval()
		{
			if (windowSeconds < 1)
			{
				cueMinLength = Bass.BASS_ChannelSeconds2Bytes(positionCounter, 0.2 / 1000);
			}
			else if (windowSeconds < 5)
			{
				cueMinLength = Bass.BASS_ChannelSeconds2Bytes(positionCounter, 0.5 / 1000);
			}
			else if (windowSeconds < 10)
			{
				cueMinLength = Bass.BASS_ChannelSeconds2Bytes(positionCounter, 1.0 / 1000);
			}
			else if (windowSeconds < 16)
			{
				cueMinLength = Bass.BASS_ChannelSeconds2Bytes(positionCounter, 5.0 / 1000);
			}
			else if (windowSeconds < 30)
			{
				cueMinLength = Bass.BASS_ChannelSeconds2Bytes(positionCounter, 10.0 / 1000);
			}
			else if (windowSeconds < 60)
			{
				cueMinLength = Bass.BASS_ChannelSeconds2Bytes(positionCounter, 50.0 / 1000);
			}
			else
			{
				cueMinLength = Bass.BASS_ChannelSeconds2Bytes(positionCounter, 100.0 / 1000);
			}
		}

		private void OnWaveBoxEnter(object sender, EventArgs e)
		{
			// Gives the picture box input focus when the pointer enters it.
			coverPicture.Select();
		}

		private void OnWaveBoxMouseDown(object sender, MouseEventArgs e)
		{
			if (waveForm == null || HasSource == false || displayMode == 4 || overlayMode != 0)
			{
				return;
			}

			// Double-click actions below are skipped while Control is held.
			bool isDoubleClick = e.Clicks > 1;

			dragRectangle = Rectangle.Empty;
			mouseDownPoint = new Point(e.X, e.Y);

			// The label text is saved so MouseUp can restore it after drag feedback.
			lastStatusText = timeLabel.Text;

			currentHitTest = WaveFormHitTest.HitTest(waveForm, selectedCue, dragIndex, e.X, e.Y, coverPicture.Width, coverPicture.Height);

			if (currentHitTest == null)
			{
				// With no hit there is no drag or action. MouseUp then sees a null hit and shows
				// the context menu.
				return;
			}

			dragMode = 0;

			if (e.Button == MouseButtons.Left)
			{
				// The drag box is the system drag size centred on the press point. MouseMove
				// treats motion inside it as no drag.
				dragRectangle = new Rectangle(new Point(e.X - SystemInformation.DragSize.Width / 2, e.Y - SystemInformation.DragSize.Height / 2), SystemInformation.DragSize);

				long position = 0;
				if (waveForm != null && waveForm.IsRendered)
				{
					position = PlayerHelper.AdjustPosition(ChannelHandle, waveForm.GetBytePositionFromX(e.X, coverPicture.Width, selectedCue, dragIndex));
				}
				else
				{
					// Without a rendered waveform, x maps proportionally over the whole track.
					// With TrackLength 1000000, width 500 and x 125, the position is 250000.
					position = (long)(TrackLength * (e.X / (double)(coverPicture.Width)));
				}

				// Alt alone sets a marker at the click, whichever of cue in and cue out is nearer.
				// Near cue in it sets Ramp2 if a ramp already exists, otherwise Ramp. Near cue out
				// it sets Outro. TrackPosition also moves to the click.
				if (ModifierKeys == Keys.Alt)
				{
					long distanceToCueIn = Math.Abs(position - CueInPosition);
					long distanceToCueOut = Math.Abs(CueOutPosition - position);

					if (distanceToCueIn < distanceToCueOut)
					{
						if (IsRampPositionSet)
						{
							Ramp2Position = TrackPosition = position;
							// dragMode tells MouseMove which named marker to recreate once the
							// pointer leaves the drag box. 6, 7 and 8 name the markers that
							// MouseUp assigns to RampPosition, Ramp2Position and OutroPosition.
							dragMode = 7;
						}
						else
						{
							RampPosition = TrackPosition = position;
							dragMode = 6;
						}
					}
					else
					{
						OutroPosition = TrackPosition = position;
						dragMode = 8;
					}
					// The return skips the hit-based handling below.
					return;
				}

				// Shift alone sets a cue marker at the click. An armed, unset cue in takes
				// priority; otherwise the nearer of cue in and cue out decides. On the cue-out
				// side it sets Next when both fade-out and cue-out exist, otherwise FadeOut.
				if (ModifierKeys == Keys.Shift)
				{
					if (cueInArmed && !IsCueInPositionSet)
					{
						CueInPosition = TrackPosition = position;
						dragMode = 5;
					}
					else
					{
						long cueInDistance = Math.Abs(position - CueInPosition);
						long cueOutDistance = Math.Abs(CueOutPosition - position);

						if (cueInDistance < cueOutDistance)
						{
							CueInPosition = TrackPosition = position;
							dragMode = 2;
						}
						else
						{
							if (IsFadeOutPositionSet && IsCueOutPositionSet)
							{
								NextPosition = TrackPosition = position;
								dragMode = 4;
							}
							else
							{
								FadeOutPosition = TrackPosition = position;
								dragMode = 5;
							}
						}
					}
					return;
				}

				// The conditions are checked in order and the first match wins. A press on a
				// corner whose marker is not set yet starts creating that marker. The TAG string
				// lets MouseMove begin the drag without a modifier key. Each dragMode here names
				// the marker that MouseUp assigns to the matching property, for example 1 to
				// CueInPosition.
				if (currentHitTest.HitPosition == WaveFormHitTest.WaveFormPosition.LeftBottom && IsCueInPositionSet == false)
				{
					currentHitTest.TAG = (Localization.StringTable.J2s(65898));
					dragMode = 1;

					coverPicture.Cursor = Cursors.SizeWE;
					timeLabel.Text = string.Format(Localization.StringTable.J2s(65922), Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, currentHitTest.NewPosition), (Localization.StringTable.J2s(65938))));
				}
				else if (currentHitTest.HitPosition == WaveFormHitTest.WaveFormPosition.LeftTop && IsFullLevelPositionSet == false)
				{
					currentHitTest.TAG = (Localization.StringTable.J2s(65898));
					dragMode = 2;

					coverPicture.Cursor = Cursors.SizeWE;
					timeLabel.Text = string.Format(Localization.StringTable.J2s(65922), Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, currentHitTest.NewPosition), (Localization.StringTable.J2s(65938))));
				}
				else if (currentHitTest.HitPosition == WaveFormHitTest.WaveFormPosition.LeftTop && IsFullLevelPositionSet && IsRampPositionSet == false)
				{
					currentHitTest.TAG = (Localization.StringTable.J2s(65898));
					dragMode = 6;

					coverPicture.Cursor = Cursors.SizeWE;
					timeLabel.Text = string.Format(Localization.StringTable.J2s(65922), Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, currentHitTest.NewPosition), (Localization.StringTable.J2s(65938))));
				}
				else if (currentHitTest.HitPosition == WaveFormHitTest.WaveFormPosition.RightBottom && IsCueOutPositionSet == false)
				{
					currentHitTest.TAG = (Localization.StringTable.J2s(65898));
					dragMode = 5;

					coverPicture.Cursor = Cursors.SizeWE;
					timeLabel.Text = string.Format(Localization.StringTable.J2s(65922), Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, currentHitTest.NewPosition), (Localization.StringTable.J2s(65938))));
				}
				else if (currentHitTest.HitPosition == WaveFormHitTest.WaveFormPosition.RightTop && IsFadeOutPositionSet == false)
				{
					currentHitTest.TAG = (Localization.StringTable.J2s(65898));
					dragMode = 3;

					coverPicture.Cursor = Cursors.SizeWE;
					timeLabel.Text = string.Format(Localization.StringTable.J2s(65922), Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, currentHitTest.NewPosition), (Localization.StringTable.J2s(65938))));
				}
				else if (currentHitTest.HitPosition == WaveFormHitTest.WaveFormPosition.RightBottom && IsCueOutPositionSet && IsNextPositionSet == false)
				{
					currentHitTest.TAG = (Localization.StringTable.J2s(65898));
					dragMode = 4;

					coverPicture.Cursor = Cursors.SizeWE;
					timeLabel.Text = string.Format(Localization.StringTable.J2s(65922), Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, currentHitTest.NewPosition), (Localization.StringTable.J2s(65938))));
				}
				else if (currentHitTest.HitPosition == WaveFormHitTest.WaveFormPosition.RightTop && IsFadeOutPositionSet && IsOutroPositionSet == false)
				{
					currentHitTest.TAG = (Localization.StringTable.J2s(65898));
					dragMode = 8;

					coverPicture.Cursor = Cursors.SizeWE;
					timeLabel.Text = string.Format(Localization.StringTable.J2s(65922), Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, currentHitTest.NewPosition), (Localization.StringTable.J2s(65938))));
				}
				else
				{
					switch (currentHitTest.HitObjectType)
					{
						case WaveFormHitTest.WaveFormObjectType.VolumePoint:
							if (isDoubleClick && ModifierKeys != Keys.Control)
							{
								// A double-click on a volume point removes it. Clearing the drag
								// box keeps MouseMove from dragging the removed point.
								RemoveVolumePointAt(currentHitTest.Position, true);
								dragRectangle = Rectangle.Empty;
							}
							else
							{
								coverPicture.Cursor = Cursors.Cross;
								// A single press only shows the point's time and its level in dB;
								// MouseMove does the dragging.
								timeLabel.Text = string.Format(Localization.StringTable.J2s(65956), Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, currentHitTest.NewPosition), (Localization.StringTable.J2s(65938))), Utils.LevelToDB((float)(currentHitTest.HitObject), 1));
							}
							break;
						case WaveFormHitTest.WaveFormObjectType.Marker:
							coverPicture.Cursor = Cursors.SizeWE;
							timeLabel.Text = string.Format(Localization.StringTable.J2s(65922), Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, currentHitTest.NewPosition), (Localization.StringTable.J2s(65938))));
							break;
						case WaveFormHitTest.WaveFormObjectType.LowerHalf:
							// A double-click on the lower half toggles zoom. When zooming in from
							// the full view, the default zoom length is used.
							if (isDoubleClick && ModifierKeys != Keys.Control)
							{
								position = waveForm.GetBytePositionFromX(e.X, coverPicture.Width, selectedCue, dragIndex);

								dragSeekActive = false;

								if (!isScrubbing)
								{
									windowSeconds = defaultZoomSeconds;
								}

								if (ModifierKeys == Keys.Shift)
								{
									// With Shift the window starts a third of a beat before the
									// click. The cursor is hidden if the play position falls
									// outside the new window.
									SetWindow(!isScrubbing, position - beatLength / 3);

									if ((TrackPosition > position + syncPosition) || (TrackPosition < position))
									{
										isEnabled = false;
									}
								}
								else
								{
									// Without Shift the window is placed around the playback or
									// cue position instead of the click.
									SeekBackward(!isScrubbing);
								}

								RefreshPlaybackPosition(TrackPosition);

								dragRectangle = Rectangle.Empty;
							}
							else
							{
								coverPicture.Cursor = Cursors.Hand;

								if (isScrubbing)
								{
									// A single press on the lower half shows the visible range and
									// its length when zoomed, or the track length otherwise.
									timeLabel.Text = string.Format(Localization.StringTable.J2s(66002), Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, waveForm.Frame2Bytes(selectedCue)), (Localization.StringTable.J2s(66048))), Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, waveForm.Frame2Bytes(dragIndex)), (Localization.StringTable.J2s(66048))), Utils.FixTimespan(windowSeconds, (Localization.StringTable.J2s(66064))));
								}
								else
								{
									timeLabel.Text = string.Format(Localization.StringTable.J2s(66078), Utils.FixTimespan((double)(TrackLengthSeconds), (Localization.StringTable.J2s(64348))));
								}
							}
							break;
						case WaveFormHitTest.WaveFormObjectType.UpperHalf:
							// A double-click on the upper half inserts a volume point at the
							// click. Its level is the one GetEffectiveVolumeLevel reports for that
							// position.
							if (isDoubleClick && ModifierKeys != Keys.Control)
							{
								int pointIndex = 0;
								float pointLevel = 0;

								long volumePosition = PlayerHelper.AdjustPosition(ChannelHandle, currentHitTest.Position);

								float volumeLevel = GetEffectiveVolumeLevel(volumePosition, ref pointIndex, ref pointLevel);

								AddVolumePointAt(volumePosition, volumeLevel, true);
							}
							break;
					}
				}
			}
		}

		private void OnWaveBoxMouseUp(object sender, MouseEventArgs e)
		{
			// While an overlay is shown, any release cycles overlayMode 1→2→3→4→1. Both images are
			// cleared so the next draw starts empty.
			if (overlayMode > 0)
			{
				overlayMode++;

				if (overlayMode > 4)
				{
					overlayMode = 1;
				}

				try
				{
					coverPicture.Image = null;
					coverPicture.BackgroundImage = null;
				}
				catch
				{
					// Image clear failed
				}

				return;
			}

			if (waveForm == null || HasSource == false || currentMedia == null || displayMode == 4)
			{
				return;
			}

			// Drag state ends here. MouseMove only acts while dragRectangle is non-empty.
			dragRectangle = Rectangle.Empty;
			mouseDownPoint = Point.Empty;

			coverPicture.Cursor = Cursors.Default;
			timeLabel.Text = lastStatusText;

			if (e.Button == MouseButtons.Left && currentHitTest != null)
			{
				long position;

				switch (currentHitTest.HitObjectType)
				{
					// A plain click on the upper half seeks. If MouseMove turned the hit into
					// LowerHalf after leaving the drag box, no case matches and no seek happens.
					case WaveFormHitTest.WaveFormObjectType.UpperHalf:
						position = 0;

						if (waveForm != null && waveForm.IsRendered)
						{
							position = PlayerHelper.AdjustPosition(ChannelHandle, waveForm.GetBytePositionFromX(e.X, coverPicture.Width, selectedCue, dragIndex));
						}
						else
						{
							position = (long)(TrackLength * (e.X / (double)(coverPicture.Width)));
						}

						TrackPosition = position;
						break;
					case WaveFormHitTest.WaveFormObjectType.VolumePoint:
						// A volume point that was neither moved nor changed in level is left
						// alone.
						if (currentHitTest.Position == currentHitTest.NewPosition && (float)(currentHitTest.HitObject) == (float)(currentHitTest.NewHitObject))
						{
							break;
						}

						// The change is committed by removing the point at its original position
						// and adding it at the new position and level.
						RemoveVolumePointAt(currentHitTest.Position, false);
						AddVolumePointAt(currentHitTest.NewPosition, (float)(currentHitTest.NewHitObject), false);
						break;
					case WaveFormHitTest.WaveFormObjectType.Marker:
						string markerName = (string)(currentHitTest.HitObject);

						// A marker hit without a name was created with dragMode 0; it changes
						// nothing.
						if (markerName == null)
						{
							break;
						}

						// Each name maps to one position property. All of them except full level
						// and fade-out also refresh playback while playing or paused.
						if (markerName == Localization.StringTable.J2s(30460))
						{
							CueInPosition = currentHitTest.NewPosition;

							if (IsPlayingPaused)
							{
								RefreshPlaybackPosition(TrackPosition);
							}
						}
						else if (markerName == Localization.StringTable.J2s(30468))
						{
							FullLevelPosition = currentHitTest.NewPosition;
						}
						else if (markerName == Localization.StringTable.J2s(64504))
						{
							RampPosition = currentHitTest.NewPosition;

							if (IsPlayingPaused)
							{
								RefreshPlaybackPosition(TrackPosition);
							}
						}
						else if (markerName == Localization.StringTable.J2s(64672))
						{
							Ramp2Position = currentHitTest.NewPosition;

							if (IsPlayingPaused)
							{
								RefreshPlaybackPosition(TrackPosition);
							}
						}
						else if (markerName == Localization.StringTable.J2s(32950))
						{
							OutroPosition = currentHitTest.NewPosition;

							if (IsPlayingPaused)
							{
								RefreshPlaybackPosition(TrackPosition);
							}
						}
						else if (markerName == Localization.StringTable.J2s(30480))
						{
							FadeOutPosition = currentHitTest.NewPosition;
						}
						else if (markerName == Localization.StringTable.J2s(30492))
						{
							NextPosition = currentHitTest.NewPosition;

							if (IsPlayingPaused)
							{
								RefreshPlaybackPosition(TrackPosition);
							}
						}
						else if (markerName == Localization.StringTable.J2s(30504))
						{
							CueOutPosition = currentHitTest.NewPosition;

							if (IsPlayingPaused)
							{
								RefreshPlaybackPosition(TrackPosition);
							}
						}
						break;
				}
			}
			else
			{
				// Any button other than left, or a left release with no hit, opens the context
				// menu at the pointer.
				CloseOpenPopups();

				contextMenu.ShowPopup(MousePosition);
			}

			// The hit is cleared so later moves do not continue a finished drag.
			currentHitTest = null;
		}

		private void OnWaveBoxMouseMove(object sender, MouseEventArgs e)
		{
			// In overlay modes 1 and 2 the label shows the frequency and level under the pointer.
			// Frequency uses the channel's sample rate.
			if (overlayMode > 0 && overlayMode < 3)
			{
				if (HasSource == true && spectrumVisuals != null)
				{
					timeLabel.Text = string.Format((Localization.StringTable.J2s(66104)), spectrumVisuals.GetFrequencyFromPosX(e.X, channelInfo.freq), Utils.LevelToDB(spectrumVisuals.GetAmplitudeFromPosY(e.Y, coverPicture.Height), 1));
				}
				return;
			}

			if (waveForm == null || HasSource == false || displayMode == 4 || overlayMode != 0)
			{
				return;
			}

			// A non-empty drag box only exists after a left press that MouseDown did not end
			// early. Hover motion does nothing here.
			if (dragRectangle != Rectangle.Empty)
			{
				if (waveForm != null)
				{
					if (currentHitTest != null)
					{
						if (ModifierKeys == Keys.Shift || ModifierKeys == Keys.Alt || currentHitTest.TAG as string == (Localization.StringTable.J2s(65898)))
						{
							// Once the pointer leaves the drag box, the hit is replaced by a new
							// Marker hit at the pointer. Its name comes from dragMode, so the
							// marker is created and dragged in one gesture. This repeats on every
							// move outside the box.
							if (!dragRectangle.Contains(e.X, e.Y))
							{
								currentHitTest = new WaveFormHitTest();
								currentHitTest.Position = currentHitTest.NewPosition = PlayerHelper.AdjustPosition(ChannelHandle, waveForm.GetBytePositionFromX(e.X, coverPicture.Width, selectedCue, dragIndex));
								currentHitTest.HitObjectType = WaveFormHitTest.WaveFormObjectType.Marker;

								switch (dragMode)
								{
									case 1:
										currentHitTest.HitObject = currentHitTest.NewHitObject = (Localization.StringTable.J2s(30460));
										break;
									case 2:
										currentHitTest.HitObject = currentHitTest.NewHitObject = (Localization.StringTable.J2s(30468));
										break;
									case 3:
										currentHitTest.HitObject = currentHitTest.NewHitObject = (Localization.StringTable.J2s(30480));
										break;
									case 4:
										currentHitTest.HitObject = currentHitTest.NewHitObject = (Localization.StringTable.J2s(30492));
										break;
									case 5:
										currentHitTest.HitObject = currentHitTest.NewHitObject = (Localization.StringTable.J2s(30504));
										break;
									case 6:
										currentHitTest.HitObject = currentHitTest.NewHitObject = (Localization.StringTable.J2s(64504));
										break;
									case 7:
										currentHitTest.HitObject = currentHitTest.NewHitObject = (Localization.StringTable.J2s(64672));
										break;
									case 8:
										currentHitTest.HitObject = currentHitTest.NewHitObject = (Localization.StringTable.J2s(32950));
										break;
								}
							}
						}

						switch (currentHitTest.HitObjectType)
						{
							case WaveFormHitTest.WaveFormObjectType.LowerHalf:
								if (isScrubbing && !dragRectangle.Contains(e.X, e.Y))
								{
									// Panning uses the distance moved since the last event.
									// Dragging 20 px to the right at 1000 bytes per pixel moves
									// the window 20000 bytes earlier.
									bytesPerPixel = syncPosition / (double)(coverPicture.Width);

									int deltaX = mouseDownPoint.X - e.X;

									long newStart = selectionStart + (long)(deltaX * bytesPerPixel);

									// The cursor is hidden once the play position leaves the
									// panned window. RenderCursorOverlay shows it again when the
									// position is back inside.
									if ((TrackPosition > newStart + syncPosition) || (TrackPosition < newStart))
									{
										isEnabled = false;
									}

									SetWindow(true, newStart);

									if (isEnabled)
									{
										RefreshPlaybackPosition(TrackPosition);
									}

									// The reference point is reset after each step, so each delta
									// covers only this step.
									mouseDownPoint = new Point(e.X, e.Y);

									timeLabel.Text = string.Format(Localization.StringTable.J2s(66002), Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, waveForm.Frame2Bytes(selectedCue)), (Localization.StringTable.J2s(66048))), Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, waveForm.Frame2Bytes(dragIndex)), (Localization.StringTable.J2s(66048))), Utils.FixTimespan(windowSeconds, (Localization.StringTable.J2s(66064))));
								}
								break;
							case WaveFormHitTest.WaveFormObjectType.VolumePoint:
								long volumePosition = PlayerHelper.AdjustPosition(ChannelHandle, waveForm.GetBytePositionFromX(e.X, coverPicture.Width, selectedCue, dragIndex));

								int pointIndex = waveForm.SearchVolumePoint(volumePosition);

								// If another point already sits at the target position, the drag
								// stops, so two points never merge.
								if (pointIndex >= 0 && pointIndex != waveForm.SearchVolumePoint(currentHitTest.NewPosition))
								{
									return;
								}

								// The dragged point is looked up at its last NewPosition. If it is
								// no longer there, nothing is moved.
								if (!waveForm.RemoveVolumePoint(currentHitTest.NewPosition))
								{
									break;
								}

								// The level follows y: the top is 1 and the bottom is 0. With
								// height 200 and y 50, the level is 0.75. Values outside 0..1 are
								// clamped.
								float level = (coverPicture.Height - e.Y) / (float)(coverPicture.Height);

								if (level < 0)
								{
									level = 0;
								}
								else if (level > 1)
								{
									level = 1;
								}

								// NewPosition and NewHitObject carry the latest state to MouseUp,
								// which commits it.
								currentHitTest.NewPosition = volumePosition;
								currentHitTest.NewHitObject = level;

								waveForm.AddVolumePoint(currentHitTest.NewPosition, level);

								RenderWaveBackground();

								timeLabel.Text = string.Format(Localization.StringTable.J2s(65956), Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, currentHitTest.NewPosition), (Localization.StringTable.J2s(65938))), Utils.LevelToDB(level, 1));
								break;
							case WaveFormHitTest.WaveFormObjectType.Marker:
								long markerPosition = PlayerHelper.AdjustPosition(ChannelHandle, waveForm.GetBytePositionFromX(e.X, coverPicture.Width, selectedCue, dragIndex));

								// The marker is added again under its name at the pointer.
								// NewPosition is updated only when AddMarker reports success.
								if (!waveForm.AddMarker((string)(currentHitTest.HitObject), markerPosition))
								{
									break;
								}

								currentHitTest.NewPosition = markerPosition;

								RenderWaveBackground();

								timeLabel.Text = string.Format(Localization.StringTable.J2s(65922), Utils.FixTimespan(Bass.BASS_ChannelBytes2Seconds(ChannelHandle, currentHitTest.NewPosition), (Localization.StringTable.J2s(65938))));
								break;
						}

						if (currentHitTest.HitObjectType == WaveFormHitTest.WaveFormObjectType.UpperHalf)
						{
							// An upper-half press that leaves the drag box becomes a pan. Later
							// moves then scroll the window, and MouseUp no longer seeks.
							if (!dragRectangle.Contains(e.X, e.Y))
							{
								currentHitTest.HitObjectType = WaveFormHitTest.WaveFormObjectType.LowerHalf;

								coverPicture.Cursor = Cursors.Hand;
							}
						}
					}
				}
			}
		}

		private void OnWaveBoxMouseWheel(object sender, MouseEventArgs e)
		{
			if (waveForm == null || HasSource == false || displayMode == 4 || overlayMode != 0)
			{
				return;
			}

			// Control plus the wheel zooms. Wheel up shrinks the window and wheel down grows it,
			// with a step that depends on the current size. 12 s becomes 10 s on wheel up, and 16
			// s becomes 11 s because 16 falls in the <30 band.
			if ((ModifierKeys == Keys.Control))
			{
				bool zoomed = true;

				if ((e.Delta > 0))
				{
					if (windowSeconds < 1)
					{
						windowSeconds -= 0.1;
					}
					else if (windowSeconds < 5)
					{
						windowSeconds -= 0.5;
					}
					else if (windowSeconds < 10)
					{
						windowSeconds -= 1;
					}
					else if (windowSeconds < 16)
					{
						windowSeconds -= 2;
					}
					else if (windowSeconds < 30)
					{
						windowSeconds -= 5;
					}
					else if (windowSeconds < 60)
					{
						windowSeconds -= 10;
					}
					else
					{
						windowSeconds -= 30;
					}
				}
				else if ((e.Delta < 0))
				{
					if (windowSeconds < 1)
					{
						windowSeconds += 0.1;
					}
					else if (windowSeconds < 5)
					{
						windowSeconds += 0.5;
					}
					else if (windowSeconds < 10)
					{
						windowSeconds += 1;
					}
					else if (windowSeconds < 16)
					{
						windowSeconds += 2;
					}
					else if (windowSeconds < 30)
					{
						windowSeconds += 5;
					}
					else if (windowSeconds < 60)
					{
						windowSeconds += 10;
					}
					else
					{
						windowSeconds += 30;
					}
				}

				// The window is kept at 0.2 s or more. Reaching the track length switches to the
				// unzoomed whole-track view.
				if (windowSeconds < 0.2)
				{
					windowSeconds = 0.2;
				}
				else if (windowSeconds >= TrackLengthSeconds)
				{
					windowSeconds = TrackLengthSeconds;
					zoomed = false;
				}

				// After zooming, the window is placed a third of its length before the playback or
				// cue position.
				SeekBackward(zoomed);

				RefreshPlaybackPosition(TrackPosition);

				return;
			}

			if (isScrubbing)
			{
				// The plain wheel scrolls a zoomed window by 40 pixels' worth of bytes: 40000
				// bytes at 1000 bytes per pixel. Wheel up moves the window later.
				bytesPerPixel = syncPosition / (double)(coverPicture.Width);

				long newStart = selectionStart + (long)((e.Delta > 0 ? 40 : -40) * bytesPerPixel);

				if ((TrackPosition > newStart + syncPosition) || (TrackPosition < newStart))
				{
					isEnabled = false;
				}

				SetWindow(true, newStart);

				if (isEnabled)
				{
					RefreshPlaybackPosition(TrackPosition);
				}
			}
		}
	}
}
