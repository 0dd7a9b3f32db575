using System;

namespace AlriLin.Event
{
    /// <summary>
    /// 参照のみのSubjectProperty
    /// </summary>
    public interface IReadOnlySubjectProperty<TArgs>
    {
        /// <summary>
        /// Subscribe中のみ通知される
        /// </summary>
        IObservable<TArgs> AsObservable { get;}

        /// <summary>
        /// 一度のみ通知される
        /// </summary>
        IObservable<TArgs> TakeOnceAsObservable { get;}

        /// <summary>
        /// 常に通知される
        /// </summary>
        IObservable<TArgs> ToHotAsObservable { get; }
    }
}
