/*
 * Holds what lasts beyond a scene: the databases, searched by type or element id, and the player's
 * container.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ElleLia.Core.Architecture.Data
{
    /// <summary>
    /// What outlives a scene: the databases and the player's container.
    /// </summary>
    public class ProjectContainer
    {
        public Databases Databases { get; }
        public IObjectContainer Player { get; set; }

        public ProjectContainer(Databases p_databases)
        {
            Databases = p_databases;
        }
    }

    public class Databases
    {
        private readonly DatabaseSO[] _databases;

        public Databases(DatabaseSO[] p_databases)
        {
            // A null array becomes empty, so every lookup below returns empty or null instead of
            // throwing.
            _databases = p_databases ?? new DatabaseSO[0];
        }

        public T GetElement<T>() where T : DatabaseSO
        {
            // Returns the first database of type T in array order, or null.
            return _databases.OfType<T>().FirstOrDefault();
        }

        public List<T> GetDatabasesOfType<T>(bool p_required = false) where T : DatabaseSO
        {
            var databases = _databases.OfType<T>().ToList();
            // A required lookup only logs; it still returns the empty list.
            if (p_required && databases.Count == 0)
            {
                Debug.LogError($"No database of type {typeof(T).Name}");
            }

            return databases;
        }

        /// <summary>
        /// Finds the element with the id across all databases.
        /// </summary>
        public T GetDatabaseElement<T>(uint p_id, bool p_required = false) where T : DatabaseElementSO
        {
            // Searches databases in array order and their elements in order, so the first element
            // with the id wins on duplicates; null if none.
            var element = _databases.SelectMany(x => x.Elements).OfType<T>().FirstOrDefault(x => x.ElementID == p_id);
            if (p_required && element == null)
            {
                Debug.LogError($"No {typeof(T).Name} with id {p_id} in the databases");
            }

            return element;
        }
    }
}
