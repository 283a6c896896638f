/*
 * Builds every object, tag and field link that the game's scripts look up, then plays commands by
 * sending the messages, button state and frames the engine would send. The constructor must call
 * EngineLoop.Clear first and end with one Frame, which runs each behaviour's Awake and Start so
 * that singletons and saved values exist before the first command. Run turns a command into frames
 * or into collision, trigger or button calls, and Screen reads the result back as one line. The
 * fields held, onGround and boosting carry command state from one frame to the next.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for the game's scripts: builds the scene in code, as the Unity scene holds
/// it, runs frames of 1/60 s through the stand-in's loop and plays typed commands. Its physics: while
/// the motors run and a wheel is grounded the bike moves forward by a hundredth of the motor speed a
/// second, and forces move it by force × frame time, then are spent.
/// </summary>
public class Scene
{
    /// <summary>
    /// One frame is 1/60 s, so "wait 2.4" plays Round(2.4 × 60) = 144 frames.
    /// </summary>
    const float FrameTime = 1 / 60f;
    public readonly GameObject Bike;
    /// <summary>
    /// The order must match SceneManager.mSceneNameEnum, because Open activates a panel by its
    /// index: 0 CommitPanel, 1 MenuPanel, 2 GamePanel.
    /// </summary>
    readonly GameObject[] Panels;
    readonly BoxCollider2D body, ground, enemy;
    readonly GameObject pad, sounds, music;
    readonly Text flipText;
    readonly ParticleSystem dieParticles;
    readonly SpriteRenderer background;
    /// <summary>
    /// onGround stops "land" or "air" given twice from counting the wheels twice in
    /// PlayerController.groundedWheels.
    /// </summary>
    bool held, onGround, boosting;

    public Scene()
    {
        // The engine's scene list, coroutines, input and timeScale are static, so they are cleared
        // before a second Scene, such as one in each test, is built.
        EngineLoop.Clear();
        GameController gc = Add<GameController>("GameController");
        PlayerPrefsManager ppm = Add<PlayerPrefsManager>("PlayerPrefsManager");
        gc.PPM = ppm;
        Panels = new[] { New("CommitPanel"), New("MenuPanel"), New("GamePanel") };
        Panels[0].AddComponent<CommitPanel>();
        // Only MenuPanel stays active, so the first screen line names it.
        Panels[0].SetActive(false);
        Panels[2].SetActive(false);
        // SceneManager gets the same array; its Awake, run by the constructor's last Frame, fills
        // SceneManager.mInstance.
        Add<SceneManager>("SceneManager").Panels = Panels;
        Transform menu = Panels[1].transform, game = Panels[2].transform;

        TextManager tm = gc.TM = Add<TextManager>("TextManager");
        // Each public Text field of TextManager gets a new Text named after the field. The next
        // line then moves the two game labels under the game panel, so they are active only while
        // that panel is.
        Wire<Text>(tm, menu);
        tm.T_Score_Game.transform.parent = tm.T_Gems_Game.transform.parent = game;
        StatsManager stats = Add<StatsManager>("StatsManager");
        stats.PPM = ppm;
        Wire<Text>(stats, menu);
        Wire<Image>(stats, menu);
        // The shops have 8 and 6 children. The stats test expects 3 unlocked bikes to read 37.5%
        // (3/8) and 2 themes to read 50% (2/6).
        stats.BikesTransform = Shop("Bikes", 8);
        stats.ThemesTransform = Shop("Themes", 6);

        ParticleSystemManager psm = Add<ParticleSystemManager>("ParticleSystemManager");
        psm.DieParticleSystems = new[] { dieParticles = Add<ParticleSystem>("DieParticles") };
        RandomColorSetter rcs = Add<RandomColorSetter>("RandomColorSetter");
        rcs.Background = background = Add<SpriteRenderer>("Background");
        background.color = new Color32(0, 23, 255, 255);

        // The tag lets GemBehavior.Start find the SoundsManager by tag.
        SoundsManager snm = Add<SoundsManager>("SoundsManager", null, "SoundsManager");
        sounds = New("Sounds");
        Wire<AudioSource>(snm, sounds.transform);
        // Throttle loops, so once played it counts as playing until Stop is called or its object
        // goes inactive.
        snm.Throttle.loop = true;
        music = New("Music");
        AudioSource song = Add<AudioSource>("Song", music.transform);
        song.loop = true;
        // Play only takes effect while the source's object is active, so it is called here, while
        // Music is still active.
        song.Play();
        SettingsController settings = Add<SettingsController>("SettingsController");
        settings.SoundsContainer = sounds;
        settings.MusicContainer = music;
        Wire<Image>(settings, menu);
        settings.SoundOn = new Sprite();
        settings.SoundOff = new Sprite();
        settings.MusicOn = new Sprite();
        settings.MusicOff = new Sprite();
        // The icons start as "on", matching the containers, which start active.
        settings.SoundImage.sprite = settings.SoundOn;
        settings.MusicImage.sprite = settings.MusicOn;
        settings.facebookLink = "https://example.com/facebook";
        settings.twitterLink = "https://example.com/twitter";
        Add<TutorialManager>("TutorialManager").GC = gc;

        // GameController.Start finds the bike through the Player tag.
        Bike = New("Bike", null, "Player");
        PlayerController pc = Bike.AddComponent<PlayerController>();
        Bike.AddComponent<Rigidbody2D>();
        body = Bike.AddComponent<BoxCollider2D>();
        // Frame reads only the first joint through GetComponent; the throttle test checks that all
        // three get a motor.
        for (int i = 0; i < 3; i++)
        {
            Bike.AddComponent<WheelJoint2D>();
        }
        // The front wheel becomes child 0 and the rear wheel child 1; Wheels depends on this
        // order.
        pc.F_Wheel = Wheel("F_Wheel");
        pc.R_Wheel = Wheel("R_Wheel");
        pc.FrontWheelRigidbody2D = pc.F_Wheel.GetComponent<Rigidbody2D>();
        pc.FrontWheelCircleCollider2D = pc.F_Wheel.GetComponent<CircleCollider2D>();
        pc.BackWheelCircleCollider2D = pc.R_Wheel.GetComponent<CircleCollider2D>();
        pc.T_FlipText = flipText = Add<Text>("T_FlipText", game);
        flipText.text = "0";
        flipText.fontSize = 100;
        pc.Speed = 600;
        // The flip test expects the bike to turn 12 degrees a frame while held in the air, once
        // turning has begun.
        pc.flipTorque = 12;
        pc.GC = gc;
        pc.PSM = psm;
        pc.SM = stats;
        pc.RCS = rcs;

        ground = Add<BoxCollider2D>("Ground");
        // "crash" hits the untagged ground and "enemy" hits this Enemy-tagged box; both are sent
        // to the bike's body.
        enemy = Add<BoxCollider2D>("Enemy", null, "Enemy");
        for (int i = 0; i < 3; i++)
        {
            // All three gems share the Gem tag. A collected gem goes inactive, so the next "gem"
            // command finds the next one, and a fourth finds none.
            GemBehavior gem = Add<GemBehavior>("Gem" + i, null, "Gem");
            gem.gameObject.AddComponent<CircleCollider2D>();
            gem.GemParticles = Add<ParticleSystem>("GemParticles" + i);
        }
        Add<BoxCollider2D>("TutoStop1", null, "TutoStop");
        Add<BoxCollider2D>("TutoStop2", null, "TutoStop");
        PushPowerUp boost = Add<PushPowerUp>("BoostPad");
        // A force of 300 moves the bike 300 × 1/60 = 5 units in the frame it is applied, so three
        // boosted frames give 15.
        boost.boostForce = 300;
        boost.direction = new Vector2(1, 0);
        pad = boost.gameObject;
        RotateScript saw = Add<RotateScript>("Saw");
        saw.RotationVector = Vector3.forward;
        // 2 degrees a frame; the test expects 6 after three frames.
        saw.angle = 2;
        // The first frame runs Awake, then Start, for every behaviour, so GameController loads the
        // saved best score and gems before Screen is read.
        Frame();
    }

    static GameObject New(string name, Transform parent = null, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        return go;
    }

    static T Add<T>(string name, Transform parent = null, string tag = "Untagged") where T : Component, new()
    {
        return New(name, parent, tag).AddComponent<T>();
    }

    /// <summary>Sets each public field of type T on the owner to a new object named after the field.</summary>
    static void Wire<T>(Component owner, Transform parent) where T : Component, new()
    {
        // GetFields with no flags returns the public fields only. The type must match exactly, so
        // a field declared as a base type is skipped.
        foreach (FieldInfo f in owner.GetType().GetFields().Where(f => f.FieldType == typeof(T)))
        {
            f.SetValue(owner, Add<T>(f.Name, parent));
        }
    }

    static Transform Shop(string name, int items)
    {
        Transform shop = New(name).transform;
        for (int i = 0; i < items; i++)
        {
            New(name + i, shop);
        }
        return shop;
    }

    GameObject Wheel(string name)
    {
        // The wheel is made a child of the bike, but a child's position does not follow its parent
        // here, so the wheels keep their own place.
        GameObject wheel = New(name, Bike.transform);
        wheel.AddComponent<Rigidbody2D>();
        wheel.AddComponent<CircleCollider2D>();
        wheel.AddComponent<CircleCollider2D>();
        wheel.AddComponent<WheelGroundCheck>();
        return wheel;
    }

    void Frame()
    {
        // At timeScale 0 (a tutorial stop) nothing moves, but the engine frame still runs, so
        // TutorialManager can see the press that resumes play.
        if (Time.timeScale > 0)
        {
            if (boosting)
            {
                // On each boosting frame the pad receives OnTriggerStay2D with the bike's body
                // collider, as if the bike stayed on it.
                pad.SendMessage("OnTriggerStay2D", body);
            }
            WheelJoint2D joint = Bike.GetComponent<WheelJoint2D>();
            Rigidbody2D rb = Bike.GetComponent<Rigidbody2D>();
            // With the motor at 600 and one wheel grounded, drive is 6 units a second, or 0.1 a
            // frame. With the motor off or no wheel grounded, drive is 0.
            float drive = joint.enabled && joint.useMotor && PlayerController.groundedWheels > 0 ? joint.motor.motorSpeed / 100 : 0;
            Bike.transform.position += new Vector3(drive + rb.velocity.x, rb.velocity.y, 0) * Time.deltaTime;
            // Clearing the velocity means a force acts only in the frame it was added:
            // AddForce(300) moves the bike 5 units, then nothing more.
            rb.velocity = new Vector2();
        }
        // Movement is applied before the scripts' Update, so GameController scores the position
        // reached in this frame.
        EngineLoop.Frame(FrameTime, held);
    }

    void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Frame();
        }
    }

    void Wheels(string message)
    {
        foreach (GameObject wheel in new[] { Bike.transform.GetChild(0).gameObject, Bike.transform.GetChild(1).gameObject })
        {
            // Each wheel receives the ground as the other collider and its own first
            // CircleCollider2D as otherCollider, which is what WheelGroundCheck counts on.
            wheel.SendMessage(message, new Collision2D { collider = ground, otherCollider = wheel.GetComponent<Collider2D>() });
        }
    }

    string Touch(string tag)
    {
        // This takes the first active object with the tag, in the order the objects were created.
        GameObject item = GameObject.FindGameObjectWithTag(tag);
        if (item == null)
        {
            return $"no {tag} left";
        }
        Bike.SendMessage("OnTriggerEnter2D", item.GetComponent<Collider2D>());
        return Screen();
    }

    string Click(string objectName, string method)
    {
        GameObject target = GameObject.Find(objectName);
        MethodInfo m = null;
        // The lambda stores the match in m. Only public, parameterless methods are found. A
        // missing or inactive object leaves target null, so the button is null too.
        MonoBehaviour button = target?.transform.GetComponents<MonoBehaviour>()
            .FirstOrDefault(b => (m = b.GetType().GetMethod(method, System.Type.EmptyTypes)) != null);
        if (button == null)
        {
            return $"no button {objectName} {method} on screen";
        }
        m.Invoke(button, null);
        return Screen();
    }

    /// <summary>Plays one command and returns what the screen shows after it.</summary>
    public string Run(string line)
    {
        string[] w = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        // The count defaults to 1: "press 10" plays 10 frames, while "press" or "press x" plays
        // one.
        int count = w.Length > 1 && int.TryParse(w[1], out int n) ? n : 1;
        // A blank line has no first word, gives null and falls to the help text.
        switch (w.FirstOrDefault())
        {
            case "press": held = true; Frames(count); break;
            case "release": held = false; Frames(count); break;
            case "land": if (!onGround) Wheels("OnCollisionEnter2D"); onGround = true; break;
            case "air": if (onGround) Wheels("OnCollisionExit2D"); onGround = false; break;
            case "crash": Bike.SendMessage("OnCollisionEnter2D", new Collision2D { collider = ground, otherCollider = body }); break;
            case "enemy": Bike.SendMessage("OnCollisionEnter2D", new Collision2D { collider = enemy, otherCollider = body }); break;
            case "gem": return Touch("Gem");
            case "stop": return Touch("TutoStop");
            case "boost": boosting = true; Frames(count); boosting = false; break;
            case "click" when w.Length == 3: return Click(w[1], w[2]);
            // A malformed "wait" fails its guard and gets the help text. "wait 0.2" plays
            // Round(0.2 × 60) = 12 frames.
            case "wait" when w.Length == 2 && float.TryParse(w[1], out float s): Frames((int)System.Math.Round(s / FrameTime)); break;
            // Inactive labels are listed too, such as those on a hidden panel.
            case "show": return string.Join("\n", GameObject.FindObjectsOfType<Text>(true).Select(t => $"{t.gameObject.name}: {t.text}")) + "\n" + Screen();
            default: return "commands: press [N], release [N], land, air, crash, enemy, gem, stop, boost [N], click OBJECT METHOD, wait SECONDS, show";
        }
        return Screen();
    }

    public string Screen()
    {
        Transform bike = Bike.transform;
        Color32 c = background.color;
        // Sources under an inactive Sounds or Music object are neither found nor playing, so
        // turning a setting off empties their part of the list.
        string playing = string.Join(",", GameObject.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).Select(a => a.gameObject.name));
        // The panel part is the first active panel in array order, or empty if none is active.
        return $"{GameController.gameState} score {GameController.SCORE} gems {GameController.GEMS} best {GameController.bestScore}"
            + $" | flips {flipText.text} ({flipText.fontSize}) | {Panels.FirstOrDefault(p => p.activeSelf)?.name}"
            + $" | tutorial {TutorialManager.tutorialPhase} time {Time.timeScale} | x {bike.position.x:0.00} rot {bike.localEulerAngles.z:0}"
            + $" | background {c.r},{c.g},{c.b} | sound {(sounds.activeSelf ? "on" : "off")} music {(music.activeSelf ? "on" : "off")}"
            + $" playing {playing} | die particles {(dieParticles.isPlaying ? "on" : "off")}";
    }
}
