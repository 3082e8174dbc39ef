/*
 * Handles the player's hammer strike. Update turns a tap into the hit animation, and
 * OnTriggerEnter records what the hammer head touched in isHitted and hitBy. CheckHit then turns
 * that record into score, a star reward, slow motion, a spare life or a failure, so it has to run
 * after the trigger callbacks for that swing. A failure runs GO or GOBySpike, which stop spawning
 * and show a broken mark. After one second those either revive through Reverse, when a life was
 * collected, or raise the game-over event. Most coordination goes through PinManager.Instance
 * flags such as canProduce, isToMove and lifeFound.
 */
using System;
using System.Collections;
using UnityEngine;

public class Hammer : MonoBehaviour
{
    /// <summary>
    /// Kinds of object the last swing touched. CheckHit switches on this value, and NONE is what it
    /// returns to after every check.
    /// </summary>
    public enum HitBy
    {
        PIN,
        STAR,
        SPIKES,
        POWERUP,
        LIFE,
        NONE
    }

    /// <summary>
    /// Assigned in Awake. Reset reaches the hammer's own children through this handle.
    /// </summary>
    public static Hammer Instance;

    private GameMode mode;

    /// <summary>
    /// Written by each trigger in OnTriggerEnter, so when several enter before CheckHit the last
    /// one wins. For example, a pin followed by spikes leaves SPIKES.
    /// </summary>
    private Hammer.HitBy hitBy = Hammer.HitBy.NONE;

    /// <summary>
    /// Countdown of pin hits made while bigHammer is set or time is slowed. It starts at 6, and
    /// Reset puts it back to 6.
    /// </summary>
    private int bigHammerFound = 6;

    public Animator hammerAnimator;

    public GameObject shadow;

    public GameObject hitParticle;

    public GameObject lifeUI;

    /// <summary>
    /// Hash of the "isToHit" animator parameter, computed once in Start so Update can set the
    /// trigger without a string lookup.
    /// </summary>
    public static int HAMMER_HIT_KEY;

    public LayerMask layerMask;

    /// <summary>
    /// Keeps CheckHit from scheduling KeepRotation more than once. Nothing in this class clears it
    /// again.
    /// </summary>
    private bool isRotating;

    private bool gotPowerup;

    private bool bigHammer;

    private bool notHere;

    private Vector3 initRotation;

    private Vector3 initPosition;

    public Transform whackBroken;

    /// <summary>
    /// Cleared on every accepted tap and set when the hammer enters a Platform-layer collider. GO
    /// and GOBySpike use it to decide where the broken effect appears.
    /// </summary>
    private bool hitPlatform;

    /// <summary>
    /// The first platform entered since the last tap. Later platform entries in the same swing do
    /// not replace it.
    /// </summary>
    private Transform hitPlatformTransform;

    public bool justTap;

    /// <summary>
    /// True when a trigger this swing counted as a hit. CheckHit consumes and clears it, and treats
    /// false as a miss.
    /// </summary>
    private bool isHitted;

    public ParticleEffects pe;

    /// <summary>
    /// Keeps Reverse from running twice at once. It is set on entry and cleared near the end of the
    /// revival.
    /// </summary>
    private bool inReverse;

    public bool gotLife;

    public GameObject brokenSprite;

    public GameObject cameraOb;

    /// <summary>
    /// Awake runs before any Start, so other components can already use Hammer.Instance from their
    /// Start.
    /// </summary>
    private void Awake()
    {
        Hammer.Instance = this;
    }

    private void Start()
    {
        Hammer.HAMMER_HIT_KEY = Animator.StringToHash("isToHit");
        // ChangeHammer reads PlayerPrefs and PinManager.Instance, so PinManager must be set up by
        // this point.
        this.ChangeHammer();
    }

