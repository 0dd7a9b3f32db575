/*
 * Adapts a pair of delegates to ISerializer, so save and load logic can be registered under a key
 * without a dedicated class. The load delegate gets both the reader and the raw buffer it reads
 * from.
 */
namespace AlriLin.Semantic
{
    using System.IO;

    public class LambdaSerializer : ISerializer
    {
        public delegate void Read(BinaryReader binaryReader, byte[] buffer);
        public delegate void Save(BinaryWriter binaryWriter);

        private readonly Save _save;
        private readonly Read _read;

        public LambdaSerializer(string key, Save save, Read read)
        {
            SerializeKey = key;
            _save = save;
            _read = read;
        }

        /// <summary>
        /// The key selects this serializer's buffer in Serializer's bundle, so it must be unique
        /// among registered serializers.
        /// </summary>
        public string SerializeKey { get; set; }

        public void OnSaveSerialize(BinaryWriter binaryWriter)
        {
            _save.Invoke(binaryWriter);
        }

        public void OnLoadSerialize(BinaryReader binaryReader, byte[] buffer)
        {
            _read.Invoke(binaryReader, buffer);
        }
    }
}
