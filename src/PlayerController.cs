/*
 * Drives the player's bike in a Unity 2D physics scene. In the GAME or TUTORIAL state, holding the
 * mouse button runs the wheel-joint motors while any wheel is grounded and spins the body once it
 * is airborne; releasing the button brakes. In GAME the body's signed turning is also totalled
 * into whole flips, which play a sound and pulse the flip text. Die, reached from collisions, adds
 * the race to the static StatsManager totals and saves them, and 2.5 seconds later
 * SetMenuAfterGameOver restores the joints and opens the next panel. Start must run first, since
 * it fills the joint and collider fields the other methods use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    [Header("Managers")]
    public GameController GC;
    public ParticleSystemManager PSM;
    public StatsManager SM;
    public RandomColorSetter RCS;
    private SoundsManager SNM;

    [Header("Bike Caracs")]
    public float Speed;
    /// <summary>
    /// Static so other scripts can read it. It is set in Die and cleared in Start and
    /// SetMenuAfterGameOver, and OnCollisionEnter2D checks it so one crash calls Die only once.
    /// </summary>
    public static bool isDead;
    [Header("Wheels GameObjects n Colliders")]
    public GameObject F_Wheel;
    public GameObject R_Wheel;
    private CircleCollider2D F_Wheel_cx;
    private CircleCollider2D F_Wheel_cy;
    private CircleCollider2D R_Wheel_cx;
    private CircleCollider2D R_Wheel_cy;

    [Header("Wheels Joints")]
    private WheelJoint2D WheelOne;
    private WheelJoint2D WheelTwo;
    private WheelJoint2D WheelMiddle;
    /// <summary>
    /// JointMotor2D is a struct, so a change to it reaches a joint only when it is assigned to that
    /// joint's motor again, as Throttle and Brake do.
    /// </summary>
    JointMotor2D jointMotor;
    JointMotor2D jointMotorBack;


    [Header("Flip Management")]
    public float flipTorque;
    private bool coroutineStarted;
    /// <summary>
    /// Static count of grounded wheels. Update treats any value above 0 as grounded, while Throttle
    /// starts the engine sound only above 1.
    /// </summary>
    public static int groundedWheels;
    private float flipTime;

    private bool brakePlayed = true;

    /// <summary>
    /// Seconds the button must be held while airborne before Flip starts turning the body each
    /// frame.
    /// </summary>
    private float timeBeforeFlip = 0.25f;


    [Header("Other")]
    private int gemsCollectedThisRace;
    private int flipsMadeThisRace;
    public Rigidbody2D FrontWheelRigidbody2D;
    public CircleCollider2D FrontWheelCircleCollider2D;
    public CircleCollider2D BackWheelCircleCollider2D;

    [Header("Flips Counter Variables")]
    public Text T_FlipText;
    private int initialFontSize;
    /// <summary>
    /// Signed sum of the degrees turned during the race; Die resets it together with lastPoint.
    /// </summary>
    private float totalRotation;
    private Vector3 lastPoint;
    /// <summary>
    /// Throttle ramp in Lerp units: Throttle adds 0.043 per call and Update clears it on mouse
    /// release.
    /// </summary>
    float t;
    float gravityScaleTimeLerp;

    public int nrOfRotations
    {
        // The cast applies to totalRotation before the integer division, which truncates toward
        // zero: 725.5 gives 725 / 360 = 2, and -400 gives -1.
        get { return (int)totalRotation / 360; }
    }

    void Start()
    {

        SNM = GameObject.FindGameObjectWithTag("SoundsManager").GetComponent<SoundsManager>();

        isDead = false;
        // These child joints are only fallbacks: the loop below overwrites them with this object's
        // own WheelJoint2D components where there are enough of them.
        WheelOne = transform.GetChild(0).GetComponent<WheelJoint2D>();
        WheelTwo = transform.GetChild(1).GetComponent<WheelJoint2D>();
        int i = 0;
        foreach (WheelJoint2D wj2d in transform.GetComponents<WheelJoint2D>())
        {
            // The first joint found becomes WheelOne and the second WheelTwo. Every later one
            // overwrites WheelMiddle, so with four or more joints the last one wins, and with
            // fewer than three WheelMiddle stays unassigned.
            switch (i)
            {
                case 0:
                    WheelOne = wj2d;
                    break;
                case 1:
                    WheelTwo = wj2d;
                    break;
                default:
                    WheelMiddle = wj2d;
                    break;
            }
            i++;
        }

        // Set once here. Throttle and Brake change only motorSpeed, so this torque cap carries
        // into every motor assignment.
        jointMotor.maxMotorTorque = 100000;

        i = 0;
        foreach (CircleCollider2D c2d in F_Wheel.transform.GetComponents<CircleCollider2D>())
        {
            // The first CircleCollider2D becomes the x collider and any later one the y collider,
            // with the last of them winning.
            if(i == 0)
            {
                F_Wheel_cx = c2d;
            }
            else
            {
                F_Wheel_cy = c2d;
            }
            i++;
        }

        i = 0;
        foreach (CircleCollider2D c2d in R_Wheel.transform.GetComponents<CircleCollider2D>())
        {
            if (i == 0)
            {
                R_Wheel_cx = c2d;
            }
            else
            {
                R_Wheel_cy = c2d;
            }
            i++;
        }

        groundedWheels = 0;

        initialFontSize = T_FlipText.fontSize;


    }

    void Update()
    {
        // Tutorial handling follows the GAME branch below, but it has no separate press-frame case
        // and counts no flips.
        if (GameController.gameState == GameController.GameState.TUTORIAL)
        {
            if (groundedWheels > 0)
            {
                FrontWheelRigidbody2D.gravityScale = 12;
            }
            else
            {

                FrontWheelRigidbody2D.gravityScale = 3;

            }
            if (Input.GetMouseButton(0))
            {
                if (groundedWheels > 0)
                {
                    Throttle();

                    SetBikeCollider();
                    flipTime = 0;
                }
                else
                {
                    // Airborne hold time is cleared only when the button is held on the ground, so
                    // time held in the air across separate presses adds up toward timeBeforeFlip.
                    flipTime += Time.deltaTime;
                    if (flipTime >= timeBeforeFlip)
                    {

                        Flip();
                    }
                }

            }
            else
            {
                // While the button is up, every frame brakes, so the throttle sound fades one step
                // per frame through StopThrottleSound.
                Brake();
                SetRoadCollider();
            }
        }
        if (GameController.gameState != GameController.GameState.GAME)
        {
            transform.position = transform.position;
        }
        if (GameController.gameState == GameController.GameState.GAME)
        {
            if (groundedWheels > 0)
            {
                FrontWheelRigidbody2D.gravityScale = 12;
            }
            else
            {

                FrontWheelRigidbody2D.gravityScale = 3;
         
            }

            // On the press frame only this branch runs. Throttle still advances t here because
            // GetMouseButton is already true that frame, and an airborne press does nothing until
            // the held branch on the next frame.
            if (Input.GetMouseButtonDown(0))
            {
                if (groundedWheels > 0)
                {
                    SetBikeCollider();
                    Throttle();
                }
                else
                {
                    
                }
            }
            else
           if (Input.GetMouseButton(0))
            {
                if (groundedWheels > 0)
                {
                    Throttle();
                    SetBikeCollider();

                    flipTime = 0;
                }
                else
                {
                    gravityScaleTimeLerp = 0;
                    flipTime += Time.deltaTime;
                    
                    // With timeBeforeFlip at 0.25, about a quarter second of holding in the air
                    // starts a turn of flipTorque degrees about z on every following frame.
                    if (flipTime >= timeBeforeFlip)
                    {
                        
                        Flip();
                    }
                }

            }
            else
            {
                Brake();
                SetRoadCollider();
            }

            int flipCount = flipsMadeThisRace;
            // The bike turns in the x-y plane: each frame adds the angle its right side turned,
            // negative when the cross product's z is below 0, so 360 one way makes one flip.
            Vector3 dirRight = transform.TransformDirection(Vector3.right);
            // Dropping z keeps the angle measured in the x-y plane. On the first frame lastPoint
            // is zero and Vector3.Angle returns 0, so no turn is counted.
            dirRight.z = 0;
            float angle = Vector3.Angle(lastPoint, dirRight);
            if (Vector3.Cross(lastPoint, dirRight).z < 0)
            {
                angle *= -1;
            }
            totalRotation += angle;
            lastPoint = dirRight;
            // This uses the same truncating division as nrOfRotations. Turning back past a full
            // turn lowers the count again, which also plays the flip sound and updates the text.
            flipsMadeThisRace = (int)totalRotation / 360;
            if (flipCount != flipsMadeThisRace)
            {
                SNM.PlayFlipSound();
            }
            if (flipCount != flipsMadeThisRace)
            {
                flipCount = flipsMadeThisRace;
                T_FlipText.text = $"{flipsMadeThisRace}";
                // The coroutine is started by name, so renaming BumpFlipText breaks this call
                // without a compile error. Each new flip starts another instance.
                StartCoroutine("BumpFlipText");
            }
        }


        if (Input.GetMouseButtonUp(0))
        {
            // Releasing resets the ramp so the next Throttle starts again from motor speed 0.
            t = 0;
        }
    }


    void Throttle()
    {
        // After a Brake the throttle clip is stopped so it replays from the start, and the volume
        // goes back to 1 to undo StopThrottleSound's fade.
        if (brakePlayed)
        {
            SNM.Throttle.Stop();
            brakePlayed = false;
        }
        SNM.Throttle.volume = 1;
        // The clip starts only with more than one wheel grounded, even though the motors run with
        // one.
        if (!SNM.Throttle.isPlaying && groundedWheels > 1)
        {
            SNM.PlayThrottleSound();
        }
        brakePlayed = false;
        if (!WheelOne.useMotor)
        {
            WheelOne.useMotor = true;
            WheelTwo.useMotor = true;
            WheelMiddle.useMotor = true;
        }
        if (Input.GetMouseButton(0))
        {
            // Mathf.Lerp clamps t to 1, so motorSpeed reaches Speed on the 24th call of a hold: 23
            // × 0.043 = 0.989, while 24 × 0.043 = 1.032.
            t += 0.043f;
            jointMotor.motorSpeed = Mathf.Lerp(0, Speed, t);
        }


        // All three joints get the same motor value, so every wheel turns toward the same target
        // speed.
        WheelOne.motor = jointMotor;
        WheelTwo.motor = jointMotor;
        WheelMiddle.motor = jointMotor;
    }

    void Brake()
    {
        // The sound fade and the flag run only while playing, but the motor shutdown below runs in
        // every state.
        if (GameController.gameState == GameController.GameState.GAME || GameController.gameState == GameController.GameState.TUTORIAL)
        {
            SNM.StopThrottleSound();
            brakePlayed = true;
        }
        jointMotor.motorSpeed = 0;
        WheelOne.motor = jointMotor;
        WheelTwo.motor = jointMotor;
        WheelMiddle.motor = jointMotor;
        if (WheelOne.useMotor)
        {
            WheelOne.useMotor = false;
            WheelTwo.useMotor = false;
            WheelMiddle.useMotor = false;
        }
    }

    void Flip()
    {
        transform.Rotate(Vector3.forward * flipTorque);
    }

    void SetRoadCollider()
    {

    }

    void SetBikeCollider()
    {

    }
    public void Die()
    {

        SNM.Throttle.Stop();
        SNM.PlayExplodeSound();
        isDead = true;

        // racesPlayed is raised first, so the divisor is at least 1. The average uses integer
        // division: a total of 250 over 3 races gives 83.
        StatsManager.racesPlayed++;
        StatsManager.totalScore += GameController.SCORE;
        StatsManager.averageScore = StatsManager.totalScore / StatsManager.racesPlayed;
        StatsManager.totalGems += gemsCollectedThisRace;
        StatsManager.totalFlips += flipsMadeThisRace;
        // SaveStats also reloads the stats into the stats panel.
        SM.SaveStats();

        gemsCollectedThisRace = 0;
        flipsMadeThisRace = 0;
        totalRotation = 0;
        lastPoint = Vector3.zero;
        PSM.PlayDieParticleSystems();
        GameController.gameState = GameController.GameState.DEAD;
        // Only the first two joints are disabled, and SetMenuAfterGameOver re-enables the same
        // two.
        WheelOne.enabled = false;
        WheelTwo.enabled = false;
        // Invoke calls the method by name and uses scaled time, so it fires after 2.5 game
        // seconds.
        Invoke("SetMenuAfterGameOver", 2.5f);


    }


    void OnCollisionEnter2D(Collision2D collision)
    {
        // otherCollider is this object's collider in the contact, so a hit on the bike's
        // BoxCollider2D kills it in GAME. In TUTORIAL the bike is instead set upright and lifted
        // one unit.
        if (collision.otherCollider is BoxCollider2D && !isDead)
        {
            if (GameController.gameState == GameController.GameState.GAME)
            {
                Die();
            }
            else
            if (GameController.gameState == GameController.GameState.TUTORIAL)
            {
                transform.localEulerAngles = Vector3.zero;
                transform.position += Vector3.up;
            }
        }
        else if (collision.transform.tag == "Enemy" && !isDead)
        {
            // An Enemy-tagged object kills the bike in any game state, as long as it is not
            // already dead.
            Die();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.tag == "Gem")
        {
            collision.transform.GetComponent<GemBehavior>().ActivateParticles();
            gemsCollectedThisRace++;
        }
        else if (collision.transform.tag == "TutoStop" && TutorialManager.tutorialPhase == TutorialManager.tutoPhase.THROTTLE)
        {
            // Setting timeScale to 0 pauses physics until something else restores it. The trigger
            // is destroyed so this stop cannot fire again.
            Time.timeScale = 0;
            TutorialManager.tutorialPhase = TutorialManager.tutoPhase.FLIP;
            Destroy(collision.gameObject);
        }
        else if (collision.transform.tag == "TutoStop" && TutorialManager.tutorialPhase == TutorialManager.tutoPhase.FLIP)
        {
            // Because of the else-if order, one contact advances at most one phase. This stop is
            // left in place.
            Time.timeScale = 0;
            TutorialManager.tutorialPhase = TutorialManager.tutoPhase.END;
        }
    }
    void SetMenuAfterGameOver()
    {
        WheelOne.enabled = true;
        WheelTwo.enabled = true;
        GC.SetMenuFromPause();
        isDead = false;
        RCS.BeddelLounDialLbackground();
        SNM.PlayBackToMenuSound();
        T_FlipText.text = "0";
        // Opens the CommitPanel scene while CommitPanel.HasCommit is false, and the MenuPanel
        // scene otherwise.
        if (!CommitPanel.HasCommit)
        {
            SceneManager.mInstance.Open(SceneManager.mSceneNameEnum.CommitPanel);
        }
        else
        {

            SceneManager.mInstance.Open(SceneManager.mSceneNameEnum.MenuPanel);
        }

    }
    /// <summary>
    /// Grows the flip text by 10 per step until it is at least 200, shrinks it by 10 until it is at
    /// or below initialFontSize, then snaps to that exact size. From a starting size of 95 it
    /// climbs to 205 in 11 steps. Each 0.001-second wait resumes no earlier than the next frame.
    /// </summary>
    IEnumerator BumpFlipText()
    {
        float maxFontSize = 200;
        while(T_FlipText.fontSize < maxFontSize)
        {
            T_FlipText.fontSize += 10;
            yield return new WaitForSeconds(0.001f);
        }
        while (T_FlipText.fontSize > initialFontSize)
        {
            T_FlipText.fontSize -= 10;
            yield return new WaitForSeconds(0.001f);
        }
        T_FlipText.fontSize = initialFontSize;

        yield return null;
    }


}