    /// <summary>
    /// Hides every child under the first child and every shadow child, then enables only the one at
    /// index CURRENT_HAMMER (PlayerPrefs returns 0 when unset). An index beyond the child count
    /// makes GetChild throw. It also tints the broken visuals with the CURRENT_PLATFORM colour and
    /// saves the current local pose for Reverse to restore.
    /// </summary>
    public void ChangeHammer()
    {
        for (int i = 0; i < base.transform.GetChild(0).childCount; i++)
        {
            base.transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
        }
        for (int j = 0; j < this.shadow.transform.childCount; j++)
        {
            this.shadow.transform.GetChild(j).gameObject.SetActive(false);
        }
        base.transform.GetChild(0).GetChild(PlayerPrefs.GetInt("CURRENT_HAMMER")).gameObject.SetActive(true);
        // In MIX and SHUFFLE every shadow skin stays hidden.
        if (GameModeManager.GetFinalMode() != FinalGameMode.MIX && !GameModeManager.IsFinalMode(FinalGameMode.SHUFFLE))
        {
            this.shadow.transform.GetChild(PlayerPrefs.GetInt("CURRENT_HAMMER")).gameObject.SetActive(true);
        }
        this.brokenSprite.GetComponent<SpriteRenderer>().color = PinManager.Instance.particleColor[PlayerPrefs.GetInt("CURRENT_PLATFORM")];
        this.whackBroken.GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Image>().color = PinManager.Instance.particleColor[PlayerPrefs.GetInt("CURRENT_PLATFORM")];
        // The pose is captured at call time, so calling this after the hammer has moved would make
        // Reverse restore the moved pose.
        this.initPosition = base.transform.localPosition;
        this.initRotation = base.transform.localEulerAngles;
    }

    /// <summary>
    /// While isToMove is set, sways the parent in NONE mode. It rotates 10° about up over 3 s (2 ×
    /// 1.5) while moving x to 2, then after a 3 s delay rotates -10° back while moving x to 1.5. It
    /// reschedules itself every 12–18 s (Range(8,12) × 1.5). Once isToMove is false the chain
    /// stops, and isRotating stays true, so CheckHit will not start it again.
    /// </summary>
    private void KeepRotation()
    {
        if (PinManager.Instance.isToMove)
        {
            float input_rate = 1.5f;
            if (PinManager.gPlayMode == FinalGameMode.NONE)
            {
                LeanTween.rotateAround(base.gameObject.transform.parent.gameObject, Vector3.up, 10f, 2f * input_rate);
                LeanTween.rotateAround(base.gameObject.transform.parent.gameObject, Vector3.up, -10f, 2f * input_rate).setDelay(2f * input_rate);
                LeanTween.moveX(base.gameObject.transform.parent.gameObject, 2f, 2f * input_rate);
                LeanTween.moveX(base.gameObject.transform.parent.gameObject, 1.5f, 2f * input_rate).setDelay(2f * input_rate);
            }
            base.Invoke("KeepRotation", UnityEngine.Random.Range(8f, 12f) * input_rate);
        }
    }

    private void Update()
    {
        // A swing starts from a mouse press while relSpeed is positive, and in the tutorial only
        // after TutorialCollider.gotHit. Outside the tutorial it also starts by itself whenever
        // doNotDie and gotHit are both set.
        if ((Input.GetMouseButtonDown(0) && PinManager.Instance.relSpeed > 0f && (!GlobalData.isInTutorial || (GlobalData.isInTutorial && TutorialCollider.gotHit))) || (!GlobalData.isInTutorial && PinManager.Instance.doNotDie && TutorialCollider.gotHit))
        {
            // Ignored unless the pins are moving, gameplay is active and the game is not paused.
            if (PinManager.Instance.isToMove && GlobalData.isInGamePlay && !GlobalData.isInPause)
            {
                // Clearing hitPlatform and gotHit here makes each swing's trigger results start
                // fresh.
                this.hitPlatform = false;
                TutorialCollider.gotHit = false;
                PinManager.Instance.moveSpeed = PinManager.CURRENT_MOVE_SPEED;
                if (GameModeManager.IsFinalMode(FinalGameMode.SHUFFLE))
                {
                    PlatformManager.Instance.canMove = true;
                }
                this.hammerAnimator.SetTrigger(Hammer.HAMMER_HIT_KEY);
                PinManager.Instance.tapHand.SetActive(false);
                PinManager.Instance.dontTapHand.SetActive(false);
                // Squashes the shadow to 80% in x and y over 0.05 s, then returns it to the size
                // saved here over 0.08 s, starting after 0.05 s.
                Vector3 localScale = this.shadow.transform.localScale;
                LeanTween.scale(this.shadow, new Vector3(this.shadow.transform.localScale.x * 0.8f, this.shadow.transform.localScale.y * 0.8f, 1f), 0.05f);
                LeanTween.scale(this.shadow, localScale, 0.08f).setDelay(0.05f);
                this.justTap = true;
            }
        }
    }

