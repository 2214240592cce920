/*
 * The main ribbon window of the tagger, which runs the application from startup to shutdown. The
 * constructor tunes the thread pool, builds the UI and picks a start directory from the command
 * line. Load restores the window geometry and dock layouts, initialises the engine, and creates
 * the output mixer and the direct player. Shown loads the libraries, fades the window in, starts
 * the tag analyzer thread and opens an explorer for the start directory. FormClosing stops the
 * workers and saves libraries, mixer profile, layouts and settings. The static tag worker queues,
 * the busy counter and ApplicationEngine.Current are shared state, and the status, progress and
 * busy helpers marshal their updates onto the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Alerter;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTabbedMdi;
using ProppFrexx.UI;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Tags;
using Un4seen.Bass.AddOn.Mix;
using Un4seen.Bass.AddOn.Fx;
using Un4seen.Bass.AddOn.Nfx;
using System.Threading;
using DevExpress.XtraSplashScreen;
using System.IO.Compression;
using System.Threading.Tasks;
using System.Collections;
using System.Net.NetworkInformation;
using Menu2 = DevExpress.XtraBars.PopupMenu;

/// <summary>
/// This is the MainWindow of my program
/// the global main ui controller
/// handles tasks required for interaction with the user
/// manly user related business logic
/// </summary>

namespace ProppFrexx
{
	public partial class ProppFrexx_Tagger : RibbonForm
	{
		#region Declarations
		/// <summary>
		/// Static tag worker queues shared by the whole process; FormClosing clears and disposes
		/// each of them, and ClearAllBackgroundTasksMenu_ItemClick can empty them on request.
		/// </summary>
		public static TagReaderWorker TagReader = new TagReaderWorker();
		public static EntryTagReaderWorker TagReader2 = new EntryTagReaderWorker();
		public static TagWriterWorker TagWriter = new TagWriterWorker();
		/// <summary>
		/// Created in MainForm_Shown just before the analyzer thread starts, so it is null until
		/// the form has been shown.
		/// </summary>
		CancellationTokenSource TagAnalyzerCancellationTokenSource;
		internal PFLPlayer nowPlaying;
		private string _startDirectory;		
		public static readonly Version INTERNALVERSION = typeof(ProppFrexx_Tagger).Assembly.GetName().Version;
		public static string COPYRIGHTSTRING;
		public bool _isHighDPI = false;
		public bool _applicationShuttingDown = false;
		/// <summary>
		/// Count of outstanding SetBusy(true) calls not yet matched by SetBusy(false); SetBusy
		/// clamps it at zero.
		/// </summary>
		private int _busyCounter;
		private OutputMixer mixer;
		private DirectPlayer dPlayer;
		private bool pflStatusBroken;
		private DateTime lastCheckTime = new DateTime(1900, 1, 1);
		private int pflRestartAttempts;
		private BASS_NFX_PLM PLM = new BASS_NFX_PLM(2);
		private float[] plmStereoLevel = new float[2];
		private int[] plmChannelMap = new int[2];
		private float plmMono;
		private IContainer components;
		private RibbonControl ribbonControl1;
		private RibbonPage ribbonPage1;
		private RibbonPageGroup ribbonPageGroup1;
		private RibbonStatusBar ribbonStatusBar1;
		private DefaultToolTipController defaultToolTipController1;
		private DefaultLookAndFeel defaultLookAndFeel;
		private DefaultBarAndDockingController defaultBarAndDockingController1;
		private ImageCollection imageCollectionSmall;
		private ImageCollection imageCollectionLarge;
		private ApplicationMenu applicationMenu1;
		private BarButtonItem barButtonItem1;
		private BarButtonItem armIconButton;
		private BarStaticItem barSR;
		private BarEditItem barProgress;
		private RepositoryItemProgressBar repositoryItemProgressBar1;
		private BarSubItem barSubItem1;
		private BarStaticItem barStaticItem1;
		private BarButtonItem barButtonItem2;
		private BarStaticItem barStaticItem2;
		private BarEditItem barEditItem1;
		private RepositoryItemProgressBar repositoryItemProgressBar2;
		private RibbonPageGroup ribbonPageGroup2;
		public OpenFileDialog openFileDialog;
		private BarButtonItem barButtonItem3;
		private BarButtonItem barButtonItem4;
		public OpenFileDialog openPlaylistDialog;
		public SaveFileDialog savePlaylistDialog;
		public FolderBrowserDialog folderBrowserDialog;
		private DockManager dockManager1;
		private XtraTabbedMdiManager xtraTabbedMdiManager1;
		private BarButtonItem barButtonItem5;
		private PopupMenu MRUMenu;
		private BarButtonItem barButtonItem6;
		private BarButtonItem barButtonItem7;
		private BarButtonItem barButtonItem8;
		public SaveFileDialog saveFileDialog;
		private BarButtonItem barButtonItem9;
		private BarButtonItem barButtonItem10;
		private BarButtonItem barButtonItem11;
		private RibbonPageGroup ribbonPageGroup3;
		private PopupControlContainer popupControlContainer1;
		private AVFader avFader1;
		private LabelControl labelControl1;
		private PeakMeter peakMeter1;
		private PeakMeter peakMeter2;
		private PeakMeter peakMeter3;
		private LabelControl labelControl2;
		private LabelControl labelControl3;
		private System.Windows.Forms.Timer timer1;
		private BarButtonItem barButtonItem12;
		internal BarButtonItem barButtonItem13;
		private BarButtonItem barButtonItem14;
		private PopupMenu popupMenu1;
		private RepositoryItemDateEdit repositoryItemDateEdit1;
		private BarCheckItem barCheckItem1;
		private BarEditItem pFilterDate;
		private BarButtonItem barButtonItem15;
		private AlertControl alertControl1;
		private BarSubItem barSubItem2;
		private BarCheckItem barCheckItem2;
		private BarCheckItem barCheckItem3;
		private BarCheckItem barCheckItem4;
		private BarCheckItem barCheckItem5;
		private BarCheckItem barCheckItem6;
		private BarCheckItem barCheckItem7;
		private DockPanel dSideToolBox;
		private ControlContainer controlContainer1;
		private Trackboard trackboard;
		private BarButtonItem barButtonItem16;
		private BarButtonItem barButtonItem17;
		private RibbonPageGroup ribbonPageGroup4;
		private DockPanel dBrowser;
		private ControlContainer controlContainer2;
		internal WebBrowser webBrowser;
		private LabelControl labelControl4;
		private LabelControl labelControl5;
		private RibbonGalleryBarItem rgbiSkins;
		#endregion
		#region Constructor
		public static string ApplicationNameAndVersion { get { return $"ProppFrexx Tagger v{INTERNALVERSION.ToString(2)}"; } }
		public static string AppUserRootDirectory { get
			{
				// The per-user folder is named after major.minor and is created on first access,
				// so every caller gets an existing directory.
				var path = Path.GetFullPath(Path.Combine(Application.UserAppDataPath, "ProppFrexxTagger v" + INTERNALVERSION.ToString(2)));
				if (!Directory.Exists(path))
					Directory.CreateDirectory(path);
				return path;
			}
		}
		public static string AppNameWithoutExtension { get { return Path.GetFileNameWithoutExtension(Application.ExecutablePath); }}
		/// <summary>
		/// The config file takes the executable's name, e.g. Tagger.exe gives Tagger.xml inside
		/// AppUserRootDirectory.
		/// </summary>
		public static string AppConfigFileNameAndPath { get { return Path.Combine(AppUserRootDirectory, $"{AppNameWithoutExtension}.xml"); } }
		public static string ExportFormatsFile { get {return Path.Combine(Application.StartupPath,"ExportFormats.xml");}}
		public ProppFrexx_Tagger(Arguments CommandLine)
		{
			// The splash stays up until LoadLibrariesAndCloseSplash runs from MainForm_Shown.
			SplashScreenManager.ShowForm(typeof(Splash), true, false);
		
			try
			{
				// Raises the pool maximum to 250 worker threads while keeping a larger I/O
				// maximum, e.g. worker 200 and IOC 1000 gives SetMaxThreads(250, 1000); if the
				// worker maximum is already 250 or more, nothing changes.
				int mtWorker, mtIoc;
				ThreadPool.GetMaxThreads(out mtWorker, out mtIoc);
				if (mtWorker < 250)
				{
					if (mtIoc < 250)
					{
						ThreadPool.SetMaxThreads(250, 250);
					}
					else
					{
						ThreadPool.SetMaxThreads(250, mtIoc);
					}
				}
				int mnWorker, mnIoc;
				// Same pattern for the minimum: worker 8 and IOC 8 gives SetMinThreads(50, 50), so
				// bursts of background work get threads without waiting for the pool to grow.
				ThreadPool.GetMinThreads(out mnWorker, out mnIoc);
				if (mnWorker < 50)
				{
					if (mnIoc < 50)
					{
						ThreadPool.SetMinThreads(50, 50);
					}
					else
					{
						ThreadPool.SetMinThreads(50, mnIoc);
					}
				}
				// The window is registered with the engine before the designer components are
				// built.
				ApplicationEngine.Current.MainWindow = this;
				Initializecomponents();
				dockManager1.ForceInitialize();
				ribbonControl1.ForceInitialize();
				this.ribbonControl1.Manager.UseAltKeyForMenu = false;
				// The form starts fully transparent and is faded in by MainForm_Shown.
				this.Opacity = 0;
				DevExpress.XtraBars.Helpers.SkinHelper.InitSkinGallery(rgbiSkins, true);
				UpdateUI(false);
				// Only later style changes reach UpdateUI(true); the call just above passes false
				// and leaves the stored skin name as it is.
				defaultLookAndFeel.LookAndFeel.StyleChanged += OnStyleChanged;
				Thread.CurrentThread.Name = "Main Window";
				// Start directory priority: in Diagnostic mode with MRU folders, the first MRU
				// folder; otherwise an explicit StartDir; otherwise the first positional option. A
				// file path is reduced to its folder, e.g. "C:\Music\a.mp3" becomes "C:\Music",
				// and trailing slashes are trimmed.
				if (CommandLine["Diagnostic"] != null && ApplicationEngine.Current.Settings.MRUFolders?.Count > 0)
					_startDirectory = ApplicationEngine.Current.Settings.MRUFolders[0];
				else if (CommandLine["StartDir"] != null)
					_startDirectory = CommandLine["StartDir"].TrimEnd('\\', '/');
				else if (CommandLine.Options.Count > 0)
				{
					var str = CommandLine.Options[0];
					if (File.Exists(str))
						str = new FileInfo(str).Directory.FullName;
					_startDirectory = str.TrimEnd('\\', '/');
				}
			}
			catch (Exception ex)
			{
				// Any startup failure is logged and shown through the shared error handler instead
				// of escaping the constructor.
				HandleException(ex);
			}
		}
		private void OnStyleChanged(object sender, EventArgs e)
		{
			UpdateUI(true);
		}
		/// <summary>
		/// Re-skins the now-playing window if it exists and, when updateSetting is true, stores the
		/// active skin name in the UI settings.
		/// </summary>
		private void UpdateUI(bool updateSetting)
		{
			if (this.nowPlaying != null)
				this.nowPlaying.ApplySkinColors();
			if (updateSetting)
			{
				ApplicationEngine.Current.UISettings.SkinName = defaultLookAndFeel.LookAndFeel.ActiveSkinName;
			}
		}
		private void MainForm_Load(object sender, EventArgs e)
		{
			// Geometry and skin are applied before layout is suspended and the dock layout is
			// restored.
			RestoreWindowState();

			base.SuspendLayout();
			try
			{
				dockManager1.BeginUpdate();
				// A missing or unreadable layout file is ignored and the designer layout stays in
				// effect.
				try
				{
					// restore external layout
					if (File.Exists(ApplicationEngine.Current.Settings.LayoutFile))
					{
						dockManager1.RestoreLayoutFromXml(ApplicationEngine.Current.Settings.LayoutFile);
						// Runs only after a saved layout was restored, so panels that the layout
						// did not register are attached and docked.
						SetupWindows();
					}
					if (File.Exists(ApplicationEngine.Current.Settings.LayoutFileToolbar))
					{
						ribbonControl1.Toolbar.RestoreLayoutFromXml(ApplicationEngine.Current.Settings.LayoutFileToolbar);
					}
				}
				catch { }
				dockManager1.EndUpdate();
				trackboard.LoadLayout(ApplicationEngine.Current.Settings.LayoutFileTrackboard);
			}
			catch { }

			base.ResumeLayout();
			
			// Floating panel forms are hidden to match the main form's zero opacity until the
			// fade-in.
			foreach (DockPanel p in dockManager1.Panels)
			{
				if (p.ParentForm != null)
					p.ParentForm.Opacity = 0;
			}

			this.barSR.Caption = "Powered by ProppFrexx" + COPYRIGHTSTRING;

			FilterLessDate = ApplicationEngine.Current.Settings.LastFilterDate;
			this.pFilterDate.EditValue = FilterLessDate;

			// BASS main init
			if (!ApplicationEngine.Current.Init())
			{
				Close();
				return;
			}
			mixer = new OutputMixer();
			OutputDeviceConfig oc = null;
			// Without a stored output configuration, a default DirectSound device config is built
			// with WDM and 44100 Hz.
			if (String.IsNullOrEmpty(ApplicationEngine.Current.Settings.OutputConfigString))
				oc = new OutputDeviceConfig(DirectSound.DStdevicename, DriverModelType.WDM, 44100, true, false, false, 1, 0);
			else
				oc = OutputDeviceConfig.FromStringConfig(ApplicationEngine.Current.Settings.OutputConfigString);
			mixer.MixerInit(oc);
			// The mixer is started before the DirectPlayer is attached to it.
			mixer.MixerStart();
			
			dPlayer = new DirectPlayer(mixer);
            UpdateRibbon();
            this.Cursor = Cursors.Default;
		}
		#endregion
		#region Window Mgmt
		private void MainForm_Shown(object sender, EventArgs e)
		{
			Graphics g = null;
			try
			{
				g = this.CreateGraphics();
				// Above 100 DPI counts as high DPI: 96 gives false, 120 gives true.
				this._isHighDPI = (g.DpiX > 100);
			}
			catch { }
			finally
			{
				if (g != null)
					g.Dispose();
			}
			// UpdateConfig starts UpdateConfigInternal on a pool thread and does not wait for it.
			this.UpdateConfig(true);
			// Libraries load on the UI thread, and the splash closes only after they have
			// finished.
			LoadLibrariesAndCloseSplash();

			Task.Run(LoadIcons);
			// Twenty steps of 0.05 with 15 ms pauses give a fade of roughly 300 ms; DoEvents lets
			// each step repaint.
			for (int i = 0; i < 20; i++)
			{
				this.Opacity += 0.05;
				Application.DoEvents();
				Thread.Sleep(15);
			}
			// Set exactly to 1 because twenty additions of 0.05 need not sum to 1 in floating
			// point.
			this.Opacity = 1;
			foreach (DockPanel p in dockManager1.Panels)
			{
				if (p.ParentForm != null)
					p.ParentForm.Opacity = 1;
			}
			// Enable accelerators on all floating panels
			foreach (DockPanel p in dockManager1.Panels)
			{
				if (p != null && p.FloatForm != null)
					if (!p.FloatForm.KeyPreview)
					{
						p.FloatForm.KeyPreview = true;
						p.FloatForm.KeyDown += Window_KeyDown;
					}
			}
			this.TagAnalyzerCancellationTokenSource = new CancellationTokenSource();
			// The analyzer runs on its own named dedicated thread rather than on the pool.
			new Thread(AnalyzeLoop) { Name = "Tag Analyzer" }.Start();

			if (!string.IsNullOrEmpty(_startDirectory) && Directory.Exists(_startDirectory))
			{
				// this loads an extra explorer
				CreateNewExplorer(_startDirectory);
			}
		}
		private void LoadLibrariesAndCloseSplash()
		{
			ReloadLibraries(true);
			SplashScreenManager.CloseForm(false);
		}
		#region Setup
		private void MainForm_DockPanelLayoutUpgrade(object sender, DevExpress.Utils.LayoutUpgradeEventArgs e)
		{
			int previous = 1;
			int.TryParse(e.PreviousVersion, out previous);
			int current = 1;
			int.TryParse(dockManager1.LayoutVersion, out current);
		}
		/// <summary>
		/// Registers the tool box and browser panels only if they are not yet attached to a dock
		/// manager, docking them right and bottom respectively in auto-hide mode.
		/// </summary>
		private void SetupWindows()
		{
			if (dSideToolBox.DockManager == null)
			{
				dSideToolBox.Register(this.dockManager1);
				dSideToolBox.DockTo(DockingStyle.Right);
				dSideToolBox.Visibility = DockVisibility.AutoHide;
			}
			if (this.dBrowser.DockManager == null)
			{
				dBrowser.Register(this.dockManager1);
				dBrowser.DockTo(DockingStyle.Bottom);
				dBrowser.Visibility = DockVisibility.AutoHide;
			}
		}
		#endregion
		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Set first so code running during shutdown can see that the application is closing.
			_applicationShuttingDown = true;
            this.Cursor = Cursors.WaitCursor;
            SetStatusText("Exiting application...");
            #region Shutdown threads
            // Each shutdown step sits in its own try block, so a failing step does not stop the
            // later ones from saving state.
            try
            {
                StopTagAnalyzer();
            }
            catch { }            
		    try
			{
				TagReader.Clear();
				TagReader.Dispose();
			} catch { }
            try
            {
                TagReader2.Clear();
                TagReader2.Dispose();
            }
            catch { }
            try
			{
				TagWriter.Clear();
				TagWriter.Dispose();
			}
			catch { }
			#endregion
			#region Save MediaLibrary
			try
			{
				foreach (MediaLibrary ml in ApplicationEngine.Current.MediaLibraries.Values)
				{
					try
					{
						// Only libraries that are modified and support auto-save are written; a
						// failure in one library does not skip the others.
						if (ml.IsModified && ml.IsAutoSaveSupported)
							ml.Save();
					}
					catch { }
				}
			}
			catch { }
			#endregion     
			try
			{
				DoPFLStop();
			}
			catch { }
			#region Save settings
			try
			{

				// Current mixer values are read into the profile before the mixer is stopped, then
				// written to _mixerprofile.xml.
				if(mixer!=null)
					mixer.MixerSettingGet(MixerSettings.MyMixerSetting);
				MixerSettings.Save(new ProfileConfig(Path.Combine(AppUserRootDirectory, "_mixerprofile.xml")));
			}
			catch { }
			#endregion			
			// Stop Mixer
			try
			{
				mixer.MixerStop();
			}
			catch { }
			try
			{
				dPlayer.Dispose();
			}
			catch { }
			try
			{	// Panel states
				SaveWindowsState();
				try
				{
					// Panels with no active child get index 0 before the dock layout is written.
					foreach (DockPanel p in dockManager1.Panels.Where(p => p.XtraActiveChildID == -1))
					{
						if (p.XtraActiveChildID == -1)
							p.ActiveChildIndex = 0;
					}
				}
				catch { }
				dockManager1.SaveLayoutToXml(ApplicationEngine.Current.Settings.LayoutFile);
				ribbonControl1.Toolbar.SaveLayoutToXml(ApplicationEngine.Current.Settings.LayoutFileToolbar);
				trackboard.SaveLayout(ApplicationEngine.Current.Settings.LayoutFileTrackboard);
			}
			catch { }

			// Mirror of the fade-in: twenty steps of 0.05 down, then forced to 0, with floating
			// panel forms hidden too.
			for (int i = 0; i < 20; i++)
			{
				this.Opacity -= 0.05;
				Application.DoEvents();
				Thread.Sleep(15);
			}
			this.Opacity = 0;
			foreach (DockPanel p in dockManager1.Panels)
			{
				if (p.ParentForm != null)
					p.ParentForm.Opacity = 0;
			}
		
			// Save everything
			try
			{
				// Settings are saved last, after the layout and window state have been written
				// into them.
				ApplicationEngine.Current.SaveAllSettings();
			}
			catch { }
			try
			{
				ApplicationEngine.Current.SaveGeniusApi();
			}
			catch { }
			try
			{
				ApplicationEngine.Current.saveFileCacheInd();
			}
			catch { }   

            this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Saves the window geometry to settings
		/// </summary>
		private void SaveWindowsState()
		{

			ApplicationEngine.Current.UISettings._config.BeginSave();
			ApplicationEngine.Current.UISettings._config.SetValue("WINDOW", "WINDOWSTATE", (int)this.WindowState);
			if (this.WindowState == FormWindowState.Normal)
			{
				ApplicationEngine.Current.UISettings._config.SetValue("WINDOW", "WINDOWWIDTH", this.DesktopBounds.Size.Width);
				ApplicationEngine.Current.UISettings._config.SetValue("WINDOW", "WINDOWHEIGHT", this.DesktopBounds.Size.Height);
				ApplicationEngine.Current.UISettings._config.SetValue("WINDOW", "WINDOWLEFT", this.DesktopBounds.Location.X);
				ApplicationEngine.Current.UISettings._config.SetValue("WINDOW", "WINDOWTOP", this.DesktopBounds.Location.Y);
			}
			else
			{
				// When maximised or minimised, RestoreBounds is stored so the next start gets the
				// normal-size rectangle.
				ApplicationEngine.Current.UISettings._config.SetValue("WINDOW", "WINDOWWIDTH", this.RestoreBounds.Size.Width);
				ApplicationEngine.Current.UISettings._config.SetValue("WINDOW", "WINDOWHEIGHT", this.RestoreBounds.Size.Height);
				ApplicationEngine.Current.UISettings._config.SetValue("WINDOW", "WINDOWLEFT", this.RestoreBounds.Location.X);
				ApplicationEngine.Current.UISettings._config.SetValue("WINDOW", "WINDOWTOP", this.RestoreBounds.Location.Y);
			}
			// Now-playing geometry is stored only when that window exists.
			if (this.nowPlaying != null)
			{
				ApplicationEngine.Current.UISettings._config.SetValue("WINDOW", "NOWPLAYINGLEFT", this.nowPlaying.DesktopBounds.Location.X);
				ApplicationEngine.Current.UISettings._config.SetValue("WINDOW", "NOWPLAYINGTOP", this.nowPlaying.DesktopBounds.Location.Y);
				ApplicationEngine.Current.UISettings._config.SetValue("WINDOW", "NOWPLAYINGWIDTH", this.nowPlaying.DesktopBounds.Width);
				ApplicationEngine.Current.UISettings._config.SetValue("WINDOW", "NOWPLAYINGHEIGHT", this.nowPlaying.DesktopBounds.Height);

			}
			ApplicationEngine.Current.UISettings._config.EndSave();
		}
		/// <summary>
		/// Restores the window geometry from settings
		/// </summary>
		/// <returns></returns>
		private bool RestoreWindowState()
		{
			defaultLookAndFeel.LookAndFeel.SetSkinStyle(ApplicationEngine.Current.UISettings.SkinName);
			this.ribbonControl1.RibbonStyle = (RibbonControlStyle)ApplicationEngine.Current.UISettings.RibbonStyle;
			// The ribbon shows the form icon as application icon only in the Office2007 style.
			if (this.ribbonControl1.RibbonStyle != RibbonControlStyle.Office2007)
			{
				this.ribbonControl1.ApplicationIcon = null;
			}
			else
			{
				this.ribbonControl1.ApplicationIcon = this.Icon.ToBitmap();
			}
			// restore the previous window geometry
			Size size = new Size(ApplicationEngine.Current.UISettings._config.GetValue("WINDOW", "WINDOWWIDTH", this.Size.Width), ApplicationEngine.Current.UISettings._config.GetValue("WINDOW", "WINDOWHEIGHT", this.Size.Height));
			Point p = new Point(ApplicationEngine.Current.UISettings._config.GetValue("WINDOW", "WINDOWLEFT", this.Location.X), ApplicationEngine.Current.UISettings._config.GetValue("WINDOW", "WINDOWTOP", this.Location.Y));
			bool setPos = false;
			if ((size.Width > 0) && (size.Height > 0))
			{
				this.DesktopBounds = new Rectangle(p, size);
				// A 25-pixel strip at the top of the stored rectangle stands in for the title bar;
				// it must overlap a screen's working area by more than 10 by 10 pixels. For
				// example, a window stored at X=5000 on a single 1920-wide screen gives an empty
				// intersection and falls back.
				Rectangle rtcHandleArea = new Rectangle(this.DesktopBounds.Location, new Size(this.DesktopBounds.Width, 25));
				System.Drawing.Rectangle rect = System.Drawing.Rectangle.Intersect(Screen.FromRectangle(rtcHandleArea).WorkingArea, rtcHandleArea);
				if (rect != Rectangle.Empty && rect.Width > 10 && rect.Height > 10)
				{	// ok, title bar hast at least 10x10 pixels on any available screen
					setPos = true;
				}
			}
			// A stored non-positive width or height, or an unreachable title bar, makes the window
			// fill the primary working area.
			if (!setPos)
				this.DesktopBounds = Screen.PrimaryScreen.WorkingArea;
			// The window state is applied after the bounds, so the bounds become the restore size
			// of a maximised window.
			this.WindowState = (FormWindowState)ApplicationEngine.Current.UISettings._config.GetValue("WINDOW", "WINDOWSTATE", (int)FormWindowState.Normal);
			return setPos;
		}
		#endregion

		#region UpdateConfig
		/// <summary>
		/// Starts UpdateConfigInternal on a pool thread and returns at once.
		/// </summary>
		public void UpdateConfig(bool initial)
		{
			Task.Run(UpdateConfigInternal);
		}
		#endregion
		#region Reload libraries
		public void ReloadLibraries(bool initial)
		{
			SetStatusText("Reading media libraries...");
			// The reload-required flag is cleared only after
			// ApplicationEngine.Current.ReloadLibraries returns.
			ApplicationEngine.Current.ReloadLibraries(initial);
			ApplicationEngine.Current.MediaLibrariesReloadRequired = false;
            SetStatusText("Powered by ProppFrexx(©) - Ready" + COPYRIGHTSTRING);
        }
		#endregion
		#region Error handling
		internal static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			HandleException(e.ExceptionObject as Exception);	
		}
		internal static void OnUnhandledException(object sender, ThreadExceptionEventArgs e)
		{
			HandleException(e.Exception);
		}
		/// <summary>
		/// Sets exit code 1, appends a report to errors.log, then shows the error dialog; Abort
		/// exits the application, any other result sets the exit code to -1 and continues.
		/// </summary>
		internal static void HandleException(Exception ex)
		{
			Environment.ExitCode = 1;
			try
			{
				// Opened in append mode so earlier reports are kept.
				using (TextWriter tw = new StreamWriter(Path.Combine(AppUserRootDirectory, "errors.log"), true))
				{
					Exception exception = ex;
					tw.WriteLine("==================\r\nDate/Time: {0}\r\nEnviroment: {1}", DateTime.Now, Application.ProductVersion);
					tw.WriteLine("-------------------");
					// Walks the InnerException chain, logging message, type, source and stack for
					// each level from outermost to innermost.
					while (exception != null)
					{
						tw.WriteLine(@"Exception: {0}", exception.Message);
						tw.WriteLine(@"Exception Type: {0}", exception.GetType());
						tw.WriteLine(@"Source: {0}", exception.Source + " - " + exception.TargetSite?.ToString());
						if (exception.HelpLink != null)
						{
							tw.WriteLine(@"Help Link: {0}", exception.HelpLink);
						}
						if (exception.InnerException != null)
						{
							tw.WriteLine(@"InnerException: {0}", exception.InnerException.Message);
						}
						tw.WriteLine("Stack trace:" + Environment.NewLine + exception.StackTrace + Environment.NewLine);
						exception = exception.InnerException;
					}
					tw.WriteLine(Environment.NewLine + "===================" + Environment.NewLine);
					tw.Flush();
					tw.Close();
				}
			}
			catch { }
			using (var errorDialog = new ErrorDialog(ex))
			{
				if (errorDialog.ShowDialog() == DialogResult.Abort)
				{
					Application.Exit();
					return;
				}
				else
					Environment.ExitCode = -1;
			}
		}
		#endregion
		#region BeginBusy/EndBusy
		/// <summary>
		/// The counter changes on the calling thread; callers on other threads then post
		/// UpdateBusyIcon to the UI thread, while on the UI thread the icon is set directly: index
		/// 19 while busy, 26 when idle.
		/// </summary>
		public void SetBusy(bool busy)
		{
			_busyCounter += busy ? 1 : -1;
			if (_busyCounter < 0)
				_busyCounter = 0;
			if (this.InvokeRequired)
			{
				try
				{
					this.BeginInvoke(new MethodInvoker(UpdateBusyIcon));
				}
				catch { /* nop */ }
				return;
			}
			if (this.IsHandleCreated)
			{
				this.armIconButton.ImageIndex = _busyCounter > 0 ? 19 : 26;
			}
		}
		#endregion

		/// <summary>
		/// Re-posts itself to the UI thread when called from elsewhere; on the UI thread it removes
		/// "(*)" markers and repaints the caption at once.
		/// </summary>
		public void SetStatusText(string text)
		{

			if (this.InvokeRequired)
			{
				try
				{
					this.BeginInvoke(new Action<string>(SetStatusText), new object[] { text });
				}
				catch { }
				return;
			}

			if (this.IsHandleCreated)
			{

				this.barSR.Caption = text.Replace("(*)","");
				this.barSR.Refresh();
			}
		}

		/// <summary>
		/// percent is a fraction: 0.42 shows 42; any negative value hides the bar, and the next
		/// non-negative value shows it again.
		/// </summary>
		public void SetProgressBar(float percent)
		{
			if (this.InvokeRequired)
			{
				try
				{
					this.BeginInvoke(new Action<float>(SetProgressBar), new object[] { percent });
				}
				catch { }
				return;
			}
			if (this.IsHandleCreated)
			{
				if (percent < 0)
				{
					this.barProgress.Visibility = BarItemVisibility.Never;
					return;
				}
				else
				{
					if (this.barProgress.Visibility == BarItemVisibility.Never)
					{
						this.barProgress.Visibility = BarItemVisibility.Always;
					}
				}
				this.barProgress.EditValue = (int)(percent * 100);

			}
		}

		private void ClearAllBackgroundTasksMenu_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Each queue is checked separately, and the user is asked only when that queue is
			// non-empty; the count is read once so the prompt shows the number that was checked.
			var tagWriterCount = TagWriter.Count;
			if (tagWriterCount > 0)
				if (System.Windows.Forms.DialogResult.Yes == DevExpress.XtraEditors.XtraMessageBox.Show(this, string.Format("TagWrite queue contains {0} items, do you want to clear this queue?", tagWriterCount), "Clear TagWrite Queue?", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
					TagWriter.Clear();

			var tagReaderCount = TagReader.Count;
			if (tagReaderCount > 0)
				if (System.Windows.Forms.DialogResult.Yes == DevExpress.XtraEditors.XtraMessageBox.Show(this, string.Format("TagRead queue contains {0} items, do you want to clear this queue?", tagReaderCount), "Clear TagRead Queue? ", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
					TagReader.Clear();

            var tagReader2Count = TagReader2.Count;
            if (tagReader2Count > 0)
                if (System.Windows.Forms.DialogResult.Yes == DevExpress.XtraEditors.XtraMessageBox.Show(this, string.Format("TagRead2 queue contains {0} items, do you want to clear this queue?", tagReader2Count), "Clear TagRead2 Queue? ", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    TagReader2.Clear();        
        }

		private void OpenFolderMenuItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (this.folderBrowserDialog.ShowDialog(this) == DialogResult.OK && !string.IsNullOrEmpty(this.folderBrowserDialog.SelectedPath))
			{
				CreateNewExplorer(this.folderBrowserDialog.SelectedPath);
			}
		}

		#region MRU works
		private void MRUMenu_BeforePopup(object sender, CancelEventArgs e)
		{
			// remove previous create items
			for (int i = MRUMenu.ItemLinks.Count - 1; i >= 0; i--)
			{
				BarItemLink link = MRUMenu.ItemLinks[i];
				if (link.Item is BarButtonItem barButtonItem1)
					barButtonItem1.ItemClick -= new ItemClickEventHandler(MRU_ItemClick);
				if (link.Item is BarSubItem barSubItem)
				{
					for (int j = barSubItem.ItemLinks.Count - 1; j >= 0; j--)
					{
						BarItemLink sublink = barSubItem.ItemLinks[j];
						if (link.Item is BarButtonItem barButtonItem2)
							barButtonItem2.ItemClick -= new ItemClickEventHandler(MRU_ItemClick);
						link.Manager.Items.Remove(sublink.Item);
					}
					barSubItem.ClearLinks();
				}
				link.Manager.Items.Remove(link.Item);
			}
			MRUMenu.ClearLinks();

			// create new link items
			if (ApplicationEngine.Current.Settings.MRUFolders.Count > 0)
			{
				MRUMenu.MenuDrawMode = MenuDrawMode.LargeImagesTextDescription;
				foreach(var MRUitem in ApplicationEngine.Current.Settings.MRUFolders)
				{
					try
					{

						DirectoryInfo mppDir = new DirectoryInfo(MRUitem);
						BarButtonItem item = new BarButtonItem();
						item.Caption = MRUitem;
						item.Description = $"Last Modified: {mppDir.LastWriteTime}";
						item.ImageIndex = 54;
						item.LargeImageIndex = 39;
						// The folder path is kept in Tag, and MRU_ItemClick reads it back to open
						// an explorer.
						item.Tag = MRUitem;
						item.ItemClick += new ItemClickEventHandler(MRU_ItemClick);
						MRUMenu.AddItem(item);
					}
					catch { }
				}			
			}
		}

		private void MRU_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (e.Item.Tag is string str)
			{
				CreateNewExplorer(str);
			}
		}
		#endregion
	}
}
