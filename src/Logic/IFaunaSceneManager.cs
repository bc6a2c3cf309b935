/*
 * Contract for the scene-level fauna manager, which owns the scene's list of fauna objects, the
 * spawner controller and the date manager. Adding or removing an object goes through AddObject and
 * RemoveObject, and listeners are told through the matching events.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.DateTime.Logic;

namespace ElleLia.VF.Fauna.Logic
{
    public interface IFaunaSceneManager : ILogicManager<ISceneContainer>
    {
        IDateTimeSceneManager      DateManager     { get; }
        FaunaSpawnerSceneController SpawnerController { get; }
        List<IFaunaObjectManager>  FaunaObjects { get; }
        
        event Action<IFaunaObjectManager> OnAddedFaunaObject;
        event Action<IFaunaObjectManager> OnRemovedFaunaObject;
        void AddObject(IFaunaObjectManager p_faunaObject);
        void RemoveObject(IFaunaObjectManager p_faunaObject);
    }
}
