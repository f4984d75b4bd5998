/*
 * Moves a single glass ball from a random point on a ring toward the SandHoll object over
 * ArrivalTimeTotal seconds, easing so it slows into the hole, and slides a gauge image to show the
 * time left. Once progress reaches the total, choke is set, which stops the spin here and stops
 * SandHoll spawning its effect. A tap on the ball switches mode so it flies off upward. When it
 * leaves the view, SetStartPosition picks a new start and time, a tutorial may open once, and the
 * game is saved. Other code can shorten the wait through reductionArrivalTime.
 */
using UnityEngine;
using System;

public class GlassBall : SingletonMonoBehaviour<GlassBall> {
    /// <summary>
    /// When true, Start keeps the current position and timing instead of rolling new ones.
    /// </summary>
    public bool loaded;
    private static int MODE_toHall = 0;
    private static int MODE_toOut = 1;
    /// <summary>
    /// MODE_toHall while approaching or sitting in the hole, MODE_toOut while flying away after a
    /// tap.
    /// </summary>
    public int mode;
    public float ArrivalTimeTotal;
    /// <summary>
    /// Seconds elapsed toward the hole, kept between 0 and ArrivalTimeTotal.
    /// </summary>
    public float ArrivalTimeProgress;
    public Vector3 startPos;
    /// <summary>
    /// True once the ball has reached the hole; only SetStartPosition clears it.
    /// </summary>
    public bool choke;
    public float testRotZ;
    private Vector3 Repel = new Vector3(0f,0f,0f);
    /// <summary>
    /// True only during the frame in which the ball was tapped; cleared at the start of each
    /// unpaused Update.
    /// </summary>
    public bool Touch;
    private GameObject effect_glass_tap;
    /// <summary>
    /// The gauge image x runs from 153 (full time or more left) to -153 (no time left), at a fixed
    /// y of 42.
    /// </summary>
    private static float StartUIPosX = 153f;
    private static float StartUIPosY = 42f;
    private static float ArrivalUIPosX = -153f;

    // Use this for initialization
    void Start () {
        // loadからのスタートか
        if (!loaded) {
            SetStartPosition();
        }
        effect_glass_tap = (GameObject)Resources.Load("Effect/effect_glass_tap_01");
        Touch = false;
    }
    
