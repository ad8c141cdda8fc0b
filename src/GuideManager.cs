/*
 * Drives a paged guide screen by matching the scrollbar's value against the page positions in
 * scrollBarValues and leaving only the matching marker in indications active. Start hooks the
 * listener, jumps to page 0 and then pushes two values through it. currentIndex is shared with
 * ShowThisTab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuideManager : MonoBehaviour
{
    public ScrollRect myScrollRect;
    public Scrollbar scrollbar;

    public List<GameObject> indications;

    public List<float> scrollBarValues;

    int currentIndex;

    public float offset = 0.05f;
    public float transitionTime = 0.2f;

    private void Start()
    {
        scrollbar.onValueChanged.AddListener(ListenerMethod);
        ShowThisTab(0);
        // ShowThisTab sets currentIndex without toggling any marker, and a call that resolves to
        // the current index does nothing, so these calls are what can switch the markers on.
        ListenerMethod(0.9f);
        ListenerMethod(1f);
    }
    public void ListenerMethod(float value)
    {
        ShowIndications(value);
    }

    void ShowIndications(float value)
    {
        // Any value at or below the last entry selects the last marker; for example, with a last
        // entry of 0.1, a value of 0.05 picks it.
        if (value <= scrollBarValues[scrollBarValues.Count - 1])
        {
            ActiveThisIndicator(indications.Count - 1);
            return;
        }
        for (int a = 0; a < scrollBarValues.Count - 1; a++)
        {
            // Compares the passed value within about 0.01; between pages no marker changes.
            if (CloseEnoughForMe(value, scrollBarValues[a], 0.00999999977648258))
            {
                ActiveThisIndicator(a);
                return;
            }
        }
    }

    void ActiveThisIndicator(int index)
    {
        // Returning here leaves the markers untouched while the page is unchanged.
        if (currentIndex == index)
        {
            return;
        }
        currentIndex = index;
        for (int a = 0; a < indications.Count; a++)
        {
            indications[a].SetActive(a == index);
        }
    }

    private static bool CloseEnoughForMe(double value1, double value2, double acceptableDifference)
    {
        return (Math.Abs(value1 - value2) <= acceptableDifference);
    }

    public void ShowThisTab(int index)
    {
        scrollbar.value = scrollBarValues[index];
        currentIndex = index;
    }

    public void OnClickOnClose()
    {
        MainMenuController.instance.DestroyOldScreens(ScreenType.HOW_TO_PLAY, true, false);
    }
}
