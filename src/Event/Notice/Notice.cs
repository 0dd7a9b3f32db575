/*
 * Keeps a FIFO queue of NoticeMessage objects whose enqueue and dequeue pass through the async
 * rewrite hooks in NoticeHooker. Enqueue stores the message only after the enqueue hook's
 * observable emits, then signals EnqueueEvent. Dequeue takes the head at once and signals
 * DequeueEvent after the dequeue hook emits. Hooks get the same instance that is queued, so
 * changes they make to it are what gets stored. Peek, Clear, Contains and HasQueue act on the
 * queue directly, without hooks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlriLin.DI;
using AlriLin.Hook;
using UniRx;

namespace AlriLin.Event.Notice
{
	public class Notice : BaseManager
	{
		Queue<NoticeMessage> NotifiedQueue { get; } = new Queue<NoticeMessage>();

		readonly SubjectProperty<NoticeMessage> _enqueueProperty = new SubjectProperty<NoticeMessage>();
		readonly SubjectProperty<NoticeMessage> _dequeueProperty = new SubjectProperty<NoticeMessage>();
		public IObservable<Unit> EnqueueEvent
		=> _enqueueProperty.ToHotAsObservable.Select(_ => Unit.Default);
		public IObservable<NoticeMessage> DequeueEvent => _dequeueProperty.ToHotAsObservable;
		public void Enqueue(NoticeMessage queue)
		=> NoticeHooker.EnqueueRewriteHook.PublishAsyncAsObservable(queue).Subscribe(_ =>
        {
            NotifiedQueue.Enqueue(queue);
            _enqueueProperty.Observer().OnNext(queue);
        });
		public void Dequeue()
		{
			// Queue.Dequeue throws InvalidOperationException on an empty queue, so check HasQueue
			// first.
			var dequeue = NotifiedQueue.Dequeue();
			NoticeHooker.DequeueRewriteHook.PublishAsyncAsObservable(dequeue).Subscribe(_ =>
			{
				_dequeueProperty.Observer().OnNext(dequeue);
			});
		}
		public NoticeMessage Peek() => NotifiedQueue.Peek();
		public void Clear() => NotifiedQueue.Clear();
		public bool Contains(NoticeMessage message) => NotifiedQueue.Contains(message);
		public bool HasQueue => !(NotifiedQueue.Count == 0);
	}
}
