/*
 * Static front over one Binder. Bind methods return an existing manager or module or create one,
 * and throw MissingDeleteException if none results. Delete methods return cold observables that
 * look up and destroy their target only when subscribed, and report a missing target through
 * OnError.
 */
using System;
using System.Reflection;
using UniRx;
using UnityEngine;

namespace AlriLin.DI
{
    /// <summary>
    ///   같은 오브젝트 같은 참조 값을 리턴함.
    /// </summary>
    public static class Container
    {
        static readonly Binder Binder = new Binder();

        public static TManager BindToManager<TManager>() where TManager : BaseManager
        {
            // A missing manager is created here. For example, the first BindToManager<Sound>()
            // builds "Sound (AG)" under the root and runs its Awake.
            var manager = Binder.AutomaticFetchOfManager<TManager>();
            if (manager == null)
            {
                throw new MissingDeleteException();
            }
            return manager;
        }
        
        public static TModuler BindToModule<TModuler>(BaseManager manager) where TModuler : Component
        {
            TModuler module = Binder.AutomaticFetchOfModule<TModuler>(manager);
            if (manager == null || !module)
            {
                throw new MissingDeleteException();
            }

            return module;
        }

        public static IObservable<Unit> DeleteManager<TManager>() where TManager : BaseManager
        {
            // Nothing is looked up or destroyed until someone subscribes, and each subscription
            // repeats the lookup.
            return Observable.Create<Unit>(observer =>
            {
                var manager = Binder.FetchOfManager<TManager>();
                if (manager != null)
                {
                    // Unity defers destruction until later in the frame, so OnNext arrives while
                    // the object still exists.
                    UnityEngine.Object.Destroy(manager.gameObject);
                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                }
                else
                {
                    observer.OnError(new MissingDeleteException());
                }

                // The returned disposable does nothing, so unsubscribing cannot undo a deletion
                // that has already happened.
                return Disposable.Create(() => { });
            });
        }

        public static IObservable<Unit> DeleteModule<TManager, TModuler>()
            where TManager : BaseManager where TModuler : Component
        {
            return Observable.Create<Unit>(observer =>
            {
                var manager = Binder.FetchOfManager<TManager>();
                if (manager == null)
                {
                    observer.OnError(new MissingDeleteException());
                    return Disposable.Create(() => { });
                }

                // Looks on the manager's own object, then its children, where BindToModule puts it.
                var module = Binder.FetchOfModule<TModuler>(manager);
                if (module != null)
                {
                    // Removes the module's whole GameObject, or only the component when it sits on the manager's own.
                    UnityEngine.Object.Destroy(module.gameObject == manager.gameObject ? module : (UnityEngine.Object) module.gameObject);
                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                }
                else
                {
                    observer.OnError(new MissingDeleteException());
                }

                return Disposable.Create(() => { });
            });
        }

        /// <summary>
        ///   최상위 오브젝트 리턴--> 매니저들이 생성되는 최상위 부모임...
        /// </summary>
        public static GameObject GetRootObject()
            => Binder.AutomaticFetchDontDestroyRootObject();

        /// <summary>
        /// Used both when binding yields nothing and when a delete finds no target.
        /// </summary>
        public class MissingDeleteException : Exception
        {
        }
    }
}
