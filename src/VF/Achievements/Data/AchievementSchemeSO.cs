/*
 * Asset for one achievement that builds its controller. It packs the scene container and itself
 * into the args, so subclasses only need to choose the controller type.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Achievements.Logic;
using UnityEngine;

namespace ElleLia.VF.Achievements.Data
{
    public abstract class AchievementSchemeSO : ScriptableObject
    {
        public AchievementController CreateController(ISceneContainer p_container) =>
            OnCreateController(new AchievementControllerArgs(p_container, this));

        protected abstract AchievementController OnCreateController(AchievementControllerArgs p_args);
    }
}
