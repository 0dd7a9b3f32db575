namespace AlriLin.Utilities.Randomize
{
    /// <summary>
    /// Xorshift128: the same seed always gives the same sequence.
    /// </summary>
    public class Xorshift
    {
        private uint _x = 123456789;
        private uint _y = 362436069;
        private uint _z = 521288629;
        private uint _w;

        public Xorshift(uint seed)
        {
            _w = seed;
        }

        public uint ValueNative()
        {
            var t = _x ^ (_x << 11);
            _x = _y;
            _y = _z;
            _z = _w;
            return _w = _w ^ (_w >> 19) ^ t ^ (t >> 8);
        }
    }
}
