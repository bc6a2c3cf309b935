/*
 * A database asset whose elements are equipment bone definitions.
 */
using ElleLia.Core.Architecture.Data;

namespace ElleLia.VF.Items.Inventory.Equipment.Data
{
    public class EquipmentBonesDatabaseSO : DatabaseSO<EquipmentBoneDefinitionSO>
    {
    }
}
