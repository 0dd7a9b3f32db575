#if !UNITY_EDITOR && UNITY_ANDROID
using System;
using UniRx;
using UnityEngine;

namespace AlriLin.Utilities.Android
{
    /// <summary>
    /// Android のバックキーに関する処理をまとめたヘルパークラスです
    /// </summary>
    public static class BackKeyHelper
    {
        public static readonly BoolReactiveProperty Enabled = new BoolReactiveProperty(true);

        private static bool IsPushed
        {
            get
            {
                return Enabled.Value
                    && Application.platform == RuntimePlatform.Android
                    && Input.GetKeyDown(KeyCode.Escape);
            }
        }

        /// <summary>
        /// バックキーが押されたか常に監視し押されていたら指定の UniRx を発行します
        /// </summary>
        public static IObservable<Unit> BackKeyAsObservable()
        {
            return Observable.Create<Unit>(observer =>
            {
                var subscription = Observable.EveryUpdate()
                    .Subscribe(l =>
                    {
                        if (IsPushed)
                        {
                            observer.OnNext(Unit.Default);
                        }
                    });

                return subscription;
            });
        }

        /// <summary>
        /// Android のバックキーを押したとき発行されます
        /// </summary>
        public static IObservable<Unit> BackKey(this IObservable<Unit> source)
        {
            return BackKeyAsObservable();
        }
    }
}
#endif
