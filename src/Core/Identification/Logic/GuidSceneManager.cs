/*
 * Finds scene objects by Guid by scanning the scene container's object list. Lookups either happen
 * at once or wait on the container's object-added event until a matching object appears.
 */
using System;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.Core.Identification.Logic
{
    public interface IGuidSceneManager
    {
        /// <summary>The live container with the Guid, or null.</summary>
        IObjectContainer ResolveGuid(Guid p_guid);
        /// <summary>Calls back once with the Guid's container: now if it lives, else when it is added.</summary>
        void SubscribeGuid(Guid p_guid, Action<IObjectContainer> p_callback);
    }

    public class GuidSceneManager : LogicManager<ISceneContainer>, IGuidSceneManager
    {
        public GuidSceneManager(ISceneContainer p_container) : base(p_container)
        {
        }

        /// <summary>
        /// This is a linear scan; if two objects share a Guid, the first one in the list wins.
        /// </summary>
        public IObjectContainer ResolveGuid(Guid p_guid) => Container.Objects.FirstOrDefault(x => x.Guid == p_guid);

        public void SubscribeGuid(Guid p_guid, Action<IObjectContainer> p_callback)
        {
            if (ResolveGuid(p_guid) is { } container)
            {
                p_callback(container);
                return;
            }

            // The handler captures p_guid and p_callback. It unsubscribes itself before calling
            // back, so a later object with the same Guid does not trigger the callback again. If
            // the Guid never appears, the handler stays subscribed.
            void AddedHandler(IObjectContainer p_container)
            {
                if (p_container.Guid == p_guid)
                {
                    Container.OnObjectAdded -= AddedHandler;
                    p_callback(p_container);
                }
            }

            Container.OnObjectAdded += AddedHandler;
        }
    }
}
