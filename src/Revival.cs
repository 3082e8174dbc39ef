/*
 * Drains a fill image from full to empty over five seconds while enabled, then closes the popup
 * once; disabling resets it to full.
 */
using UnityEngine;
using UnityEngine.UI;

public class Revival : MonoBehaviour
{
    public Image full;

    private bool isOpened;
    private float fillAmount = 1;

    void OnEnable()
    {
        isOpened = true;
    }

    void Update()
    {
        if (isOpened)
            fillAmount -= Time.deltaTime / 5;

        full.fillAmount = fillAmount;

        if (fillAmount < 0 && isOpened)
        {
            isOpened = false;
            Notification.Notify.ClosePopUp();
        }
    }

    void OnDisable()
    {
        isOpened = false;
        full.fillAmount = 1;
        fillAmount = 1;
    }
}
