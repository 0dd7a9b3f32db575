/*
 * Static save and load signals: code pushes into the Start and End SubjectProperty fields, and the
 * AllFinish streams emit when a start has been matched by an end.
 */
using System;
using AlriLin.Event;
using UniRx;

namespace AlriLin.Hook
{
    internal static class ActiveRecordHooker
    {
        /// <summary>
        /// ZipLatest emits only once both sides have a new value since its last emission. So start
        /// then end yields one Unit, and a second end without a new start yields nothing. Each
        /// property read builds a new pipeline.
        /// </summary>
        public static IObservable<Unit> SaveAllFinish =>
            Observable
                .ZipLatest(SaveStart.AsObservable, SaveEnd.AsObservable)
                .Select(_ => Unit.Default)
                .Publish()
                .RefCount();
        public static IObservable<Unit> LoadAllFinish =>
            Observable
                .ZipLatest(LoadStart.AsObservable, LoadEnd.AsObservable)
                .Select(_ => Unit.Default)
                .Publish()
                .RefCount();
        public static SubjectProperty<Unit> SaveStart = new SubjectProperty<Unit>();
        public static SubjectProperty<Unit> SaveEnd = new SubjectProperty<Unit>();
        public static SubjectProperty<Unit> LoadStart = new SubjectProperty<Unit>();
        public static SubjectProperty<Unit> LoadEnd = new SubjectProperty<Unit>();
    }
}
