using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Detection.Data;

namespace ElleLia.VF.Fauna.Logic
{
    /// <summary>
    /// Something fauna flees from: a predator animal or the player.
    /// </summary>
    public interface IPredatorObjectManager : ILogicManager<IObjectContainer>, IDetectable, IInitializeElement,
        IDisposeElement, ISwitchableElement, ITickElement
    {
    }
}
