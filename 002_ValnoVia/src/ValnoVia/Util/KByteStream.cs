/*
 * Keeps bytes in one array between a read and a write position: Write appends after writePos, and
 * ReadBytes and ReadInt32 take bytes from readPos, throwing when fewer are readable than asked.
 * When the tail has no room, Write first moves the unread bytes to the front, into the same array
 * or into a larger one.
 */
using System;

namespace ValnoVia.Util {
	/// <summary>
	/// Byte buffer written at its end and read from its start; numbers are read in its Endian.
	/// </summary>
	public class KByteStream {
		protected byte[] buffer = new byte[1024];
		protected int readPos;
		protected int writePos;

		public Endian Endian { get; set; }

		public int ReadableSize {
			get { return writePos - readPos; }
		}

		public void Write(byte[] src, int offset, int length) {
			if (writePos + length > buffer.Length) {
				int size = ReadableSize;
				// Example: a 1024-byte array with 100 unread bytes and 1000 more to write needs
				// 1100, so a 2048-byte array is made; with 100 to write, 200 fits and the unread
				// bytes move to the front of the same array.
				byte[] dst = size + length <= buffer.Length ? buffer : new byte[Math.Max(buffer.Length * 2, size + length)];
				Buffer.BlockCopy(buffer, readPos, dst, 0, size);
				buffer = dst;
				readPos = 0;
				writePos = size;
			}
			Buffer.BlockCopy(src, offset, buffer, writePos, length);
			writePos += length;
		}

		public byte[] ReadBytes(int count) {
			if (count > ReadableSize) {
				throw new InvalidOperationException("KByteStream: " + count + " bytes asked, " + ReadableSize + " readable");
			}
			byte[] result = new byte[count];
			Buffer.BlockCopy(buffer, readPos, result, 0, count);
			readPos += count;
			return result;
		}

		public int ReadInt32() {
			byte[] b = ReadBytes(4);
			// Bytes are reversed only when the machine's order differs from Endian, so as
			// BIG_ENDIAN the bytes 00 00 01 00 read as 256 on either machine.
			if (BitConverter.IsLittleEndian != (Endian == Endian.LITTLE_ENDIAN)) {
				Array.Reverse(b);
			}
			return BitConverter.ToInt32(b, 0);
		}
	}
}
