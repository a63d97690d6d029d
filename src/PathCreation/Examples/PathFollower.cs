using UnityEngine;

namespace PathCreation.Examples {
    // Moves along a path at constant speed.
    // Depending on the end of path instruction, will either loop, reverse, or stop at the end of the path.
    public class PathFollower : MonoBehaviour {
        public PathCreator pathCreator;
        public EndOfPathInstruction endOfPathInstruction;
        public float speed = 5;
        /// <summary>
        /// Grows without limit. endOfPathInstruction decides whether the position loops, reverses
        /// or stops.
        /// </summary>
        float distanceTravelled;

        void Start () {
            // Subscribes only if the creator is set at Start. A creator assigned later still
            // drives Update but sends no path change events here.
            if (pathCreator != null) {
                // Subscribed to the pathUpdated event so that we're notified if the path changes during the game
                pathCreator.pathUpdated += OnPathChanged;
            }
        }

        void OnDestroy () {
            if (pathCreator != null) {
                pathCreator.pathUpdated -= OnPathChanged;
            }
        }

        void Update () {
            if (pathCreator != null) {
                distanceTravelled += speed * Time.deltaTime;
                // At speed 5 and 60 fps the follower advances about 0.083 units per frame.
                transform.position = pathCreator.path.GetPointAtDistance (distanceTravelled, endOfPathInstruction);
                transform.rotation = pathCreator.path.GetRotationAtDistance (distanceTravelled, endOfPathInstruction);
            }
        }

        // If the path changes during the game, update the distance travelled so that the follower's position on the new path
        // is as close as possible to its position on the old path
        void OnPathChanged () {
            // Without this, the follower would keep its old distance and jump to a different spot
            // on the reshaped path.
            distanceTravelled = pathCreator.path.GetClosestDistanceAlongPath (transform.position);
        }
    }
}
