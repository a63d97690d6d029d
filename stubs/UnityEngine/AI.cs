// A plain stand-in of the Unity engine (not Unity): agents that walk straight to their destination (there is no navmesh) and off-mesh links.
namespace UnityEngine.AI
{
    public struct OffMeshLinkData
    {
        public Vector3 startPos, endPos;
    }

    /// <summary>A gap across the whole track: an agent walking over the line through startTransform goes onto it.</summary>
    public class OffMeshLink : Behaviour
    {
        public Transform startTransform, endTransform;
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float baseOffset;
        public bool autoTraverseOffMeshLink = true;
        Vector3? _destination;

        public bool isOnOffMeshLink { get; private set; }
        public OffMeshLinkData currentOffMeshLinkData { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            _destination = target;
            return true;
        }

        public void CompleteOffMeshLink()
        {
            if (!isOnOffMeshLink) return;
            isOnOffMeshLink = false;
            transform.position = currentOffMeshLinkData.endPos + Vector3.up * baseOffset;
        }

        /// <summary>Walks toward the destination at speed, facing where it walks.</summary>
        internal void Step(float deltaTime, OffMeshLink[] links)
        {
            // A disabled agent leaves any link it was on, as Unity puts a re-enabled agent back on the mesh.
            if (!enabled) isOnOffMeshLink = false;
            if (!enabled || isOnOffMeshLink || _destination is not Vector3 d) return;
            Vector3 from = transform.position, to = new Vector3(d.x, from.y, d.z);
            if (to == from) return;
            transform.rotation = Quaternion.LookRotation(to - from);
            Vector3 next = Vector3.MoveTowards(from, to, speed * deltaTime);
            foreach (var link in links)
            {
                Vector3 start = link.startTransform.position, gap = link.endTransform.position - start, along = gap;
                along.y = 0;
                along = along.normalized;
                float before = Vector3.Dot(from - start, along), after = Vector3.Dot(next - start, along);
                if (before >= 0 || after < 0) continue;
                Vector3 onLine = next - along * after - Vector3.up * baseOffset;
                currentOffMeshLinkData = new OffMeshLinkData { startPos = onLine, endPos = onLine + gap };
                isOnOffMeshLink = true;
                transform.position = onLine + Vector3.up * baseOffset;
                if (autoTraverseOffMeshLink) CompleteOffMeshLink();
                return;
            }

            transform.position = next;
        }
    }
}
