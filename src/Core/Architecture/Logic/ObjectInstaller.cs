using System;
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.Core.Architecture.Logic
{
    /// <summary>
    /// Builds the object's container from the installers on its GameObject, the first time it is
    /// asked or on Awake, and drives the elements with the object's life.
    /// </summary>
    public class ObjectInstaller : MonoBehaviour
    {
        /// <summary>
        /// Set for objects placed in the scene, so a fresh scene has the same ones; spawned objects get a new one.
        /// </summary>
        [SerializeField] private string _guid;
        [SerializeField] private bool _isPlayer;
        /// <summary>
        /// Instances spawned from a prefab with this set are saved and re-created on load.
        /// </summary>
        [SerializeField] private bool _saveObject;

        private ObjectContainer _container;

        public IObjectContainer ObjectContainer => _container ?? Build();
        public bool SaveObject => _saveObject;
        /// <summary>
        /// The prefab this object was instantiated from by the scene, if any.
        /// </summary>
        public GameObject Prefab { get; internal set; }

        private IObjectContainer Build()
        {
            var scene = FindObjectOfType<SceneContainer>();
            var guid = scene.TakePendingGuid();
            if (guid == Guid.Empty)
            {
                guid = string.IsNullOrEmpty(_guid) ? Guid.NewGuid() : Guid.Parse(_guid);
            }

            _container = new ObjectContainer(gameObject, scene, guid, _isPlayer);
            if (_isPlayer)
            {
                scene.Project.Player = _container;
            }

            foreach (var installer in GetComponents<ObjectContainerInstaller>())
            {
                installer.Container = _container;
                installer.Install();
            }

            _container.ForEach<IInitializeElement>(x => x.InitializeElement());
            scene.AddObject(_container);
            return _container;
        }

        private void Awake()
        {
            _ = ObjectContainer;
        }

        private void OnEnable()
        {
            _container.ForEach<ISwitchableElement>(x => x.EnableElement());
        }

        private void Update()
        {
            _container.ForEach<ITickElement>(x => x.TickElement());
        }

        private void OnDisable()
        {
            _container.ForEach<ISwitchableElement>(x => x.DisableElement());
        }

        private void OnDestroy()
        {
            _container.ForEach<IDisposeElement>(x => x.DisposeElement());
            _container.Scene.RemoveObject(_container);
        }
    }
}