    private void FixedUpdate()
    {
        RaycastHit raycastHit;
        // Casts 5 units straight down from the hammer's second child against layerMask, only in
        // NONE mode. On a miss the shadow keeps its last position.
        if (PinManager.gPlayMode == FinalGameMode.NONE && Physics.Raycast(base.transform.GetChild(1).transform.position, -Vector3.up, out raycastHit, 5f, this.layerMask))
        {
            this.shadow.transform.localPosition = raycastHit.point;
        }
    }

    private void OnTriggerExit(Collider info)
    {
        
    }

    /// <summary>
    /// Nothing registers while canProduce is false, which is the case during failure and revival.
    /// Each layer check below runs independently, so one collider only matches the block for its
    /// own layer.
    /// </summary>
    private void OnTriggerEnter(Collider info)
    {
        if (!PinManager.Instance.canProduce)
        {
            return;
        }
        if (info.gameObject.layer == LayerMask.NameToLayer("Platform"))
        {
            // Keeps the first platform of this swing.
            if (!this.hitPlatform)
            {
                this.hitPlatformTransform = info.transform;
            }
            this.hitPlatform = true;
        }
        if (info.gameObject.layer == LayerMask.NameToLayer("Pin"))
        {
            // Disabling the collider stops this object from counting again on a later swing.
            info.GetComponent<Collider>().enabled = false;
            if (info.gameObject.tag == "Pin")
            {
                Vector3 particlePosition = info.gameObject.transform.position;
                // In NONE mode the pin sinks to a random depth between -0.65 and -0.72 over 0.08
                // s. In COLOR mode only the pin named after colorPin.ToString() sinks. In MIX mode
                // the pin drops 2 local units over 0.15 s instead.
                if (PinManager.gPlayMode == FinalGameMode.NONE)
                {
                    if (GameModeManager.GetFinalMode() == FinalGameMode.COLOR && info.gameObject.name == PinManager.Instance.colorPin.ToString())
                    {
                        particlePosition.y = -0.7f;
                        LeanTween.moveY(info.gameObject, -UnityEngine.Random.Range(0.65f, 0.72f), 0.08f);
                    }
                    else if (GameModeManager.GetFinalMode() != FinalGameMode.COLOR)
                    {
                        particlePosition.y = -0.7f;
                        LeanTween.moveY(info.gameObject, -UnityEngine.Random.Range(0.65f, 0.72f), 0.08f);
                    }
                }
                else if (PinManager.gPlayMode == FinalGameMode.MIX)
                {
                    particlePosition.y = 1.7f;
                    LeanTween.moveLocalY(info.gameObject, info.transform.localPosition.y - 2f, 0.15f);
                }
                // VANISH turns the pin's material opaque white. SHUFFLE notifies the
                // HorizontalItemList two parents up, sinks the pin and logs a quest event.
                if (GameModeManager.GetFinalMode() == FinalGameMode.VANISH)
                {
                    info.GetComponent<MeshRenderer>().material.color = new Color(1f, 1f, 1f, 1f);
                }
                else if (GameModeManager.IsFinalMode(FinalGameMode.SHUFFLE))
                {
                    particlePosition.y = -0.7f;
                    info.transform.parent.parent.GetComponent<HorizontalItemList>().PinHit();
                    LeanTween.moveLocalY(info.gameObject, -UnityEngine.Random.Range(0.44f, 0.52f), 0.08f);
                    QuestService.LogPinHitInShuffleData();
                }
                // In COLOR mode only the matching pin gets feedback; in other modes every pin
                // does. The particle appears for values 0–6 of Range(0,10), a 70% chance. Toggling
                // it off and on restarts it, and its height is set to -0.7 at this point.
                if ((GameModeManager.GetFinalMode() == FinalGameMode.COLOR) && (info.gameObject.name == PinManager.Instance.colorPin.ToString()))
                {
                    if (UnityEngine.Random.Range(0, 10) < 7)
                    {
                        this.hitParticle.SetActive(false);
                        this.hitParticle.SetActive(true);
                        particlePosition.y = -0.7f;
                        this.hitParticle.transform.localPosition = particlePosition;
                    }
                    SoundManager.Instance.PlaySound(SoundManager.Instance.scoreCollect);
                }
                else if (GameModeManager.GetFinalMode() != FinalGameMode.COLOR)
                {
                    if (UnityEngine.Random.Range(0, 10) < 7)
                    {
                        this.hitParticle.SetActive(false);
                        this.hitParticle.SetActive(true);
                        particlePosition.y = -0.7f;
                        this.hitParticle.transform.localPosition = particlePosition;
                    }
                    SoundManager.Instance.PlaySound(SoundManager.Instance.scoreCollect);
                }
            }
            else if (info.gameObject.tag == "Bottle")
            {
                info.transform.GetChild(0).gameObject.SetActive(false);
                info.transform.GetChild(1).gameObject.SetActive(false);
                if (GameModeManager.GetFinalMode() == FinalGameMode.MIX)
                {
                    info.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
                    QuestService.LogBottleDestroyDataWhack();
                }
                else if (GameModeManager.GetFinalMode() == FinalGameMode.VANISH)
                {
                    QuestService.LogBottleDestroyDataVanish();
                }
                info.transform.GetChild(1).gameObject.SetActive(true);
                SoundManager.Instance.PlaySound(SoundManager.Instance.glassBreak);
            }
            else if (info.gameObject.tag == "Bulb")
            {
                info.transform.GetChild(0).gameObject.SetActive(false);
                info.transform.GetChild(1).gameObject.SetActive(false);
                info.transform.GetChild(1).gameObject.SetActive(true);
                if (GameModeManager.GetFinalMode() == FinalGameMode.MIX)
                {
                    info.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
                    QuestService.LogBulbDestroyDataWhack();
                }
                else if (GameModeManager.GetFinalMode() == FinalGameMode.VANISH)
                {
                    QuestService.LogBulbDestroyDataVanish();
                }
                SoundManager.Instance.PlaySound(SoundManager.Instance.glassBreak);
            }
            // Bottles and bulbs also reach this check. In COLOR mode a Pin-layer object whose name
            // differs from colorPin records nothing, so unless another trigger hits, CheckHit
            // treats the swing as a miss.
            if ((GameModeManager.GetFinalMode() == FinalGameMode.COLOR) && (info.gameObject.name == PinManager.Instance.colorPin.ToString()))
            {
                this.isHitted = true;
                this.hitBy = Hammer.HitBy.PIN;
            }
            else if (GameModeManager.GetFinalMode() != FinalGameMode.COLOR)
            {
                this.isHitted = true;
                this.hitBy = Hammer.HitBy.PIN;
            }
            // With the big hammer, the camera shakes on 60% of these hits (values 0–5 of
            // Range(0,10)).
            if (this.bigHammer && UnityEngine.Random.Range(0, 10) < 6)
            {
                Camera.main.GetComponent<CameraShake>().ShakeCamera(0.1f, 0.08f, 0.005f);
            }
        }
        if (info.gameObject.layer == LayerMask.NameToLayer("Star"))
        {
            // Turns off the star's collider and visual, then spawns a particle copy at its
            // position that is destroyed after 4 s.
            info.GetComponent<BoxCollider>().enabled = false;
            info.transform.GetChild(0).gameObject.SetActive(false);
            GameObject starParticle = UnityEngine.Object.Instantiate<GameObject>(PinManager.Instance.starParticle);
            starParticle.SetActive(true);
            starParticle.transform.position = info.gameObject.transform.position;
            UnityEngine.Object.Destroy(starParticle, 4f);
            this.isHitted = true;
            this.hitBy = Hammer.HitBy.STAR;
        }
        if (info.gameObject.layer == LayerMask.NameToLayer("Life"))
        {
            // Same handling as the star, with a sound and a particle destroyed after 2 s.
            info.GetComponent<BoxCollider>().enabled = false;
            info.transform.GetChild(0).gameObject.SetActive(false);
            SoundManager.Instance.PlaySound(SoundManager.Instance.lifeCollect);
            GameObject lifeParticle = UnityEngine.Object.Instantiate<GameObject>(PinManager.Instance.lifeParticle);
            lifeParticle.SetActive(true);
            lifeParticle.transform.position = info.gameObject.transform.position;
            UnityEngine.Object.Destroy(lifeParticle, 2f);
            this.isHitted = true;
            this.hitBy = Hammer.HitBy.LIFE;
        }
        // Spikes always register as a SPIKES hit. With the big hammer the spikes object is simply
        // deactivated. Otherwise the shared bomb explosion is moved to the spikes, restarted by
        // toggling, and the camera shakes.
        if (info.gameObject.layer == LayerMask.NameToLayer("Spikes"))
        {
            this.isHitted = true;
            this.hitBy = Hammer.HitBy.SPIKES;
            info.GetComponent<BoxCollider>().enabled = false;
            info.transform.GetChild(0).gameObject.SetActive(false);
            SoundManager.Instance.PlayBlastSound();
            if (this.bigHammer)
            {
                info.gameObject.SetActive(false);
            }
            else
            {
                PinManager.Instance.bombExplosion.transform.position = info.transform.position;
                PinManager.Instance.bombExplosion.SetActive(false);
                PinManager.Instance.bombExplosion.SetActive(true);
                Camera.main.GetComponent<CameraShake>().ShakeCamera(0.2f, 0.1f, 0.004f);
            }
        }
        if (info.gameObject.layer == LayerMask.NameToLayer("Powerup"))
        {
            // Records the powerup and sets gotPowerup. The slow motion itself is applied in
            // CheckHit.
            this.isHitted = true;
            this.hitBy = Hammer.HitBy.POWERUP;
            info.GetComponent<BoxCollider>().enabled = false;
            info.transform.GetChild(0).gameObject.SetActive(false);
            this.gotPowerup = true;
            GameObject powerupParticle = UnityEngine.Object.Instantiate<GameObject>(PinManager.Instance.pwParticle);
            powerupParticle.SetActive(true);
            powerupParticle.transform.position = info.gameObject.transform.position;
            UnityEngine.Object.Destroy(powerupParticle, 2f);
            SoundManager.Instance.PlaySound(SoundManager.Instance.slowdown);
        }
    }

