/*
 * Runs plain enumerators as coroutines driven by the scene tick. Each routine advances one step
 * per tick.
 */
using System.Collections;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.Core.Management.Logic
{
    public interface ICoroutinesSceneManager
    {
        void StartCoroutine(IEnumerator p_routine, object p_owner);
    }

    /// <summary>
    /// Steps each started routine once a tick until it ends; what it yields is not looked at.
    /// </summary>
    public class CoroutinesSceneManager : LogicManager<ISceneContainer>, ICoroutinesSceneManager, ITickElement
    {
        private readonly List<IEnumerator> _routines = new();

        public CoroutinesSceneManager(ISceneContainer p_container) : base(p_container)
        {
        }

        /// <summary>
        /// p_owner is not stored. A routine added twice is stepped twice each tick.
        /// </summary>
        public void StartCoroutine(IEnumerator p_routine, object p_owner)
        {
            _routines.Add(p_routine);
        }

        public void TickElement()
        {
            // Loops over a copy, so routines can end, or new ones can start, during the loop. A
            // routine started mid-tick takes its first step on the next tick.
            foreach (var routine in _routines.ToArray())
            {
                if (!routine.MoveNext())
                {
                    _routines.Remove(routine);
                }
            }
        }
    }
}
