using System;
using UnityEngine;

namespace PathCreation.Examples {
    // A path creator must implement this PathSceneTool class if it wants to take
    // advantage of the automatic subscribing to path creation/editing events.
    // See the PathPlacer example script for how to implement a basic tool.

    [ExecuteInEditMode]
    public abstract class PathSceneTool : MonoBehaviour {

        public bool autoUpdate = true;
        public PathCreator pathCreator;
        public event Action onDestroyed;

        /// <summary>
        /// Throws if pathCreator is unassigned, so subclasses check it before use.
        /// </summary>
        protected VertexPath path {
            get {
                return pathCreator.path;
            }
        }

        /// <summary>
        /// Regenerates unconditionally. autoUpdate is not consulted here.
        /// </summary>
        public void TriggerUpdate () {
            PathUpdated ();
        }

        protected abstract void PathUpdated ();

        /// <summary>
        /// Overrides must call base, or onDestroyed subscribers are never told.
        /// </summary>
        protected virtual void OnDestroy () {
            if (onDestroyed != null) {
                onDestroyed ();
            }
        }
    }
}
