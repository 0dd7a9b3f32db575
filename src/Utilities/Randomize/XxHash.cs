/*
 * Deterministic 32-bit hash of an int with a seed, using wrapping arithmetic and multiply and
 * xor-shift mixing.
 */
namespace AlriLin.Utilities.Randomize
{
    public static class XxHash
    {
        public static int GetHash(int data, int seed)
        {
            var h = (uint) (seed + 374761393 + 4);
            h += (uint) (data * -1028477379);
            // Rotates h left by 17 bits.
            h = (h << 17 | h >> 15) * 668265263;
            h ^= h >> 15;
            h *= 2246822519;
            h ^= h >> 13;
            h *= 3266489917;
            h ^= h >> 16;
            return (int) h;
        }
    }
}
