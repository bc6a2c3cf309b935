/*
 * Decides whether a sound at a world position reaches this fauna. A crouching source is never
 * heard; any other source counts when it is within a hearing distance that Update copies from the
 * senses config. Update must run first, because until then the distance is zero.
 */
using UnityEngine;

namespace ElleLia.VF.Fauna.Logic
{
    public class FaunaHearingController
    {
        private readonly Transform _transform;
        private readonly Data.FaunaSensesObjectConfigSO _config;

        private float _hearingDistance;

        public FaunaHearingController(Transform p_transform, Data.FaunaSensesObjectConfigSO p_config)
        {
            _transform = p_transform;
            _config = p_config;
        }
    
        /// <summary>
        /// A crouching predator is never heard.
        /// </summary>
        public bool IsHeard(Vector3 p_position, bool p_isCrouching = false)
        {
            if (p_isCrouching)
                return false;
        
            var distance = Vector3.Distance(_transform.position, p_position);

            // The test is inclusive, so a source exactly at the hearing distance is heard.
            return distance <= _hearingDistance;
        }

        public void Update()
        {
            _hearingDistance = _config.HearingDistance;
        }
    }
}
