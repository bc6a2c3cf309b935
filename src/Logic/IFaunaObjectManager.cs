/*
 * Contract for one fauna object, an object-level logic manager that can also be detected. It
 * exposes the object's config, character and spawn position, and the count of predators it tracks.
 * From those predators it derives an average position and a direction away from them, and it can
 * report through an event when it may be destroyed.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Detection.Data;
using ElleLia.Helpers;
using ElleLia.VF.Fauna.Data;
using ElleLia.VF.Fauna.Logic;
using GameCreator.Runtime.Characters;
using UnityEngine;

namespace ElleLia.VF.Fauna.Logic
{
    public interface IFaunaObjectManager : ILogicManager<IObjectContainer>, IDetectable
    {
        bool EnableSearchForPredators { get; set; }
        FaunaObjectConfigSO Config { get; }
        Character Character { get; }
        Vector3 SpawnPosition { get; }
        int PredatorsCount { get; }
        event BoolDelegate OnCanBeDestroyed;
        void Tick();
        bool CanBeDestroyed();
        Vector3 GetOppositeDirectionToPredators();
        Vector3 GetAveragePredatorsPosition();
    }
}
