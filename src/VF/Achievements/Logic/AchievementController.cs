/*
 * Defines the creation args and the base class for achievement logic. The scene manager creates a
 * controller through its scheme, subscribes to Unlocked, then calls Initialize and then
 * AttachEvents. On teardown it calls DetachEvents and then Dispose. Subclasses supply a save
 * register ID and their own Save and Load.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Achievements.Data;

namespace ElleLia.VF.Achievements.Logic
{
    public class AchievementControllerArgs
    {
        public ISceneContainer Container { get; }
        public AchievementSchemeSO Scheme { get; }

        public AchievementControllerArgs(ISceneContainer p_container, AchievementSchemeSO p_scheme) =>
            (Container, Scheme) = (p_container, p_scheme);
    }

    /// <summary>An achievement's logic, made by its scheme and run by the achievements scene manager.</summary>
    public abstract class AchievementController
    {
        public ISceneContainer Container { get; }
        public AchievementSchemeSO Scheme { get; }
        public bool IsUnlocked { get; internal set; }

        internal event Action<AchievementController> Unlocked;

        protected AchievementController(AchievementControllerArgs p_args) => (Container, Scheme) = (p_args.Container, p_args.Scheme);

        public abstract void Initialize();
        public abstract void Dispose();
        public abstract void AttachEvents();
        public abstract void DetachEvents();
        public abstract string GetSaveRegisterID();
        public abstract void Save(ISaveRegisterController p_register);
        public abstract void Load(ILoadRegisterController p_register);

        protected void Unlock()
        {
            // This guard makes Unlocked fire at most once per controller, as long as IsUnlocked is
            // not reset.
            if (!IsUnlocked)
            {
                IsUnlocked = true;
                Unlocked?.Invoke(this);
            }
        }
    }
}
