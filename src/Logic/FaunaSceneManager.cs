/*
 * Scene-level registry that ticks each registered fauna object on every scene tick and owns the
 * spawner controller. InitializeElement must run before SpawnerController or DisposeElement are
 * used, because it fetches the date manager and creates the controller. Objects enter and leave
 * through AddObject and RemoveObject, which raise the matching events only when the list actually
 * changes.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Fauna.Data;

namespace ElleLia.VF.Fauna.Logic
{
    public class FaunaSceneManager : LogicManager<ISceneContainer>, IFaunaSceneManager, IInitializeElement,
        IDisposeElement, ITickElement
    {
        public IDateTimeSceneManager DateManager => _dateManager;
        public FaunaSpawnerSceneController SpawnerController => _spawnerController;
        public List<IFaunaObjectManager> FaunaObjects => _faunaObjects;

        public event Action<IFaunaObjectManager> OnAddedFaunaObject;
        public event Action<IFaunaObjectManager> OnRemovedFaunaObject;

        private readonly List<IFaunaObjectManager> _faunaObjects = new List<IFaunaObjectManager>();

        private FaunaSceneConfigSO _config;
        private IDateTimeSceneManager _dateManager;
        private FaunaSpawnerSceneController _spawnerController;


        public FaunaSceneManager(ISceneContainer p_container, FaunaSceneConfigSO p_config) : base(p_container)
        {
            _config = p_config;
        }

        public void InitializeElement()
        {
            _dateManager = Container.GetElement<IDateTimeSceneManager>(true);
            _spawnerController = new FaunaSpawnerSceneController(_config, _dateManager);
        }

        public void DisposeElement()
        {
            _spawnerController.Dispose();
        }

        public void TickElement()
        {
            // Objects must not be added or removed from inside Tick, because changing a List
            // during foreach throws InvalidOperationException.
            foreach (var faunaObject in _faunaObjects)
            {
                faunaObject.Tick();
            }
        }

        public void AddObject(IFaunaObjectManager p_object)
        {
            // Duplicates are ignored, so an object is ticked once and OnAddedFaunaObject fires
            // once for it.
            if (_faunaObjects.Contains(p_object))
            {
                return;
            }

            _faunaObjects.Add(p_object);
            OnAddedFaunaObject?.Invoke(p_object);
        }

        public void RemoveObject(IFaunaObjectManager p_object)
        {
            // Remove returns false for an unknown object, so no event fires for it.
            if (_faunaObjects.Remove(p_object))
            {
                OnRemovedFaunaObject?.Invoke(p_object);
            }
        }
    }
}
