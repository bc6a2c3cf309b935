/*
 * Gives the player an EquipmentPlayerManager whose first slot uses _handSlot and second uses
 * _secondHandSlot. Items go to whichever slot matches their category's slot definition.
 */
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Items.Inventory.Equipment.Data;
using UnityEngine;

namespace ElleLia.VF.Items.Inventory.Equipment.Logic
{
    public class EquipmentPlayerInstaller : ObjectContainerInstaller
    {
        [SerializeField] private EquipmentSlotDefinitionSO _handSlot;
        [SerializeField] private EquipmentSlotDefinitionSO _secondHandSlot;

        public override void Install()
        {
            new EquipmentPlayerManager(Container, _handSlot, _secondHandSlot);
        }
    }
}
