/*
 * Starts the Tagger's Windows Forms application. It registers the BASS audio library, turns off
 * picture and native tag reading, and sets up DevExpress painting, skins and the default font. It
 * hooks the exception handlers before any form exists. It then points the shared audio runtime at
 * the global settings, and turns on DPI awareness if a command-line switch is given. Finally it
 * runs the main form until it closes.
 */
using System;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using System.Drawing;

using Un4seen.Bass;
using Un4seen.Bass.AddOn.Tags;

using Ek;
using ProppFrexx;

namespace XD
{
	static class Program
	{
		/// <summary>
		/// Der Haupteinstiegspunkt für die Anwendung.
		/// </summary>
		[STAThread]
		private static void Main(string[] cmdParms)
		{
			BassNet.Registration(AO.ON.bbQ(275840), AO.ON.bbQ(275872));
			BassTags.ReadPictureTAGs = false;
			BassTags.EvalNativeTAGs = false;

			WindowsFormsSettings.ForceDirectXPaint();

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			DevExpress.UserSkins.BonusSkins.Register();

			DevExpress.Skins.SkinManager.EnableFormSkins();
			DevExpress.Skins.SkinManager.EnableMdiFormSkins();

			AppearanceObject.DefaultFont = new Font(AO.ON.bbQ(47890), 8.25f, FontStyle.Regular,
				GraphicsUnit.Point, ((System.Byte)(0)));

			// CatchException sends UI-thread exceptions to the ThreadException handler attached
			// below, and it must be set before any form is created.
			Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

			SystemExceptionHandler.Setup();
			MyContainsAnyOf.Register(); // the filters' custom functions
			MyMatchesAnyOf.Register();


			Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(ProppFrexx_Tagger.App_UI_ThreadException);
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(ProppFrexx_Tagger.CurrentDomain_UnhandledException);

			Arguments CommandLine = new Arguments(cmdParms);
			Audio.Runtime.AppRuntime.Config = global::xP.Glob.Config; // the player's dialogs edit the Tagger's settings
			Audio.Runtime.AppRuntime.MixingConfig = global::xP.Glob.MixingConfig;
			Audio.Runtime.AppRuntime.WasapiDevices = global::xP.Glob.WasapiOutputDevices;

			// DPI awareness is turned on only when this switch is present, and only before the
			// main form is built.
			if((CommandLine[AO.ON.bbQ(275906)] != null))
			{
				WindowsFormsSettings.SetDPIAware();
				WindowsFormsSettings.SetPerMonitorDpiAware();
			}
			// If setting the environment variable fails, the error is swallowed so startup still
			// continues.
			try 
			{
				Environment.SetEnvironmentVariable(AO.ON.bbQ(275924), ProppFrexx_Tagger.AppUserRootDirectory);
			}
			catch
			{
			}
			try
			{
				Application.Run(new ProppFrexx_Tagger(CommandLine));
			}
			catch(Exception ex)
			{
				ProppFrexx_Tagger.HandleException(ex);
			}
			finally
			{
				// The handlers are detached whether Run returns or throws, and any error while
				// detaching is ignored.
				try 
				{
					Application.ThreadException -= new System.Threading.ThreadExceptionEventHandler(ProppFrexx_Tagger.App_UI_ThreadException);
					AppDomain.CurrentDomain.UnhandledException -= new UnhandledExceptionEventHandler(ProppFrexx_Tagger.CurrentDomain_UnhandledException);
				}
				catch 
				{
				}
			}
		}
	}
}
