/*
 * Public façade over the internal ActiveRecordHooker that exposes the start properties through
 * IReadOnlySubjectProperty and the finish streams, leaving SaveEnd and LoadEnd unexposed.
 */
using System;
using AlriLin.Event;
using UniRx;

namespace AlriLin.Hook
{
    public static class ActiveRecordEventHooker
    {
        public static IReadOnlySubjectProperty<Unit> SaveStart => ActiveRecordHooker.SaveStart;
        public static IReadOnlySubjectProperty<Unit> LoadStart => ActiveRecordHooker.LoadStart;
        public static IObservable<Unit> SaveAllFinish => ActiveRecordHooker.SaveAllFinish;
        public static IObservable<Unit> LoadAllFinish => ActiveRecordHooker.LoadAllFinish;
    }
}
