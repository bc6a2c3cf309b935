/*
 * Resolves the player's equipment at initialization and turns attacks into hits on a target. A
 * melee attack uses the item in the hand slot. A throw creates an item instance from the
 * projectile's pickable scheme. Both paths pass through one CanAttack check and then hand the
 * target a HitArgs carrying the fixed damage.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Helpers;
using ElleLia.VF.Combat.Data;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Equipment.Logic;

namespace ElleLia.VF.Combat.Logic
{
    public interface IAttackerPlayer
    {
        event BoolDelegate CanAimDelegate;
        event BoolDelegate CanAttackDelegate;
        bool CanAim { get; }
        bool CanAttack { get; }
        bool Attack(ITarget p_target);
        bool Throw(Projectile p_projectile, ITarget p_target);
    }

    /// <summary>
    /// The player's hits, with the item in hand or a thrown projectile; allowed while every
    /// CanAttackDelegate subscriber answers true (CanAimDelegate likewise for aiming).
    /// </summary>
    public class AttackerPlayerManager : LogicManager<IObjectContainer>, IAttackerPlayer, IInitializeElement
    {
        private readonly float _damage;
        private IEquipmentObjectManager _equipment;

        public event BoolDelegate CanAimDelegate;
        public event BoolDelegate CanAttackDelegate;

        /// <summary>
        /// With no subscribers, aiming and attacking are allowed.
        /// </summary>
        public bool CanAim => CanAimDelegate == null || CanAimDelegate.InvokeAllMembers();
        public bool CanAttack => CanAttackDelegate == null || CanAttackDelegate.InvokeAllMembers();

        public AttackerPlayerManager(IObjectContainer p_container, float p_damage) : base(p_container)
        {
            _damage = p_damage;
        }

        public void InitializeElement()
        {
            // Attack reads _equipment, so this must run before any attack.
            _equipment = Container.GetElement<IEquipmentObjectManager>(true);
        }

        public bool Attack(ITarget p_target)
        {
            // An empty hand slot passes a null item and no projectile.
            return Hit(p_target, _equipment.GetHandSlot().ItemStack?.Item, null);
        }

        public bool Throw(Projectile p_projectile, ITarget p_target)
        {
            // The item instance is created before CanAttack is checked, so a refused throw still
            // creates one.
            return Hit(p_target, p_projectile.PickableItemScheme.CreateEntityInstance(Container.Scene), p_projectile);
        }

        private bool Hit(ITarget p_target, Item p_item, Projectile p_projectile)
        {
            if (!CanAttack)
            {
                return false;
            }

            // Damage is the same for every hit; the item and projectile only travel inside the
            // args.
            p_target.Hit(new HitArgs(Container, _damage, p_item, p_projectile));
            return true;
        }
    }
}
