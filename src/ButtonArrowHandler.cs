/*
 * A clickable arrow that pulses in scale and steps the shared player-selection index left or
 * right, clamped to the list range. It then asks Core to swap the displayed character for the one
 * at the new index.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class ButtonArrowHandler : MonoBehaviour
{
    public enum ButtonState
    {
        Left,
        Right
    }

    public ButtonState CurButton;

    public void OnMouseDown()
    {
        Debug.Log("OnClick");
        // Grows to 1.1 over 0.2 s, then shrinks back to 1 over another 0.2 s.
        transform.DOScale(1.1f, 0.2f).OnComplete(() => { transform.DOScale(1, 0.2f); });
        switch (CurButton)
        {
            case ButtonState.Left:
                // From index 1 the test 0 <= 0 holds, so the result is 0 either way; the branch
                // only keeps the index from going negative.
                if (Core.Instance.CurIndexPlayer - 1 <= 0)
                {
                    Core.Instance.CurIndexPlayer = 0;
                }
                else
                {
                    Core.Instance.CurIndexPlayer--;
                }

                break;
            case ButtonState.Right:
                if (Core.Instance.CurIndexPlayer + 1 >= Core.Instance.PlayerMalePrefabs.Count)
                {
                    Core.Instance.CurIndexPlayer = Core.Instance.PlayerMalePrefabs.Count - 1;
                }
                else
                {
                    Core.Instance.CurIndexPlayer++;
                }

                break;
        }

        // Runs even when the index did not change, so a click at either end still replaces the
        // shown model.
        Core.Instance.GetPlayerForSelecting(Core.Instance.CurIndexPlayer, Core.Instance.CurGender);
    }
}
