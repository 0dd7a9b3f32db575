/*
 * Base for records saved and loaded through storage provided by a subclass. A save checks every
 * SaveValidation, then has the subclass supply a writer through Saving, into which all serializers
 * collected from Handler are written as one keyed bundle. Load mirrors this with LoadValidations,
 * Loading and a reader. Each run raises ActiveRecordHooker start and end events on every path, and
 * a failed validation ends with ValidationException without touching storage.
 */
namespace AlriLin.Semantic
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Hook;
    using UniRx; 
    
    [Serializable]
    public abstract class ActiveRecord<T> : IActiveRecord<T>
        where T : class
    {
        /// <summary>
        /// The bundle key is fixed, so every record type shares this outer name.
        /// </summary>
        private const string SerializeKey = "ActiveRecord";

        protected List<IValidation> SaveValidations = new List<IValidation>();
        protected List<IValidation> LoadValidations = new List<IValidation>();

        protected CompositeDisposable CompositeDisposable = new CompositeDisposable();

        private readonly Handler _handler = new Handler();

        public IHandler Handler => _handler;

        public IObservable<Unit> SaveAsObservable()
        {
            // Validations run when the method is called, not when the result is subscribed. All
            // stops at the first failure, and an empty list passes.
            var isSuccess = SaveValidations.All(validation => validation.Valid(this));
            return Observable.Create<Unit>(observer =>
            {
                // The start hook fires on subscription, and the end hook fires on the validation,
                // success and error paths alike.
                ActiveRecordHooker.SaveStart.Observer().OnNext(Unit.Default);
                if (!isSuccess)
                {
                    ActiveRecordHooker.SaveEnd.Observer().OnNext(Unit.Default);
                    observer.OnError(new ValidationException());
                    return Disposable.Empty;
                }

                return Saving(binaryWriter =>
                {
                    Serializing(binaryWriter);
                }).Subscribe(unit =>
                {
                    // Save emits its value before the end hook fires, while Load fires the end
                    // hook first.
                    observer.OnNext(unit);
                    ActiveRecordHooker.SaveEnd.Observer().OnNext(Unit.Default);
                    observer.OnCompleted();
                }, exception =>
                {
                    ActiveRecordHooker.SaveEnd.Observer().OnNext(Unit.Default);
                    observer.OnError(exception);
                });
            });
        }

        public IObservable<Unit> LoadAsObservable()
        {
            var isSuccess = LoadValidations.All(validation => validation.Valid(this));
            return Observable.Create<Unit>(observer =>
            {
                ActiveRecordHooker.LoadStart.Observer().OnNext(Unit.Default);
                if (!isSuccess)
                {
                    ActiveRecordHooker.LoadEnd.Observer().OnNext(Unit.Default);
                    observer.OnError(new ValidationException());
                    return Disposable.Empty;
                }

                return Loading(binaryReader =>
                {
                    Deserializing(binaryReader);
                }).Subscribe(unit =>
                {
                    ActiveRecordHooker.LoadEnd.Observer().OnNext(Unit.Default);
                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                }, exception =>
                {
                    ActiveRecordHooker.LoadEnd.Observer().OnNext(Unit.Default);
                    observer.OnError(exception);
                });
            });
        }

        /// <summary>
        /// Writes directly to the given writer, skipping validation, hooks and the subclass's
        /// Saving.
        /// </summary>
        public void DebugSaving(BinaryWriter binaryWriter)
        {
            Serializing(binaryWriter);
        }

        public void DebugLoading(BinaryReader binaryReader)
        {
            Deserializing(binaryReader);
        }

        /// <summary>
        /// Subclasses open the destination and must call action with a writer. The returned
        /// observable's success or error becomes the save result.
        /// </summary>
        protected abstract IObservable<Unit> Saving(Action<BinaryWriter> action);

        protected abstract IObservable<Unit> Loading(Action<BinaryReader> action);

        private void Serializing(BinaryWriter binaryWriter)
        {
            // Handler.Serializables is rebuilt here, so only serializers that respond at this
            // moment are written. Each is stored under its own key and then exported as one block.
            var serializer = new Serializer(SerializeKey)
            {
                Serializers = _handler.Serializables
            };
            serializer.Write();
            serializer.Export(binaryWriter);
        }

        private void Deserializing(BinaryReader binaryReader)
        {
            // The constructor imports every stored buffer from the reader first, and Read then
            // hands each registered serializer its buffer by key.
            var serializer = new Serializer(SerializeKey, binaryReader, _handler.Serializables)
            {
                Serializers = _handler.Serializables
            };
            serializer.Read();
        }

        public void Dispose()
        {
            CompositeDisposable.Dispose();
        }
    }
}
