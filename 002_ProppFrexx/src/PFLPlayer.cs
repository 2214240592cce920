/*
 * A form that builds its own BASS decoding mixer, plugs that mixer into an OutputMixer as a
 * source, and tears everything down again when it closes. The constructor creates the stereo float
 * mixer at the output device's rate, adds one effect, registers the mixer with the output and
 * binds five loop samplers to it. Properties expose the stream handles, clamp volume and pan, and
 * push changes through UpdateOutputVolumePan only while outputStream is non-zero. Closing runs
 * Player_Exit, which releases native resources in a fixed order and zeroes the handles so later
 * property calls skip the freed stream.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Un4seen.Bass;
using Un4seen.Bass.Misc;
using System.Drawing.Imaging;
using System.Threading;
using Un4seen.Bass.AddOn.Mix;
using Un4seen.Bass.AddOn.Fx;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraBars;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Un4seen.Bass.AddOn.Nfx;
using plg = System.Diagnostics.Debug;
using ProppFrexx.UI;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;

namespace ProppFrexx
{
	public partial class PFLPlayer : DevExpress.XtraEditors.XtraForm
	{
		#region FIELDS
		/// <summary>
		/// Passed to BASS_ChannelSetFX on the mixer in the constructor; the returned effect handle
		/// is kept in mixerFx.
		/// </summary>
		private const BASSFXType MixerFxType = (BASSFXType)0x20420;

		private IPFLEnabled pflEnabled;
		private GCHandle gcHandle;
		private int sourceStream;
		private int reverseStream;
		private int handle1;
		private int mixerStream;
		private int handle2;
		private int outputStream;
		private int handle3;
		private int handle4;
		private int handle5;
		private BASS_CHANNELINFO channelInfo;
		/// <summary>
		/// Byte length of DefaultZoomLength seconds of sourceStream, recomputed by the
		/// DefaultZoomLength setter only while a source is loaded.
		/// </summary>
		private long zoomLengthBytes;
		private long byteAlignment = 4L;
		private int syncHandle;
		private BASS_NFX.EasyBPMProc bpmProc;
		private SYNCPROC endSyncProc;
		private PlayerSyncProc playerSyncProc;
		private bool flag1;
		private bool flag2;
		internal SaveMetaDataType saveMetaDataType;
		private Pen redPen;
		private Bitmap bitmap1;
		/// <summary>
		/// Both timers get their Tick handlers in the constructor and lose them in Player_Exit; the
		/// second is built with a 50 ms interval.
		/// </summary>
		private BASSTimer waveTimer = new BASSTimer();
		private BASSTimer updateWaveFormTimer = new BASSTimer(50);
		/// <summary>
		/// Filled in the constructor with five samplers that all feed mixerStream; PlayDirection
		/// flips only the one at loopSamplerIndex.
		/// </summary>
		internal BASS_NFX.LoopSampler[] loopSamplers = new BASS_NFX.LoopSampler[5];
		private PlayerStatus status;
		private OutputMixer output;
		/// <summary>
		/// Kept in 0..1 by the OutputVolume setter, while outputPan is kept in -1..1 by the
		/// OutputPan setter.
		/// </summary>
		private float outputVolume = 1f;
		private float outputPan;
		private bool tempoIsKeyPitch;
		private TempoModeType tempoMode;
		private float tempo;
		private float pitch;
		private bool flag3 = true;
		private bool flag4;
		private int intValue1;
		private MediaEntry mediaEntry;
		private Un4seen.Bass.Misc.WaveForm waveForm;
		private TreeListNode treeListNode1;
		private long longValue1 = 1L;
		private DateTime time1 = DateTime.MinValue;
		private DateTime time2 = DateTime.MaxValue;
		private long longValue2 = -1L;
		private long longValue3 = -1L;
		private long longValue4 = -1L;
		private long longValue5 = -1L;
		private long longValue6 = long.MaxValue;
		private long longValue7 = long.MaxValue;
		private long longValue8 = long.MaxValue;
		private long longValue9 = long.MaxValue;
		private bool flag5 = true;
		private bool flag6 = true;
		private bool flag7 = true;
		private int intValue2;
		private int intValue3;
		private CuePoint cuePoint = new CuePoint();
		private bool flag8;
		private List<int> intList = new List<int>();
		private int mixerFx;
		private BASS_NFX_PLM plm = new BASS_NFX_PLM(2);
		private float[] floatBuffer = new float[4];
		private int[] intBuffer = new int[4];
		private volatile bool flag9;
		private bool flag10 = true;
		private bool flag11 = true;
		private long longValue10;
		private long longValue11;
		private long cachedTrackLength = long.MaxValue;
		private Bitmap bitmap2;
		/// <summary>
		/// Seconds, converted to bytes through BASS_ChannelSeconds2Bytes in the DefaultZoomLength
		/// setter.
		/// </summary>
		private double defaultZoomLength = 15d;
		private double zoomLength = 15d;
		private bool flag12;
		private int intValue4 = -1;
		private long longValue12 = -1L;
		private int intValue5 = -1;
		private double doubleValue1;
		private long longValue13;
		private int intValue6 = -1;
		private bool flag13 = true;
		private bool flag14;
		private Rectangle rectangle1 = Rectangle.Empty;
		private Point point1 = Point.Empty;
		private WaveFormHitTest hitTest;
		private string text1 = string.Empty;
		private string text2 = string.Empty;
		private int intValue7;
		internal double scaleFactor = 1d;
		private double[] doubleBuffer = new double[7];
		private bool flag15;
		private DateTime time3 = DateTime.MinValue;
		private int intValue8;
		private int intValue9;
		private Dictionary<int, SyncEvent> syncEvents = new Dictionary<int, SyncEvent>();
		private long longValue14 = -1L;
		private long longValue15 = -1L;
		private bool flag16;
		private SyncEvent currentSyncEvent;
		private bool flag17;
		private bool flag18;
		private float floatValue1 = float.NegativeInfinity;
		private float floatValue2;
		private float floatValue3;
		private BASSFXReverse playDirection = BASSFXReverse.BASS_FX_RVS_FORWARD;
		private int intValue10;
		private int intValue11 = 500;
		private int intValue12;
		private int intValue13 = 400;
		private BASS_BFX_VOLUME volumeParams = new BASS_BFX_VOLUME();
		private BASS_BFX_PEAKEQ peakEqParams = new BASS_BFX_PEAKEQ();
		private float floatValue4 = 1f;
		private int intValue14;
		private Un4seen.Bass.Misc.Visuals visuals = new Un4seen.Bass.Misc.Visuals();
		private int intValue15;
		private int intValue16;
		private BASS_NFX.DSP_Resampler resampler;
		private Bitmap bitmap3;
		private float floatValue5;
		private int loopSamplerIndex;
		private System.ComponentModel.IContainer components;
		private AVFader AVFader1;
		private JogWheel jogWheel1;
		private DigitalClock digitalClock1;
		private LabelControl labelControl1;
		private LabelControl label9;
		private LabelControl labelControl2;
		private LabelControl labelControl3;
		private LabelControl labelControl4;
		private LabelControl labelControl5;
		private LabelControl labelControl6;
		private DigitalClock digitalClock2;
		private LabelControl labelControl7;
		private SimpleButton simpleButton1;
		private System.Windows.Forms.Timer timer1;
		private SimpleButton simpleButton2;
		private SimpleButton simpleButton3;
		private SimpleButton simpleButton4;
		private SimpleButton simpleButton5;
		private SimpleButton simpleButton6;
		private SimpleButton simpleButton7;
		private SimpleButton simpleButton8;
		private SimpleButton simpleButton9;
		private LabelControl labelControl8;
		private PictureBox pictureBoxWave;
		private PanelControl panelControl1;
		private SimpleButton simpleButton10;
		private LabelControl labelControl9;
		private BarManager barManager1;
		private BarDockControl barDockControlTop;
		private BarDockControl barDockControlBottom;
		private BarDockControl barDockControlLeft;
		private BarDockControl barDockControlRight;
		private BarCheckItem barCheckItem1;
		private BarButtonItem barButtonItem1;
		private PopupMenu popupMenu1;
		private ImageCollection imageCollection1;
		internal DigitalNumber digitalNumber1;
		private PopupMenu popupMenu2;
		private BarButtonItem barButtonItem2;
		private BarCheckItem barCheckItem2;
		private BarCheckItem barCheckItem3;
		private BarCheckItem barCheckItem4;
		private BarCheckItem barCheckItem5;
		private BarEditItem barEditItem1;
		private RepositoryItemSpinEdit repositoryItemSpinEdit1;
		private PeakMeter peakMeter1;
		private PeakMeter peakMeter2;
		private PeakMeter PFLeftPicture;
		private GroupControl groupControl1;
		private RotaryKnob rotaryKnob1;
		private LabelControl labelControl10;
		private RotaryKnob PGainKnob;
		private GroupControl groupControl2;
		private ComboBoxEdit comboBoxEdit1;
		private CheckEdit checkEdit1;
		private ComboBoxEdit comboBoxEdit2;
		private LabelControl labelControl11;
		private LabelControl labelControl12;
		private GroupControl groupControl3;
		private LabelControl labelControl13;
		private SimpleButton simpleButton11;
		private SimpleButton simpleButton12;
		private SimpleButton simpleButton13;
		private SimpleButton simpleButton14;
		private SimpleButton simpleButton15;
		private SimpleButton simpleButton16;
		private SimpleButton simpleButton17;
		private SimpleButton simpleButton18;
		private SimpleButton simpleButton19;
		private GroupControl groupControl4;
		private GroupControl groupControl5;
		private SimpleButton simpleButton20;
		private SimpleButton simpleButton21;
		private SimpleButton simpleButton22;
		private SimpleButton simpleButton23;
		private SimpleButton simpleButton24;
		private SimpleButton simpleButton25;
		private SimpleButton simpleButton26;
		private SimpleButton simpleButton27;
		private SimpleButton simpleButton28;
		private SimpleButton simpleButton29;
		internal RotaryKnob rotaryKnob2;
		internal RotaryKnob rotaryKnob3;
		internal RotaryKnob rotaryKnob4;
		internal SpinEdit spinEdit1;
		internal SpinEdit spinEdit2;
		internal RotaryKnob rotaryKnob5;
		internal SpinEdit spinEdit3;
		internal RotaryKnob rotaryKnob6;
		internal RotaryKnob rotaryKnob7;
		internal LabelControl labelControl14;
		internal LabelControl labelControl15;
		internal LabelControl labelControl16;
		internal LabelControl labelControl17;
		internal LabelControl labelControl18;
		internal LabelControl labelControl19;
		private MemoEdit memoEdit1;
		private GroupControl groupControl6;
		private LabelControl labelControl20;
		private LabelControl labelControl21;
		private LabelControl labelControl22;
		private LabelControl labelControl23;
		private SimpleButton simpleButton30;
		private MemoEdit memoEdit2;
		private PopupMenu popupMenu3;
		private BarButtonItem barButtonItem3;
		private BarButtonItem barButtonItem4;
		private BarButtonItem barButtonItem5;
		private LabelControl labelControl24;
		private LabelControl labelControl25;
		private BarButtonItem barButtonItem6;
		private BarButtonItem barButtonItem7;
		private BarButtonItem barButtonItem8;
		private ImageComboBoxEdit imageComboBoxEdit1;
		private GlassButton glassButton1;
		private GlassButton glassButton2;
		private GlassButton glassButton3;
		private GlassButton glassButton4;
		private GlassButton glassButton5;
		private GlassButton PlaybackDirectionButton;
		private GlassButton PluginButton;
		private GlassButton glassButton6;
		private ProgressHScrollBar progressHScrollBar1;
		private BarEditItem barEditItem2;
		private RepositoryItemTextEdit repositoryItemTextEdit1;
		private BarEditItem barEditItem3;
		private RepositoryItemTextEdit repositoryItemTextEdit2;
		private BarEditItem barEditItem4;
		private BarEditItem barEditItem5;
		private RepositoryItemTextEdit repositoryItemTextEdit3;
		private BarEditItem barEditItem6;
		private RepositoryItemTextEdit repositoryItemTextEdit4;
		private BarEditItem barEditItem7;
		private RepositoryItemTextEdit repositoryItemTextEdit5;
		private BarEditItem barEditItem8;
		private RepositoryItemTextEdit repositoryItemTextEdit6;
		internal CheckEdit checkEdit2;
		private LabelControl labelControl26;
		private BarButtonItem barButtonItem9;
		private PopupMenu popupMenu4;
		private LabelControl labelControl27;
		private LabelControl labelControl28;
		private BarCheckItem barCheckItem6;
		private PopupMenu popupMenu5;
		private BarCheckItem barCheckItem7;
		private BarCheckItem barCheckItem8;
		private BarCheckItem barCheckItem9;
		private BarCheckItem barCheckItem10;
		private BarCheckItem barCheckItem11;
		private BarCheckItem barCheckItem12;
		private BarCheckItem barCheckItem13;
		private BarCheckItem barCheckItem14;
		private LabelControl labelControl29;
		private BarButtonItem barButtonItem10;
		private BarButtonItem barButtonItem11;
		private PopupMenu popupMenu6;
		private PictureEdit pictureEdit1;
		private BarButtonItem barButtonItem12;
		private PopupMenu popupMenu7;
		private BarSubItem barSubItem1;
		private BarSubItem barSubItem2;
		private BarSubItem barSubItem3;
		private BarSubItem barSubItem4;
		private BarSubItem barSubItem5;
		private BarButtonItem barButtonItem13;
		private BarButtonItem barButtonItem14;
		private BarButtonItem barButtonItem15;
		private BarButtonItem barButtonItem16;
		private BarButtonItem barButtonItem17;
		private PopupMenu popupMenu8;
		private BarButtonItem barButtonItem18;
		private BarCheckItem barCheckItem15;
		private BarCheckItem barCheckItem16;
		private BarCheckItem barCheckItem17;
		private BarSubItem barSubItem6;
		private TreeList treeList1;
		private TreeListColumn treeListColumn1;
		private TreeListColumn treeListColumn2;
		private RepositoryItemTimeEdit repositoryItemTimeEdit1;
		private TreeListColumn treeListColumn3;
		private RepositoryItemComboBox repositoryItemComboBox1;
		private RepositoryItemSpinEdit repositoryItemSpinEdit2;
		private RepositoryItemButtonEdit repositoryItemButtonEdit1;
		private RepositoryItemButtonEdit repositoryItemButtonEdit2;
		private PopupMenu popupMenu9;
		private BarSubItem barSubItem7;
		private BarEditItem barEditItem9;
		private RepositoryItemTrackBar repositoryItemTrackBar1;
		private BarEditItem barEditItem10;
		private RepositoryItemTrackBar repositoryItemTrackBar2;
		private BarStaticItem barStaticItem1;
		private BarButtonItem barButtonItem19;
		internal LabelControl labelControl30;
		private BarEditItem barEditItem11;
		private RepositoryItemSpinEdit repositoryItemSpinEdit3;
		private BarEditItem barEditItem12;
		private RepositoryItemSpinEdit repositoryItemSpinEdit4;
		private ComboBoxEdit comboBoxEdit3;
		private GlassButton glassButton7;
		private GlassButton glassButton8;
		private GlassButton glassButton9;
		private GlassButton glassButton10;
		private GlassButton glassButton11;
		private BarButtonItem barButtonItem20;
		private BarButtonItem barButtonItem21;
		private LabelControl labelControl31;
		private LabelControl labelControl32;
		private LabelControl labelControl33;
		private LabelControl labelControl34;
		private LabelControl labelControl35;
		private BarButtonItem barButtonItem22;
		private RepositoryItemMemoExEdit repositoryItemMemoExEdit1;
		private BarButtonItem barButtonItem23;
		private MyToolTipController myToolTipController1;
		private GlassButton glassButton12;
		private GlassButton glassButton13;
		internal GlassButton glassButton14;
		internal GlassButton glassButton15;
		internal GlassButton glassButton16;
		private PopupContainerEdit popupContainerEdit1;
		private PopupContainerEdit popupContainerEdit2;
		private PopupContainerEdit popupContainerEdit3;
		private PopupContainerEdit popupContainerEdit4;
		private PopupContainerEdit popupContainerEdit5;
		private PopupContainerControl popupContainerControl1;
		private PopupContainerControl popupContainerControl2;
		private PopupContainerControl popupContainerControl3;
		private PopupContainerControl popupContainerControl4;
		private PopupContainerControl popupContainerControl5;
		private BarEditItem barEditItem13;
		private RepositoryItemTextEdit repositoryItemTextEdit7;
		private PlainProgressPainter plainProgressPainter1;
		private PlainProgressPainter plainProgressPainter2;
		private RoundGlossPainter roundGlossPainter1;
		private PlainBackgroundPainter plainBackgroundPainter1;
		private PlainBorderPainter plainBorderPainter1;
		private DualProgressBar dualProgressBar1;
		private RepositoryItemTextEdit repositoryItemTextEdit8;
		private GlassButton glassButton17;
		private BarButtonItem barButtonItem24;
		private PopupContainerControl popupContainerControl6;
		private LabelControl labelControl36;
		private AVFader AVFader2;
		private GlassButton glassButton18;
		private GlassButton glassButton19;
		private LabelControl labelControl37;
		private RotaryKnob rotaryKnob8;
		private RotaryKnob rotaryKnob9;
		private LabelControl labelControl38;
		private PopupContainerEdit popupContainerEdit6;
		private SimpleButton simpleButton31;
		private BarButtonItem barButtonItem25;
		private PictureEdit pictureEdit2;
		private LabelControl labelControl39;
		private LabelControl labelControl40;
		private LabelControl labelControl41;
		private LabelControl labelControl42;
		#endregion

		/// <summary>
		/// The output must be non-null, because the mixer's sample rate is read from Output.Device
		/// before anything else is allocated.
		/// </summary>
		public PFLPlayer(OutputMixer output)
		{
			InitializeComponent();
			// Layout stays suspended until ResumeLayout at the end, so the size and control
			// changes below are laid out once.
			base.SuspendLayout();

			// Grows the control upward by 3 pixels while keeping its bottom edge fixed: Top 100
			// and Height 20 become Top 97 and Height 23, still ending at 120.
			if ((PFLeftPicture.Height > 8)) {
				PFLeftPicture.Top -= 3;
				PFLeftPicture.Height += 3;
			};
			timer1.Interval = 90;

			redPen = new Pen(Color.Red);
			// The progress bar takes the same colour as the text of labelControl9.
			progressHScrollBar1.ProgressColor = labelControl9.ForeColor;


			// Subscribed with a method group here and removed with an equal new EventHandler in
			// Player_Exit; delegate equality by target and method makes that removal match.
			waveTimer.Tick += waveTimerTick;
			updateWaveFormTimer.Tick += new EventHandler(UpdateWaveFormTimerTick);
			pictureBoxWave.MouseWheel += new MouseEventHandler(waveForm_MouseWheel);

			// Assigned before the mixer is created, because the Output property is read for the
			// device frequency just below.
			this.output = output;
			// Goes through the Status setter, which sets label9's Empty text unless status already
			// equals Empty.
			Status = PlayerStatus.Empty;
			// Holding the delegates in fields keeps them referenced for the life of the form, so
			// the garbage collector cannot reclaim them while native callbacks may still use them.
			endSyncProc = End;

			playerSyncProc = MyEndTrackProc;

			//setup mixer
			mixerStream = BassMix.BASS_Mixer_StreamCreate(Output.Device.OutputFrequency, 2, BASSFlag.BASS_SAMPLE_FLOAT | BASSFlag.BASS_STREAM_DECODE | BASSFlag.BASS_MIXER_RESUME);
			// A zero handle means creation failed; the constructor throws with a localized message
			// before any further native resource is allocated.
			if (mixerStream == 0)
			{
				throw new Exception(Strings.Get(243808));
			}

			// The output handle is the mixer itself, so removing outputStream from Output and
			// freeing mixerStream in Player_Exit act on the same handle.
			outputStream = mixerStream;

			InitializeEffects();

			// Stays 0 if the effect could not be set, and Player_Exit only removes it when
			// non-zero.
			mixerFx = Bass.BASS_ChannelSetFX(mixerStream, MixerFxType, 0);


			//add default output source
			if (!Output.AddMixerSource(outputStream, false))
			{
				XtraMessageBox.Show(Strings.Get(243880), Strings.Get(243966));
			}

			//create loop samplers
			for (int a = 0; a < 5; a++)
			{
				loopSamplers[a] = new BASS_NFX.LoopSampler();
				loopSamplers[a].Mixer = mixerStream;
			}

			FaderOrientation = 0;
			FaderRange = 0;

			AutoCalcBPM = MainApp.Instance.Settings.PLAYER_AutoCalcBPM;
			AutoSaveBPM = MainApp.Instance.Settings.PLAYER_AutoSaveBPM;
			ShowWave = MainApp.Instance.Settings.PLAYER_WaveForm;
			SmartWaveZoom = MainApp.Instance.Settings.PLAYER_SmartWaveZoom;
			DefaultZoomLength = MainApp.Instance.Settings.PLAYER_DefaultZoomDistance;

			// Both values equal the field initializers, so the setters return at their equality
			// check and UpdateOutputVolumePan is not called here.
			OutputVolume = 1f;
			OutputPan = 0f;


			InitializePlayerControls();
			InitializePlayerState();
			base.ResumeLayout();


		}

		#region COMMON
		/// <summary>
		/// Playback is stopped on every close attempt. A user-initiated or unspecified close is
		/// cancelled unless the application is shutting down, so the form stays alive for reuse;
		/// Player_Exit runs only when the close goes ahead, and focus then returns to the main
		/// form.
		/// </summary>
		private void Player_Closing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			PFLStop(true);
			if (e.CloseReason == CloseReason.UserClosing || e.CloseReason == CloseReason.None)
			{
				e.Cancel = !MainApp.Instance.MainForm._applicationShuttingDown;
			}
			if (!e.Cancel)
			{
				Player_Exit();
			}
			if (MainApp.Instance.MainForm != null)
			{
				MainApp.Instance.MainForm.Select();
			}
		}
		/// <summary>
		/// Stops playback a second time after the form is closed.
		/// </summary>
		private void Player_Closed(object sender, EventArgs e)
		{
			PFLStop(true);
		}
		/// <summary>
		/// Releases resources in dependency order: the resampler, the playing source, the mixer's
		/// registration in Output, the sources, the mixer effect, BPM data, the mixer stream, and
		/// the pinned handle, then detaches timers and handlers.
		/// </summary>
		private void Player_Exit()
		{
			// Nulled after disposal, so a repeated call skips this block.
			if (resampler != null)
			{
				resampler.Stop();
				resampler.Dispose();
				resampler = null;
			}

			if (HasSource)
			{
				PFLStop(true);
			}

			// The mixer is taken out of Output before it is freed below, so Output never keeps a
			// handle to a freed stream.
			if (Output != null)
			{
				Output.RemoveMixerSource(outputStream);
			}

			ReleaseSources();

			if (mixerFx != 0)
			{
				// Any exception from removing the effect is swallowed so the rest of the teardown
				// still runs, and mixerFx is reset either way.
				try
				{
					Bass.BASS_ChannelRemoveFX(mixerStream, mixerFx);
				}
				catch
				{

				}
				mixerFx = 0;
			}

			BassFx.BASS_FX_BPM_Free(mixerStream);

			if (bpmProc != null)
			{
				bpmProc.Dispose();
				bpmProc = null;
			}
			Bass.BASS_StreamFree(mixerStream);
			// Free on a handle that was never allocated would throw InvalidOperationException,
			// hence the IsAllocated check.
			if (gcHandle.IsAllocated)
			{
				gcHandle.Free();
			}
			// With both handles zero, the OutputVolume, OutputPan and Output setters skip their
			// stream updates, so later property changes do not touch the freed mixer.
			mixerStream = outputStream = 0;

			//clean up event
			if (waveTimer != null)
			{
				waveTimer.Stop();
				waveTimer.Tick -= new EventHandler(waveTimerTick);
			}
			if (updateWaveFormTimer != null)
			{
				updateWaveFormTimer.Stop();
				updateWaveFormTimer.Tick -= new EventHandler(UpdateWaveFormTimerTick);
			}
			pictureBoxWave.MouseWheel -= new MouseEventHandler(waveForm_MouseWheel);
			pictureEdit1.AllowDrop = false;
		}
		#endregion


		#region PLAYER
		public int MixerStream
		{
			get { return mixerStream; }
		}
		public int OutputStream
		{
			get { return outputStream; }
		}
		/// <summary>
		/// Seconds of audio used as the default zoom span. For example, 15 s on a 44.1 kHz stereo
		/// 32-bit float source converts to 15 × 44100 × 2 × 4 = 5,292,000 bytes.
		/// </summary>
		public double DefaultZoomLength
		{
			get
			{
				return defaultZoomLength;
			}
			set
			{
				defaultZoomLength = value;
				if (HasSource)
				{
					zoomLengthBytes = Bass.BASS_ChannelSeconds2Bytes(sourceStream, defaultZoomLength);
				}
			}
		}
		public Single Tempo
		{
			get
			{
				return tempo;
			}
		}
		public Single Pitch
		{
			get
			{
				return pitch;
			}
		}
		/// <summary>
		/// The setter runs even when the value is unchanged. It restyles PluginButton and points
		/// the fader at pitch when true or at tempo when false.
		/// </summary>
		public bool TempoIsKeyPitch
		{
			get
			{
				return tempoIsKeyPitch;
			}
			set
			{
				tempoIsKeyPitch = value;
				if (tempoIsKeyPitch)
				{
					PluginButton.Text = Strings.Get(244150);
					PluginButton.GlowColor = Color.Tomato;
					PluginButton.BackColor = Color.Red;
					PluginButton.ShineColor = Color.WhiteSmoke;

					AVFader1.Value = pitch;
				}
				else
				{
					PluginButton.Text = Strings.Get(244160);
					PluginButton.GlowColor = Color.FromArgb(141, 189, 255);
					PluginButton.BackColor = Color.Black;
					PluginButton.ShineColor = Color.Silver;
					AVFader1.Value = tempo;
				}
			}
		}
		public TempoModeType TempoMode
		{
			get
			{
				return tempoMode;
			}
		}
		/// <summary>
		/// The getter reads the direction attribute from reverseStream, where a negative value
		/// means reverse; if the attribute cannot be read, forward is reported. The setter writes
		/// +1 or -1, clamps the track position into range for the new direction, and mirrors the
		/// direction on the active loop sampler, the button image and the jog wheel.
		/// </summary>
		public BASSFXReverse PlayDirection
		{
			get
			{
				float a = 0;
				if (Bass.BASS_ChannelGetAttribute(reverseStream, BASSAttribute.BASS_ATTRIB_REVERSE_DIR, ref a))
				{
					return (a < 0 ? BASSFXReverse.BASS_FX_RVS_REVERSE : BASSFXReverse.BASS_FX_RVS_FORWARD);
				}
				else
				{
					return BASSFXReverse.BASS_FX_RVS_FORWARD;
				}
			}
			set
			{
				if (value == BASSFXReverse.BASS_FX_RVS_FORWARD)
				{
					Bass.BASS_ChannelSetAttribute(reverseStream, BASSAttribute.BASS_ATTRIB_REVERSE_DIR, 1f);
					// Going forward, a position at or below zero is reset to 0; going in reverse,
					// a position past TrackLength is pulled back to the end.
					if (TrackPosition <= 0)
					{
						TrackPosition = 0;
					}
					loopSamplers[loopSamplerIndex].Reverse = false;
					PlaybackDirectionButton.Image = Properties.Resources.Right3;

					jogWheel1.RPMReverse = false;
				}
				else
				{
					Bass.BASS_ChannelSetAttribute(reverseStream, BASSAttribute.BASS_ATTRIB_REVERSE_DIR, -1f);
					if (TrackPosition > TrackLength)
					{
						TrackPosition = TrackLength;
					}

					loopSamplers[loopSamplerIndex].Reverse = true;
					PlaybackDirectionButton.Image = Properties.Resources.Left3;
					jogWheel1.RPMReverse = true;
				}
			}
		}
		public Single Gain
		{
			get
			{
				// Read directly from the gain knob, so it follows the knob's current setting and
				// has no stored copy.
				return PGainKnob.ValueFloat;
			}
		}
		/// <summary>
		/// A track gain below -60 counts as no ReplayGain data, as does a missing entry or tag set.
		/// </summary>
		public bool TrackHasReplayGain
		{
			get
			{
				return mediaEntry != null && mediaEntry.TAGs != null && mediaEntry.TAGs.replaygain_track_gain >= -60f;
			}
		}
		/// <summary>
		/// A peak is counted as present only when it is zero or greater.
		/// </summary>
		public bool TrackHasReplayGainPeak
		{
			get
			{
				return mediaEntry != null && mediaEntry.TAGs != null && mediaEntry.TAGs.replaygain_track_peak >= 0f;
			}
		}
		public PlayerStatus Status
		{
			get
			{
				return status;
			}
			// Returns early when the value is unchanged. Only the Empty and Loading states update
			// label9; any other state changes the field alone.
			set
			{
				if (value == status)
				{
					return;
				}
				status = value;
				switch (status)
				{
					case PlayerStatus.Empty:
						{
							label9.Text = Strings.Get(244014);
							break;
						}
					case PlayerStatus.Loading:
						{
							label9.Text = Strings.Get(244080);
							break;
						}
				}
			}
		}
		public OutputMixer Output
		{
			get
			{
				return output;
			}
			// Null and the current mixer are ignored. The source is moved before output is
			// replaced, because MoveMixerSource needs the old mixer to remove it from.
			set
			{
				if ((value == output) || (value == null))
				{
					return;
				}
				if ((outputStream != 0))
				{
					//switch to new output
					OutputMixer.MoveMixerSource(outputStream, output, value);
				}
				output = value;
			}
		}
		public Single OutputVolume
		{
			get
			{
				return outputVolume;
			}
			// The early return compares the raw value: with outputVolume at 1, setting 1.5 passes
			// that check, is clamped to 1 and still triggers UpdateOutputVolumePan.
			set
			{
				if ((value == outputVolume))
				{
					return;
				}
				// The second test catches negative zero: -0f == 0 is true and 1 / -0f is negative
				// infinity, so -0 is stored as +0.
				if (value < 0 || (value == 0 && 1 / value < 0))
				{
					//-0.0 or negative
					outputVolume = 0f;
				}
				else if (value > 1)
				{
					outputVolume = 1f;
				}
				else
				{
					outputVolume = value;
				}
				//update instantly if possible
				if ((outputStream != 0))
				{
					UpdateOutputVolumePan(0);
				}
			}
		}
		public Single OutputPan
		{
			get
			{
				return outputPan;
			}
			// Clamped into -1..1, so -3 becomes -1 and 2.5 becomes 1; the stream is updated only
			// while outputStream is non-zero.
			set
			{
				if ((value == outputPan))
				{
					return;
				}
				if (value < -1)
				{
					outputPan = -1f;
				}
				else if (value > 1)
				{
					outputPan = 1f;
				}
				else
				{
					outputPan = value;
				}

				//update instantly if possible
				if ((outputStream != 0))
				{
					UpdateOutputVolumePan(0);
				}
			}
		}

		#endregion
	}
}
