using System;
using System.Collections.Generic;
using System.IO;
using AlriLin.Hook;
using AlriLin.Semantic;
using AlriLin.Utilities.Io;
using UniRx;
using UnityEngine;
using Xunit;

namespace AlriLin.Tests
{
    public class DataTests : EngineTest
    {
        sealed class SaveData : ActiveRecord<SaveData>
        {
            public string Name = "Alri";
            public int Level = 3;
            public byte[] Saved;

            public SaveData()
            {
                SaveValidations.Add(new Validation<SaveData> { new Validator<SaveData> { Key = "Name", Validation = d => d.Name != "" } });
                Handler.AddSerializableAsObsavable().Subscribe(add =>
                {
                    add(new LambdaSerializer("Name", w => w.Write(Name), (r, _) => Name = r.ReadString()));
                    add(new LambdaSerializer("Level", w => w.Write(Level), (r, _) => Level = r.ReadInt32()));
                }).AddTo(CompositeDisposable);
            }

            protected override IObservable<Unit> Saving(Action<BinaryWriter> action) =>
                Observable.NextFrame().Do(_ => Saved = IoBinary.BinaryWrite(action));

            protected override IObservable<Unit> Loading(Action<BinaryReader> action) =>
                Observable.NextFrame().Do(_ => IoBinary.BinaryRead(Saved, action));
        }

        static LambdaSerializer Lambda(string key, int value, List<int> read) =>
            new LambdaSerializer(key, w => w.Write(value), (r, _) => read.Add(r.ReadInt32()));

        static Serializer Bag(ISerializer item) => new Serializer("Bag") { Serializers = { item } };

        [Fact]
        public void J23_ActiveRecord_SavesAndLoadsEachSerializer_AndRefusesAnInvalidRecord()
        {
            var record = new SaveData();
            var events = new List<string>();
            ActiveRecordEventHooker.SaveStart.AsObservable.Subscribe(_ => events.Add("SaveStart"));
            ActiveRecordEventHooker.SaveAllFinish.Subscribe(_ => events.Add("SaveAllFinish"));
            ActiveRecordEventHooker.LoadStart.AsObservable.Subscribe(_ => events.Add("LoadStart"));
            ActiveRecordEventHooker.LoadAllFinish.Subscribe(_ => events.Add("LoadAllFinish"));

            record.SaveAsObservable().Subscribe(_ => events.Add("saved"));
            EngineLoop.Frame();
            (record.Name, record.Level) = ("", 0);
            record.LoadAsObservable().Subscribe(_ => events.Add("loaded"));
            EngineLoop.Frame();
            Assert.Equal(("Alri", 3), (record.Name, record.Level));
            Assert.Equal(new[] { "SaveStart", "saved", "SaveAllFinish", "LoadStart", "LoadAllFinish", "loaded" }, events);

            var saved = record.Saved;
            record.Name = "";
            Exception error = null;
            record.SaveAsObservable().Subscribe(_ => { }, e => error = e);
            EngineLoop.Frame();
            Assert.IsType<ValidationException>(error);
            Assert.Same(saved, record.Saved);
            Assert.Contains("Error: validate failed key:Name", Logs);
            record.Dispose();
        }

        [Fact]
        public void J24_Serializer_RoundTripsNestedSerializers_AndCloneCopiesTheBuffers()
        {
            var read = new List<int>();
            var save = new Serializer("Save") { Serializers = { Lambda("Hp", 10, read), Bag(Lambda("Gold", 99, read)) } };
            var bytes = IoBinary.BinaryWrite(save.OnSaveSerialize);
            var clone = (Serializer) save.Clone();

            var load = new Serializer("Save") { Serializers = { Lambda("Hp", 0, read), Bag(Lambda("Gold", 0, read)) } };
            IoBinary.BinaryRead(bytes, reader => load.OnLoadSerialize(reader, bytes));
            Assert.Equal(new[] { 10, 99 }, read);
            Assert.Equal(save.Buffers, clone.Buffers);
            Assert.NotSame(save.Buffers, clone.Buffers);
            Assert.Empty(Logs);
        }

        [Fact]
        public void Serializer_SkipsADuplicateKeyOnWrite_AndAMissingKeyOnRead_WithAnError()
        {
            var read = new List<int>();
            var writer = new Serializer("Save") { Serializers = { Lambda("Hp", 1, read), Lambda("Hp", 2, read) } };
            writer.Write();
            var reader = (Serializer) writer.Clone();
            reader.Serializers = new List<ISerializer> { Lambda("Mp", 0, read), Lambda("Hp", 0, read) };
            reader.Read();

            Assert.Equal(new[] { 1 }, read);
            Assert.Equal(2, Logs.Count);
            Assert.Contains("[Hp]", Logs[0]);
            Assert.Contains("[Mp]", Logs[1]);
        }

        [Fact]
        public void J25_Validation_PassesOnlyWhenEveryValidatorDoes()
        {
            var validation = new Validation<string>
            {
                new Validator<string> { Key = "NotEmpty", Validation = s => s.Length > 0 },
                new Validator<string> { Key = "Short", Validation = s => s.Length <= 5 }
            };

            Assert.True(validation.Valid("Alri"));
            Assert.False(validation.Valid("AlriLin"));
            Assert.False(new Validation<string>().Valid("Alri"));
            Assert.False(validation.Valid(42));
            Assert.Equal(new[] { "Error: validate failed key:Short", "Log: not set validator.", "Error: Casting failed:System.String key:NotEmpty" },
                Logs);
        }
    }
}
