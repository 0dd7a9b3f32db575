/*
 * Supplies a stream of actions, each to be invoked with an ISerializer.
 */
using System;

namespace AlriLin.Semantic
{
    public interface IHandler
    {
        IObservable<Action<ISerializer>> AddSerializableAsObsavable();
    }
}
