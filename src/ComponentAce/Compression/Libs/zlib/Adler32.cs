/*
 * Computes the Adler-32 checksum used by zlib. s1 sums the bytes, and s2 sums the running s1
 * values, both modulo 65521. The result packs s2 into the high 16 bits and s1 into the low 16
 * bits. Passing a previous result as adler continues the checksum across several buffers. A null
 * buffer returns 1, the starting value for a fresh checksum.
 */
namespace ComponentAce.Compression.Libs.zlib
{
    sealed class Adler32
    {

        // largest prime smaller than 65536
        private const int BASE = 65521;
        // NMAX is the largest n such that 255n(n+1)/2 + (n+1)(BASE-1) <= 2^32-1
        private const int NMAX = 5552;

        internal long adler32(long adler, byte[] buf, int index, int len)
        {
            if (buf == null)
                return 1L;

            // Splits the incoming checksum back into its two 16-bit running sums.
            long s1 = adler & 0xffff;
            long s2 = (adler >> 16) & 0xffff;
            int k;

            while (len > 0)
            {
                // Takes at most NMAX bytes before each modulo step. For example, len 6000 is
                // handled as a 5552-byte chunk and then a 448-byte chunk.
                k = len < NMAX?len:NMAX;
                len -= k;
                // Unrolled sixteen bytes at a time; the do-while below handles the 0 to 15 bytes
                // left in the chunk.
                while (k >= 16)
                {
                    s1 += buf[index++] & 0xff; s2 += s1;
                    s1 += buf[index++] & 0xff; s2 += s1;
                    s1 += buf[index++] & 0xff; s2 += s1;
                    s1 += buf[index++] & 0xff; s2 += s1;
                    s1 += buf[index++] & 0xff; s2 += s1;
                    s1 += buf[index++] & 0xff; s2 += s1;
                    s1 += buf[index++] & 0xff; s2 += s1;
                    s1 += buf[index++] & 0xff; s2 += s1;
                    s1 += buf[index++] & 0xff; s2 += s1;
                    s1 += buf[index++] & 0xff; s2 += s1;
                    s1 += buf[index++] & 0xff; s2 += s1;
                    s1 += buf[index++] & 0xff; s2 += s1;
                    s1 += buf[index++] & 0xff; s2 += s1;
                    s1 += buf[index++] & 0xff; s2 += s1;
                    s1 += buf[index++] & 0xff; s2 += s1;
                    s1 += buf[index++] & 0xff; s2 += s1;
                    k -= 16;
                }
                if (k != 0)
                {
                    do
                    {
                        s1 += buf[index++] & 0xff; s2 += s1;
                    }
                    while (--k != 0);
                }
                s1 %= BASE;
                s2 %= BASE;
            }
            // For adler 1 and the single byte 0x61 (97), s1 = 98 and s2 = 98, giving 0x00620062.
            return (s2 << 16) | s1;
        }
    }
}
