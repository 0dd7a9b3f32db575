using System;
using System.Collections.Generic;
using AlriLin.Procedure.Tfsm;
using UniRx;

namespace AlriLin.Hook
{
    public static class TfsmHooker
    {
        const float NullCheckInterval = 2f; //s
        static bool _isInitialized;
        public static void Initialize()
        {
            Observable
                .Interval(TimeSpan.FromSeconds(NullCheckInterval))
                .Subscribe(_ =>
                {
                    List.RemoveAll(tuple => tuple.Item1 == null);
                });
            _isInitialized = true;
        }
        public static void Create(string name, Procedure.Tfsm.Tfsm tfsm)
        {

        }
        public static void Remove(Procedure.Tfsm.Tfsm tfsm)
        {

        }
        public static List<Tuple<Procedure.Tfsm.Tfsm, string>> List = new List<Tuple<Procedure.Tfsm.Tfsm, string>>();
    }
}
