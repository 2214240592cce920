// Stand-in for the BWF chunks of ProppFrexx's modified TagLib#: the "bext" (EBU Tech 3285) and "cart" (AES46) chunks of a WAV file.
using System;
using System.Text;

namespace TagLib.Riff
{
	// a WAV file that also reads and writes its bext and cart chunks: File.Create makes one for .wav once Register has run
	public class WaveFile : File
	{
		BextTag bext;
		CartTag cart;

		public static bool Register()
		{
			foreach (var mime in new[] { "taglib/wav", "audio/wav", "audio/wave", "audio/x-wav" })
				FileTypes.AvailableTypes[mime] = typeof(WaveFile);
			return true;
		}

		public WaveFile(IFileAbstraction abstraction, ReadStyle propertiesStyle) : base(abstraction, propertiesStyle)
		{
			Mode = AccessMode.Read;
			try
			{
				bext = Load("bext") is byte[] b ? new BextTag(b) : null;
				cart = Load("cart") is byte[] c ? new CartTag(c) : null;
			}
			finally
			{
				Mode = AccessMode.Closed;
			}
			TagTypesOnDisk |= OwnTypes;
		}

		TagTypes OwnTypes => (bext != null ? TagTypes.BroadcastExtension : TagTypes.None) | (cart != null ? TagTypes.Cart : TagTypes.None);

		long Find(string id, out uint size)
		{
			for (long pos = 12; pos + 8 <= Length; pos += 8 + size + (size & 1))
			{
				Seek(pos);
				ByteVector h = ReadBlock(8);
				size = h.Mid(4).ToUInt(false);
				if (h.Mid(0, 4) == id)
					return pos;
			}
			size = 0;
			return -1;
		}

		byte[] Load(string id)
		{
			long pos = Find(id, out uint size);
			if (pos < 0)
				return null;
			Seek(pos + 8);
			return ReadBlock((int)size).Data;
		}

		void Put(string id, byte[] data)
		{
			long pos = Find(id, out uint size);
			if (pos < 0 && data == null)
				return;
			long old = pos < 0 ? 0 : 8 + size + (size & 1);
			var block = new ByteVector();
			if (data != null)
			{
				block.Add(id);
				block.Add(ByteVector.FromUInt((uint)data.Length, false));
				block.Add(data);
				if (data.Length % 2 == 1)
					block.Add(0);
			}
			Insert(block, pos < 0 ? 12 : pos, old);
			Seek(4);
			uint riff = ReadBlock(4).ToUInt(false);
			Insert(ByteVector.FromUInt((uint)(riff + block.Count - old), false), 4, 4);
		}

		public override void Save()
		{
			base.Save();
			Mode = AccessMode.Write;
			try
			{
				Put("cart", cart?.Data);
				Put("bext", bext?.Data);
			}
			finally
			{
				Mode = AccessMode.Closed;
			}
			TagTypesOnDisk |= OwnTypes;
		}

		public override void RemoveTags(TagTypes types)
		{
			if ((types & TagTypes.BroadcastExtension) != 0)
				bext = null;
			if ((types & TagTypes.Cart) != 0)
				cart = null;
			base.RemoveTags(types);
		}

		public override Tag GetTag(TagTypes type, bool create)
		{
			if (type == TagTypes.BroadcastExtension)
				return bext ??= create ? new BextTag(new byte[0]) : null;
			if (type == TagTypes.Cart)
				return cart ??= create ? new CartTag(new byte[0]) : null;
			return base.GetTag(type, create);
		}
	}

	// a chunk body of fixed-size ASCII and little-endian number fields, followed by free text
	public abstract class ChunkTag : Tag
	{
		readonly int fixedSize;
		internal byte[] Data;

		protected ChunkTag(byte[] data, int fixedSize)
		{
			this.fixedSize = fixedSize;
			Data = data;
			if (Data.Length < fixedSize)
				Array.Resize(ref Data, fixedSize);
		}

		protected string Text(int offset, int length)
		{
			int n = Array.IndexOf(Data, (byte)0, offset, length);
			return Encoding.GetEncoding(28591).GetString(Data, offset, (n < 0 ? offset + length : n) - offset);
		}

		protected void Text(int offset, int length, string value)
		{
			Array.Clear(Data, offset, length);
			byte[] b = Encoding.GetEncoding(28591).GetBytes(value ?? "");
			Array.Copy(b, 0, Data, offset, Math.Min(b.Length, length));
		}

		protected void Number(int offset, byte[] value) => value.CopyTo(Data, offset);

		// the free text after the fixed fields
		protected string Tail
		{
			get => Text(fixedSize, Data.Length - fixedSize);
			set
			{
				Array.Resize(ref Data, fixedSize + Encoding.GetEncoding(28591).GetByteCount(value ?? ""));
				Text(fixedSize, Data.Length - fixedSize, value);
			}
		}

