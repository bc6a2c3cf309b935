/*
 * Movement states; Idle is zero, so it is the default.
 */
namespace ElleLia.VF.Movement.Data
{
    public enum MoveType
    {
        Idle,
        Walking,
        Running,
        Sprint,
        Crouching
    }
}
