/*
 * Static animation helpers for Unity objects. Each IEnumerator method tweens a position, scale or
 * colour by moving a progress value t from 0 toward 1 over the given duration, yielding null once
 * per frame, so it runs only when passed to StartCoroutine on some MonoBehaviour. Start values
 * live in locals and no state is shared, so two coroutines on one object both write to it every
 * frame. RotateAgainstObject makes a single partial turn and has to be called each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

public class Action2 : MonoBehaviour
{
    /// <summary>
    /// Quadratic ease-in-out of time t over duration d, starting at b and changing by c; dividing
    /// by half of d splits the curve at the midpoint. With b = 0, c = 10 and d = 2, t = 1 gives 5
    /// and t = 2 gives 10.
    /// </summary>
    public static float EaseInOut(float t, float b, float c, float d)
    {
        t /= d / 2;
        if (t < 1)
        {
            return c / 2 * t * t + b;
        }
        t--;
        return -c / 2 * (t * (t - 2) - 1) + b;
    }

    public static IEnumerator MoveWithFixedTime(GameObject gameObject, Vector3 position, float duration)
    {
        Vector3 startPosition = gameObject.transform.localPosition;
        float t = 0;
        
        while (t < 1)
        {
            // Progress grows by Time.fixedDeltaTime per rendered frame, so the length depends on
            // frame count: with 0.02 and a duration of 1 the move takes 50 frames.
            t += Time.fixedDeltaTime / duration;
            // Vector3.Lerp clamps t to 1, so the last step lands exactly on position.
            gameObject.transform.localPosition = Vector3.Lerp(startPosition, position, t);
            yield return null;
        }
    }
    
    public static IEnumerator Move(GameObject gameObject, Vector3 position, float duration)
    {
        Vector3 startPosition = gameObject.transform.localPosition;
        float t = 0;
        
        while (t < 1)
        {
            t += Time.deltaTime / duration;
            gameObject.transform.localPosition = Vector3.Lerp(startPosition, position, t);
            yield return null;
        }
    }
    
    public static IEnumerator FadeTo(GameObject obj, float aValue, float aTime)
    {
        float alpha = obj.GetComponent<SpriteRenderer>().color.a;
        float t = 0.0f;
        
        while (t < 1.0f)
        {
            // t is advanced before the colour is set, so the last step applies aValue itself.
            t += Time.deltaTime / aTime;
            // Red, green and blue are forced to 1, which replaces any tint; only alpha fades.
            Color newColor = new Color(1.0f, 1.0f, 1.0f, Mathf.Lerp(alpha, aValue, t));
            obj.GetComponent<SpriteRenderer>().color = newColor;
            yield return null;
        }
    }
    
    public static IEnumerator FadeTo(Image image, float aValue, float aTime)
    {
        float alpha = image.color.a;
        float t = 0.0f;
        
        while (t < 1.0f)
        {
            t += Time.deltaTime / aTime;
            Color newColor = new Color(1.0f, 1.0f, 1.0f, Mathf.Lerp(alpha, aValue, t));
            image.color = newColor;
            yield return null;
        }
    }
    
    public static IEnumerator FadeToWithColor(Image image, float aValue, float aTime)
    {
        float alpha = image.color.a;
        float t = 0.0f;
        
        while (t < 1.0f)
        {
            t += Time.deltaTime / aTime;
            // The image's current red, green and blue are read each step, so its tint is kept,
            // unlike FadeTo(Image).
            Color newColor = new Color(image.color.r, image.color.g, image.color.b, Mathf.Lerp(alpha, aValue, t));
            
            image.color = newColor;
            yield return null;
        }
    }
    
    public static IEnumerator FadeTo(Text text, float aValue, float aTime)
    {
        float alpha = text.color.a;
        float t = 0.0f;
        
        while (t < 1.0f)
        {
            t += Time.deltaTime / aTime;
            Color newColor = new Color(1.0f, 1.0f, 1.0f, Mathf.Lerp(alpha, aValue, t));
            text.color = newColor;
            yield return null;
        }
    }
    
    public static IEnumerator FadeTo(TextMesh text, float aValue, float aTime)
    {
        float alpha = text.color.a;
        float t = 0.0f;
        
        while (t < 1.0f)
        {
            t += Time.deltaTime / aTime;
            Color newColor = new Color(text.color.r, text.color.g, text.color.b, Mathf.Lerp(alpha, aValue, t));
            text.color = newColor;
            yield return null;
        }
    }
    
    public static IEnumerator ChangeColorTo(GameObject obj, float r, float g, float b, float duration)
    {
        float _r = obj.GetComponent<SpriteRenderer>().color.r;
        float _g = obj.GetComponent<SpriteRenderer>().color.g;
        float _b = obj.GetComponent<SpriteRenderer>().color.b;
        float alpha = obj.GetComponent<SpriteRenderer>().color.a;
        float t = 0.0f;
        
        while (t < 1.0f)
        {
            // Target r, g and b use a 0 to 255 scale, so 255 becomes 1, and alpha always heads to
            // fully opaque. Because t grows after the yield, the first frame reapplies the start
            // colour.
            Color newColor = new Color(Mathf.Lerp(_r, r / 255f, t), Mathf.Lerp(_g, g / 255f, t), Mathf.Lerp(_b, b / 255f, t), Mathf.Lerp(alpha, 1, t));
            obj.GetComponent<SpriteRenderer>().color = newColor;
            yield return null;
            t += Time.deltaTime / duration;
        }
    }
    
    public static IEnumerator FadeTo(ParticleSystem obj, float aValue, float aTime)
    {
        float alpha = obj.startColor.a;
        float t = 0.0f;
        
        while (t < 1.0f)
        {
            t += Time.deltaTime / aTime;
            // startColor only affects newly emitted particles, and its colour is forced to white.
            obj.startColor = new Color(1.0f, 1.0f, 1.0f, Mathf.Lerp(alpha, aValue, t));
            yield return null;
        }
    }

    public static IEnumerator ZoomTo(GameObject obj, Vector3 scale, float duration)
    {
        float t = 0.0f;
        while(t < 1f)
        {
            // Lerping from the current scale rather than a stored start closes fraction t of the
            // remaining gap each frame, so the change eases out.
            obj.transform.localScale = Vector3.Lerp(obj.transform.localScale, scale, t);
            yield return null;
            t += Time.deltaTime / duration;
        }
    }

    public static IEnumerator MoveTo(GameObject obj, Vector3 target, float duration)
    {
        float t = 0.0f;
        while(t < 1f)
        {
            obj.transform.localPosition = Vector3.Lerp(obj.transform.localPosition, target, t);
            yield return null;
            t += Time.deltaTime / duration;
        }
    }

    public static void RotateAgainstObject(GameObject obj, GameObject target)
    {
        Quaternion targetRot = Quaternion.LookRotation(target.transform.position - obj.transform.position, Vector3.forward);
        // Zeroing x and y keeps only the z and w parts, which limits the turn to the z axis.
        targetRot.x = 0;
        targetRot.y = 0;
        // Each call turns a fraction deltaTime * 8 of the remaining angle, about 0.13 at 60 fps.
        obj.transform.rotation = Quaternion.Slerp(obj.transform.rotation, targetRot, Time.deltaTime * 8);

    }

    public static IEnumerator DoShake(GameObject obj, float shakeAmount, float duration)
    {
        Vector3 startPosition = obj.transform.localPosition;
        float t = 0;

        while (t < 1)
        {
            t += Time.deltaTime / duration;
            // The offset is added to the current position rather than to the start, so the object
            // wanders in small deltaTime-scaled steps until the loop ends.
            obj.transform.localPosition = (obj.transform.localPosition + UnityEngine.Random.insideUnitSphere * shakeAmount * Time.deltaTime);
            yield return null;
        }
            
        obj.transform.localPosition = startPosition;
        
    }

    public static IEnumerator DoShakeX(GameObject obj, float shakeAmount, float duration)
    {
        Vector3 startPosition = obj.transform.localPosition;
        float t = 0;
        
        while (t < 1)
        {
            t += Time.deltaTime / duration;

            // Only the jittered x is kept; y and z are preserved from the current position.
            Vector2 shake = (Vector2)(obj.transform.localPosition + UnityEngine.Random.insideUnitSphere * shakeAmount);
            obj.transform.localPosition = new Vector3(shake.x, obj.transform.localPosition.y, obj.transform.localPosition.z);
            yield return null;
        }
        
        // Restoring the saved start undoes any other movement made during the shake.
        obj.transform.localPosition = startPosition;
        
    }


}