    /// <summary>
    /// Must run after the trigger callbacks for the swing it resolves. A swing with isHitted false
    /// counts as a miss and runs GO. hitBy is always reset to NONE, so a second call with no new
    /// trigger also counts as a miss.
    /// </summary>
    public void CheckHit()
    {
        if (this.isHitted)
        {
            this.isHitted = false;
            switch (this.hitBy)
            {
                case Hammer.HitBy.PIN:
                    Manager.ScoreIncreaseEvent();
                    // The big-hammer and slow-time branches both decrement the counter, so when
                    // both hold, one hit takes 6 down to 4. When it reaches 0, Reset runs 0.05 s
                    // later.
                    if (this.bigHammer)
                    {
                        this.bigHammerFound--;
                        if (this.bigHammerFound <= 0)
                        {
                            base.Invoke("Reset", 0.05f);
                        }
                    }
                    if (Time.timeScale <= 0.5f)
                    {
                        this.bigHammerFound--;
                        if (this.bigHammerFound <= 0)
                        {
                            base.Invoke("Reset", 0.05f);
                        }
                    }
                    // The sway starts once the score passes 10 outside the tutorial, 2–4 s after
                    // the hit, and only the first time because of isRotating.
                    if (ScoreManager.score > 10 && !this.isRotating && !GlobalData.isInTutorial)
                    {
                        this.isRotating = true;
                        base.Invoke("KeepRotation", UnityEngine.Random.Range(2f, 4f));
                    }
                    break;
                case Hammer.HitBy.STAR:
                    Manager.RubyScoreIncreaseEvent();
                    SoundManager.Instance.PlaySound(SoundManager.Instance.giveStar);
                    break;
                case Hammer.HitBy.SPIKES:
                    // With the big hammer, spikes cost nothing. Otherwise the failure sequence
                    // runs.
                    if (!this.bigHammer)
                    {
                        base.StartCoroutine(this.GOBySpike());
                    }
                    break;
                case Hammer.HitBy.POWERUP:
                    // Invoke counts scaled time, so at a 0.7 time scale the 2.5 s before Reset
                    // lasts about 3.6 real seconds.
                    Time.timeScale = 0.7f;
                    base.Invoke("Reset", 2.5f);
                    break;
                case Hammer.HitBy.LIFE:
                    // lifeFound makes the next failure revive through Reverse instead of ending
                    // the game. The life icon is shown at its corner position with ZoomAnim
                    // running.
                    PinManager.Instance.lifeFound = true;
                    this.lifeUI.SetActive(true);
                    this.lifeUI.GetComponent<ZoomAnim>().enabled = true;
                    this.lifeUI.GetComponent<ZoomAnim>().PlayAnim();
                    this.lifeUI.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
                    this.lifeUI.transform.localPosition = new UnityEngine.Vector2(-275f, 464f);
                    break;
            }
        }
        else
        {
            base.StartCoroutine(this.GO());
        }
        this.hitBy = Hammer.HitBy.NONE;
    }

