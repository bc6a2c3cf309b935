/*
 * Gives the player an InventoryPlayerManager holding at most _capacity stacks, twenty by default.
 */
using ElleLia.Core.Architecture.Logic;
using UnityEngine;

namespace ElleLia.VF.Items.Inventory.Logic
{
    public class InventoryPlayerInstaller : ObjectContainerInstaller
    {
        [SerializeField] private int _capacity = 20;

        public override void Install()
        {
            new InventoryPlayerManager(Container, _capacity);
        }
    }
}
