/*
 * Central game controller, reached through Instance. It sets tuning values, caches scene objects
 * by tag, pools enemies, builds the state machine with a Standing state and forwards Update and
 * FixedUpdate to it. It also holds score, speed-up and input state that other scripts read and
 * change. Awake keeps the first instance and destroys later copies, and Instance falls back to a
 * scene search when none has registered yet.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MainControl : MonoBehaviour 
{
    private static MainControl p_instance;
    /// <summary>
    /// The static machine is built in Start and copied to the public Machine only at the end of
    /// Start; OpenPause and PauseScript use that public field.
    /// </summary>
    private static StateMachine machine;
    public StateMachine Machine;
    [HideInInspector]
    public bool InputActive = true;
    public bool tutorialMode;
    public GameObject endTip;

    #region Parameters
    public float totalMoveAmount;
    public float totalMoveTime;
    public float minHeight;
    public float maxHeight;
    public int enemyInterval = 9;
    public float dragSpeed = 0.06f;
    public bool IsSoundOn = true;
    public float TimeToJump = 0.8f;

    public float minShurikenSpeed = 0.5f;
    public float maxShurikenSpeed = 12f;
    #endregion

    public PhysicsScript physics;
    public PlayerControl player;
    public SaveControl saveControl;
    public Transform pathTransform;
    public AudioSource music;

    public Material paralaxM1;
    public Material paralaxM2;
    public Material paralaxM3;
    public Material paralaxM4;

    [HideInInspector]
    public GameObject[] movingObjects;
    [HideInInspector]
    public List<GameObject> OrderedmovingObjects;
    [HideInInspector]
    public GameObject nextPlatform;
    [HideInInspector]
    public List<GameObject> enemyPool;
    [HideInInspector]
    public List<GameObject> activeEnemies;
    [HideInInspector]
    public ShowText FeedbackText;

    public static MainControl Instance
    {
        get
        {
            // Covers calls that arrive before Awake has run.
            if(p_instance == null)
            {
                p_instance = FindObjectOfType<MainControl>();
            }
            return p_instance;
        }
    }

    #region Score
    public SliderTimerColor MainTimer;

    public SliderTimerColor BoTimer;
    public SliderTimerColor KenTimer;

    public TextVisibleTemp showBonusPoints;
    public Text score;
    private int jumpValue;
    private int jumpValueIncrement;
    public Text timeLabel;
    public Text tScore;
    public Text tHighScore;
    public Canvas retryCanvas;
    public Canvas statsCanvas;
    [HideInInspector]
    private UnityEngine.UI.GraphicRaycaster statsCanvasRayCaster;
    [HideInInspector]
    private GameObject mainTimer;
    #endregion
    public GameObject PauseObject;
    public GameObject PauseBT;
    public LineRenderer pathRenderer;
    [HideInInspector]
    public int ScoreValue;

    public Canvas SliceCanvas;
    public Canvas ShurikenCanvas;
    public Canvas KenCanvas;
    [HideInInspector]
    public int BambooCount;
    [HideInInspector]
    public GameObject FingerTrail;

    #region PowerUps
    public PowerButton SlowButton;
    public PowerButton LifeButton;
    public PowerButton PowerButton;
    public PowerButton UltimateButton;

    [HideInInspector]
    public float BoTimeMult;
    [HideInInspector]
    public float KenTimeMult;
    [HideInInspector]
    public float timeInfluence;
    [HideInInspector]
    public float UltimateIncr;
    private float maxInfluence;
    [HideInInspector]
    public bool isGameSlowed;

    [HideInInspector]
    public int StrikeCount;
    #endregion

    [HideInInspector]
    public CritScript[] crits;
    [HideInInspector]
    public ShurikenScript[] shurikens;
    [HideInInspector]
    public float ShurikenSpeed;

    [HideInInspector]
    public KenjutsuSlashScript kenjutsuScript;

    private Standing standing;

    void Awake()
    {
        if(p_instance == null)
        {
            p_instance = this;
        }
        else if(this != p_instance)
        {
            // Destroys the duplicate's whole GameObject, not just this component.
            Destroy(gameObject);
        }

    }
	void Start ()
    {
        // These assignments override whatever the inspector set for the same fields.
        tutorialMode = false;
        ShurikenSpeed = 3.3f;
        BoTimeMult = 2.3f;
        KenTimeMult = 1.3f;
        UltimateIncr = 1.2f;
        timeInfluence = 0.74f;
        maxInfluence = 0.97f;
        jumpValue = 10;
        jumpValueIncrement = 5;
        totalMoveAmount = 2.3f;
        totalMoveTime = 0.1f;
        minHeight = -2.5f;
        maxHeight = -1;

        dragSpeed = Instance.saveControl.GetDragSpeed();
        IsSoundOn = Instance.saveControl.GetSound();
        if(Instance.saveControl.GetMusic())
            music.Play();
        // Uses the default time scale here, whereas ShowTimeToJump divides by the current one.
        timeLabel.text = (TimeToJump / physics.DefaultTimeScale).ToString("f") + "s";

        #region StateMachine
        machine = new StateMachine();
        isGameSlowed = false;
        standing = new Standing();
        machine.AddStateBypassEntry(standing);

        #endregion

        activeEnemies = new List<GameObject>();
        enemyPool = new List<GameObject>();
        // FindGameObjectsWithTag only returns active objects, so the enemies are gathered before
        // the loop below deactivates them.
        enemyPool.AddRange(GameObject.FindGameObjectsWithTag("Enemy"));
        movingObjects = GameObject.FindGameObjectsWithTag("Moving");

        OrderedmovingObjects = new List<GameObject>();
        OrderedmovingObjects.AddRange(movingObjects);
        BambooCount = 1;

        GameObject crit = GameObject.FindGameObjectWithTag("Crit");
        if(crit != null)
            crits = crit.GetComponentsInChildren<CritScript>();

        FingerTrail = GameObject.FindGameObjectWithTag("FingerTrail");


        GameObject shuri = GameObject.FindGameObjectWithTag("Shuriken");
        if(shuri != null)
            shurikens = shuri.GetComponentsInChildren<ShurikenScript>();

        // GetComponentInChildren skips inactive children by default, so this lookup has to stay
        // above the line that deactivates KenCanvas.
        if(KenCanvas != null)
            kenjutsuScript = KenCanvas.GetComponentInChildren<KenjutsuSlashScript>();

        foreach(GameObject o in enemyPool)
        {
            o.SetActive(false);
        }

        // Throws if no active object carries the ShowText tag, since GetComponent is called on the
        // result directly.
        FeedbackText = GameObject.FindGameObjectWithTag("ShowText").GetComponent<ShowText>();

        if(SliceCanvas != null)
            SliceCanvas.gameObject.SetActive(false);
        if(ShurikenCanvas != null)
            ShurikenCanvas.gameObject.SetActive(false);
        if(KenCanvas != null)
            KenCanvas.gameObject.SetActive(false);


        statsCanvasRayCaster = statsCanvas.GetComponent<UnityEngine.UI.GraphicRaycaster>();
        mainTimer = GameObject.FindGameObjectWithTag("MainTimer");

        if(PauseObject != null)
            PauseObject.SetActive(false);
        if(PauseBT != null)
            PauseBT.SetActive(true);

        paralaxM1.mainTextureOffset = Vector2.zero;
        paralaxM2.mainTextureOffset = Vector2.zero;
        paralaxM3.mainTextureOffset = Vector2.zero;
        paralaxM4.mainTextureOffset = Vector2.zero;

        Machine = machine;
        if(BoTimer != null)
            BoTimer.gameObject.SetActive(false);
        if(KenTimer != null)
            KenTimer.gameObject.SetActive(false);
	}

    void FixedUpdate()
    {
        machine.FixedUpdate();
    }
	// Update is called once per frame
	void Update ()
    {
        machine.Update();
	}

    public void Reload()
    {
        // The scene is loaded anew, so Start runs again and resets the values it assigns.
        Application.LoadLevel("MainScene");
    }

    public void IncrementScore()
    {
        if(score == null) return;

        // Base points are jumpValue, doubled while the power-up is active, then multiplied by 4
        // for a perfect strike or 2 for a good one. With jumpValue 10, power active and a perfect
        // strike, the gain is 80.
        int amount = jumpValue;
        if(PowerButton.Active)
        {
            amount = jumpValue * 2;
        }

        if(FeedbackText.PerfectStrike)
        {
            amount *= 4;
        }
        else if(FeedbackText.GoodStrike)
        {
            amount *= 2;
        }

        ScoreValue += amount;
        showBonusPoints.Show(1, "+" + amount.ToString());
        score.text = ScoreValue.ToString("N0");
    }

    public void addGoodBonusPoints()
    {
        // Unlike IncrementScore, this adds to ScoreValue without refreshing the score text.
        int amount = jumpValue * 2;
        ScoreValue += amount;
        showBonusPoints.ShowGood(1, "+" + amount.ToString());
    }

    public void addPerfectBonusPoints()
    {
        int amount = jumpValue * 4;
        ScoreValue += amount;
        showBonusPoints.ShowPerfect(1, "+" + amount.ToString());
    }

    public void GoFaster()
    {
        // Raises the per-jump value and shortens TimeToJump by timeInfluence, which itself rises
        // by 0.04 up to 0.97. Starting from 0.8 and 0.74, one call gives 0.592 and 0.78 and the
        // next gives 0.462 and 0.82, so each shrink is smaller than the last.
        jumpValue += jumpValueIncrement;
        TimeToJump *= timeInfluence;
        timeInfluence = Mathf.Clamp(timeInfluence + 0.04f, 0, maxInfluence);
        ShowTimeToJump();
    }

    public void ActiveInGameCanvas(bool value)
    {
        // Toggles whether the stats canvas receives clicks and whether the main timer shows.
        // Because mainTimer was cached in Start, it can be shown again after being hidden.
        statsCanvasRayCaster.enabled = value;
        mainTimer.SetActive(value);
    }

    public void ShowTimeToJump()
    {
        // Shows the time in game terms: with TimeToJump 0.8 and timeScale 0.4 the label shows 2
        // seconds in fixed-point form.
        timeLabel.text = (TimeToJump / physics.timeScale).ToString("f") + "s";
    }

    public void EnableInput()
    {
        InputActive = true;
    }

    public void DisableInput()
    {
        InputActive = false;
    }
}
