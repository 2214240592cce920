// Stand-in for the members of ProppFrexx's modified TagLib# that TagLibSharp 2.3.0 lacks: kept in the package's own frames.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TagLib;

// in the global namespace, so that callers naming TagLib types in full (without "using TagLib;") see them too
public static class TagLibAdditions
{
	// id3: ID3v2 text frame (else a TXXX frame named user); user: Xiph, APE, MP4 dash-box and TXXX name; info: RIFF INFO id; apple: MP4 box; asf: ASF descriptor
	sealed class Field
	{
		public string Id3, User, Info, Asf;
		public ByteVector Apple;
		public Field(string id3, string user, string info = null, ByteVector apple = null, string asf = null)
		{
			Id3 = id3; User = user; Info = info; Apple = apple; Asf = asf ?? user;
		}
	}

	static readonly Field MoodF = new Field("TMOO", "MOOD", null, null, "WM/Mood"), StyleF = new Field(null, "STYLE"),
		EnergyF = new Field(null, "ENERGY"), GenderF = new Field(null, "GENDER"), CountryF = new Field(null, "COUNTRY"),
		PFRestrictionsF = new Field(null, "PFRESTRICTIONS"), ProppFrexxF = new Field(null, "PROPPFREXX"),
		DateF = new Field("TDRC", "DATE", "ICRD", new ByteVector(0xA9, (byte)'d', (byte)'a', (byte)'y'), "WM/Year"), EncodedByF = new Field("TENC", "ENCODEDBY", "ITCH", null, "WM/EncodedBy"),
		LyricistF = new Field("TEXT", "LYRICIST", "IWRI", null, "WM/Writer"), ProducerF = new Field(null, "PRODUCER", null, null, "WM/Producer"),
		RatingF = new Field(null, "RATING");

	static TagLibAdditions()
	{
		TagLib.Riff.WaveFile.Register();
	}

	static IEnumerable<Tag> Leaves(Tag t)
	{
		if (t is CombinedTag c)
			return c.Tags.Where(x => x != null).SelectMany(Leaves);
		if (t is TagLib.Ogg.GroupedComment g)
			return g.Comments;
		return new[] { t };
	}

	static string Read(Tag x, Field f)
	{
		switch (x)
		{
			case TagLib.Id3v2.Tag i:
				if (f.Id3 != null)
					return i.GetTextAsString(f.Id3);
				var u = TagLib.Id3v2.UserTextInformationFrame.Get(i, f.User, TagLib.Id3v2.Tag.DefaultEncoding, false, false);
				if (u != null)
					return string.Join(";", u.Text);
				return f.User.Length == 4 && f.User.All(ch => char.IsUpper(ch) || char.IsDigit(ch)) ? i.GetTextAsString(f.User) : null;
			case TagLib.Ogg.XiphComment c:
				return c.GetFirstField(f.User);
			case TagLib.Ape.Tag a:
				return a.GetItem(f.User)?.ToString();
			case TagLib.Mpeg4.AppleTag m:
				return f.Apple != null ? m.GetText(f.Apple).FirstOrDefault() : m.GetDashBox("com.apple.iTunes", f.User);
			case TagLib.Asf.Tag w:
				return w.GetDescriptorString(f.Asf);
			case TagLib.Riff.InfoTag r when f.Info != null:
				return r.GetValuesAsStrings(f.Info).FirstOrDefault();
		}
		return null;
	}

	static void Write(Tag x, Field f, string v)
	{
		if (string.IsNullOrEmpty(v))
			v = null;
		switch (x)
		{
			case TagLib.Id3v2.Tag i:
				if (f.Id3 != null)
					i.SetTextFrame(f.Id3, v);
				else
					i.SetUserTextAsString(f.User, v, false);
				break;
			case TagLib.Ogg.XiphComment c:
				c.SetField(f.User, v);
				break;
			case TagLib.Ape.Tag a:
				a.SetValue(f.User, v);
				break;
			case TagLib.Mpeg4.AppleTag m:
				if (f.Apple != null)
					m.SetText(f.Apple, v);
				else if (v != null || m.GetDashBox("com.apple.iTunes", f.User) != null)
					m.SetDashBox("com.apple.iTunes", f.User, v);
				break;
			case TagLib.Asf.Tag w:
				w.SetDescriptorString(v, f.Asf);
				break;
			case TagLib.Riff.InfoTag r when f.Info != null:
				r.SetValue(f.Info, v);
				break;
		}
	}

