/*
 * Changes the "vc" currency balance and animates the change on whichever balance label the active
 * scene shows. GiveCurrency and TakeCurrency choose a main and shadow label pair by scene name and
 * start a coroutine on the shared Instance. That coroutine updates the store at once, then hides
 * the main label and counts the shadow label toward the new balance in steps, showing the main
 * label again at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PurchaseAnim : MonoBehaviour {

    public static PurchaseAnim Instance;

    private void Awake()
    {
        // The first instance to wake takes the static slot; later copies leave it unchanged.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void GiveCurrency(int amount)
    {

        if (SceneManager.GetActiveScene().name == "GamePlay")
        {
            Instance.StartCoroutine(GiveS(amount, ScoreHandler.Instance.star, ScoreHandler.Instance.starShadow));
        }
        else if (SceneManager.GetActiveScene().name == "Purchase")
        {
            Instance.StartCoroutine(GiveS(amount, PurchasePage.Instance.UIStarBalance, PurchasePage.Instance.UIStarShadow));
        }
        else if (SceneManager.GetActiveScene().name == "IncentiveWheel")
        {
            Instance.StartCoroutine(GiveS(amount, IncentiveWheel.Instance.UIBalance, IncentiveWheel.Instance.UIBalanceShadow));
        }
        else
        {
            // Other scenes still get the balance change, just with no label to animate.
            Instance.StartCoroutine(GiveS(amount, null, null));
        }
    }
    public void TakeCurrency(int amount)
    {
        if (SceneManager.GetActiveScene().name == "GamePlay")
        {
            Instance.StartCoroutine(TakeS(amount, ScoreHandler.Instance.star, ScoreHandler.Instance.starShadow));
        }
        else if (SceneManager.GetActiveScene().name == "Purchase")
        {
            Instance.StartCoroutine(TakeS(amount, PurchasePage.Instance.UIStarBalance, PurchasePage.Instance.UIStarShadow));
        }
        else if (SceneManager.GetActiveScene().name == "IncentiveWheel")
        {
            Instance.StartCoroutine(TakeS(amount, IncentiveWheel.Instance.UIBalance, IncentiveWheel.Instance.UIBalanceShadow));
        }
        else
        {
            Instance.StartCoroutine(TakeS(amount, null, null));
        }
    }

    private IEnumerator GiveS(int amount, Text main, Text shadow)
    {
        // The balance is read before the store call so the count starts from the old value.
        int lastBalance = IStore.GetBalance("vc");
        IStore.Give("vc", amount);
        if (main == null || shadow == null)
        {
            yield return null;
        }
        if (main != null)
        {
            main.gameObject.SetActive(false);
        }
        if (shadow != null)
        {
            shadow.gameObject.SetActive(true);
        }
        // Each step is a 25th of the amount, or 1 when the amount is 25 or less: for 51 the step
        // is 2, the loop runs 25 times with i from 2 to 50 adding 50, and exits with i at 52.
        int amountToGive = amount > 25 ? (amount / 25) : 1;
        int i = amountToGive;
        while (i <= amount)
        {
            lastBalance += amountToGive;
            if (shadow != null)
            {
                shadow.text = "" + lastBalance;
            }
            yield return Wait.SP_04;
            i += amountToGive;
        }
        if (main != null)
        {
            main.gameObject.SetActive(true);
        }
        if (shadow != null)
        {
            shadow.gameObject.SetActive(false);
        }
        // amount - i + amountToGive is the part the loop did not count: for 51 that is 51 - 52 + 2
        // = 1, giving the old balance plus 51.
        if (i > amount)
        {
            if (shadow != null)
            {
                shadow.text = "" + (lastBalance + (amount - i + amountToGive));
            }
        }
    }
    private IEnumerator TakeS(int amount, Text main, Text shadow)
    {
        int lastBalance = IStore.GetBalance("vc");
        IStore.Take("vc", amount);
        if (main == null || shadow == null)
        {
            yield return null;
        }
        // Same stepping as GiveS, counting the shown balance down instead of up.
        int amountToTake = amount > 25 ? (amount / 25) : 1;
        int i = amountToTake;
        if (main != null)
        {
            main.gameObject.SetActive(false);
        }
        if (shadow != null)
        {
            shadow.gameObject.SetActive(true);
        }
        while (i <= amount)
        {
            lastBalance -= amountToTake;
            if (shadow != null)
            {
                shadow.text = "" + lastBalance;
            }
            yield return Wait.SP_04;
            i += amountToTake;
        }
        if (main != null)
        {
            main.gameObject.SetActive(true);
        }
        if (shadow != null)
        {
            shadow.gameObject.SetActive(false);
        }
        if (i > amount)
        {
            if (shadow != null)
            {
                shadow.text = "" + (lastBalance - (amount - i + amountToTake));
            }
        }
    }
    /// <summary>
    /// Adds the amount to the store itself in steps with a wait between each, so the balance rises
    /// gradually, then adds the remainder; for 0 the loop is skipped and the remainder is 0 - 1 + 1
    /// = 0.
    /// </summary>
    private IEnumerator Give(int amount)
    {
        int amountToGive = amount > 25 ? (amount / 25) : 1;
        int i = amountToGive;
        while (i <= amount)
        {
            IStore.Give("vc", amountToGive);
            yield return Wait.SP_04;
            i += amountToGive;
        }
        if (i > amount)
        {
            IStore.Give("vc", amount - i + amountToGive);
        }
    }

    /// <summary>
    /// Mirror of Give, taking from the store in the same steps and remainder.
    /// </summary>
    private IEnumerator Take(int amount)
    {
        int amountToTake = amount > 25 ? (amount / 25) : 1;
        int i = amountToTake;
        while (i <= amount)
        {
            IStore.Take("vc", amountToTake);
            yield return Wait.SP_04;
            i += amountToTake;
        }
        if (i > amount)
        {
            IStore.Take("vc", amount - i + amountToTake);
        }
    }
}
