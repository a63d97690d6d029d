/*
 * Takes over off-mesh link crossing from the NavMeshAgent on the same object. A coroutine started
 * from Start polls every frame. Whenever the agent stands on a link, it runs the mover coroutine
 * chosen by method, waits for it to end, then tells the agent the link is done so path following
 * resumes. The movers write transform.position directly. The straight mover goes at agent speed,
 * while the arc and curve movers run for a fixed duration and lift the position above the straight
 * line from start to end.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class AgentLinkMover : MonoBehaviour
{
    public OffMeshLinkMoveMethod method = OffMeshLinkMoveMethod.Parabola;
    public AnimationCurve curve = new AnimationCurve();

    IEnumerator Start()
    {
        NavMeshAgent agent = GetComponent<NavMeshAgent>();
        // With this off, the agent halts at each link and stays there until CompleteOffMeshLink is
        // called below, which is what lets this loop drive the crossing.
        agent.autoTraverseOffMeshLink = false;

        while (true)
        {
            if (agent.isOnOffMeshLink)
            {
                if (method == OffMeshLinkMoveMethod.NormalSpeed)
                    yield return StartCoroutine(NormalSpeed(agent));
                else if (method == OffMeshLinkMoveMethod.Parabola)
                    yield return StartCoroutine(Parabola(agent, 2.0f, 0.5f));
                else if (method == OffMeshLinkMoveMethod.Curve)
                    yield return StartCoroutine(Curve(agent, 0.5f));
                // Runs after the chosen mover finishes. If method matches none of the three
                // branches, the link is completed at once with no movement.
                agent.CompleteOffMeshLink();
            }

            yield return null;
        }
    }

    IEnumerator NormalSpeed(NavMeshAgent agent)
    {
        // baseOffset is added so the transform ends at the same height above the link end as the
        // agent keeps above the NavMesh.
        Vector3 endPos = agent.currentOffMeshLinkData.endPos + (Vector3.up * agent.baseOffset);
        // Exact equality can end the loop because MoveTowards lands exactly on the target once the
        // remaining distance fits in one step.
        while (agent.transform.position != endPos)
        {
            agent.transform.position = Vector3.MoveTowards(agent.transform.position, endPos, agent.speed * Time.deltaTime);
            yield return null;
        }
    }

    IEnumerator Parabola(NavMeshAgent agent, float height, float duration)
    {
        OffMeshLinkData data = agent.currentOffMeshLinkData;
        Vector3 startPos = agent.transform.position;
        Vector3 endPos = data.endPos + (Vector3.up * agent.baseOffset);
        float normalizedTime = 0.0f;
        while (normalizedTime < 1.0f)
        {
            // 4t(1-t) is 0 at both ends and 1 at t=0.5, so the peak lift equals height; with
            // height 2 the midpoint sits 2 units above the straight line.
            float yOffset = height * 4.0f * (normalizedTime - normalizedTime * normalizedTime);
            agent.transform.position = Vector3.Lerp(startPos, endPos, normalizedTime) + yOffset * Vector3.up;
            // With duration 0.5 the crossing takes about half a second. The last position written
            // uses a t below 1, so the transform can stop short of endPos until
            // CompleteOffMeshLink runs.
            normalizedTime += Time.deltaTime / duration;
            yield return null;
        }
    }

    IEnumerator Curve(NavMeshAgent agent, float duration)
    {
        OffMeshLinkData data = agent.currentOffMeshLinkData;
        Vector3 startPos = agent.transform.position;
        Vector3 endPos = data.endPos + (Vector3.up * agent.baseOffset);
        float normalizedTime = 0.0f;
        while (normalizedTime < 1.0f)
        {
            // The curve gives the lift for each normalized time in 0..1; a curve with no keys adds
            // no height.
            float yOffset = curve.Evaluate(normalizedTime);
            agent.transform.position = Vector3.Lerp(startPos, endPos, normalizedTime) + yOffset * Vector3.up;
            normalizedTime += Time.deltaTime / duration;
            yield return null;
        }
    }
}
