/*
 * Stand-in for the native library "privetor" (not available), of which the game uses one entry point:
 *   int kEncode(int ver, const char *content, const char *key, unsigned char *result)
 * (002_ValnoVia/src/KEncode.cs). DServerConnection reads `result` (32 bytes) up to its NUL as the request's
 * "timeSeq" stamp. This one writes a 16-hex-digit FNV-1a hash of ver, key and content, NUL-terminated,
 * and returns its length. The stand-in server does not check it.
 * Build: gcc -shared -fPIC -o libprivetor.so privetor.c
 */
#include <stdint.h>

static uint64_t fnv1a(uint64_t h, const char *s)
{
	if (s == 0)
		return h;
	for (; *s; s++) {
		h ^= (unsigned char)*s;
		h *= 1099511628211ULL;
	}
	return h;
}

int kEncode(int ver, const char *content, const char *key, unsigned char *result)
{
	static const char hex[] = "0123456789abcdef";
	uint64_t h = 14695981039346656037ULL ^ (uint32_t)ver;
	int i;

	h = fnv1a(h, key);
	h = fnv1a(h, content);
	for (i = 0; i < 16; i++)
		result[i] = hex[(h >> (60 - 4 * i)) & 0xf];
	result[16] = 0;
	return 16;
}
