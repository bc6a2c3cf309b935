using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Items.Inventory.Equipment.Data
{
    /// <summary>The bone (by name) that equipped objects hang on.</summary>
    public class EquipmentBoneDefinitionSO : DatabaseElementSO
    {
        [SerializeField] private string _boneName;

        public string BoneName => _boneName;
    }
}
