/*
 * Moves the object along its forward axis at a fixed speed and reports each step to
 * GameController. It stops on a CoolDown trigger or, when limited, once it has walked past
 * _maxDist. On the trigger it glides to the last level part's finish camera point over one second,
 * then fires the princess Kiss trigger.
 */
using DG.Tweening;
using UnityEngine;

public class GoForward : MonoBehaviour
{
    [SerializeField] private float _speed;
    [SerializeField] private bool _limited;
    [SerializeField] private float _maxDist;
    private bool _hit;
    private float _walked;

    private void Start()
    {
    }

    private void Update()
    {
        if (_hit) return;
        // The check comes before the step, so the walked total can exceed _maxDist by up to one
        // frame's step.
        if (_limited && _walked > _maxDist) return;
        var step = transform.forward * _speed * Time.deltaTime;
        // Needs GameController.instance, which GameController sets in its Awake.
        GameController.instance.ReportMove(step.magnitude);
        transform.position += step;
        _walked += step.magnitude;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "CoolDown")
        {
            _hit = true;

            var lastPart = GameController.instance.last;
            transform.DOMove(lastPart.camFinish.position, 1).OnComplete(() => { lastPart.princessAnimator.SetTrigger("Kiss"); });
        }
    }
}
