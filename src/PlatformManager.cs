/*
 * Keeps an ordered list of platforms in which index 0 is always the prime, producing one. Start
 * marks the front platform prime, then after the frame ends has every platform change and places
 * PinManager's end border from the front platform's relSpeed. SwitchPlatform drops the front
 * platform, slides the others one slot forward and recycles the old front to the back of the list,
 * so the next one becomes prime. LifeUsed briefly reverses the front platform and pauses
 * production until ResetAgain restores it 0.6 seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlatformManager : MonoBehaviour
{
    public static PlatformManager Instance;
    public List<HorizontalItemList> platforms;

    private Queue<HorizontalItemList> queue = new Queue<HorizontalItemList>();
    [HideInInspector]
    public bool canMove = true;
    [HideInInspector]
    public bool powerUpFound = false;

    void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        platforms[0].isPrime = true;
        platforms[0].canProduce = true;
        StartCoroutine(Init());
    }

    private IEnumerator Init()
    {
        // Waiting until the end of the frame lets every Start in this frame run before the
        // platforms change.
        yield return new WaitForEndOfFrame();
        ChangePlatform();
        SetEndBorder();
    }

    public void SwitchPlatform()
    {
        StartCoroutine(Swap());
    }

    private void SetEndBorder()
    {
        if (platforms[0].relSpeed == -1)
        {
            PinManager.Instance.end.transform.localPosition = new Vector3(-3.5f, 0, 0);
        }
        else {
            PinManager.Instance.end.transform.localPosition = new Vector3(5.5f, 0, 0);
        }
    }

    public void ChangePlatform()
    {
        for (int i = 0; i < platforms.Count; i++)
        {
            platforms[i].ChangePlatform();
        }
    }

    public IEnumerator ResetPowerup()
    {
        yield return new WaitForSeconds(8);
        powerUpFound = false;
    }

    private IEnumerator Swap()
    {
        LeanTween.moveLocalY(platforms[0].gameObject, -4.5f, 0.25f);
        yield return new WaitForSeconds(0);

        platforms[0].isPrime = false;

        for (int i = 1; i < platforms.Count; i++)
        {
            // Subtracting this offset shifts each platform by +1.2 on x and -2 on z, one slot
            // forward, over 0.15 seconds.
            LeanTween.moveLocal(platforms[i].gameObject, platforms[i].transform.localPosition - new Vector3(-1.2f, 0, 2), 0.15f);
        }

        yield return new WaitForSeconds(0.25f);

        // The other tweens have finished by now, so adding the same offset to the last platform
        // places the old front one slot behind it.
        platforms[0].transform.localPosition = platforms[platforms.Count - 1].transform.localPosition + new Vector3(-1.2f, 0, 2);
        HorizontalItemList oldPrime = platforms[0];
        oldPrime.ResetDir();
        platforms.RemoveAt(0);
        platforms.Add(oldPrime);

        platforms[0].isPrime = true;
        platforms[0].canProduce = true;
        SetEndBorder();
    }

    public void LifeUsed()
    {
        // Multiplying by -3 reverses the direction at triple speed, and ResetAgain divides by -3
        // to undo it, for example 2 becomes -6 and then 2 again.
        platforms[0].moveSpeed *= -3;
        platforms[0].canProduce = false;

        Invoke("ResetAgain", 0.6f);
    }

    private void ResetAgain()
    {
        platforms[0].canProduce = true;
        platforms[0].moveSpeed /= -3;

        // The integer Random.Range excludes its maximum, so this picks 1, 2 or 3 pins.
        platforms[0].noOfPin = UnityEngine.Random.Range(1, 4);
        platforms[0].pinToCheck = platforms[0].noOfPin;
        platforms[0].pinHit = 0;
    }
}
