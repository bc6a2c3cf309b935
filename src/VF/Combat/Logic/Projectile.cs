using ElleLia.VF.Items.Data;
using UnityEngine;

namespace ElleLia.VF.Combat.Logic
{
    /// <summary>
    /// A thrown weapon; picking it up gives an item of its scheme.
    /// </summary>
    public class Projectile : MonoBehaviour
    {
        [SerializeField] private ItemSchemeSO _pickableItemScheme;

        public ItemSchemeSO PickableItemScheme => _pickableItemScheme;
    }
}
