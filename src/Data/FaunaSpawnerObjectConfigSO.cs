/*
 * Asset describing one fauna spawner: which fauna config and prefab it spawns, a spawn limit, and
 * a radius and layer mask used to decide whether spawning is blocked.
 */
using UnityEngine;

namespace ElleLia.VF.Fauna.Data
{
    [CreateAssetMenu(menuName = "Configs/Fauna/Fauna Spawner Object Config",
        fileName = "Fauna_Spawner_Config")]
    public class FaunaSpawnerObjectConfigSO : ScriptableObject
    {
        [SerializeField] private FaunaObjectConfigSO _faunaConfig;
        [SerializeField] private GameObject          _faunaPrefab;

        /// <summary>
        /// The inspector keeps the limit at one or more.
        /// </summary>
        [SerializeField, Min(1)] private int _limit = 10;

        [SerializeField] private float     _blockCheckRadius = 15;
        [SerializeField] private LayerMask _blockLayers;

        public FaunaObjectConfigSO FaunaConfig    => _faunaConfig;
        public GameObject          FaunaPrefab    => _faunaPrefab;
        public int                 Limit          => _limit;
        public float               BlockCheckRadius => _blockCheckRadius;
        /// <summary>
        /// Exposes the mask as its int bitmask through LayerMask's implicit conversion.
        /// </summary>
        public int                 BlockLayers    => _blockLayers;
    }
}
