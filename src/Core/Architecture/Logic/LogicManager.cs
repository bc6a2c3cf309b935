using ElleLia.Core.Architecture.Data;

namespace ElleLia.Core.Architecture.Logic
{
    public interface ILogicManager<out T> where T : IContainer
    {
        T Container { get; }
    }

    /// <summary>
    /// A manager is an element of its container: it adds itself there when it is made, and takes
    /// part in the container's life through the element interfaces it carries.
    /// </summary>
    public class LogicManager<T> : ILogicManager<T> where T : IContainer
    {
        public T Container { get; }

        public LogicManager(T p_container)
        {
            Container = p_container;
            p_container.AddElement(this);
        }
    }
}
