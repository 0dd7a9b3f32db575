using System.Collections.Generic;

namespace AlriLin.Utilities
{
    /// <summary>
    /// Holds many values under one key.
    /// </summary>
    public class MultiDictionary<TKey, TValue> : Dictionary<TKey, List<TValue>>
    {
    }
}
