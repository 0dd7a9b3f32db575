/*
 * Subscription side of a start-to-end sequence: async buses for the Before, Do and After phases,
 * plus subject notifications for completion, the DoBefore and DoAfter steps, OnError and Finaly.
 */
using System;
using AlriLin.Event;

namespace AlriLin.Procedure
{
    /// <summary>
    /// Eventの購読のみに特化したインターフェース
    /// </summary>
    public interface IReadOnlySequence<TStart, TEnd>
    {
        /// <summary>
        /// Before and Do carry the start value; After carries the end value.
        /// </summary>
        IReadOnlyAsyncEventBus<TStart> Before{ get;}
        IReadOnlyAsyncEventBus<TStart> Do{ get;}
        IReadOnlyAsyncEventBus<TEnd> After{ get;}
        
        IReadOnlySubjectProperty<TEnd> Complete { get; }
        IReadOnlySubjectProperty<TStart> DoBefore { get; }
        IReadOnlySubjectProperty<TEnd> DoAfter { get; }
        
        IReadOnlySubjectProperty<Exception> OnError { get; }
        IReadOnlySubjectProperty<Exception> Finaly { get; }
    }
}
