/*
 * Inspector-edited settings for a fish spawner, all exposed read-only: candidate prefabs, spawn
 * limit, interval and rate, an animal cap, a player-distance threshold and two heights.
 */
using System;
using ElleLia.VF.DateTime.Data;
using UnityEngine;

namespace ElleLia.VF.Fauna.Data
{
    /// <summary>
    /// Marked Serializable so Unity stores it inline inside whatever component or asset holds it,
    /// not as a separate asset.
    /// </summary>
    [Serializable]
    public class FishSpawnerData
    {
        /// <summary>
        /// The array holds the candidate fish prefabs.
        /// </summary>
        [SerializeField] private GameObject[] _fishPrefabs;
        [SerializeField] private Vector2Int _spawnLimit;
        [SerializeField] private TimeReference _spawnInterval;
        [SerializeField] private float _spawnRate;
        [SerializeField] private int _maxAnimals;
        [SerializeField] private float _playerDistanceSpawnThreshold;
        [SerializeField] private float _fishYPosition;
        [SerializeField] private float _waterSurfaceY;

        public GameObject[] FishPrefabs => _fishPrefabs;
        public Vector2Int SpawnLimit => _spawnLimit;
        public TimeReference SpawnInterval => _spawnInterval;
        public float SpawnRate => _spawnRate;
        public int MaxAnimals => _maxAnimals;
        public float PlayerDistanceSpawnThreshold => _playerDistanceSpawnThreshold;
        public float FishYPosition => _fishYPosition;
        public float WaterSurfaceY => _waterSurfaceY;
    }
}
