/*
 * Holds a fish pool's waypoint graph: positions relative to the pool object, plus connections that
 * pair waypoint indices and can be switched off. Queries find the waypoint nearest a world
 * position and the waypoints linked to a given waypoint. The component also runs in edit mode.
 * Awake restores the default square of four waypoints when the serialized array is null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElleLia.VF.Fauna.Logic
{
    /// <summary>
    /// The two endpoints are indices into the pool's waypoint array. A connection is undirected,
    /// and a disabled one is ignored by lookups.
    /// </summary>
    [Serializable] 
    class FishWaypointsConnection
    {
        public int Waypoint0;
        public int Waypoint1;
        public bool IsEnabled = true;
    }
    
    [Serializable] 
    class FishWaypoint
    {
        /// <summary>
        /// This is an offset from the pool's position. Only the pool's translation is applied, not
        /// its rotation or scale.
        /// </summary>
        public Vector3 LocalPosition;
    }

    [ExecuteAlways]
    class FishPoolRef : MonoBehaviour
    {
        [SerializeField] [HideInInspector] private List<FishWaypointsConnection> _waypointConnectors = new();
        /// <summary>
        /// The defaults are the corners of a 1 by 1 square at height zero, centered on the pool.
        /// </summary>
        [SerializeField] private FishWaypoint[] _waypoints =
        {
            new () { LocalPosition = new Vector3(0.5f, 0, 0.5f) },
            new () { LocalPosition = new Vector3(0.5f, 0, -0.5f) },
            new () { LocalPosition = new Vector3(-0.5f, 0, -0.5f) },
            new () { LocalPosition = new Vector3(-0.5f, 0, 0.5f) }
        };
        [SerializeField] private float _maxDistance = 2.5f;
        
        public List<FishWaypointsConnection> WaypointConnectors => _waypointConnectors;
        public FishWaypoint[] Waypoints => _waypoints;

 #region MonoBehaviour
        
        private void Awake()
        {
            if (_waypoints == null)
            {
                _waypoints = new FishWaypoint[]
                {
                    new () { LocalPosition = new Vector3(0.5f, 0, 0.5f) },
                    new () { LocalPosition = new Vector3(0.5f, 0, -0.5f) },
                    new () { LocalPosition = new Vector3(-0.5f, 0, -0.5f) },
                    new () { LocalPosition = new Vector3(-0.5f, 0, 0.5f) }
                };
            }
        }
#endregion

        public List<FishWaypoint> GetConnectedWaypoints(FishWaypoint p_waypoint)
        {
            var result = new List<FishWaypoint>();
            // A waypoint that is not in the array gives -1, which matches no connection with valid
            // indices, so the result comes back empty.
            int index = Array.IndexOf(_waypoints, p_waypoint);
            
            foreach (var connection in _waypointConnectors)
            {
                if (connection.IsEnabled)
                {
                    // Both ends are checked so a connection works in either direction. A
                    // connection from a waypoint to itself adds that waypoint twice.
                    if (connection.Waypoint0 == index)
                    {
                        result.Add(_waypoints[connection.Waypoint1]);
                    } 
                    if (connection.Waypoint1 == index)
                    {
                        result.Add(_waypoints[connection.Waypoint0]);
                    }
                }
            }
            
            return result;
        }

        public FishWaypoint GetClosestWaypoint(Vector3 p_wordPosition)
        {
            // This converts to pool-relative space by subtracting the position only. For example,
            // a pool at (10,0,0) and a query at (10.4,0,0.6) give (0.4,0,0.6), which is nearest
            // (0.5,0,0.5).
            Vector3 localPosition = p_wordPosition - transform.position;
            FishWaypoint result = null;
            float minDistance = float.MaxValue;

            foreach (var waypoint in _waypoints)
            {
                if (waypoint.LocalPosition == localPosition)
                    return waypoint;
                
                float distance = Vector3.Distance(localPosition, waypoint.LocalPosition);
                
                // The comparison is strict, so on a tie the earlier waypoint wins. An empty array
                // returns null.
                if (distance < minDistance)
                {
                    minDistance = distance;
                    result = waypoint;
                }
            }
            
            return result;
        }

        public void RecalculateAllConnections()
        {
        }

    }
}
