using System.Collections.Generic;

namespace Norlanor.Framework
{
    /// <summary>
    /// A dictionary that can be kept with the object it sits on.
    /// </summary>
    [System.Serializable]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
