/*
 * Base for trigger assets: subclasses hook game events in Initialize and call Trigger, which
 * raises OnTriggered; Dispose removes every OnTriggered listener.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Tutorial.Data
{
    public abstract class TutorialEntryTriggerSO : ScriptableObject
    {
        public event System.Action OnTriggered;

        public void Trigger() => OnTriggered?.Invoke();
        internal virtual void Initialize(IObjectContainer p_playerContainer) { }

        internal virtual void Dispose() => OnTriggered = null;
    }
}
