using UnityEngine;

namespace PathCreation.Examples {
    // Example of how to create a tool for editing a path.
    // This example shows how to create a tool that repositions all placed objects to a new spacing.
    // It works by first deleting all objects, and then spawning in new ones according to the current settings.

    [ExecuteInEditMode]
    public class PathPlacer : PathSceneTool {
        public GameObject prefab;
        public GameObject holder;
        public float spacing = 3;

        const float minSpacing = .1f;

        void Generate () {
            if (pathCreator != null && prefab != null && holder != null) {
                // Clearing first keeps regeneration from stacking duplicate copies.
                DestroyObjects ();

                VertexPath path = pathCreator.path;

                // The clamp keeps the loop finite. A spacing of 0 or below would never advance
                // dst.
                spacing = Mathf.Max (minSpacing, spacing);
                float dst = 0;

                // The end is exclusive: length 10 with spacing 3 places objects at 0, 3, 6 and 9.
                while (dst < path.length) {
                    Vector3 point = path.GetPointAtDistance (dst);
                    Quaternion rot = path.GetRotationAtDistance (dst);
                    Instantiate (prefab, point, rot, holder.transform);
                    dst += spacing;
                }
            }
        }

        void DestroyObjects () {
            int numChildren = holder.transform.childCount;
            // Goes backwards because immediate destruction shifts the indices of the remaining
            // children.
            for (int i = numChildren - 1; i >= 0; i--) {
                DestroyImmediate (holder.transform.GetChild (i).gameObject, false);
            }
        }

        protected override void PathUpdated () {
            if (pathCreator != null) {
                Generate ();
            }
        }
    }
}
