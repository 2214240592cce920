using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraRichEdit.Model;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraEditors.Controls;
using Un4seen.Bass;
using Un4seen.Bass.Misc;
using Un4seen.Bass.AddOn.Tags;

using PFL = ProppFrexx.LANGUAGE;

namespace ProppFrexx
{
	public partial class TAGEditor : DevExpress.XtraEditors.XtraForm, IPFLEnabled
	{
		private void AUY(MediaEntry entry, bool infoOnly = false)
		{
			// infoOnly = fill information only, don't change anything
			if (d5z.SelectedTabPage == arT && infoOnly == false) aiM();
			if (infoOnly == false) { qsc = entry; _what = SaveMetaDataType.SAVE_NONE; }
			if (qsc == null) return;
			SuspendLayout();
			esg(null, EventArgs.Empty);
			U5W.Text = entry.Filename;
			U5W.Enabled = entry.IsAudioFile;
			if (entry.TAGs == null || entry.TAGs.NativeTagsCount == 0)
			{
				if (entry.IsAudioFile)
				{
					entry.GetTagInfo(true);
				}
				else
				{
					if (entry.IsEmbeddedPlaylist)
					{
						// get PlaylistInfo
						TimeSpan duration = TimeSpan.Zero;
						int count = 0;
						string name = String.Empty;
						if (PlayerHelper.GetPlaylistInfo(entry.Filename, ref duration, ref count, ref name))
						{
							// fill TAG info
							entry.TAGs = new TAG_INFO(entry.Filename, false);
							entry.Duration = duration;
							entry.Title = name;
							entry.Artist = String.Format("({0} items)", count);
							entry.Album = "Internal Player playlist";
						}
					}
				}
			}

			if (entry.TAGs != null)
			{
				Ps1.Text = String.Format(PFL.Get(183102), Utils.BASSChannelTypeToString(entry.TAGs.channelinfo.ctype), Utils.BASSTagTypeToString(entry.TAGs.tagType));
				FileInfo fi = null;
				try
				{
					fi = new FileInfo(entry.TAGs.filename);
					L5u.Text = String.Format(PFL.Get(183148), Utils.BASSChannelTypeToString(entry.TAGs.channelinfo.ctype), entry.TAGs.bitrate,
						entry.TAGs.channelinfo.freq, Utils.ChannelNumberToString(entry.TAGs.channelinfo.chans), PlayerHelper.Duration2String(entry.Duration),
						fi == null ? -1 : fi.Length, // the FileSize
						fi == null ? DateTime.Now : fi.CreationTime,
						fi == null ? DateTime.Now : fi.LastWriteTime,
						entry.TAGs.replaygain_track_gain >= -60.0f ? entry.TAGs.replaygain_track_gain : Single.NaN, // ReplayGain
						entry.TAGs.replaygain_track_peak >= 0F ? Utils.LevelToDB(entry.TAGs.replaygain_track_peak, 1.0) : Double.NaN, entry.Tempo != 0 ? entry.Tempo : Single.NaN, entry.Gain == 1f ? Double.NaN : Utils.LevelToDB(entry.Gain, 1.0));
				}
				catch (Exception)
				{
					L5u.Text = PFL.Get(183726);
				}
				try
				{
					u5t.Image = null;
					System.Threading.Tasks.Task.Run(L1T);
				}
				catch (Exception)
				{
				}
				q5r.Text = entry.TAGs.NativeTag(PFL.Get(183760));
				K5c.Text = entry.TAGs.NativeTag(PFL.Get(183792));
				J50.Text = entry.TAGs.NativeTag(PFL.Get(183822));
				q5R.Text = entry.TAGs.NativeTag(PFL.Get(183870));
				p5a.Text = entry.TAGs.NativeTag(PFL.Get(183888));
				try
				{
					// extract just a date, no time, time goes into F53
					DateTime tagDate = DateTime.ParseExact(String.Format(PFL.Get(183924), entry.TAGs.NativeTag(PFL.Get(183942)), entry.TAGs.NativeTag(PFL.Get(183982))).Trim(), new string[] { PFL.Get(63042), PFL.Get(12004), PFL.Get(184022) }, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces);
					n5F.DateTime = tagDate;
					F53.Time = tagDate;
				}
				catch (Exception)
				{
					n5F.DateTime = DateTime.MinValue;
					F53.Time = DateTime.MinValue;
				}
				try
				{
					long samples = long.Parse(entry.TAGs.NativeTag(PFL.Get(184042)));
					double seconds = (double)samples / (double)entry.TAGs.channelinfo.freq;
					I5p.Time = DateTime.Today.AddSeconds(seconds);
					R54.Value = (decimal)samples;
				}
				catch (Exception)
				{
					I5p.Time = DateTime.MinValue;
					R54.Value = 0;
				}
				Tcz.Text = entry.TAGs.NativeTag(PFL.Get(184078));
				L0T.Text = entry.TAGs.NativeTag(PFL.Get(184104));
				B0I.Text = entry.TAGs.NativeTag(PFL.Get(184126));
				w0d.Text = entry.TAGs.NativeTag(PFL.Get(184150));
				D0D.Text = entry.TAGs.NativeTag(PFL.Get(184172));
				S0u.Text = entry.TAGs.NativeTag(PFL.Get(184200));
				p0x.Text = entry.TAGs.NativeTag(PFL.Get(184228));
				u0W.Text = entry.TAGs.NativeTag(PFL.Get(184268));
				B0t.Text = entry.TAGs.NativeTag(PFL.Get(184292));
				M0S.Text = entry.TAGs.NativeTag(PFL.Get(184322));
				k08.Text = entry.TAGs.NativeTag(PFL.Get(184352));
				M0y.Text = entry.TAGs.NativeTag(PFL.Get(184378));
				X0l.Text = entry.TAGs.NativeTag(PFL.Get(184404));
				P06.Text = entry.TAGs.NativeTag(PFL.Get(184442));
				r0U.Text = entry.TAGs.NativeTag(PFL.Get(184490));
				z00.Text = entry.TAGs.NativeTag(PFL.Get(184516));
				Y0J.Text = entry.TAGs.NativeTag(PFL.Get(184556));
				i05.Text = entry.TAGs.NativeTag(PFL.Get(184574));
			} // entry.TAGs != null

			qsw.Text = entry.Title;
			ysZ.Text = entry.Artist;
			EsM.Text = entry.Album;
			I55.EditValue = entry.Genre;
			gcE.EditValue = entry.Grouping;
			ecN.SelectedIndex = UiG(entry.Rating);
			Bce.EditValue = entry.Mood;
			DcL.Text = entry.ISRC;
			Psz.Text = entry.Year;
			if (entry.BPM >= 1.0f) f5x.Text = entry.BPM.ToString("N2");
			o5j.Text = entry.ModeratorText;
			// entry type
			Lr2.EditValue = (int)entry.EntryType;
			Q0n.SetEditValue(entry.Options);
			if (entry.IsAudioFile && !entry.IsURL)
			{
				// local file
				fsb.Enabled = true;
				Vcq.Enabled = true;
				Rse.Enabled = true;
				f5T.Enabled = true;
				sc4.Enabled = true;
				h57.Enabled = true;
				a5C.Enabled = true;
				t5o.Enabled = true;
				k38.Enabled = true;
				F3S.Enabled = true;
				T5O.Enabled = true;
				Lr2.Enabled = true;
				Q0n.Enabled = true;
				PrK.Time = DateTime.Today.AddSeconds(entry.Duration.TotalSeconds);
				PrK.Properties.ReadOnly = true;

				HrB.Value = (decimal)Utils.LevelToDB(entry.Gain, 1.0);
				HrB.Enabled = true;
				Lrt.Value = (decimal)entry.Tempo;
				Lrt.Enabled = true;
				z01.Enabled = j3c.Enabled = qrs.Enabled = i0X.Enabled = true;
				g09.Enabled = J30.Enabled = Jr5.Enabled = X0q.Enabled = true;
				XcY.Enabled = true;
				B0h.Enabled = true;
				arT.PageVisible = true;
				YrI.PageVisible = true;
				Ucb.PageVisible = true;
				NcR.PageVisible = true;
				y3A.PageVisible = true;

			}
			else if (entry.IsURL)
			{
				// shoutcast, or file in list marked as shoutcast
				fsb.Enabled = false;
				Vcq.Enabled = false;
				Rse.Enabled = false;
				f5T.Enabled = false;
				sc4.Enabled = false;
				h57.Enabled = false;
				a5C.Enabled = false;
				t5o.Enabled = false;
				k38.Enabled = false;
				F3S.Enabled = false;
  				T5O.Enabled = false;
				Lr2.Enabled = entry.IsDownload;
				Q0n.Enabled = true;
				if (entry.Duration < TimeSpan.Zero)
				{
					PrK.Time = DateTime.Today;
				}
				else
				{
					PrK.Time = DateTime.Today.AddSeconds(entry.Duration.TotalSeconds);
				}
				PrK.Properties.ReadOnly = false;
				HrB.Value = (decimal)Utils.LevelToDB(entry.Gain, 1.0);
				HrB.Enabled = true;
				Lrt.Value = (decimal)entry.Tempo;
				Lrt.Enabled = true;
				z01.Enabled = j3c.Enabled = qrs.Enabled = i0X.Enabled = false;
				g09.Enabled = J30.Enabled = Jr5.Enabled = X0q.Enabled = false;
				XcY.Enabled = false;
				B0h.Enabled = true;
				arT.PageVisible = true;
				YrI.PageVisible = false;
				Ucb.PageVisible = false;
				NcR.PageVisible = true;
				y3A.PageVisible = false;

			}
			else if (entry.IsEmbeddedType)
			{
				// embedded playlist or AddOn file
				fsb.Enabled = false;
				Vcq.Enabled = false;
				Rse.Enabled = false;
				f5T.Enabled = false;
				sc4.Enabled = false;
				h57.Enabled = false;
				a5C.Enabled = false;
				t5o.Enabled = false;
				k38.Enabled = false;
				F3S.Enabled = false;
				T5O.Enabled = false;
				Lr2.Enabled = false;
				Q0n.Enabled = true;
				PrK.Time = DateTime.Today.AddSeconds(entry.Duration.TotalSeconds);
				PrK.Properties.ReadOnly = true;
				HrB.Value = (decimal)1.0;
				HrB.Enabled = false;
				Lrt.Value = (decimal)0.0;
				Lrt.Enabled = false;
				z01.Enabled = j3c.Enabled = qrs.Enabled = i0X.Enabled = false;
				g09.Enabled = J30.Enabled = Jr5.Enabled = X0q.Enabled = false;
				XcY.Enabled = false;
				B0h.Enabled = true;
				arT.PageVisible = true;
				YrI.PageVisible = false;
				Ucb.PageVisible = false;
				NcR.PageVisible = false;
				y3A.PageVisible = false;

			}
			else
			{
				// embedded container (Archive, Overlays), or embedded playlist (after GetTagInfo)
				fsb.Enabled = false;
				Vcq.Enabled = false;
				Rse.Enabled = false;
				f5T.Enabled = false;
				sc4.Enabled = false;
				h57.Enabled = false;
				a5C.Enabled = false;
				t5o.Enabled = false;
				k38.Enabled = false;
				F3S.Enabled = false;
				T5O.Enabled = false;
				Lr2.SelectedIndex = -1;
				Lr2.Enabled = false;
				Q0n.SetEditValue(MediaEntryOptions.None);
				Q0n.Enabled = false;
				if (entry.Duration < TimeSpan.Zero)
				{
					PrK.Time = DateTime.Today;
				}
				else
				{
					PrK.Time = DateTime.Today.AddSeconds(entry.Duration.TotalSeconds);
				}
				PrK.Properties.ReadOnly = false;
				HrB.Value = (decimal)1.0;
				HrB.Enabled = false;
				Lrt.Value = (decimal)0.0;
				Lrt.Enabled = false;
				z01.Enabled = j3c.Enabled = qrs.Enabled = i0X.Enabled = false;
				g09.Enabled = J30.Enabled = Jr5.Enabled = X0q.Enabled = false;
				XcY.Enabled = false;
				B0h.Enabled = true;
				arT.PageVisible = false;
				YrI.PageVisible = false;
				Ucb.PageVisible = false;
				NcR.PageVisible = false;
				y3A.PageVisible = false;

			}
			f3p.EditValue = entry.TrackStartIndicator.ToString();
			T3R.EditValue = entry.TrackEndIndicator.ToString();
			e3n.EditValue = entry.TempoStart;
			g3F.EditValue = entry.TempoEnd;
			arl.Time = DateTime.Today.AddSeconds(entry.EffectiveDuration.TotalSeconds);
			oc9.Time = DateTime.Today.AddSeconds(entry.EffectivePlaytime.TotalSeconds);
			if (entry.ReplayGain <= 0)
			{
				Sr6.Value = (decimal)0.0;
				Sr6.Properties.ReadOnly = true;
			}
			else
			{
				Sr6.Value = (decimal)Utils.LevelToDB(entry.ReplayGain, 1.0);
				Sr6.Properties.ReadOnly = false;
			}
			if (entry.ReplayGainPeak <= 0)
			{
				yri.Value = (decimal)0.0;
			}
			else
			{
				yri.Value = (decimal)Utils.LevelToDB(entry.ReplayGainPeak, 1.0);
			}
			if (entry.TAGs != null)
			{
				DsX.Text = entry.TAGs.albumartist;
				f5T.Text = entry.TAGs.composer;
				h57.Text = entry.TAGs.publisher;
				sc4.Text = entry.TAGs.conductor;
				N0w.Text = entry.TAGs.lyricist;
				A0M.Text = entry.TAGs.remixer;
				u0v.Text = entry.TAGs.producer;
				a5C.Text = entry.TAGs.copyright;
				t5o.Text = entry.TAGs.encodedby;
				fsb.Text = entry.TAGs.track;
				Vcq.Text = entry.TAGs.disc;
				k38.EditValue = entry.TAGs.style;
				F3S.EditValue = entry.TAGs.energy;
				t3O.EditValue = entry.TAGs.gender;
				T3L.EditValue = entry.TAGs.country;
				Rse.Text = entry.TAGs.comment;
				Rse.Enabled = true;
				FsS(entry.TAGs.pfrestrictions);
			}
			if (entry.TAGs == null || entry.IsURL || entry.IsEmbeddedType)
			{
				if (entry.IsURL)
					Ps1.Text = PFL.Get(184600);
				else if (entry.IsEmbeddedPlaylist)
					Ps1.Text = PFL.Get(184676);
				else if (entry.IsEmbeddedContainer)
					Ps1.Text = PFL.Get(184782);
				else
					Ps1.Text = PFL.Get(184890);
				DsX.Enabled = false;
				Rse.Enabled = false;
				f5T.Enabled = false;
				h57.Enabled = false;
				a5C.Enabled = false;
				t5o.Enabled = false;
				fsb.Enabled = false;
				Vcq.Enabled = false;
				sc4.Enabled = false;
				k38.Enabled = false;
				F3S.Enabled = false;
				i52.Enabled = false;
				u5t.Enabled = false;
				T5O.Enabled = false;
				E5E.Enabled = false;
			}
			else
			{
				DsX.Enabled = true;
				Rse.Enabled = true;
				f5T.Enabled = true;
				h57.Enabled = true;
				a5C.Enabled = true;
				t5o.Enabled = true;
				fsb.Enabled = true;
				Vcq.Enabled = true;
				sc4.Enabled = true;
				k38.Enabled = true;
				F3S.Enabled = true;
				i52.Enabled = true;
				u5t.Enabled = true;
				T5O.Enabled = true;
				E5E.Enabled = true;
			}
			IcV.Checked = true;
			if (!infoOnly) _MetadataChanged = false;
			ResumeLayout(true);
			if (d5z.SelectedTabPage == arT && infoOnly == false) piY();
		} // void AUY(MediaEntry, bool)

		private void TUP()
		{
			if (qsc == null) return;
			TUv(qsc, true);
			IcV.Checked = true;
			_MetadataChanged = false;
		} // void TUP()
	} // TAGEditor

}
