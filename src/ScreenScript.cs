/*
 * Animates a screen in and out with DOTween around the position it had at Awake. On hide, it waits
 * OUT_ANIMATION_TIME before destroying or deactivating the screen. isHiding is true from the start
 * of a hide until it ends or the screen is shown again, so callers can tell a closing screen from
 * an open one. Hiding a screen that is already inactive skips the animation and destroys it at
 * once, unless isAvoidDestroy is set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Every main menu screen carries one: it tells its ScreenType and plays its show and hide
/// animation. A hidden screen is destroyed, or only deactivated when isAvoidDestroy is set.
/// </summary>
public class ScreenScript : MonoBehaviour
{
    public ScreenType screenType;
    public AnimationDirection animationDirection;

    private bool isHiding = false;
    private Vector3 showPosition;

    private void Awake()
    {
        // Captured once, so slides always return to this spot even if the screen is moved later.
        showPosition = transform.position;
    }

    public int GetScreenType()
    {
        return (int)screenType;
    }

    public bool IsHiding()
    {
        return isHiding;
    }

    public void ToggleScreen(bool isShow, bool isAvoidDestroy = false)
    {
        if (isShow)
        {
            isHiding = false;
            gameObject.SetActive(true);
            PlayAnimation(true, GameConstants.IN_ANIMATION_TIME);
        }
        else if (gameObject.activeInHierarchy)
        {
            // Set before the coroutine starts, so IsHiding reports the screen as closing during
            // the out animation.
            isHiding = true;
            PlayAnimation(false, GameConstants.OUT_ANIMATION_TIME);
            StartCoroutine(WaitAndHide(isAvoidDestroy));
        }
        else if (!isAvoidDestroy)
        {
            // An inactive object cannot run a coroutine, so it is destroyed without animation.
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// LEFT, RIGHT, TOP and BOTTOM slide the screen in from that side of the screen and out to it.
    /// </summary>
    void PlayAnimation(bool isShow, float duration)
    {
        Vector3 offset = Vector3.zero;
        switch (animationDirection)
        {
            case AnimationDirection.HIDE:
                return;
            case AnimationDirection.SCALE:
                // The start scale is set first: showing grows from zero, and hiding shrinks from
                // one.
                transform.localScale = isShow ? Vector3.zero : Vector3.one;
                transform.DOScale(isShow ? Vector3.one : Vector3.zero, duration);
                return;
            case AnimationDirection.FADE:
                // FADE needs an Image on the same object and fades only that Image's alpha.
                Image image = GetComponent<Image>();
                image.color = new Color(image.color.r, image.color.g, image.color.b, isShow ? 0 : 1);
                image.DOFade(isShow ? 1 : 0, duration);
                return;
            case AnimationDirection.LEFT:
                offset = new Vector3(-Screen.width, 0, 0);
                break;
            case AnimationDirection.RIGHT:
                offset = new Vector3(Screen.width, 0, 0);
                break;
            case AnimationDirection.TOP:
                offset = new Vector3(0, Screen.height, 0);
                break;
            case AnimationDirection.BOTTOM:
                offset = new Vector3(0, -Screen.height, 0);
                break;
        }

        // Example for LEFT at a width of 1080: showing starts 1080 to the left of showPosition and
        // moves to it, while hiding moves from showPosition out to that point. A direction not in
        // the switch keeps a zero offset and does not move.
        transform.position = isShow ? showPosition + offset : showPosition;
        transform.DOMove(isShow ? showPosition : showPosition + offset, duration);
    }

    IEnumerator WaitAndHide(bool isAvoidDestroy)
    {
        yield return new WaitForSeconds(GameConstants.OUT_ANIMATION_TIME);

        if (isAvoidDestroy)
        {
            // Cleared because the object stays alive and may be shown again.
            isHiding = false;
            gameObject.SetActive(false);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