		public override void Clear() => Data = new byte[fixedSize];
	}

	public class BextTag : ChunkTag
	{
		public BextTag(byte[] data) : base(data, 602) { }
		public override TagTypes TagTypes => TagTypes.BroadcastExtension;
		public string[] BextDescription { get => Text(0, 256).Split(';'); set => Text(0, 256, value == null ? null : string.Join(";", value)); }
		public string BextOriginator { get => Text(256, 32); set => Text(256, 32, value); }
		public string BextOriginatorReference { get => Text(288, 32); set => Text(288, 32, value); }
		public string BextOriginationDate { get => Text(320, 10); set => Text(320, 10, value); }
		public string BextOriginationTime { get => Text(330, 8); set => Text(330, 8, value); }
		public ulong BextTimeReference { get => BitConverter.ToUInt64(Data, 338); set => Number(338, BitConverter.GetBytes(value)); }
		public ushort BextVersion { get => BitConverter.ToUInt16(Data, 346); set => Number(346, BitConverter.GetBytes(value)); }
		public string BextUMID { get => Text(348, 64); set => Text(348, 64, value); }
		public string BextCodingHistory { get => Tail; set => Tail = value; }
	}

	public class CartTag : ChunkTag
	{
		public CartTag(byte[] data) : base(data, 2048) { }
		public override TagTypes TagTypes => TagTypes.Cart;
		public string CartVersion { get => Text(0, 4); set => Text(0, 4, value); }
		public string CartTitle { get => Text(4, 64); set => Text(4, 64, value); }
		public string CartArtist { get => Text(68, 64); set => Text(68, 64, value); }
		public string CartCutID { get => Text(132, 64); set => Text(132, 64, value); }
		public string CartClientID { get => Text(196, 64); set => Text(196, 64, value); }
		public string CartCategory { get => Text(260, 64); set => Text(260, 64, value); }
		public string CartClassification { get => Text(324, 64); set => Text(324, 64, value); }
		public string CartOutCue { get => Text(388, 64); set => Text(388, 64, value); }
		public string CartStartDate { get => Text(452, 10); set => Text(452, 10, value); }
		public string CartStartTime { get => Text(462, 8); set => Text(462, 8, value); }
		public string CartEndDate { get => Text(470, 10); set => Text(470, 10, value); }
		public string CartEndTime { get => Text(480, 8); set => Text(480, 8, value); }
		public string CartProducerAppID { get => Text(488, 64); set => Text(488, 64, value); }
		public string CartProducerAppVersion { get => Text(552, 64); set => Text(552, 64, value); }
		public string CartUserDef { get => Text(616, 64); set => Text(616, 64, value); }
		public int LevelReference { get => BitConverter.ToInt32(Data, 680); set => Number(680, BitConverter.GetBytes(value)); }
		// post timers: 8 x (4-char usage, 32-bit sample value) from 684
		string Usage(int i) => Text(676 + 8 * i, 4);
		void Usage(int i, string v) => Text(676 + 8 * i, 4, v);
		uint Value(int i) => BitConverter.ToUInt32(Data, 680 + 8 * i);
		void Value(int i, uint v) => Number(680 + 8 * i, BitConverter.GetBytes(v));
		public string CartTimer1Usage { get => Usage(1); set => Usage(1, value); }
		public uint CartTimer1Value { get => Value(1); set => Value(1, value); }
		public string CartTimer2Usage { get => Usage(2); set => Usage(2, value); }
		public uint CartTimer2Value { get => Value(2); set => Value(2, value); }
		public string CartTimer3Usage { get => Usage(3); set => Usage(3, value); }
		public uint CartTimer3Value { get => Value(3); set => Value(3, value); }
		public string CartTimer4Usage { get => Usage(4); set => Usage(4, value); }
		public uint CartTimer4Value { get => Value(4); set => Value(4, value); }
		public string CartTimer5Usage { get => Usage(5); set => Usage(5, value); }
		public uint CartTimer5Value { get => Value(5); set => Value(5, value); }
		public string CartTimer6Usage { get => Usage(6); set => Usage(6, value); }
		public uint CartTimer6Value { get => Value(6); set => Value(6, value); }
		public string CartTimer7Usage { get => Usage(7); set => Usage(7, value); }
		public uint CartTimer7Value { get => Value(7); set => Value(7, value); }
		public string CartTimer8Usage { get => Usage(8); set => Usage(8, value); }
		public uint CartTimer8Value { get => Value(8); set => Value(8, value); }
		public string CartURL { get => Text(1024, 1024); set => Text(1024, 1024, value); }
		public string CartTagText { get => Tail; set => Tail = value; }
	}
}
