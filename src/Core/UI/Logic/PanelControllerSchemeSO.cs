/*
 * Asset that decides which PanelController subclass a panel gets, built from the shared base data.
 */
using UnityEngine;

namespace ElleLia.Core.UI.Logic
{
    public abstract class PanelControllerSchemeSO : ScriptableObject
    {
        public abstract PanelController CreatePanelController(ref PanelControllerBaseData p_baseData);
    }
}
