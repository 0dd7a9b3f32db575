/*
 * Reading Serializables builds a fresh list and publishes a callback that adds to it. Subscribers
 * from AddSerializableAsObsavable register their serializers by calling that callback. The
 * returned list holds what subscribers added during that publish, and is empty if none are
 * subscribed.
 */
namespace AlriLin.Semantic
{
    using System;
    using System.Collections.Generic;
    using Event;

    public class Handler : IHandler
    {
        public SubjectProperty<Action<ISerializer>> SubjectProperty = new SubjectProperty<Action<ISerializer>>();

        public List<ISerializer> Serializables
        {
            get
            {
                var list = new List<ISerializer>();
                SubjectProperty.Observer().OnNext((serializable) =>
                {
                    list.Add(serializable);
                });

                return list;
            }
        }

        public IObservable<Action<ISerializer>> AddSerializableAsObsavable()
        {
            return SubjectProperty.AsObservable;
        }
    }
}
