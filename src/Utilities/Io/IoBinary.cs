/*
 * Wraps a MemoryStream in a BinaryWriter or BinaryReader for the callback and disposes the wrapper
 * afterwards. ToArray still works on the closed stream, so the written bytes come back.
 */
using System;
using System.IO;

namespace AlriLin.Utilities.Io
{
    public static class IoBinary
    {
        public static byte[] BinaryWrite(Action<BinaryWriter> action)
        {
            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream))
            {
                action(writer);
            }

            return stream.ToArray();
        }

        public static void BinaryRead(byte[] bytes, Action<BinaryReader> action)
        {
            using (var reader = new BinaryReader(new MemoryStream(bytes)))
            {
                action(reader);
            }
        }
    }
}
