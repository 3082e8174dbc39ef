/*
 * Performs one timed tween per component. Each static method adds a new TransformService to the
 * target's GameObject, records start and target values and a duration, and leaves the work to
 * Update. Update advances progress from 0 by deltaTime/duration each frame and applies the chosen
 * transform through Run; once progress passes 1, it calls the callback with true and destroys the
 * component. Several tweens on one object are separate components and run side by side. A shake
 * ends by starting a Move back to its original position.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TransformService : MonoBehaviour {

	private Transform t;
	private RectTransform rt;
	private SpriteRenderer spriteRenderer;
	private ParticleSystem _particleSystem;
	private Image image;
	private Text text;

	private Color startColor;
	private Color targetColor;
	private Vector3 startLocalScale;
	private Vector3 targetLocalScale;
	private Vector3 startPosition;
	private Vector3 targetPosition;
	private Vector3 originalPosition;
	private Quaternion startRotation;
	private Quaternion targetRotation;

	private float alpha;
	private float duration;
	private float randomStart;
	private float magnitude;
	private float shakingSpeed;
	/// <summary>
	/// Fraction of the tween done. It can slightly exceed 1 on the last applied frame, which the
	/// Lerp and Slerp calls clamp.
	/// </summary>
	private float progress;

	/// <summary>
	/// Optional completion callback; it is only ever called with true.
	/// </summary>
	private Action<bool> isDone;

	private enum TRANSFORMS {
		MOVE,
		MOVE_RECT,
		FADE,
		ZOOM,
		COLOR,
		SHAKE,
		ROTATE,
		DELAY
	}
		
	private TRANSFORMS CURRENT_TRANSFORM;

	private void Update(){
		// Example: a duration of 0.5 at 60 frames per second adds about 0.033 per frame, so the
		// tween applies for about 30 frames. Because the check comes before the increment, the
		// last applied step has progress at or past 1, so the target value is always set.
		if (progress <= 1) {
			progress += Time.deltaTime / duration;
			Run ();
		} else {
			progress = 0;
			if (isDone != null)
				isDone (true);

			// The callback runs before the return move starts, so a callback that reads the
			// position sees the shaken one.
			if(CURRENT_TRANSFORM == TRANSFORMS.SHAKE)
				Move(t, originalPosition, duration);

			// Destroy(this) removes only this component, not the GameObject.
			Destroy (this);
		}
	}

	private void Run(){
		// DELAY has no case, so that tween only waits out its duration before the callback.
		switch (CURRENT_TRANSFORM) {
		case TRANSFORMS.MOVE:
			Move ();
			break;
		case TRANSFORMS.MOVE_RECT:
			MoveRect ();
			break;
		case TRANSFORMS.ROTATE:
			Rotate ();
			break;
		case TRANSFORMS.ZOOM:
			Zoom ();
			break;
		case TRANSFORMS.COLOR:
			ChangeColor ();
			break;
		case TRANSFORMS.SHAKE:
			Shake ();
			break;
		case TRANSFORMS.FADE:
			Fade ();
			break;
		}
	}

	private void Move(){
		t.localPosition = Vector3.Lerp (startPosition, targetPosition, progress);
	}

	private void MoveRect() {
		rt.localPosition = Vector3.Lerp (startPosition, targetPosition, progress);
	}

	private void Rotate(){
		t.localRotation = Quaternion.Slerp (startRotation, targetRotation, progress);
	}

	private void Fade(){

		if(spriteRenderer != null) {
			// Fade keeps the starting RGB and interpolates only alpha toward the target. The first
			// non-null target wins, and each factory sets just one.
			spriteRenderer.color = new Color (startColor.r, startColor.g, startColor.b, Mathf.Lerp (startColor.a, alpha, progress));

			return;
		}
			
		if(_particleSystem != null){
			_particleSystem.startColor = new Color (startColor.r, startColor.g, startColor.b, Mathf.Lerp (startColor.a, alpha, progress));

			return;
		}

		if(text != null) {
			text.color = new Color (startColor.r, startColor.g, startColor.b, Mathf.Lerp (startColor.a, alpha, progress));

			return;
		}

		if (image != null) {
			image.color = new Color (startColor.r, startColor.g, startColor.b, Mathf.Lerp (startColor.a, alpha, progress));

			return;
		}
	}
		
	private void Zoom(){
		t.localScale = Vector3.Lerp (startLocalScale, targetLocalScale, progress);
	}

	private void ChangeColor(){

		if(spriteRenderer != null) {
			spriteRenderer.color = Color.Lerp (startColor, targetColor, progress);
			return;
		}

		if(_particleSystem != null){
			_particleSystem.startColor = Color.Lerp (startColor, targetColor, progress);
			return;
		}

		if(text != null) {
			text.color = Color.Lerp (startColor, targetColor, progress);
			return;
		}

		if (image != null) {
			image.color = Color.Lerp (startColor, targetColor, progress);
			return;
		}
	}

	private void Shake(){

		// damper stays at 1 while progress is at most 0.5, then falls linearly to 0 at progress
		// 1. At progress 0.75, 2*0.75-1 = 0.5, so the amplitude is 0.5.
		float damper = 1 - Mathf.Clamp( 2*progress - 1, 0, 1); // 1 -> 1 -> 0

		// x moves from randomStart by shakingSpeed over the tween, so the speed sets how far along
		// the noise the shake travels. The random start gives each shake a different stretch of
		// noise.
		float x = randomStart + shakingSpeed * progress;

		// The two axes sample the noise along different directions, so they move independently of
		// each other.
		float noiseX = Util.Noise.GetNoise(x, 0.0, 0.0) * 2.0f - 1.0f;
		float noiseY = Util.Noise.GetNoise(0.0, x, 0.0) * 2.0f - 1.0f;

		noiseX *= magnitude * damper;
		noiseY *= magnitude * damper;

		// The offset is around the local origin in x and y, keeping only z from the original
		// position. The current position is pulled toward it by progress, so the pull tightens as
		// the shake goes on; the closing Move in Update brings the object back.
		t.localPosition = Vector3.Lerp (t.localPosition, new Vector3 (noiseX, noiseY, originalPosition.z), progress);
	}

	/// <summary>
	/// Starts from the current local position, so a call while another Move runs on the same object
	/// starts from wherever that one has reached, and both then write the position each frame.
	/// </summary>
	public static void Move(Transform t, Vector3 position, float duration, Action<bool> isDone = null){
		TransformService transform = t.gameObject.AddComponent<TransformService> ();

		transform.CURRENT_TRANSFORM = TRANSFORMS.MOVE;
		transform.t = t;
		transform.startPosition = t.localPosition;
		transform.targetPosition = position;
		transform.duration = duration;
		transform.isDone = isDone;
	}

	/// <summary>
	/// Same as the Transform overload, but held as a RectTransform, still driving localPosition.
	/// </summary>
	public static void Move(RectTransform t, Vector3 position, float duration, Action<bool> isDone = null) {
		TransformService transform = t.gameObject.AddComponent<TransformService> ();

		transform.CURRENT_TRANSFORM = TRANSFORMS.MOVE_RECT;
		transform.rt = t;
		transform.startPosition = t.localPosition;
		transform.targetPosition = position;
		transform.duration = duration;
		transform.isDone = isDone;
	}

	public static void Rotate(Transform t, Quaternion targetRotation, float duration, Action<bool> isDone = null){

		TransformService transform = t.gameObject.AddComponent<TransformService> ();

		transform.CURRENT_TRANSFORM = TRANSFORMS.ROTATE;
		transform.t = t;
		transform.startRotation = t.localRotation;
		transform.targetRotation = targetRotation;
		transform.duration = duration;
		transform.isDone = isDone;
	}

	/// <summary>
	/// magnitude scales the noise offset and shakingSpeed sets how fast x runs through the noise;
	/// duration is also used for the return move.
	/// </summary>
	public static void Shake(Transform t, float duration, float magnitude, float shakingSpeed, Action<bool> isDone = null){
		TransformService transform = t.gameObject.AddComponent<TransformService> ();

		transform.CURRENT_TRANSFORM = TRANSFORMS.SHAKE;
		transform.t = t;
		transform.magnitude = magnitude;
		transform.shakingSpeed = shakingSpeed;
		transform.originalPosition = t.localPosition;
		transform.randomStart = UnityEngine.Random.Range (-1000.0f, 1000.0f);
		transform.duration = duration;
		transform.isDone = isDone;
	}

	public static void Zoom(Transform t, Vector3 size, float duration, Action<bool> isDone = null){
		TransformService transform = t.gameObject.AddComponent<TransformService> ();

		transform.CURRENT_TRANSFORM = TRANSFORMS.ZOOM;
		transform.t = t;
		transform.targetLocalScale = size;
		transform.startLocalScale = t.localScale;
		transform.duration = duration;
		transform.isDone = isDone;
	}

	public static void Fade(SpriteRenderer spriteRenderer, float alpha, float duration, Action<bool> isDone = null){
		TransformService transform = spriteRenderer.gameObject.AddComponent<TransformService> ();

		transform.CURRENT_TRANSFORM = TRANSFORMS.FADE;
		transform.spriteRenderer = spriteRenderer;
		transform.alpha = alpha;
		transform.startColor = spriteRenderer.color;
		transform.duration = duration;
		transform.isDone = isDone;
	}

	public static void Fade(ParticleSystem particleSystem, float alpha, float duration, Action<bool> isDone = null){
		TransformService transform = particleSystem.gameObject.AddComponent<TransformService> ();

		transform.CURRENT_TRANSFORM = TRANSFORMS.FADE;
		transform._particleSystem = particleSystem;
		transform.alpha = alpha;
		transform.startColor = particleSystem.startColor;
		transform.duration = duration;
		transform.isDone = isDone;
	}

	public static void Fade(Image image, float alpha, float duration, Action<bool> isDone = null){
		TransformService transform = image.gameObject.AddComponent<TransformService> ();

		transform.CURRENT_TRANSFORM = TRANSFORMS.FADE;
		transform.image = image;
		transform.alpha = alpha;
		transform.startColor = image.color;
		transform.duration = duration;
		transform.isDone = isDone;
	}

	public static void Fade(Text text, float alpha, float duration, Action<bool> isDone = null){
		TransformService transform = text.gameObject.AddComponent<TransformService> ();

		transform.CURRENT_TRANSFORM = TRANSFORMS.FADE;
		transform.text = text;
		transform.alpha = alpha;
		transform.startColor = text.color;
		transform.duration = duration;
		transform.isDone = isDone;
	}

	/// <summary>
	/// The ChangeColor overloads lerp all four channels, alpha included, from the current colour to
	/// the target.
	/// </summary>
	public static void ChangeColor(SpriteRenderer spriteRenderer, Color color, float duration, Action<bool> isDone = null){
		TransformService transform = spriteRenderer.gameObject.AddComponent<TransformService> ();

		transform.CURRENT_TRANSFORM = TRANSFORMS.COLOR;
		transform.spriteRenderer = spriteRenderer;
		transform.startColor = spriteRenderer.color;
		transform.targetColor = color;
		transform.duration = duration;
		transform.isDone = isDone;
	}

	public static void ChangeColor(ParticleSystem particleSystem, Color color, float duration, Action<bool> isDone = null){
		TransformService transform = particleSystem.gameObject.AddComponent<TransformService> ();

		transform.CURRENT_TRANSFORM = TRANSFORMS.COLOR;
		transform._particleSystem = particleSystem;
		transform.startColor = particleSystem.startColor;
		transform.targetColor = color;
		transform.duration = duration;
		transform.isDone = isDone;
	}

	public static void ChangeColor(Image image, Color color, float duration, Action<bool> isDone = null){
		TransformService transform = image.gameObject.AddComponent<TransformService> ();

		transform.CURRENT_TRANSFORM = TRANSFORMS.COLOR;
		transform.image = image;
		transform.startColor = image.color;
		transform.targetColor = color;
		transform.duration = duration;
		transform.isDone = isDone;
	}

	public static void ChangeColor(Text text, Color color, float duration, Action<bool> isDone = null){
		TransformService transform = text.gameObject.AddComponent<TransformService> ();

		transform.CURRENT_TRANSFORM = TRANSFORMS.COLOR;
		transform.text = text;
		transform.startColor = text.color;
		transform.targetColor = color;
		transform.duration = duration;
		transform.isDone = isDone;
	}

	/// <summary>
	/// Adds the component to the given behaviour's GameObject only as a timer; nothing visual
	/// changes before the callback.
	/// </summary>
	public static void Delay(MonoBehaviour monoBehaviour, float duration, Action<bool> isDone = null) {
		TransformService transform = monoBehaviour.gameObject.AddComponent<TransformService> ();

		transform.CURRENT_TRANSFORM = TRANSFORMS.DELAY;
		transform.duration = duration;
		transform.isDone = isDone;
	}

}
