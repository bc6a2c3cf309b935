/*
 * Writes values into a RegisterData tree as JSON elements keyed by uint, and reads them back.
 * Nested runtime registers are keyed by Guid. Their save or load callbacks are queued while the
 * parent's action runs and executed afterwards, each with its own controller. As a result, every
 * register is handled before its children, and each child subtree is completed before the next
 * sibling's.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using ElleLia.Core.Save.Data;

namespace ElleLia.Core.Save.Logic
{
    /// <summary>Writes or reads one register's data, then runs its runtime registers' callbacks.</summary>
    public class RegisterController : ISaveRegisterController, ILoadRegisterController
    {
        private readonly RegisterData _data;
        private readonly List<Action> _callbacks = new();

        private RegisterController(RegisterData p_data) => _data = p_data;

        public static RegisterData Save(Action<ISaveRegisterController> p_save)
        {
            var data = new RegisterData();
            Run(data, p_save);
            return data;
        }

        /// <summary>Runs a Save or Load on the register, then the callbacks of its runtime registers.</summary>
        public static void Run(RegisterData p_data, Action<RegisterController> p_action)
        {
            var controller = new RegisterController(p_data);
            p_action(controller);
            controller._callbacks.ForEach(x => x());
        }

        /// <summary>
        /// Overwrites any value already stored under the key.
        /// </summary>
        public void SetValue<T>(uint p_key, T p_value) => _data.Values[p_key] = JsonSerializer.SerializeToElement(p_value);

        /// <summary>
        /// A missing key returns default(T), for example 0 for a float.
        /// </summary>
        public T GetValue<T>(uint p_key) => _data.Values.TryGetValue(p_key, out var value) ? value.Deserialize<T>() : default;

        public Guid CreateRuntimeRegister(string p_id)
        {
            // Each call makes a fresh Guid and an empty child register; the caller must keep the
            // Guid in order to subscribe callbacks for it.
            var guid = Guid.NewGuid();
            _data.Registers[guid] = new RegisterData { Id = p_id };
            return guid;
        }

        /// <summary>
        /// The child register is looked up when the queued callback runs, not at subscription; a
        /// Guid missing from Registers throws KeyNotFoundException at that point.
        /// </summary>
        public void SubscribeRuntimeRegisterSaveCallback(Guid p_register, Action<ISaveRegisterController> p_callback) =>
            _callbacks.Add(() => Run(_data.Registers[p_register], p_callback));

        /// <summary>
        /// Queued the same way as the save callback; the Guid must already exist in the data being
        /// loaded.
        /// </summary>
        public void SubscribeRuntimeRegisterLoadCallback(Guid p_register, Action<ILoadRegisterController> p_callback) =>
            _callbacks.Add(() => Run(_data.Registers[p_register], p_callback));
    }
}
