// Stand-in for BASS_VST (Un4seen.Bass.AddOn.Vst, not served here): no VST plug-ins can load here, every call reports that. See README.
using System;

namespace Un4seen.Bass.AddOn.Vst
{
	[Flags]
	public enum BASSVSTDsp { BASS_VST_DEFAULT = 0 }

	[Serializable]
	public sealed class BASS_VST_INFO { }

	public static class BassVst
	{
		private static bool No() { return Bass.Fail(BASSError.BASS_ERROR_FILEOPEN); }
		public static int BASS_VST_ChannelSetDSP(int chan, string dllFile, BASSVSTDsp flags, int priority) { No(); return 0; }
		public static bool BASS_VST_ChannelRemoveDSP(int chan, int vstHandle) { return Bass.Fail(BASSError.BASS_ERROR_HANDLE); }
		public static bool BASS_VST_ChannelFree(int vstHandle) { return Bass.Fail(BASSError.BASS_ERROR_HANDLE); }
		public static bool BASS_VST_GetInfo(int vstHandle, BASS_VST_INFO ret) { return Bass.Fail(BASSError.BASS_ERROR_HANDLE); }
		public static bool BASS_VST_SetBypass(int vstHandle, bool state) { return Bass.Fail(BASSError.BASS_ERROR_HANDLE); }
		public static byte[] BASS_VST_GetChunk(int vstHandle, bool isPreset) { Bass.Fail(BASSError.BASS_ERROR_HANDLE); return null; }
		public static int BASS_VST_SetChunk(int vstHandle, bool isPreset, byte[] chunk) { Bass.Fail(BASSError.BASS_ERROR_HANDLE); return -1; }
		public static int BASS_VST_GetParamCount(int vstHandle) { Bass.Fail(BASSError.BASS_ERROR_HANDLE); return 0; }
		public static float BASS_VST_GetParam(int vstHandle, int paramIndex) { Bass.Fail(BASSError.BASS_ERROR_HANDLE); return 0f; }
		public static bool BASS_VST_SetParam(int vstHandle, int paramIndex, float value) { return Bass.Fail(BASSError.BASS_ERROR_HANDLE); }
		public static int BASS_VST_GetProgramCount(int vstHandle) { Bass.Fail(BASSError.BASS_ERROR_HANDLE); return 0; }
		public static int BASS_VST_GetProgram(int vstHandle) { Bass.Fail(BASSError.BASS_ERROR_HANDLE); return -1; }
		public static bool BASS_VST_SetProgram(int vstHandle, int programIndex) { return Bass.Fail(BASSError.BASS_ERROR_HANDLE); }
		public static string[] BASS_VST_GetProgramNames(int vstHandle) { Bass.Fail(BASSError.BASS_ERROR_HANDLE); return null; }
		public static bool BASS_VST_SetProgramName(int vstHandle, int programIndex, string name) { return Bass.Fail(BASSError.BASS_ERROR_HANDLE); }
		public static float[] BASS_VST_GetProgramParam(int vstHandle, int programIndex) { Bass.Fail(BASSError.BASS_ERROR_HANDLE); return null; }
		public static bool BASS_VST_SetProgramParam(int vstHandle, int programIndex, float[] param) { return Bass.Fail(BASSError.BASS_ERROR_HANDLE); }
	}
}
