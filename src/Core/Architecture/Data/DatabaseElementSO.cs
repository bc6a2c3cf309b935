/*
 * Base for database entries: a serialized uint id other code looks them up by.
 */
using UnityEngine;

namespace ElleLia.Core.Architecture.Data
{
    public abstract class DatabaseElementSO : ScriptableObject
    {
        [SerializeField] private uint _elementID;

        public uint ElementID => _elementID;
    }
}
