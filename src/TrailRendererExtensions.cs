/*
 * Clears a TrailRenderer by setting its time to zero for one frame and then restoring it, so no
 * old trail segments stay behind.
 */
using System.Collections;
using UnityEngine;

namespace ZENVOVIK
{
    public static class TrailRendererExtensions
    {
        public static void ResetTrail(this TrailRenderer trail, MonoBehaviour instance)
        {
            // The coroutine runs on the given MonoBehaviour. If that behaviour is disabled before
            // the next frame, the trail keeps a time of 0.
            instance.StartCoroutine(ResetTrailCoroutine(trail));
        }

        static IEnumerator ResetTrailCoroutine(TrailRenderer trail)
        {
            float trailTime = trail.time;
            trail.time = 0;
            yield return 0;
            trail.time = trailTime;
        }
    }
}
