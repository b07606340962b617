using System.Collections.Generic;
using System.Text;

namespace ValnoVia.Encrypt {
	/// <summary>
	/// Encoding of the binary server channel. The library's own algorithm is not in the source; this is a plain
	/// reversible one: each byte is XORed with a byte stream from a small generator started from the channel's
	/// seed (setSeed, from the server time reply), so encode and decode are the same operation.
	/// </summary>
	public class KBEncrypt {
		protected static Dictionary<int, int> seeds = new Dictionary<int, int>();

		public static void setSeed(int channel, int seed) {
			seeds[channel] = seed;
		}

		/// <summary>
		/// Encodes the UTF-8 bytes of src into dst; answers their length, or 0 when dst is too small.
		/// </summary>
		public static int kbEncodeStr2Byte(int channel, string src, byte[] dst, int dstSize, bool useSeed) {
			byte[] bytes = Encoding.UTF8.GetBytes(src);
			return xorStream(channel, bytes, bytes.Length, dst, dstSize, useSeed);
		}

		/// <summary>
		/// Decodes srcLen bytes of src into dst; answers their length, or 0 when dst is too small.
		/// </summary>
		public static int kbDecodeByte2Byte(int channel, byte[] src, int srcLen, byte[] dst, int dstSize, bool useSeed) {
			return xorStream(channel, src, srcLen, dst, dstSize, useSeed);
		}

		public static string byte2HexStr(byte[] bytes, int offset, int length) {
			StringBuilder sb = new StringBuilder(length * 2);
			for (int i = offset; i < offset + length; i++) {
				sb.Append(bytes[i].ToString("X2"));
			}
			return sb.ToString();
		}

		protected static int xorStream(int channel, byte[] src, int srcLen, byte[] dst, int dstSize, bool useSeed) {
			if (srcLen > dstSize || srcLen > dst.Length) {
				return 0;
			}
			int seed = 0;
			if (useSeed) {
				seeds.TryGetValue(channel, out seed);
			}
			uint state = (uint)seed ^ 0x2545F491u;
			for (int i = 0; i < srcLen; i++) {
				state = state * 1103515245u + 12345u;
				dst[i] = (byte)(src[i] ^ (state >> 16));
			}
			return srcLen;
		}
	}
}
