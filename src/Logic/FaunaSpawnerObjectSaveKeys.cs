namespace ElleLia.VF.Fauna.Logic
{
    /// <summary>
    /// Keys of the spawner's save register; their values are stored in saves, so they must not change.
    /// </summary>
    public enum FaunaSpawnerObjectSaveKeys : uint
    {
        TargetSpawned = 0,
        LinkedFauna = 1
    }
}