    /// <summary>
    /// Stops the zoom, resets the icon to its corner spot, and tweens it to the centre over 0.3 s
    /// with an overshoot ease. A heartbeat plays on arrival, and the "PlayAnim" trigger is fired.
    /// </summary>
    private void PlayLifeAnimation()
    {
        this.lifeUI.GetComponent<ZoomAnim>().enabled = false;
        this.lifeUI.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
        this.lifeUI.transform.localPosition = new UnityEngine.Vector2(-275f, 464f);
        LeanTween.moveLocal(lifeUI, new UnityEngine.Vector3(0f, 0f, 0f), 0.3f).setEaseOutBack().setOnComplete((object success)=>{
            SoundManager.Instance.PlaySound(SoundManager.Instance.heartbeat);
        });
        lifeUI.GetComponent<Animator>().SetTrigger("PlayAnim");
    }

    /// <summary>
    /// Started by GO or GOBySpike when lifeFound is set. It blocks spawning, marks the revival, and
    /// restores the saved pose outside SHUFFLE. After 1.3 s it hides the life UI and broken mark,
    /// restarts movement, and clears every pooled object from the field.
    /// </summary>
    public IEnumerator Reverse(float speed, float duration)
    {
        if (!this.inReverse)
        {
            this.inReverse = true;
            PinManager.Instance.fromRevival = 2;
            PinManager.Instance.canProduce = false;
            this.gotLife = true;
            this.PlayLifeAnimation();
            if (!GameModeManager.IsFinalMode(FinalGameMode.SHUFFLE))
            {
                base.transform.localPosition = this.initPosition;
                base.transform.localEulerAngles = this.initRotation;
            }
            // WaitForSeconds uses scaled time, and GO and GOBySpike have already set the time
            // scale to 1.
            yield return new WaitForSeconds(1.3f);
            this.lifeUI.SetActive(false);
            this.whackBroken.gameObject.SetActive(false);
            PinManager.Instance.isToMove = true;
            PinManager.Instance.relSpeed *= -speed;
            PinManager.Instance.canProduce = false;
            PinManager.Instance.relSpeed = 1f;
            foreach (GameObject pin in PinManager.Instance.pinList)
            {
                PinManager.Instance.currentPins = 0;
                pin.SetActive(false);
            }
            foreach (GameObject bottle in PinManager.Instance.bottleList)
            {
                PinManager.Instance.currentPins = 0;
                bottle.SetActive(false);
            }
            foreach (GameObject bulb in PinManager.Instance.bulbList)
            {
                PinManager.Instance.currentPins = 0;
                bulb.SetActive(false);
            }
            // PinManager drops 6 units over 0.25 s, then snaps back to the origin. Spawning
            // resumes only at that point, so nothing appears while it falls.
            LeanTween.moveLocalY(PinManager.Instance.gameObject, -6f, 0.25f).setOnComplete((object success) =>
            {
                PinManager.Instance.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
                PinManager.Instance.canProduce = true;
                foreach (GameObject hole in PinManager.Instance.holeList)
                {
                    hole.SetActive(false);
                    hole.transform.GetChild(1).gameObject.SetActive(false);
                }
            });
            foreach (GameObject spikes in PinManager.Instance.spikesList)
            {
                // Parked far away at (-1000, -1000) as well as deactivated.
                spikes.transform.localPosition = new UnityEngine.Vector3(-1000f, -1000f);
                spikes.SetActive(false);
            }
            foreach (GameObject star in PinManager.Instance.starList)
            {
                star.transform.localPosition = new UnityEngine.Vector3(-1000f, -1000f);
                star.SetActive(false);
            }
            foreach (GameObject powerup in PinManager.Instance.pwList)
            {
                powerup.transform.localPosition = new UnityEngine.Vector3(-1000f, -1000f);
                powerup.SetActive(false);
            }
            foreach (GameObject life in PinManager.Instance.lifeList)
            {
                life.transform.localPosition = new UnityEngine.Vector3(-1000f, -1000f);
                life.SetActive(false);
            }
            // Cleared so the next failure ends the game unless another life is collected.
            PinManager.Instance.lifeFound = false;
            PinManager.Instance.ResetDelayTime();
            this.inReverse = false;
            PinManager.Instance.lastScore = ScoreManager.score;
            PinManager.Instance.noLife = false;
            // Each revival raises the score needed for another life by 20.
            PinManager.Instance.scoreToGetLife += 20;
            if (GameModeManager.IsFinalMode(FinalGameMode.SHUFFLE))
            {
                PlatformManager.Instance.LifeUsed();
            }
        }
        yield break;
    }

