/*
 * Wraps a List in a serializable class so it can be stored as one field.
 */
using System.Collections.Generic;

namespace Assets.OO.Scripts.Common.Utilities
{
    [System.Serializable]
    public class SerializableList<T>
    {
        public List<T> list = new List<T>();
    }
}
