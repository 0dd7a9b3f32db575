/*
 * Bundles the output of several ISerializers into one keyed blob. Write runs each child into its
 * own byte buffer under its key, and Export writes a count followed by key, length and bytes for
 * each buffer. Import reads that layout back, and Read hands each child the buffer under its key.
 * Because Serializer is itself an ISerializer, bundles can be nested.
 */
namespace AlriLin.Semantic
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;
    using Utilities.Io;

    public class Serializer : ICloneable, ISerializer
    {
        public List<ISerializer> Serializers = new List<ISerializer>();
        private readonly Dictionary<string, byte[]> _buffers = new Dictionary<string, byte[]>();

        public Serializer(string key)
        {
            SerializeKey = key;
        }

        /// <summary>
        /// Importing in the constructor fills the buffers before any Read, so Read can be called
        /// right after construction.
        /// </summary>
        public Serializer(string key, BinaryReader reader, List<ISerializer> list)
        {
            SerializeKey = key;
            Serializers = list;

            Import(reader);
        }

        public Dictionary<string, byte[]> Buffers => _buffers;

        public void Write()
        {
            Serializers.ForEach(Write);
        }

        public void Read()
        {
            Serializers.ForEach(Read);
        }

        private void Write(ISerializer io)
        {
            // On a duplicate key the first writer's buffer is kept and the later one is skipped
            // with a log message.
            if (Buffers.ContainsKey(io.SerializeKey)) {
                Debug.LogError($"書き込みに失敗しました。[{io.SerializeKey}] キーは既にあります。");
                return;
            }

            var array = IoBinary.BinaryWrite(io.OnSaveSerialize);
            Buffers.Add(io.SerializeKey, array);
        }

        private void Read(ISerializer io)
        {
            // A serializer with no stored buffer is logged and skipped, and the others still load.
            if (!Buffers.ContainsKey(io.SerializeKey)) {
                Debug.LogError($"読み込みに失敗しました。[{io.SerializeKey}]キーが存在しません。");
                return;
            }

            var buffer = Buffers[io.SerializeKey];
            // The child reads from a stream over its own buffer and also gets the raw bytes.
            IoBinary.BinaryRead(buffer, reader => { io.OnLoadSerialize(reader, buffer); });
        }

        public object Clone()
        {
            var serializer = new Serializer(SerializeKey);
            foreach (var key in Buffers.Keys) {
                // The byte arrays are shared, not copied, and Serializers is not carried into the
                // clone.
                serializer.Buffers.Add(key, Buffers[key]);
            }

            return serializer;
        }

        public void Import(BinaryReader reader)
        {
            // Layout: an Int32 count, then for each entry a length-prefixed string key, an Int32
            // byte length and the bytes. For example, one key "a" with 3 bytes gives 4 + 2 + 4 + 3
            // = 13 bytes.
            var count = reader.ReadInt32();
            for (var index = 0; index < count; index++) {
                // The key is read before the length because index arguments are evaluated first. A
                // repeated key overwrites the earlier buffer.
                Buffers[reader.ReadString()] = reader.ReadBytes(reader.ReadInt32());
            }
        }

        public void Export(BinaryWriter writer)
        {
            writer.Write(Buffers.Count);
            foreach (var key in Buffers.Keys) {
                writer.Write(key);

                var value = Buffers[key];
                writer.Write(value.Length);
                writer.Write(value);
            }
        }

        public string SerializeKey { get; private set; }

        public void OnSaveSerialize(BinaryWriter binaryWriter)
        {
            // Nested use, as a child of another Serializer: write the children, then export this
            // bundle into the parent's stream.
            Write();
            Export(binaryWriter);
        }

        public void OnLoadSerialize(BinaryReader binaryReader, byte[] buffer)
        {
            Import(binaryReader);
            Read();
        }
    }
}
