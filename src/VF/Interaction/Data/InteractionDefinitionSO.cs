using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Interaction.Data
{
    /// <summary>A kind of interaction: the name of its input action and the text shown for it.</summary>
    public class InteractionDefinitionSO : DatabaseElementSO
    {
        [SerializeField] private string _input;
        [SerializeField] private string _interactionText;

        public string Input => _input;

        public string GetInteractionText() => _interactionText;
    }
}
