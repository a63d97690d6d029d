/// <summary>
/// How AgentLinkMover crosses a link; Teleport has no branch there, so the link completes at once.
/// </summary>
public enum OffMeshLinkMoveMethod
{
    Teleport,
    NormalSpeed,
    Parabola,
    Curve
}