    /// <summary>
    /// Adds 0.05 to the time scale every 0.04 s of scaled time until it reaches 1. Starting from
    /// 0.7 this takes about six steps.
    /// </summary>
    private void ResetTimeGradually()
    {
        Time.timeScale += 0.05f;
        if (Time.timeScale < 1f)
        {
            base.Invoke("ResetTimeGradually", 0.04f);
        }
    }

    /// <summary>
    /// Ends the big-hammer and powerup effects by clearing flags, restoring the counter to 6,
    /// easing time back up if slowed, hiding the third child, and setting fixed scales on the
    /// second child and the shadow. Reset and ResetTimeGradually are called through Invoke by name,
    /// so renaming them breaks those calls.
    /// </summary>
    private void Reset()
    {
        this.bigHammer = false;
        this.bigHammerFound = 6;
        if (Time.timeScale < 1f)
        {
            base.Invoke("ResetTimeGradually", 0.04f);
        }
        Hammer.Instance.gameObject.transform.GetChild(2).gameObject.SetActive(false);
        Hammer.Instance.gameObject.transform.GetChild(1).localScale = new Vector3(0.7f, 0.55f, 0.85f);
        this.shadow.transform.localScale = new Vector3(5f, 5f, 1f);
        this.gotPowerup = false;
    }

