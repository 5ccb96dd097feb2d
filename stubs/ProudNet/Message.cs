// Stand-in for the Nettention.Proud networking library (written for this project).
using System;
using System.Buffers.Binary;
using System.Text;

namespace Nettention.Proud
{
	// A growing byte buffer; ints are little-endian, strings are an int byte count then UTF-8 bytes.
	public class Message
	{
		private byte[] data;
		private int length;

		public Message() => data = new byte[64];

		internal Message(byte[] bytes)
		{
			data = bytes;
			length = bytes.Length;
		}

		public bool SimplePacketMode { get; set; }

		public int Length => length;

		public int ReadOffset { get; set; }

		internal byte[] ToArray() => data.AsSpan(0, length).ToArray();

		private void WriteBytes(ReadOnlySpan<byte> bytes)
		{
			if (length + bytes.Length > data.Length)
			{
				Array.Resize(ref data, Math.Max(data.Length * 2, length + bytes.Length));
			}
			bytes.CopyTo(data.AsSpan(length));
			length += bytes.Length;
		}

		private bool CanRead(int count) => ReadOffset >= 0 && count <= length - ReadOffset;

		public void Write(int value)
		{
			Span<byte> bytes = stackalloc byte[4];
			BinaryPrimitives.WriteInt32LittleEndian(bytes, value);
			WriteBytes(bytes);
		}

		public void Write(bool value) => WriteBytes(new byte[] { value ? (byte)1 : (byte)0 });

		public void Write(string value)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
			Write(bytes.Length);
			WriteBytes(bytes);
		}

		public void Write(HostID value) => Write((int)value);
		public void Write(RmiID value) => Write((int)value);
		public void WriteScalar(int value) => Write(value);

		public bool Read(out int value)
		{
			value = 0;
			if (!CanRead(4))
			{
				return false;
			}
			value = BinaryPrimitives.ReadInt32LittleEndian(data.AsSpan(ReadOffset, 4));
			ReadOffset += 4;
			return true;
		}

		public bool Read(out bool value)
		{
			value = false;
			if (!CanRead(1))
			{
				return false;
			}
			value = data[ReadOffset] != 0;
			ReadOffset += 1;
			return true;
		}

		public bool Read(out string value)
		{
			value = null;
			int start = ReadOffset;
			int count;
			if (!Read(out count))
			{
				return false;
			}
			if (count < 0 || !CanRead(count))
			{
				ReadOffset = start;
				return false;
			}
			value = Encoding.UTF8.GetString(data, ReadOffset, count);
			ReadOffset += count;
			return true;
		}

		public bool Read(out HostID value)
		{
			int raw;
			bool ok = Read(out raw);
			value = (HostID)raw;
			return ok;
		}

		public bool Read(out RmiID value)
		{
			int raw;
			bool ok = Read(out raw);
			value = (RmiID)raw;
			return ok;
		}

		// Leaves value as it was when no int remains.
		public bool ReadScalar(ref int value)
		{
			int read;
			if (!Read(out read))
			{
				return false;
			}
			value = read;
			return true;
		}
	}

	public class Marshaler
	{
		public static void Write(Message msg, int value) => msg.Write(value);
		public static void Write(Message msg, bool value) => msg.Write(value);
		public static void Write(Message msg, string value) => msg.Write(value);
		public static void Write(Message msg, HostID value) => msg.Write(value);
		public static bool Read(Message msg, out int value) => msg.Read(out value);
		public static bool Read(Message msg, out bool value) => msg.Read(out value);
		public static bool Read(Message msg, out string value) => msg.Read(out value);
		public static bool Read(Message msg, out HostID value) => msg.Read(out value);
	}
}
