// Stand-in for GameCreator.Runtime.VisualScripting and .Behavior (Game Creator): instructions, conditions, actions, processor.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GameCreator.Runtime.Common;
using UnityEngine;

namespace GameCreator.Runtime.VisualScripting
{
    [Serializable]
    public abstract class Instruction
    {
        public virtual string Title => GetType().Name;

        protected static Task DefaultResult => Task.CompletedTask;

        /// <summary>Runs the instruction; its awaits resume inline in Host.Step, as on Unity's main thread.</summary>
        public Task Schedule(Args p_args)
        {
            var context = System.Threading.SynchronizationContext.Current;
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                return Run(p_args);
            }
            finally
            {
                System.Threading.SynchronizationContext.SetSynchronizationContext(context);
            }
        }

        protected abstract Task Run(Args p_args);

        protected Task Time(float p_seconds) => Host.WaitSeconds(p_seconds);
    }

    [Serializable]
    public abstract class Condition
    {
        protected virtual string Summary => GetType().Name;

        public bool Check(Args p_args) => Run(p_args);

        protected abstract bool Run(Args p_args);
    }

    /// <summary>Runs its instructions in order, each after the previous one is done.</summary>
    public class Actions : MonoBehaviour
    {
        [SerializeReference] private List<Instruction> _instructions = new();

        public async Task Run(Args p_args)
        {
            foreach (var instruction in _instructions)
            {
                await instruction.Schedule(p_args);
            }
        }
    }
}

namespace GameCreator.Runtime.Behavior
{
    /// <summary>Runs a behavior graph in Game Creator; here it only holds the graph's parameters.</summary>
    public class Processor : MonoBehaviour
    {
        [SerializeField] private RuntimeData _runtimeData = new();

        public RuntimeData RuntimeData => _runtimeData;
    }

    [Serializable]
    public class RuntimeData
    {
        [SerializeField] private List<string> _names = new();
        [SerializeReference] private List<object> _values = new();

        public object GetParameter(string p_name)
        {
            var index = _names.IndexOf(p_name);
            return index < 0 ? null : _values[index];
        }

        public void SetParameter(string p_name, object p_value)
        {
            var index = _names.IndexOf(p_name);
            if (index < 0)
            {
                _names.Add(p_name);
                _values.Add(p_value);
            }
            else
            {
                _values[index] = p_value;
            }
        }
    }
}
