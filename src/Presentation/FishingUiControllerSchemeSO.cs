/*
 * A menu-creatable panel scheme asset that builds a FishingUiController, passing the base panel
 * data through by reference.
 */
using ElleLia.Core.UI.Logic;
using UnityEngine;

namespace ElleLia.VF.Fauna.Presentation
{
    [CreateAssetMenu(menuName = "UI/Gameplay/HUD/Fishing UI")]
    public class FishingUiControllerSchemeSO : PanelControllerSchemeSO
    {
        public override PanelController CreatePanelController(ref PanelControllerBaseData p_baseData)
        {
            return new FishingUiController(ref p_baseData);
        }
    }
}
