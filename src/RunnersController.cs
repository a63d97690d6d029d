using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Every runner, AI and player: follows the level's targets in order once the race starts.
/// </summary>
public class RunnersController : MonoBehaviour
{
    public NavMeshAgent Agent;
    public SwipeMove SwipeMove;
    public Animator Animator;
    public Text NameLabel;
    public bool IsPlayer;
    public Transform _target;

    public float ReachDistance = 0.5f;

    private void Start()
    {
        GenericNotificationCenter<NotificationType, Notification>.AddListener(OnGameStart, NotificationType.GameStart);
        GenericNotificationCenter<NotificationType, Notification>.AddListener(OnGameOver, NotificationType.GameOver);
    }

    private void OnDestroy()
    {
        GenericNotificationCenter<NotificationType, Notification>.RemoveListener(OnGameStart, NotificationType.GameStart);
        GenericNotificationCenter<NotificationType, Notification>.RemoveListener(OnGameOver, NotificationType.GameOver);
    }

    private void OnGameStart(Notification note)
    {
        // The menu preview has no target, so it stays where it is.
        if (_target != null)
        {
            Move();
        }
    }

    private void OnGameOver(Notification note)
    {
        Agent.enabled = false;
        ResetAnimation();
    }

    public void SetTarget(Transform target)
    {
        _target = target;
    }

    public void Move()
    {
        Agent.enabled = true;
        Agent.SetDestination(_target.position);
        Animator.SetBool("Run", true);
    }

    public void Kiss()
    {
        Animator.SetTrigger("Kiss");
    }

    public void ResetAnimation()
    {
        Animator.SetBool("Run", false);
    }

    /// <summary>
    /// Shows the typed name; the GameObject keeps its own name, which the roller trigger matches.
    /// </summary>
    public void SetPlayer(string name)
    {
        NameLabel.text = name;
    }

    private void Update()
    {
        if (_target == null || !Agent.enabled || Agent.isOnOffMeshLink ||
            Vector3.Distance(transform.position, _target.position) > ReachDistance)
        {
            return;
        }

        var targets = LevelManager.Instance.CurLevel.LevelTargets.ListLevelTargets;
        int index = targets.IndexOf(_target);
        if (index + 1 < targets.Count)
        {
            SetTarget(targets[index + 1]);
            Move();
            return;
        }

        _target = null;
        Agent.enabled = false;
        ResetAnimation();
        // The player's own finish is FinishTrigger's; an AI runner here first has won the race.
        if (!IsPlayer && Core.Instance.IsGameMode == Core.StateModeGame.IsGameMode)
        {
            GenericNotificationCenter<NotificationType, Notification>.Post(NotificationType.GameOver);
        }
    }
}
