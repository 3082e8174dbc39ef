/*
 * Shows a pop-up the first time each app version starts, then closes it with a reverse animation
 * that can grant free coins. Start first hides everything, then checks a PlayerPrefs key built
 * from "NEW_UPDATE" plus Application.version. If that key is unset, Start sets it, marks
 * GlobalData.newUpdatePending and opens the pop-up. Opening and closing each run two coroutines
 * side by side: a scale pop on componentRect that overshoots to 1.2, and an alpha fade on the
 * black layer and light images. The static flag and Instance let other code query or drive the
 * pop-up.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class NewUpdate : MonoBehaviour
{
    [SerializeField] private Text UITitle;
    [SerializeField] private Text UIMessage;
    [SerializeField] private GameObject components;
    [SerializeField] private RectTransform componentRect;
    [SerializeField] private GameObject giftBox;
    [SerializeField] private GameObject background;
    [SerializeField] private Image blackLayerRend;
    [SerializeField] private Image lightRend;
    [SerializeField] private int freeCoins;
    public static bool isNotificationPopUpOpen;

    public Color invisibleColor = new Color(0, 0, 0, 0);
    public Color visibleColor = new Color(1, 1, 1, 1);
    private Vector3 zeroScale = Vector3.zero;
    private Vector3 oneScale = Vector3.one;

    public static NewUpdate Instance = null;
    private void Awake()
    {
        // Only the first instance is kept as Instance. Later ones are not destroyed and do not
        // replace it.
        if (Instance == null)
            Instance = this;
    }

    void Start()
    {
        DisableComponent();
        // GetInt returns 0 for a missing key. A new version string therefore gives a fresh key, so
        // the pop-up shows once per version.
        if (PlayerPrefs.GetInt("NEW_UPDATE" + UnityEngine.Application.version) == 0)
        {
            PlayerPrefs.SetInt("NEW_UPDATE" + UnityEngine.Application.version, 1);
            GlobalData.newUpdatePending = true;
            ShowNotification();
        }
    }

    void DisableComponent()
    {
        components.SetActive(false);
        giftBox.SetActive(false);
        componentRect.transform.localScale = Vector3.zero;
        background.SetActive(false);
        blackLayerRend.color = invisibleColor;
        // The light keeps its RGB tint and only its alpha is cleared.
        lightRend.color = new Color(lightRend.color.r, lightRend.color.g, lightRend.color.b, invisibleColor.a);
    }

    public void ShowNotification()
    {
        components.SetActive(true);
        giftBox.SetActive(false);
        background.SetActive(true);
        giftBox.SetActive(true);
        OpenPopUpBox();
        isNotificationPopUpOpen = true;
    }

    public void HideNotification()
    {
        // The flags are cleared at once, while the close animation and any coin reward finish
        // about 0.3 s later.
        ClosePopUpBox();
        GlobalData.newUpdatePending = false;
        com.ralvetro.services.PushNotificationService.PushNotificationHandler.ResetVariables();
        isNotificationPopUpOpen = false;
    }

    void OpenPopUpBox()
    {
        // Scales from 0 to 1.2 in 0.2 s, then settles from 1.2 to 1 in 0.1 s. The total of 0.3 s
        // matches the fade length.
        DoPopUp(componentRect, zeroScale, oneScale * 1.2f, .2f, delegate
        {
            DoPopUp(componentRect, oneScale * 1.2f, oneScale, .1f);
        });
        DoFade(invisibleColor, visibleColor, .3f);
    }

    void ClosePopUpBox()
    {
        // Swells from 1 to 1.2 in 0.1 s, then shrinks to 0 in 0.2 s. Only then are the panel and
        // gift box deactivated.
        DoPopUp(componentRect, oneScale, oneScale * 1.2f, .1f, delegate
        {
            DoPopUp(componentRect, oneScale * 1.2f, zeroScale, .2f, delegate
            {
                components.SetActive(false);
                giftBox.SetActive(false);
            });
        });
        DoFade(visibleColor, invisibleColor, .3f, delegate
        {
            background.SetActive(false);
            // Coins are granted only once the fade has ended. Turning questRewardParticle off and
            // on again makes it restart each time.
            if (freeCoins > 0)
            {
                PurchaseAnim.Instance.GiveCurrency(freeCoins);
                Manager.Instance.questRewardParticle.SetActive(false);
                Manager.Instance.questRewardParticle.SetActive(true);
            }
        });
    }

    void DoPopUp(RectTransform rect, Vector3 from, Vector3 to, float time, Action callback = null)
    {
        StartCoroutine(DoingPopUp(rect, from, to, time, callback));
    }
    /// <summary>
    /// t grows by each frame's delta time, so t/time rises from 0 toward 1. The loop ends once t
    /// passes time, which means the last lerp may stop short of 1. The scale is then snapped to the
    /// target, so callbacks always start from an exact value.
    /// </summary>
    IEnumerator DoingPopUp(RectTransform rect, Vector3 from, Vector3 to, float time, Action callback = null)
    {
        rect.transform.localScale = from;
        float t = 0;
        while (t <= time)
        {
            float percentage = t / time;
            rect.transform.localScale = Vector3.Lerp(from, to, percentage);
            yield return null;
            t += Time.deltaTime;
        }
        rect.transform.localScale = to;
        if (callback != null)
            callback();
    }

    void DoFade(Color startColor, Color endColor, float time, Action callback = null)
    {
        StartCoroutine(DoingFade(startColor, endColor, time, callback));
    }
    IEnumerator DoingFade(Color startColor, Color endColor, float time, Action callback = null)
    {
        float t = 0;
        while (t <= time)
        {
            float percentage = t / time;
            blackLayerRend.color = Color.Lerp(startColor, endColor, percentage);
            // The light takes only the alpha of the lerped colour and keeps its own RGB. The black
            // layer takes the full colour.
            lightRend.color = new Color(lightRend.color.r, lightRend.color.g, lightRend.color.b, Color.Lerp(startColor, endColor, percentage).a);
            yield return null;
            t += Time.deltaTime;
        }
        blackLayerRend.color = endColor;
        lightRend.color = new Color(lightRend.color.r, lightRend.color.g, lightRend.color.b, endColor.a);
        if (callback != null)
            callback();
    }
}
