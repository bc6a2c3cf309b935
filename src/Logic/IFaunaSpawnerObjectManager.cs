/*
 * Contract for one fauna spawner, a savable object manager. It has a spawner config, spawned and
 * blocked flags, and the container of its fauna, and it spawns through TrySpawn.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Fauna.Data;
using ElleLia.VF.Save.Logic;

namespace ElleLia.VF.Fauna.Logic
{
    public interface IFaunaSpawnerObjectManager : ILogicManager<IObjectContainer>, ISavableObjectManager
    {
        FaunaSpawnerObjectConfigSO Config { get; }
        bool IsSpawned { get; }
        bool IsBlocked { get; }
        IObjectContainer FaunaContainer { get; }
        bool TrySpawn();
    }
}
