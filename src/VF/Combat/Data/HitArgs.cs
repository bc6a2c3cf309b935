using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Combat.Logic;
using ElleLia.VF.Items.Data;

namespace ElleLia.VF.Combat.Data
{
    /// <summary>
    /// One hit: who attacks, the damage, and the item and projectile of a player's weapon hit.
    /// </summary>
    public class HitArgs
    {
        public IObjectContainer Attacker { get; }
        public float Damage { get; }
        public Item AttackItem { get; }
        public Projectile Projectile { get; }

        public HitArgs(IObjectContainer p_attacker, float p_damage, Item p_attackItem = null, Projectile p_projectile = null)
        {
            Attacker = p_attacker;
            Damage = p_damage;
            AttackItem = p_attackItem;
            Projectile = p_projectile;
        }
    }
}
