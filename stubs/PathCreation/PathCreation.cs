// A small replacement of Path Creator's core (namespace PathCreation), not Path Creator itself: written from
// what the example scripts call. Smooth cubic Bezier curves through waypoints, sampled into vertices.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathCreation
{
    /// <summary>
    /// Only xyz here; Path Creator's PathSpace also has xy and xz.
    /// </summary>
    public enum PathSpace { xyz }

    public enum EndOfPathInstruction { Loop, Reverse, Stop }

    /// <summary>One cubic segment between each pair of waypoints, tangents taken from the neighbours.</summary>
    public class BezierPath
    {
        internal readonly List<Vector3[]> segments = new List<Vector3[]>();

        public BezierPath(IEnumerable<Transform> transforms, bool isClosed, PathSpace space)
        {
            var p = transforms.Select(t => t.position).ToList();
            int n = p.Count;
            Vector3 At(int i) => isClosed ? p[(i % n + n) % n] : p[Math.Clamp(i, 0, n - 1)];
            for (int i = 0; i < (isClosed ? n : n - 1); i++)
                segments.Add(new[] { At(i), At(i) + (At(i + 1) - At(i - 1)) / 6, At(i + 1) - (At(i + 2) - At(i)) / 6, At(i + 1) });
        }
    }

    public class VertexPath
    {
        readonly List<Vector3> _points = new List<Vector3>();
        readonly List<float> _distances = new List<float>();

        public float length => _distances[^1];

        /// <summary>Vertices no further apart than spacing along each segment's control polygon.</summary>
        public VertexPath(BezierPath bezierPath, float spacing)
        {
            _points.Add(bezierPath.segments[0][0]);
            _distances.Add(0);
            foreach (var s in bezierPath.segments)
            {
                float polygon = Vector3.Distance(s[0], s[1]) + Vector3.Distance(s[1], s[2]) + Vector3.Distance(s[2], s[3]);
                int steps = Math.Max(1, Mathf.CeilToInt(polygon / spacing));
                for (int i = 1; i <= steps; i++)
                {
                    float t = (float)i / steps, u = 1 - t;
                    Vector3 point = u * u * u * s[0] + 3 * u * u * t * s[1] + 3 * u * t * t * s[2] + t * t * t * s[3];
                    _distances.Add(_distances[^1] + Vector3.Distance(_points[^1], point));
                    _points.Add(point);
                }
            }
        }

        public Vector3 GetPointAtDistance(float dst, EndOfPathInstruction endOfPathInstruction = EndOfPathInstruction.Loop)
        {
            int i = Locate(dst, endOfPathInstruction, out float t);
            return Vector3.Lerp(_points[i], _points[i + 1], t);
        }

        /// <summary>Faces along the path.</summary>
        public Quaternion GetRotationAtDistance(float dst, EndOfPathInstruction endOfPathInstruction = EndOfPathInstruction.Loop)
        {
            int i = Locate(dst, endOfPathInstruction, out _);
            // Uses the default up axis, whereas Path Creator's vertex path turns with its own
            // stored normals.
            return Quaternion.LookRotation(_points[i + 1] - _points[i]);
        }

        public float GetClosestDistanceAlongPath(Vector3 worldPoint)
        {
            float best = float.MaxValue, closest = 0;
            for (int i = 0; i + 1 < _points.Count; i++)
            {
                Vector3 a = _points[i], ab = _points[i + 1] - a;
                float t = ab.sqrMagnitude > 0 ? Mathf.Clamp01(Vector3.Dot(worldPoint - a, ab) / ab.sqrMagnitude) : 0;
                float d = Vector3.Distance(worldPoint, a + ab * t);
                if (d < best) (best, closest) = (d, Mathf.Lerp(_distances[i], _distances[i + 1], t));
            }

            return closest;
        }

        /// <summary>Loop wraps, Reverse goes back and forth, Stop holds at the ends.</summary>
        int Locate(float dst, EndOfPathInstruction instruction, out float t)
        {
            float len = length;
            dst = instruction switch
            {
                EndOfPathInstruction.Loop => (dst % len + len) % len,
                EndOfPathInstruction.Reverse => len - MathF.Abs((dst % (2 * len) + 2 * len) % (2 * len) - len),
                _ => Math.Clamp(dst, 0, len)
            };
            int i = 0;
            while (i + 2 < _points.Count && _distances[i + 1] < dst) i++;
            float span = _distances[i + 1] - _distances[i];
            t = span > 0 ? (dst - _distances[i]) / span : 0;
            return i;
        }
    }

    public class PathCreator : MonoBehaviour
    {
        BezierPath _bezierPath;
        public event Action pathUpdated;
        public VertexPath path { get; private set; }

        /// <summary>What Unity's editor sets: rebuilds the path and tells the listeners.</summary>
        public BezierPath bezierPath
        {
            get => _bezierPath;
            set
            {
                _bezierPath = value;
                path = new VertexPath(value, 0.3f);
                pathUpdated?.Invoke();
            }
        }
    }
}
