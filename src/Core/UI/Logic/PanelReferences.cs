using ElleLia.Core.UI.Data;
using UnityEngine;

namespace ElleLia.Core.UI.Logic
{
    /// <summary>On a panel's root: the scheme of its controller and its elements.</summary>
    public class PanelReferences : MonoBehaviour
    {
        [SerializeField] private PanelControllerSchemeSO _scheme;
        [SerializeField] private UiElement[] _panelElements;

        public PanelControllerSchemeSO Scheme => _scheme;
        public UiElement[] PanelElements => _panelElements;
    }
}
