/*
 * Byte order that KByteStream uses when reading multi-byte numbers.
 */
namespace ValnoVia.Util {
	public enum Endian {
		BIG_ENDIAN,
		LITTLE_ENDIAN
	}
}
