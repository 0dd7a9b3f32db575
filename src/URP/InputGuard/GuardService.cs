/*
 * Reference-counts guards by key. Each Guard call increments that key's count and returns a
 * disposable that calls Unguard for the same key. IsEnableProperty becomes true when the first
 * guard appears and false when the last count reaches zero, so nested guards cause only one change
 * each way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace AlriLin.URP.InputGuard
{
    public class GuardService : IGuardService
    {
        private readonly BoolReactiveProperty _isEnableProperty = new BoolReactiveProperty();
        private readonly Dictionary<string, int> _dic = new Dictionary<string, int>();

        public BoolReactiveProperty IsEnableProperty => _isEnableProperty;
        public bool IsGuarded => _dic.Any();

        public IDisposable Guard(string key)
        {
            if (!_dic.ContainsKey(key))
            {
                _dic.Add(key, 0);
            }

            _dic[key]++;

            // For example, a second Guard("a") gives a count of 2, so the property is not set
            // again.
            if (_dic.Count == 1 && _dic[key] == 1)
            {
                _isEnableProperty.Value = true;
            }

            return Disposable.Create(() => { Unguard(key); });
        }

        public void Unguard(string key)
        {
            // Unknown keys and extra releases are ignored.
            if (!_dic.ContainsKey(key) || _dic[key] <= 0)
            {
                return;
            }

            _dic[key]--;
            if (_dic[key] <= 0)
            {
                _dic.Remove(key);
            }

            if (_dic.Count == 0)
            {
                _isEnableProperty.Value = false;
            }
        }
    }
}
