using ElleLia.Core.Save.Logic;

namespace ElleLia.VF.Save.Logic
{
    /// <summary>An object's manager whose state is saved under its container's Guid and its SaveRegisterID.</summary>
    public interface ISavableObjectManager
    {
        string SaveRegisterID { get; }
        bool CanSaveObject { get; }
        void Save(ISaveRegisterController p_register);
        void Load(ILoadRegisterController p_register);
    }

    public interface ISaveSceneManager
    {
        void Save(string p_path);
        void Load(string p_path);
    }
}
