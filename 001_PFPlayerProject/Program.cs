/*
 * Starts the player by routing uncaught exceptions to PFLPlayer, lending AppRuntime's settings and
 * devices to xP.Glob, initialising audio, starting the output mixer, running the player window and
 * releasing audio afterwards.
 */
using System;
using System.Windows.Forms;
using Audio.Runtime;
using ProppFrexx;

namespace PFPlayer
{
	static class Program
	{
		// The PFL player's start: settings and audio through AppRuntime, the output mixer, the player window.
		[STAThread]
		private static void Main(string[] cmdParms)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			// This must come before any window is created, or WinForms throws.
			Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
			Application.ThreadException += PFLPlayer.OnThreadException;
			AppDomain.CurrentDomain.UnhandledException += PFLPlayer.OnUnhandledException;

			global::xP.Glob.Config = AppRuntime.Config; // the shared audio and tag code reads the player's own settings
			global::xP.Glob.MixingConfig = AppRuntime.MixingConfig;
			global::xP.Glob.WasapiOutputDevices = AppRuntime.WasapiDevices;
			// If audio initialisation fails, no mixer or window is created.
			if (!AppRuntime.InitializeAudio())
				return;
			OutputMixer mixer = new OutputMixer();
			// A null or empty saved string selects the fixed default config.
			mixer.MixerInit(string.IsNullOrEmpty(AppRuntime.Config.OutputConfigString)
				? new OutputDeviceConfig(DirectSound.DStdevicename, DriverModelType.WDM, 44100, true, false, false, 1, 0)
				: OutputDeviceConfig.FromStringConfig(AppRuntime.Config.OutputConfigString));
			mixer.MixerStart();
			try
			{
				Application.Run(new PFLPlayer(mixer, new Arguments(cmdParms)));
			}
			catch (Exception ex)
			{
				PFLPlayer.ReportException(ex);
			}
			finally
			{
				AppRuntime.ReleaseAudioResources();
			}
		}
	}
}