    /// <summary>
    /// Failure sequence after hitting spikes. It restores normal time, stops spawning and movement,
    /// hides the shadow, pauses tweens on the parent (including the sway), and shakes the camera.
    /// After 1 s it revives through Reverse if a life was found, otherwise it raises the game-over
    /// event.
    /// </summary>
    private IEnumerator GOBySpike()
    {
        Time.timeScale = 1f;
        PinManager.Instance.canProduce = false;
        this.shadow.SetActive(false);
        LeanTween.pause(base.gameObject.transform.parent.gameObject);
        base.StartCoroutine(Action2.DoShake(this.cameraOb, 0.2f, 0.2f));
        PinManager.Instance.isToMove = false;
        // The broken sprite goes where the shadow sits, directly under the hammer.
        this.brokenSprite.transform.localPosition = this.shadow.transform.localPosition;
        // Outside MIX and SHUFFLE the broken sprite is shown. In MIX it shows whackBroken at the
        // hit platform's parent, but only if a platform was hit. In SHUFFLE it shows the broken
        // object of the SinglePlatform three parents up.
        if (GameModeManager.GetFinalMode() != FinalGameMode.MIX && !GameModeManager.IsFinalMode(FinalGameMode.SHUFFLE))
        {
            this.brokenSprite.SetActive(true);
        }
        else if (!GameModeManager.IsFinalMode(FinalGameMode.SHUFFLE) && this.hitPlatform)
        {
            this.whackBroken.gameObject.SetActive(true);
            this.whackBroken.localPosition = this.hitPlatformTransform.parent.localPosition;
        }
        if (GameModeManager.IsFinalMode(FinalGameMode.SHUFFLE) && this.hitPlatform)
        {
            this.hitPlatformTransform.parent.parent.parent.GetComponent<SinglePlatform>().broken.gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(1f);
        if (PinManager.Instance.lifeFound)
        {
            this.brokenSprite.SetActive(false);
            this.shadow.SetActive(true);
            base.StartCoroutine(this.Reverse(2.5f, 0.5f));
            yield break;
        }
        Manager.GameOverEvent();
        yield return null;
        yield break;
    }

    /// <summary>
    /// Failure sequence after a miss, following the same wait-then-revive-or-end flow as GOBySpike.
    /// It adds a fail sound, fixes all pins in VANISH mode, and plays the particle effect outside
    /// MIX and SHUFFLE.
    /// </summary>
    private IEnumerator GO()
    {
        Time.timeScale = 1f;
        PinManager.Instance.canProduce = false;
        this.shadow.SetActive(false);
        LeanTween.pause(base.gameObject.transform.parent.gameObject);
        SoundManager.Instance.PlaySound(SoundManager.Instance.charFail);
        base.StartCoroutine(Action2.DoShake(this.cameraOb, 0.2f, 0.2f));
        this.brokenSprite.transform.localPosition = this.shadow.transform.localPosition;
        if (GameModeManager.GetFinalMode() == FinalGameMode.VANISH)
        {
            PinManager.Instance.SetAllFixed();
        }
        if (GameModeManager.IsFinalMode(FinalGameMode.SHUFFLE) && this.hitPlatform)
        {
            this.hitPlatformTransform.parent.parent.parent.GetComponent<SinglePlatform>().broken.gameObject.SetActive(true);
        }
        if (GameModeManager.GetFinalMode() != FinalGameMode.MIX && !GameModeManager.IsFinalMode(FinalGameMode.SHUFFLE))
        {
            this.brokenSprite.SetActive(true);
            this.pe.gameObject.SetActive(true);
            this.pe.PlayEffect();
            this.pe.transform.localPosition = this.shadow.transform.localPosition;
        }
        else if (!GameModeManager.IsFinalMode(FinalGameMode.SHUFFLE))
        {
            if (this.hitPlatform)
            {
                this.whackBroken.gameObject.SetActive(true);
                this.whackBroken.localPosition = this.hitPlatformTransform.parent.localPosition;
            }
            else
            {
                // In MIX mode with no platform hit, every hole shows its second child. Reverse's
                // drop-completion hides them again.
                foreach (GameObject hole in PinManager.Instance.holeList)
                {
                    hole.transform.GetChild(1).gameObject.SetActive(true);
                }
            }
        }
        // With isToMove false, the pending KeepRotation call stops the sway chain.
        PinManager.Instance.isToMove = false;
        yield return new WaitForSeconds(1f);
        if (PinManager.Instance.lifeFound)
        {
            this.brokenSprite.SetActive(false);
            this.shadow.SetActive(true);
            this.pe.gameObject.SetActive(false);
            base.StartCoroutine(this.Reverse(2.5f, 0.5f));
            yield break;
        }
        Manager.GameOverEvent();
        yield return null;
        yield break;
    }
}
