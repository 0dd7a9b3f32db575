using System;
using UnityEngine;

namespace AlriLin.URP.InputGuard
{
    /// <summary>
    /// Guards are identified by string key. The same key is given to Unguard.
    /// </summary>
    public interface IGuardService
    {
        /// <summary>
        /// インプットガードを有効にする
        /// オブジェクト参照 無効化した時にも幅含められるように
        /// </summary>
        IDisposable Guard(string key);
        
        /// <summary>
        /// インプットガードを無効にする
        /// disposeでも外すことができる
        /// </summary>
        void Unguard(string key);
    }
}
