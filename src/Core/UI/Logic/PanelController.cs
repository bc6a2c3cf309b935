/*
 * Gives UI panel logic the scene container and the panel's references. Subclasses get start and
 * per-frame update hooks, and visibility is the panel GameObject's active flag.
 */
using ElleLia.Core.Architecture.Data;

namespace ElleLia.Core.UI.Logic
{
    public struct PanelControllerBaseData
    {
        public ISceneContainer SceneContainer;
        public PanelReferences PanelReferences;
    }

    /// <summary>The logic of a UI panel.</summary>
    public abstract class PanelController
    {
        public ISceneContainer SceneContainer { get; }
        public PanelReferences PanelReferences { get; }
        /// <summary>
        /// Uses the object's own active flag, so a panel under an inactive parent still reports as
        /// shown.
        /// </summary>
        public bool IsShown => PanelReferences.gameObject.activeSelf;

        protected PanelController(ref PanelControllerBaseData p_baseData)
        {
            SceneContainer = p_baseData.SceneContainer;
            PanelReferences = p_baseData.PanelReferences;
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnUpdate()
        {
        }

        protected void ShowHidePanel(bool p_show) => PanelReferences.gameObject.SetActive(p_show);
    }
}