    // Update is called once per frame
    void Update () {
        GameController gc = SingletonMonoBehaviour<GameController>.Instance;

        // The gauge is placed before the ad and pause checks, so it is still positioned while the
        // game is stopped.
        GameObject tgbg = GameObject.Find("TimegageGlassball_Image");
        if(tgbg != null){
            float MaxTime = gc.GetTimeGageMaxSecond();
            float backtime = ArrivalTimeTotal - ArrivalTimeProgress;       // 残り時間
            float nowtimeper = backtime/MaxTime;                           // 残り時間の割合
            // Example: with a 60 second gauge maximum and 30 seconds left, nowtimeper is 0.5 and x
            // is 306 * 0.5 - 153 = 0; with nothing left, x is -153.
            float backTimePos = (StartUIPosX - ArrivalUIPosX) * nowtimeper + ArrivalUIPosX;
            // More time left than the gauge maximum would push x past the start, so it is held at
            // 153.
            if(backTimePos > StartUIPosX){
                backTimePos = StartUIPosX;
            }
            tgbg.transform.localPosition = new Vector3(backTimePos, StartUIPosY, 0f);
        }
        
        // 広告表示中はGameController側でポーズしているが
        // 他のポーズ状態もあるのでゲーム回す前にここでも抜けるようにしておく
        if (gc.AllAd) {
            return;
        }
        if (gc.GetGamePause()) {
            return;
        }

        Touch = false;
        if (mode == MODE_toHall) {
            // Progress runs on frame time and stops at the total, so timePer below never exceeds
            // 1.
            ArrivalTimeProgress += 1f * Time.deltaTime;
            if (ArrivalTimeProgress > ArrivalTimeTotal) {
                ArrivalTimeProgress = ArrivalTimeTotal;
            }
            
            float timePer = 0f;
            // 砂の穴（到達地点）に到達した
            if (!choke && ArrivalTimeProgress >= ArrivalTimeTotal) {
                // Set only once per approach, so the arrival sound plays just on the first frame
                // the ball arrives.
                choke = true;
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Toggle, 1f);
            }
            timePer = ArrivalTimeProgress/ArrivalTimeTotal;
            
            GameObject hollobj = GameObject.Find("SandHoll");
            if (hollobj) {
                Vector3 holldest = hollobj.transform.localPosition;            // 到達地点
                // Eases with cos(90° * (1 - t)). t = 0 gives 0 (at startPos), t = 0.5 gives about
                // 0.71 (71% of the way) and t = 1 gives 1 (at the hole), so the ball moves fastest
                // at first and slows into the hole.
                timePer = Mathf.Cos(90.0f*Mathf.Deg2Rad*(1f-timePer));      // 割合を等速ではなくする
                transform.localPosition = (startPos - holldest) * (1f-timePer) + holldest;
            }
            if (!choke) {
                // Spins only until arrival. The angle grows 0.25 degrees per frame, not per
                // second, and wraps from past 180 to -180.
                transform.eulerAngles = new Vector3(
                    transform.eulerAngles.x,
                    transform.eulerAngles.y,
                    testRotZ);
                testRotZ += 0.25f;
                if (testRotZ > 180f) {
                    testRotZ = -180f;
                }
            }

            // タッチ、ガラス玉判定
            if (Input.GetMouseButtonDown(0)) {
                // Only colliders on the GlassBall layer are tested, and only an object named
                // GlassBall counts as a hit.
                int layerMask = 1 << LayerMask.NameToLayer("GlassBall");
                Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                // ユーザがいじっても大丈夫範囲
                float maxY = 2.62f;
                float minY = -2.72f;
                // Taps outside this world-space y band are ignored; the band widens when the top
                // menu is hidden.
                if (SingletonMonoBehaviour<GameController>.Instance.TopMenuHide) {
                    maxY = 4.1f;
                    minY = -4.09f;
                }

                if (mousePos.y <= maxY && mousePos.y >= minY) {
                    Collider2D col = Physics2D.OverlapPoint(mousePos, layerMask);
                    if (col) {
                        GameObject obj = col.transform.gameObject;
                        if (obj.name == "GlassBall") {
                            Touch = true;
                            // Tapping works both while approaching and after arrival; the next
                            // frame takes the fly-away branch.
                            mode = MODE_toOut;
                            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe_OneShot(SoundManager.SE.Tap_GlassBall, 1f);
            
                            // タップエフェクト
                            mousePos.z = 0f;
                            // The tap effect is spawned at the tap point with z set to 0 and its
                            // two Effect_Once options turned off.
                            GameObject Effect = Instantiate(effect_glass_tap, mousePos, Quaternion.identity) as GameObject;
                            if (Effect) {
                                Effect_Once eo = Effect.GetComponent<Effect_Once>();
                                if (eo) {
                                    eo.HollDir = false;
                                    eo.RndScale = false;
                                }
                            }
                        }
                    }
                    
                }

            }
        } else {
            // 去る
            transform.Translate(Vector3.up * 40.0f * Time.deltaTime);
            
            // 画面外に出たか（縦横ならちょっと余裕をもたせる。縦だけなら1割くらい拡張する誤差）
            bool outflame = false;
            Camera cam = Camera.main;
            float margin = 0.1f;
            float minMargin = 0f - margin;
            float maxMargin = 1f + margin;
            // The ball counts as gone when its viewport x or y is below -0.1 or above 1.1, a tenth
            // of the screen past any edge. It moves 40 units per second along its own up axis, so
            // the spin angle it had when tapped sets its direction.
            Vector3 pos = cam.WorldToViewportPoint(transform.position);
            pos.z = transform.position.z;
            if (pos.x <= minMargin || pos.x >= maxMargin || pos.y <= minMargin || pos.y >= maxMargin) {
                outflame = true;
            }
            
            // SetStartPosition also sets mode back to MODE_toHall, so this block runs once per
            // flight.
            if (outflame) {
                // チュートリアル実行判定
                SetStartPosition();
                // TutoStage flag 4 marks this tutorial as shown. It fires at most once, and only
                // when no dialog is open.
                if ((SingletonMonoBehaviour<GameData>.Instance.save_data.Whole.TutoStage & 4) == 0 &&
                    SingletonMonoBehaviour<DialogController>.Instance.State == DialogController.DIALOGSTATE.STATE_NON) {
                    SingletonMonoBehaviour<DialogController>.Instance.SetActiveDialog("main", "Tutorial",
                                                                                      DialogController.DIALOGSTATE.STATE_TUTORIAL);
                    SingletonMonoBehaviour<TutorialDialog>.Instance.SetTutoNum(2);
                    SingletonMonoBehaviour<GameData>.Instance.save_data.Whole.TutoStage |= 4;
                }
                // Saves every time the ball leaves, whether or not the tutorial was shown.
                SingletonMonoBehaviour<GameData>.Instance.Save(true);
            }
        }
    }
    
    // 到達時間とスタート地点再設定
    public void SetStartPosition() {
        float dist = UnityEngine.Random.Range(6f, 7f);        // 6m～7m先から
        // The start point is the vector (dist, 0, 0) turned about z by a random angle from the 220
        // to -40 degree range; at 90 degrees it is (0, dist, 0).
        float setAngle = UnityEngine.Random.Range(220f, -40f);
        
        ExecData ed = SingletonMonoBehaviour<ExecData>.Instance;
        // Progress restarts at 0 with a new total from ExecData.
        ArrivalTimeTotal = ed.GetGlassBallTime();
        ArrivalTimeProgress = 0f;
        // 一番奥で入ってこないように
        dist = ArrivalTimeTotal/30f;
        // The distance follows the total at one unit per 30 seconds, but never below 6: a 240
        // second total gives 8, and a 120 second total gives 6.
        if (dist < 6f) {
            dist = 6f;
        }
        
        // y=奥行き、x=左右
        Vector3 setpos = Quaternion.Euler(0, 0, setAngle) * new Vector3(dist, 0, 0);
        // startPos is the origin of the eased path in Update, in the parent's local space.
        startPos = setpos;
        transform.localPosition = setpos;
        // Clearing choke lets the spin and the SandHoll effects resume.
        choke = false;
        mode = MODE_toHall;

		// Same gauge placement as in Update. With progress at 0, the gauge starts at 153 whenever
		// the total is at least the gauge maximum.
		GameObject tgbg = GameObject.Find("TimegageGlassball_Image");
        if(tgbg != null){
            GameController gc = SingletonMonoBehaviour<GameController>.Instance;
            float MaxTime = gc.GetTimeGageMaxSecond();
            float backtime = ArrivalTimeTotal - ArrivalTimeProgress;       // 残り時間
            float nowtimeper = backtime/MaxTime;                           // 残り時間の割合
            float backTimePos = (StartUIPosX - ArrivalUIPosX) * nowtimeper + ArrivalUIPosX;
            if(backTimePos > StartUIPosX){
                backTimePos = StartUIPosX;
            }
            tgbg.transform.localPosition = new Vector3(backTimePos, StartUIPosY, 0f);
        }
    }
    // 待機時を短くする（制限付き）
    public void reductionArrivalTime(float seconds) {
        // Arrival itself (choke and its sound) is detected by the next unpaused Update, not here.
        ArrivalTimeProgress += seconds;
        if (ArrivalTimeProgress > ArrivalTimeTotal) {
            ArrivalTimeProgress = ArrivalTimeTotal;
        }
    }
    // 砂の穴にいる
    public bool GetHallChoke() {
        // The same flag that SandHoll reads directly through the instance.
        return choke;
    }
}
