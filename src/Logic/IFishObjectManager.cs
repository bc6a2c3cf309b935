using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Interaction.Logic;

namespace ElleLia.VF.Fauna.Logic
{
    /// <summary>
    /// A fish: once killed otherwise than on the spear it can be picked up as an interactable.
    /// </summary>
    public interface IFishObjectManager : IInteractableObjectManager, IInitializeElement, IDisposeElement
    {
    }
}
