using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ProppFrexx
{
	// The two VST DSPs of an output mixer: plug-in file, program, parameters, chunk, program names and parameters.
	public class MixerSetting
	{
		public string _dsp1File = string.Empty, _dsp2File = string.Empty;
		public int _dsp1Program = -1, _dsp2Program = -1;
		public List<float> _dsp1Params = new List<float>(), _dsp2Params = new List<float>();
		public byte[] _dsp1ParamChunk, _dsp2ParamChunk;
		public Dictionary<int, float[]> _dsp1ProgramParams = new Dictionary<int, float[]>(), _dsp2ProgramParams = new Dictionary<int, float[]>();
		public List<string> _dsp1ProgramNames = new List<string>(), _dsp2ProgramNames = new List<string>();
	}

	// The mixer setting kept between runs, one profile section per DSP.
	public static class MixerSettings
	{
		public static MixerSetting MyMixerSetting = new MixerSetting();

		/// <summary>
		/// Round-trip format with invariant culture, so values parse back exactly whatever the
		/// locale's decimal separator. Null gives an empty string.
		/// </summary>
		private static string Floats(IEnumerable<float> values) { return values == null ? string.Empty : string.Join(";", values.Select(v => v.ToString("R", CultureInfo.InvariantCulture))); }

		/// <summary>
		/// Empty text yields an empty array, and malformed numbers throw.
		/// </summary>
		private static float[] Floats(string text) { return text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray(); }

		public static void Save(Profile profile)
		{
			MixerSetting s = MyMixerSetting;
			profile.BeginSave();
			SaveDsp(profile, "DSP1", s._dsp1File, s._dsp1Program, s._dsp1Params, s._dsp1ParamChunk, s._dsp1ProgramParams, s._dsp1ProgramNames);
			SaveDsp(profile, "DSP2", s._dsp2File, s._dsp2Program, s._dsp2Params, s._dsp2ParamChunk, s._dsp2ProgramParams, s._dsp2ProgramNames);
			profile.EndSave();
		}

		private static void SaveDsp(Profile p, string section, string file, int program, List<float> parameters, byte[] chunk, Dictionary<int, float[]> programParams, List<string> programNames)
		{
			// Removing the section first stops keys from an earlier, longer save from being loaded
			// again.
			p.RemoveSection(section);
			p.SetValue(section, "File", file);
			p.SetValue(section, "Program", program);
			p.SetValue(section, "Params", Floats(parameters));
			p.SetValue(section, "Chunk", chunk == null ? string.Empty : Convert.ToBase64String(chunk));
			for (int i = 0; i < programNames.Count; i++)
				p.SetValue(section, "ProgramName" + i, programNames[i]);
			foreach (KeyValuePair<int, float[]> pp in programParams)
				p.SetValue(section, "ProgramParams" + pp.Key, Floats(pp.Value));
		}

		public static void Load(Profile profile)
		{
			MixerSetting s = MyMixerSetting;
			LoadDsp(profile, "DSP1", ref s._dsp1File, ref s._dsp1Program, s._dsp1Params, ref s._dsp1ParamChunk, s._dsp1ProgramParams, s._dsp1ProgramNames);
			LoadDsp(profile, "DSP2", ref s._dsp2File, ref s._dsp2Program, s._dsp2Params, ref s._dsp2ParamChunk, s._dsp2ProgramParams, s._dsp2ProgramNames);
		}

		/// <summary>
		/// Lists and the dictionary are refilled in place. Only fields that get new values are
		/// passed by ref.
		/// </summary>
		private static void LoadDsp(Profile p, string section, ref string file, ref int program, List<float> parameters, ref byte[] chunk, Dictionary<int, float[]> programParams, List<string> programNames)
		{
			file = p.GetValue(section, "File", string.Empty);
			program = p.GetValue(section, "Program", -1);
			parameters.Clear();
			parameters.AddRange(Floats(p.GetValue(section, "Params", string.Empty)));
			string c = p.GetValue(section, "Chunk", string.Empty);
			chunk = c.Length == 0 ? null : Convert.FromBase64String(c);
			programNames.Clear();
			programParams.Clear();
			// Names are read from index 0 up to the first missing index. With ProgramName0, 1 and
			// 3 saved, only 0 and 1 come back.
			for (int i = 0; p.GetValue(section, "ProgramName" + i, (string)null) != null; i++)
				programNames.Add(p.GetValue(section, "ProgramName" + i, string.Empty));
			// Substring(13) drops the 13-character prefix "ProgramParams", so "ProgramParams7"
			// loads under key 7. A suffix that is not an integer throws.
			foreach (string entry in p.GetEntryNames(section).Where(e => e.StartsWith("ProgramParams")))
				programParams[int.Parse(entry.Substring(13), CultureInfo.InvariantCulture)] = Floats(p.GetValue(section, entry, string.Empty));
		}
	}
}
