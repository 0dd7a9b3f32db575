/*
 * Guard service that turns the back key off while any guard is held.
 */
using System;
using AlriLin.Utilities.Android;
using UniRx;
using UnityEngine;

namespace AlriLin.URP.InputGuard
{
    public class BackGuardService : GuardService
    {
        public BackGuardService()
        {
            IsEnableProperty.Subscribe(b => BackKeyHelper.Enabled.Value = !b);
        }
    }
}
