/*
 * Databases of typed elements; the untyped Elements view lets Databases search across every
 * database at once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElleLia.Core.Architecture.Data
{
    public abstract class DatabaseSO : ScriptableObject
    {
        public abstract IEnumerable<DatabaseElementSO> Elements { get; }
    }

    public abstract class DatabaseSO<T> : DatabaseSO where T : DatabaseElementSO
    {
        [SerializeField] private List<T> _elements = new();

        public override IEnumerable<DatabaseElementSO> Elements => _elements;

        public T GetElementByID(uint p_id)
        {
            // Returns null when no element has the id; on duplicate ids the first in list order
            // wins.
            return _elements.Find(x => x.ElementID == p_id);
        }
    }
}
