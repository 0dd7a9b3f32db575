/*
 * Wraps one Subject: Observer() feeds values, and the properties expose them as they come, first
 * value only, or through Publish().RefCount().
 */
using System;
using UniRx;

namespace AlriLin.Event
{
	public class SubjectProperty<TArgs> : IReadOnlySubjectProperty<TArgs>, IExecuteSubjectProperty<TArgs>
	{
		readonly Subject<TArgs> _subject = new Subject<TArgs>();
		public IObservable<TArgs> AsObservable => _subject;
		public IObservable<TArgs> TakeOnceAsObservable => _subject.Take(1);
		/// <summary>
		/// Each read builds a new wrapper, so only subscribers of the same returned instance share
		/// one connection.
		/// </summary>
		public IObservable<TArgs> ToHotAsObservable => _subject.Publish().RefCount();
		public IObserver<TArgs> Observer() => _subject;
	}
}
