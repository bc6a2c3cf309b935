/*
 * Stores the player's current MoveType for other code to read and set. Nothing here reacts to
 * changes, and the value starts as Idle, the enum's zero value.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Movement.Data;

namespace ElleLia.VF.Movement.Logic
{
    public interface IMovementPlayerManager
    {
        MoveType Type { get; set; }
    }

    /// <summary>
    /// Holds how the player currently moves.
    /// </summary>
    public class MovementPlayerManager : LogicManager<IObjectContainer>, IMovementPlayerManager
    {
        public MoveType Type { get; set; }

        public MovementPlayerManager(IObjectContainer p_container) : base(p_container)
        {
        }
    }
}
