/*
 * Each time the object is enabled, moves a coin from its parent's origin to target over
 * timeToTarget seconds. It then deactivates the coin and invokes OnFlightFinished.
 */
using UnityEngine;

namespace UI
{
    public class FlyingCoin : MonoBehaviour
    {
        public delegate void OnFlightFinishedDelegate();

        [Tooltip("Target the coin shoud reach.")]
        public Transform target;
        [Tooltip("Time in seconds the coin shoud reach the target position.")]
        public float timeToTarget = 1f;

        public OnFlightFinishedDelegate OnFlightFinished;

        Vector3 startPosition;
        float startTime;

        private void OnEnable()
        {
            // Resetting the local position on every enable starts each flight from the same spot,
            // so the coin is reused just by enabling it again.
            transform.localPosition = Vector3.zero;
            startPosition = transform.position;
            startTime = Time.time;
        }

        private void Update()
        {
            var fraction = (Time.time - startTime) / timeToTarget;
            transform.position = Vector3.Lerp(startPosition, target.position, fraction);

            if (TargetReached())
            {
                gameObject.SetActive(false);

                if (OnFlightFinished != null)
                {
                    OnFlightFinished();
                }
            }
        }

        private bool TargetReached()
        {
            // Lerp stops at the target, so this threshold is met by the time the fraction reaches
            // 1; with timeToTarget 1 that is one second.
            return Vector3.Distance(transform.position, target.position) < 0.2f;
        }
    }
}
