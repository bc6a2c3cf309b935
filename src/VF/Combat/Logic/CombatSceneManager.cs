/*
 * Holds the combat config handed over by its installer and exposes it to anything that can resolve
 * the scene's combat manager.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Combat.Data;

namespace ElleLia.VF.Combat.Logic
{
    public interface ICombatSceneManager
    {
        CombatConfigSO Config { get; }
    }

    /// <summary>
    /// Gives the scene's combat config.
    /// </summary>
    public class CombatSceneManager : LogicManager<ISceneContainer>, ICombatSceneManager
    {
        public CombatConfigSO Config { get; }

        public CombatSceneManager(ISceneContainer p_container, CombatConfigSO p_config) : base(p_container)
        {
            Config = p_config;
        }
    }
}
