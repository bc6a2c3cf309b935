using System;
using ElleLia.Core.Architecture.Data;
using GameCreator.Runtime.Common;
using GameCreator.Runtime.VisualScripting;
using UnityEngine;

namespace ElleLia.Core.Extensions
{
    /// <summary>
    /// A condition on an element of the character's container; false when the element is missing.
    /// </summary>
    [Serializable]
    public abstract class ObjectContainerCondition<T> : Condition
    {
        [SerializeField] protected PropertyGetGameObject _character = GetGameObjectSelf.Create();

        protected override bool Run(Args p_args)
        {
            var container = _character.GetContainer(p_args);
            var manager = container != null ? container.GetElement<T>() : default;
            return manager != null && Result(p_args, container, manager);
        }

        protected abstract bool Result(Args p_args, IObjectContainer p_container, T p_manager);
    }
}
