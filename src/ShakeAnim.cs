/*
 * Plays not-enough-money feedback on this object whenever PlayerInfo raises onNotEnoughMoney,
 * listening only while enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShakeAnim : MonoBehaviour {

    Animation anim;
    public bool isScale = false;
	void Start () 
	{
        anim = GetComponent<Animation>();
    }

    private void OnEnable()
    {
        PlayerInfo.onNotEnoughMoney += NotEnoughMoney;
    }

    private void OnDisable()
    {
        PlayerInfo.onNotEnoughMoney -= NotEnoughMoney;
    }

    void NotEnoughMoney()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.notEnoughCurrency);
        // The sound plays on every event, but a shake already running is not restarted.
        if (anim.isPlaying)
            return;
        
        if (isScale)
        {
            StartCoroutine(PlayAnim());
        }
        else
        {
            anim.Play();
        }
    }

    IEnumerator PlayAnim()
    {
        // Scale variant: grows to 1.7 over 0.1 s, plays the clip, then after 0.7 s shrinks back
        // and re-centres the object.
        LeanTween.scale(gameObject, new Vector3(1.7f, 1.7f, 1f), 0.1f);
        yield return new WaitForSeconds(0.1f);
        anim.Play();
        yield return new WaitForSeconds(0.7f);
        LeanTween.scale(gameObject, new Vector3(1f, 1f, 1f), 0.1f);
        transform.localPosition = Vector3.zero;
        yield return null;
    }

    void ResetScale()
    {
    }
}
