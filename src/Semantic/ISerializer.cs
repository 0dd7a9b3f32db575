/*
 * Binary save and load participant identified by a key; it writes through a BinaryWriter and reads
 * through a BinaryReader plus a byte buffer.
 */
using System.IO;

namespace AlriLin.Semantic
{
    public interface ISerializer
    {
        string SerializeKey { get; }
        
        void OnSaveSerialize(BinaryWriter binaryWriter);
        
        void OnLoadSerialize(BinaryReader binaryReader, byte[] buffer);
    }
}
