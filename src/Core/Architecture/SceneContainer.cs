/*
 * Builds the scene in Awake: it creates the ProjectContainer from the databases, binds itself in a
 * Zenject container, and injects each installer before running its bindings. The elements bound
 * that way then get the lifecycle hooks, each called through ForEach over a copy. The container
 * also keeps the scene's object list with add and remove events. InstantiatePrefab passes a Guid
 * to the new instance's Awake through _pendingGuid, and Track records the prefab on its
 * ObjectInstaller.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using UnityEngine;
using Zenject;

namespace ElleLia.Core.Architecture
{
    /// <summary>
    /// The scene's root: runs the scene's installers, holds the scene elements they bind and drives
    /// them, and keeps the list of the object containers living in the scene.
    /// </summary>
    public class SceneContainer : MonoBehaviour, ISceneContainer
    {
        [SerializeField] private ScriptableObjectInstaller[] _installers;
        [SerializeField] private DatabaseSO[] _databases;

        private readonly ElementContainer _elements = new();
        private readonly List<IObjectContainer> _objects = new();
        /// <summary>
        /// Set only during InstantiatePrefab and cleared when taken or when Instantiate returns, so
        /// a guid never reaches a later instance.
        /// </summary>
        private Guid _pendingGuid;

        public ProjectContainer Project { get; private set; }
        public IReadOnlyList<object> Elements => _elements.Elements;
        public IReadOnlyList<IObjectContainer> Objects => _objects;

        public event Action<IObjectContainer> OnObjectAdded;
        public event Action<IObjectContainer> OnObjectRemoved;

        public void AddElement(object p_element)
        {
            _elements.AddElement(p_element);
        }

        public T GetElement<T>(bool p_required = false)
        {
            return _elements.GetElement<T>(p_required);
        }

        public void AddObject(IObjectContainer p_object)
        {
            _objects.Add(p_object);
            // Duplicates are not checked, so adding the same object twice lists it twice.
            OnObjectAdded?.Invoke(p_object);
        }

        public void RemoveObject(IObjectContainer p_object)
        {
            // The removed event fires only when the object was in the list.
            if (_objects.Remove(p_object))
            {
                OnObjectRemoved?.Invoke(p_object);
            }
        }

        public GameObject InstantiatePrefab(GameObject p_prefab, Transform p_parent, Guid p_guid = default)
        {
            // Set before Instantiate, because an active prefab's Awake runs inside Instantiate and
            // takes the guid then.
            _pendingGuid = p_guid;
            return Track(Instantiate(p_prefab, p_parent), p_prefab);
        }

        public T InstantiatePrefabForComponent<T>(GameObject p_prefab, Vector3 p_position, Quaternion p_rotation, Transform p_parent)
        {
            // No guid is passed here, so the instance takes Guid.Empty.
            return Track(Instantiate(p_prefab, p_position, p_rotation, p_parent), p_prefab).GetComponent<T>();
        }

        /// <summary>
        /// The Guid given to InstantiatePrefab, for the container that the instance builds on Awake.
        /// </summary>
        internal Guid TakePendingGuid()
        {
            var guid = _pendingGuid;
            _pendingGuid = Guid.Empty;
            return guid;
        }

        private GameObject Track(GameObject p_instance, GameObject p_prefab)
        {
            // Clears a guid that Awake didn't take.
            _pendingGuid = Guid.Empty;
            if (p_instance.TryGetComponent(out ObjectInstaller installer))
            {
                installer.Prefab = p_prefab;
            }

            return p_instance;
        }

        private void Awake()
        {
            // Project exists before any installer runs.
            Project = new ProjectContainer(new Databases(_databases));
            var container = new DiContainer();
            container.Bind<ISceneContainer>().FromInstance(this);
            foreach (var installer in _installers)
            {
                // Each installer is injected before its InstallBindings, in array order.
                container.Inject(installer);
                installer.InstallBindings();
            }

            // InitializeElement runs only after every installer has bound and the roots are
            // resolved, so elements can find each other. Unity's Awake precedes OnEnable, so
            // EnableElement follows.
            container.ResolveRoots();
            _elements.ForEach<IInitializeElement>(x => x.InitializeElement());
        }

        private void OnEnable()
        {
            _elements.ForEach<ISwitchableElement>(x => x.EnableElement());
        }

        private void Update()
        {
            _elements.ForEach<ITickElement>(x => x.TickElement());
        }

        private void OnDisable()
        {
            _elements.ForEach<ISwitchableElement>(x => x.DisableElement());
        }

        private void OnDestroy()
        {
            _elements.ForEach<IDisposeElement>(x => x.DisposeElement());
        }
    }
}
