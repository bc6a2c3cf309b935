/*
 * A database asset whose elements are interaction definitions.
 */
using ElleLia.Core.Architecture.Data;

namespace ElleLia.VF.Interaction.Data
{
    public class InteractionsDatabaseSO : DatabaseSO<InteractionDefinitionSO>
    {
    }
}