	static string Get(Tag t, Field f) => Leaves(t).Select(x => Read(x, f)).FirstOrDefault(v => !string.IsNullOrEmpty(v));

	static void Set(Tag t, Field f, string v)
	{
		foreach (var x in Leaves(t))
			Write(x, f, v);
	}

	extension(Tag t)
	{
		public string Mood { get => Get(t, MoodF); set => Set(t, MoodF, value); }
		public string Style { get => Get(t, StyleF); set => Set(t, StyleF, value); }
		public string Energy { get => Get(t, EnergyF); set => Set(t, EnergyF, value); }
		public string Gender { get => Get(t, GenderF); set => Set(t, GenderF, value); }
		public string Country { get => Get(t, CountryF); set => Set(t, CountryF, value); }
		public string PFRestrictions { get => Get(t, PFRestrictionsF); set => Set(t, PFRestrictionsF, value); }
		public string ProppFrexx { get => Get(t, ProppFrexxF); set => Set(t, ProppFrexxF, value); }
		public string Date { get => Get(t, DateF); set => Set(t, DateF, value); }
		public string EncodedBy { get => Get(t, EncodedByF); set => Set(t, EncodedByF, value); }
		public string Lyricist { get => Get(t, LyricistF); set => Set(t, LyricistF, value); }
		public string Producer { get => Get(t, ProducerF); set => Set(t, ProducerF, value); }
		public string Remixer
		{
			get => Leaves(t).Select(x => x.RemixedBy).FirstOrDefault(v => !string.IsNullOrEmpty(v));
			set
			{
				foreach (var x in Leaves(t))
					x.RemixedBy = value;
			}
		}
		// TAG_INFO's "none" (gain -100 dB, peak -1) removes the field
		public float ReplayGain_TrackGain { get => (float)t.ReplayGainTrackGain; set => t.ReplayGainTrackGain = value < -60 ? double.NaN : value; }
		public float ReplayGain_TrackPeak { get => (float)t.ReplayGainTrackPeak; set => t.ReplayGainTrackPeak = value < 0 ? double.NaN : value; }
		public float ReplayGain_AlbumGain { get => (float)t.ReplayGainAlbumGain; set => t.ReplayGainAlbumGain = value; }
		public float ReplayGain_AlbumPeak { get => (float)t.ReplayGainAlbumPeak; set => t.ReplayGainAlbumPeak = value; }

		// ID3v2: the first POPM frame; elsewhere a RATING field
		public byte Rating
		{
			get
			{
				foreach (var x in Leaves(t))
				{
					var p = (x as TagLib.Id3v2.Tag)?.GetFrames<TagLib.Id3v2.PopularimeterFrame>().FirstOrDefault();
					if (p != null)
						return p.Rating;
					if (byte.TryParse(Read(x, RatingF), out byte r))
						return r;
				}
				return 0;
			}
			set
			{
				foreach (var x in Leaves(t))
				{
					if (x is TagLib.Id3v2.Tag i)
						(i.GetFrames<TagLib.Id3v2.PopularimeterFrame>().FirstOrDefault() ?? TagLib.Id3v2.PopularimeterFrame.Get(i, "", true)).Rating = value;
					else
						Write(x, RatingF, value == 0 ? null : value.ToString());
				}
			}
		}

		// a field by name: TXXX description (or ID3v2 frame id), Xiph/APE key, MP4 dash-box name, RIFF INFO id
		public string GetUserData(string name) => Get(t, new Field(null, name, name.Length == 4 ? name : null));
	}

	extension(TagTypes)
	{
		public static TagTypes BroadcastExtension => (TagTypes)0x400;
		public static TagTypes Cart => (TagTypes)0x800;
	}

	extension(Picture)
	{
		// the modified TagLib# built a picture from an image: stored as PNG
		public static Picture FromImage(System.Drawing.Image image)
		{
			using (var ms = new MemoryStream())
			{
				image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
				return new Picture(new ByteVector(ms.ToArray()));
			}
		}
	}

	extension(IPicture p)
	{
		public System.Drawing.Image Image => System.Drawing.Image.FromStream(new MemoryStream(p.Data.Data));
	}
}
