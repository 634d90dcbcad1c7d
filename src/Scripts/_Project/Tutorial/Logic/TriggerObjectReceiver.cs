/*
 * Forwards the Unity physics trigger callbacks this GameObject receives as C# events, so other
 * objects can react to enter, exit and per-frame stay contacts without their own MonoBehaviour.
 */
using System;
using UnityEngine;

namespace ElleLia.VF.Tutorial.Logic
{
    public class TriggerObjectReceiver : MonoBehaviour
    {
        public event Action<Collider> OnTriggerEntered;
        public event Action<Collider> OnTriggerExited;
        public event Action<Collider> OnTriggerStayed;

        private void OnTriggerEnter(Collider p_collider)
        {
            OnTriggerEntered?.Invoke(p_collider);
        }

        private void OnTriggerExit(Collider p_collider)
        {
            OnTriggerExited?.Invoke(p_collider);
        }

        private void OnTriggerStay(Collider p_collider)
        {
            OnTriggerStayed?.Invoke(p_collider);
        }
    }
}
