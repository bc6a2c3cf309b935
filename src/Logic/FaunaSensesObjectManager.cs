/*
 * Owns one sight controller and one hearing controller for an object container. The constructor
 * builds both around the container's transform and the same config asset. TickElement updates both
 * on each tick, which refreshes the sight ranges and angles from the config.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Fauna.Data;

namespace ElleLia.VF.Fauna.Logic
{
    public class FaunaSensesObjectManager : LogicManager<IObjectContainer>, IFaunaSensesObjectManager
    {
        public FaunaSightController SightController => _sightSenseController;
        public FaunaHearingController HearingController => _hearingSenseController;

        private readonly FaunaSensesObjectConfigSO _config;
        
        private FaunaSightController _sightSenseController;
        private FaunaHearingController _hearingSenseController;

        public FaunaSensesObjectManager(IObjectContainer p_container, FaunaSensesObjectConfigSO p_config) : base(p_container)
        {
            _config = p_config;
            
            // The controllers keep the transform rather than a position, so they read the object's
            // current pose when they are queried.
            _sightSenseController = new FaunaSightController(Container.GameObject.transform, _config);
            _hearingSenseController = new FaunaHearingController(Container.GameObject.transform, _config);
        }
        
        public void TickElement()
        {
            _sightSenseController.Update();
            _hearingSenseController.Update();
        }
    }
}
