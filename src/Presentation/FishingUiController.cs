/*
 * Panel that shows the hold-to-change-mode progress while the player has a fish on the spear.
 * OnStart resolves the input manager and the player's FishingPlayerManager, then finds the canvas
 * and fill image in the second panel element and starts them hidden. Each OnUpdate reads the
 * gameplay hold-interaction progress, fades the canvas in and fills the image from it. It hides
 * both once the hold completes or when no fish is on the spear.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Input.Logic;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Fauna.Logic;
using UnityEngine;
using UnityEngine.UI;

namespace ElleLia.VF.Fauna.Presentation
{
    public class FishingUiController : PanelController
    {
        // Change Mode
        private CanvasGroup _changeModeCanvas;
        private Image _changeModeProgress;
        private IInputSceneManager _inputSceneManager;
        private FishingPlayerManager _fishingPlayerManager;

        public FishingUiController(ref PanelControllerBaseData p_baseData)
            : base(ref p_baseData)
        {
        }

        public override void OnStart()
        {
            _inputSceneManager = SceneContainer.GetElement<IInputSceneManager>();
            _fishingPlayerManager = SceneContainer.Project.Player.GetElement<FishingPlayerManager>();

            _changeModeCanvas = PanelReferences.PanelElements[1].GetReference<CanvasGroup>("Progress_Canvas");
            _changeModeProgress = PanelReferences.PanelElements[1].GetReference<Image>("Progress");
            _changeModeCanvas.alpha = 0;
            _changeModeProgress.fillAmount = 0f;
            
            // Each toggle of the fish-on-spear state passes the new mode straight to
            // ShowHidePanel.
            _fishingPlayerManager.OnToggledFishOnSpear += mode => ShowHidePanel(mode);
        }

        public override void OnUpdate()
        {
            if(_fishingPlayerManager.HasFishOnSpear)
            {
                var holdProgress = _inputSceneManager.GameplayInputLayout.HoldInteraction.CurrentHoldProgress;
                
                // The canvas fades in over the first eighth of the hold. For example, progress
                // 0.0625 gives alpha 0.5, and from 0.125 on the alpha stays at 1.
                var alpha = Mathf.Lerp(0, 1, Mathf.Clamp01(holdProgress / 0.125f));
                
                _changeModeCanvas.alpha = alpha;
                _changeModeProgress.fillAmount = holdProgress;
                
                // Once the hold reaches 1, the fill and alpha that were just set are reset to zero
                // in the same frame, so the finished bar does not stay visible.
                if(holdProgress >= 1) {
                    _changeModeProgress.fillAmount = 0;
                    _changeModeCanvas.alpha = 0;
                }
            }
            else
            {
                // Only the alpha is reset here, so the fill keeps its last value until the next
                // hold updates it.
                _changeModeCanvas.alpha = 0;
            }
        }
    }
}
