/*
 * Each tick scans every scene object for a selectable interactable in range, keeps the nearest as
 * the target, and tells the scene manager to show or hide its prompt only when that target
 * changes. The interact input asks the target to create an interaction and starts it.
 * InitializeElement must run before any tick or input, because it fetches the input layout and the
 * scene manager and subscribes the handler that DisposeElement removes.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Input.Logic;
using UnityEngine;

namespace ElleLia.VF.Interaction.Logic
{
    /// <summary>Aims at the nearest selectable interactable in range; interacts with it on input.</summary>
    public class InteractionPlayerManager : LogicManager<IObjectContainer>, IInteractionObjectManager, IInitializeElement, IDisposeElement, ITickElement
    {
        private readonly float _range;
        private GameplayInputLayout _input;
        private IInteractionSceneManager _interactionSceneManager;
        private IInteractableObjectManager _target;
        /// <summary>
        /// Built here rather than by a physics raycast: point is the target's position and distance
        /// its distance from the player.
        /// </summary>
        private RaycastHit _hit;

        public InteractionPlayerManager(IObjectContainer p_container, float p_range) : base(p_container) => _range = p_range;

        public void InitializeElement()
        {
            _input = Container.Scene.GetElement<IInputSceneManager>(true).GameplayInputLayout;
            _interactionSceneManager = Container.Scene.GetElement<IInteractionSceneManager>(true);
            _input.OnInteract += InteractHandler;
        }

        public void DisposeElement() => _input.OnInteract -= InteractHandler;

        public void TickElement()
        {
            var origin = Container.GameObject.transform.position;
            IInteractableObjectManager nearest = null;
            // Seeding the distance with _range both bounds the search and lets each match tighten
            // it: with range 2, objects at 1.5 and then 0.8 leave the one at 0.8. Because of <=, a
            // later object at an equal distance wins.
            var hit = new RaycastHit { distance = _range };
            foreach (var container in Container.Scene.Objects)
            {
                var position = container.GameObject.transform.position;
                var distance = Vector3.Distance(origin, position);
                foreach (var element in container.Elements)
                {
                    if (element is IInteractableObjectManager interactable && interactable.CanBeSelected && distance <= hit.distance)
                    {
                        nearest = interactable;
                        hit = new RaycastHit { point = position, distance = distance };
                    }
                }
            }

            // An unchanged target also keeps its old hit, so the prompt is not set up again every
            // frame.
            if (nearest == _target)
            {
                return;
            }

            (_target, _hit) = (nearest, hit);
            if (_target == null)
            {
                _interactionSceneManager.HideInteraction();
            }
            else
            {
                _interactionSceneManager.ShowInteraction(_target, _hit);
            }
        }

        private void InteractHandler()
        {
            if (_target != null && _target.TryCreateInteraction(this, _hit, out var interaction))
            {
                _target.AssignToInteraction();
                interaction.StartInteraction();
            }
        }
    }
}
