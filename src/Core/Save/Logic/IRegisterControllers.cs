using System;

namespace ElleLia.Core.Save.Logic
{
    public interface ISaveRegisterController
    {
        void SetValue<T>(uint p_key, T p_value);
        Guid CreateRuntimeRegister(string p_id);
        /// <summary>The callback writes the runtime register after the owner's Save returns.</summary>
        void SubscribeRuntimeRegisterSaveCallback(Guid p_register, Action<ISaveRegisterController> p_callback);
    }

    public interface ILoadRegisterController
    {
        T GetValue<T>(uint p_key);
        /// <summary>The callback reads the runtime register after the owner's Load returns.</summary>
        void SubscribeRuntimeRegisterLoadCallback(Guid p_register, Action<ILoadRegisterController> p_callback);
    }
}
