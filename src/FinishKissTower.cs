/*
 * Runs the closing kiss scene. On a gender notification it shows the model opposite the chosen
 * gender. Once started, it counts down from the player's heart total, drives a UI bar and counter,
 * and eases the camera closer; at zero it posts GameWin. KissTrigger starts it through ActiveKiss
 * only while Core is in the Kiss phase. The listeners added in Start are removed in OnDestroy.
 */
using UnityEngine;

public class FinishKissTower : MonoBehaviour
{
    public Transform Male;
    public Transform Female;

    private Animator _animMale;
    private Animator _animFemale;

    public bool Kiss;
    public float TimerKiss;

    public void Start()
    {
        _animMale = Male.GetComponent<Animator>();
        GenericNotificationCenter<NotificationType, Notification>.AddListener(OnSetMale, NotificationType.SetMale);
        GenericNotificationCenter<NotificationType, Notification>.AddListener(OnSetFemale, NotificationType.SetFemale);
        _animFemale = Female.GetComponent<Animator>();
    }

    public void OnDestroy()
    {
        GenericNotificationCenter<NotificationType, Notification>.RemoveListener(OnSetMale, NotificationType.SetMale);
        GenericNotificationCenter<NotificationType, Notification>.RemoveListener(OnSetFemale,
            NotificationType.SetFemale);
    }

    /// <summary>
    /// Choosing female shows the male partner; OnSetMale does the reverse.
    /// </summary>
    private void OnSetFemale(Notification note)
    {
        Male.gameObject.SetActive(true);
        Female.gameObject.SetActive(false);
    }

    private void OnSetMale(Notification note)
    {
        Male.gameObject.SetActive(false);
        Female.gameObject.SetActive(true);
    }

    public void ActiveKiss()
    {
        _animMale.enabled = true;
        _animFemale.enabled = true;
        // Each heart buys one second of kiss; with 5 hearts the countdown runs 5 s.
        TimerKiss = Core.Instance.PlayerData.Heart;
        if (Core.Instance.PlayerGame)
        {
            Core.Instance.PlayerGame.Kiss();
        }

        Kiss = true;
    }

    private void Update()
    {
        if (Kiss)
        {
            TimerKiss -= Time.deltaTime;
            // The fill drops from 1 toward 0 as the timer drains; with Heart at 0 the countdown
            // ends on the first frame.
            UIManager.Instance.BarHearthWays.fillAmount = TimerKiss / Core.Instance.PlayerData.Heart;
            // The cast truncates, so 4.7 s left shows as 4.
            UIManager.Instance.CounterHearth.text = ((int) TimerKiss).ToString();

            // Each frame closes a share of the gap to distance 4 and height 1, a share
            // proportional to Time.deltaTime.
            UIManager.Instance.CompleteCameraController.distance =
                Mathf.Lerp(UIManager.Instance.CompleteCameraController.distance, 4, Time.deltaTime * 2);
            UIManager.Instance.CompleteCameraController.targetHeight =
                Mathf.Lerp(UIManager.Instance.CompleteCameraController.targetHeight, 1, Time.deltaTime * 2);

            // Clearing Kiss means GameWin is posted once for each ActiveKiss.
            if (TimerKiss <= 0)
            {
                GenericNotificationCenter<NotificationType, Notification>.Post(NotificationType.GameWin);
                Kiss = false;
                _animFemale.enabled = false;
                _animMale.enabled = false;
            }
        }
    }
}
