/*
 * Lifecycle hooks SceneContainer calls on its elements: initialize after Awake's bindings, enable
 * and disable with the root, tick every Update, dispose on destroy.
 */
namespace ElleLia.Core.Architecture.Logic
{
    public interface IInitializeElement
    {
        void InitializeElement();
    }

    public interface IDisposeElement
    {
        void DisposeElement();
    }

    public interface ITickElement
    {
        void TickElement();
    }

    public interface ISwitchableElement
    {
        void EnableElement();
        void DisableElement();
    }
}
