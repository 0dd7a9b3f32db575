/*
 * Global registry of named Tfsm instances. Create adds an entry and, on first use, starts a
 * two-second repeating timer that drops entries whose Tfsm is null.
 */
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
            if (!_isInitialized) Initialize();
            List.Add(new Tuple<Procedure.Tfsm.Tfsm, string>(tfsm, name));
        }
        public static void Remove(Procedure.Tfsm.Tfsm tfsm)
        {
            // Removes every entry for that instance, so registrations under several names all go.
            List.RemoveAll(tuple => tuple.Item1 == tfsm);
        }
        /// <summary>
        /// Public mutable list of pairs: Item1 is the machine, Item2 its name.
        /// </summary>
        public static List<Tuple<Procedure.Tfsm.Tfsm, string>> List = new List<Tuple<Procedure.Tfsm.Tfsm, string>>();
    }
}
