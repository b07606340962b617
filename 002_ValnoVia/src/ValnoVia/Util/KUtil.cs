using System.Security.Cryptography;
using System.Text;

namespace ValnoVia.Util {
	public class KUtil {
		/// <summary>
		/// MD5 of the UTF-8 bytes of str, as 32 lower-case hex digits.
		/// </summary>
		public static string getMD5Hash(string str) {
			byte[] hash;
			using (MD5 md5 = MD5.Create()) {
				hash = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
			}
			StringBuilder sb = new StringBuilder(32);
			foreach (byte b in hash) {
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Drops the characters that take 4 bytes in UTF-8 (surrogate pairs, e.g. emoji), keeping those of at most 3.
		/// </summary>
		public static string filterInvalidUTF83Char(string str) {
			if (str == null) {
				return null;
			}
			StringBuilder sb = new StringBuilder(str.Length);
			foreach (char c in str) {
				if (!char.IsSurrogate(c)) {
					sb.Append(c);
				}
			}
			return sb.ToString();
		}
	}
}
