/*
 * Builds a closed Bezier path through the waypoints once in Start and samples it into a vertex
 * path. Each frame it then moves this object along that path by distance, wrapping back to the
 * start at the end.
 */
using UnityEngine;

namespace PathCreation.Examples {
    // Example of creating a path at runtime from a set of waypoints.
    [RequireComponent(typeof(TrailRenderer))]
    public class GeneratePathExample : MonoBehaviour {
        public float speed = 8;
        public Transform[] waypoints;
        float dstTravelled;
        VertexPath path;

        void Start () {
            // With no waypoints the path stays null, so Update leaves the object where it is.
            if (waypoints.Length > 0) {
                BezierPath bezierPath = new BezierPath (waypoints, true, PathSpace.xyz);
                path = new VertexPath (bezierPath, 0.3f);
            }
        }

        void Update () {
            if (path != null) {
                dstTravelled += speed * Time.deltaTime;
                transform.position = path.GetPointAtDistance (dstTravelled, EndOfPathInstruction.Loop);
            }
        }

    }
}
