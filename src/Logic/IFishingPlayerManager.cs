/*
 * Declares the fishing player manager as an object-level manager that needs initialization.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Fauna.Logic
{
    public interface IFishingPlayerManager : ILogicManager<IObjectContainer>, IInitializeElement
    {
    }
}
