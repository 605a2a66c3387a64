/*
 * Runs a Unity game's main menu and its stage result screen, plus the small helper behaviours and
 * static state they rely on. Menu and result clicks scale the mouse position onto a 1280x720 frame
 * centred on the origin and then raycast along +z. Each hit is matched against wired-in
 * GameObjects or against object names. `score` holds results that scoreCount reads in Start, and
 * that screen then refreshes the per-stage cache in theData. StageInfo fills that cache from
 * theDraw while theData.needLoad is true and reads it back otherwise. The payment callbacks and
 * theBoxes act directly on a MainControl's objects, so the references they use must already be
 * assigned.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Main menu controller. Buttons are found by comparing the hit collider's GameObject with these
/// fields. menuOpen marks the quit panel, and HelpFrame.enabled serves as the "help is showing"
/// flag that blocks most other buttons.
/// </summary>
public class MenuBottons : MonoBehaviour
{
    public GameObject SOUND;
    public GameObject HELP;
    public GameObject EXIT;
    public GameObject PLAY;
    public GameObject CONFIRM;
    public GameObject CANCEL;

    public SpriteRenderer ListenToggle;
    public Animator ANIM;

    public SpriteRenderer HelpTable;
    public SpriteRenderer HelpFrame;
    public AudioSource ButtonSound;

    /// <summary>
    /// Counts down in seconds. It starts at 0, so the first Update spawns a fence at once.
    /// </summary>
    private float fenceTimer;
    /// <summary>
    /// Set by the EXIT button and cleared by CANCEL or a second EXIT. While it is true, only
    /// CONFIRM, CANCEL and EXIT react.
    /// </summary>
    private bool menuOpen;
    /// <summary>
    /// Index 0 is shown when the volume is exactly 1 and index 1 otherwise, so the array needs at
    /// least two entries.
    /// </summary>
    public Sprite[] Button_sprite;
    private void Awake()
    {
        // Runs before Start. Without a saved key, AudioListener.volume keeps whatever value it
        // already had.
        if (PlayerPrefs.HasKey(DwarvenString.SOUND))
        {
            AudioListener.volume = PlayerPrefs.GetFloat(DwarvenString.SOUND);
        }
    }
    
    private void Start()
    {
        // Time.timeScale is static and survives scene loads, so the menu resets it to normal
        // speed.
        Time.timeScale = 1;
        WapsUnitySDK.miniAdShowAction();
        WapsUnitySDK.bannerAdShowAction();
        // The frame begins hidden, so every `!HelpFrame.enabled` check passes until HELP is
        // pressed.
        HelpFrame.enabled = false;
        menuOpen = false;
    }

    void updatePoints(string s)
    {
        // int.Parse throws on a null or non-numeric string before anything is drawn.
        theDraw.DrawPoint(DwarvenString.DWARVEN_POINT,int.Parse(s));
    }

    private void Update()
    {
        fenceTimer -= Time.deltaTime;
        // fenceTimer is reset to a positive 0.2 inside the loop, so the loop runs at most once per
        // frame. Even after a long frame, only one fence spawns.
        while (fenceTimer < 0)
        {
            fenceTimer = 0.2f;
            // Random.Range with ints excludes the upper bound, so x falls in -750..749 while y is
            // fixed at -600.
            Instantiate(Resources.Load(DwarvenString.MENU_FENCE),new Vector3(UnityEngine.Random.Range(-750,750),-600,0),Quaternion.identity);
        }
        // An exact float compare is fine here because the sound button only ever sets 0 or 1.
        ListenToggle.sprite = AudioListener.volume == 1 ? Button_sprite[0] : Button_sprite[1];


        // While the quit menu is open, the back and home keys confirm it as the confirm target does.
        if (menuOpen && !HelpFrame.enabled && (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home)))
        {
            // The return skips the mouse handling below for this frame.
            ButtonSound.Play();
            WapsUnitySDK.quitAdShowAdAction();
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            Vector3 mousePos = Input.mousePosition;
            // Maps screen pixels onto a 1280x720 frame centred on the origin. On a 1920x1080
            // screen a click at (960,540) becomes (0,0), and a click at (0,0) becomes (-640,-360).
            mousePos.x = ((mousePos.x * 1280) / Screen.width) - 640;
            mousePos.y = ((mousePos.y * 720) / Screen.height) - 360;
            // Starting at z -1000 with a max distance of 2000 along +z, the ray reaches colliders
            // between z -1000 and 1000.
            mousePos.z = -1000;
            RaycastHit temp_hit;
            if (Physics.Raycast(mousePos, new Vector3(0, 0, 1), out temp_hit, 2000))
            {
                // A bonus sheep can be popped whatever the menu state is. Destroy takes effect at
                // the end of the frame, so the button comparisons below still run against this
                // hit.
                if (temp_hit.collider.gameObject.name.Contains(DwarvenString.BONUS_SHEEP))
                {
                    GameObject pop = (GameObject)Instantiate(Resources.Load(DwarvenString.MENU_POP), temp_hit.collider.gameObject.transform.position, Quaternion.identity);
                    // The pop effect copies the sheep's scale and gets a random spin, so it
                    // matches the size of what was tapped.
                    pop.transform.localScale = temp_hit.collider.gameObject.transform.localScale;
                    pop.transform.Rotate(0, 0, UnityEngine.Random.Range(0f, 360f));
                    Destroy(temp_hit.collider.gameObject);
                }
                if (menuOpen)
                {
                    // CONFIRM quits through the ad action and returns at once, so no other button
                    // logic runs on that click.
                    if (temp_hit.collider.gameObject == CONFIRM)
                    {
                        if (!HelpFrame.enabled)
                        {
                            ButtonSound.Play();
                            WapsUnitySDK.quitAdShowAdAction();
                            return;
                        }
                    }
                    if (!HelpFrame.enabled)
                    {
                        // EXIT closes the panel as well, so tapping it twice opens the panel and
                        // then closes it again.
                        if (temp_hit.collider.gameObject == CANCEL || temp_hit.collider.gameObject == EXIT)
                        {
                            ButtonSound.Play();
                            ANIM.Play(DwarvenString.HELP_BACK);
                            menuOpen = false;
                        }
                    }
                }
                else
                {
                    if (temp_hit.collider.gameObject == SOUND)
                    {
                        if (!HelpFrame.enabled)
                        {
                            ButtonSound.Play();
                            // Flips the volume between the two values: 1 becomes (1+1)%2 = 0, and
                            // 0 becomes 1.
                            AudioListener.volume = (AudioListener.volume + 1) % 2;
                            // Saved so that Awake restores the same volume on the next launch.
                            PlayerPrefs.SetFloat(DwarvenString.SOUND, AudioListener.volume);
                        }
                    }
                    else if (temp_hit.collider.gameObject == HELP)
                    {
                        ButtonSound.Play();
                        // HELP has no HelpFrame guard, which makes it the only closed-menu button
                        // that still works while help is shown. Pressing it again closes help.
                        HelpFrame.enabled = !HelpFrame.enabled;
                        HelpTable.enabled = HelpFrame.enabled;
                        // The PLAY collider is flipped rather than set. It stays in step with the
                        // help frame only while it starts enabled with help closed, which lets
                        // raycasts pass through PLAY during help.
                        PLAY.collider.enabled = !PLAY.collider.enabled;
                    }
                    else if (temp_hit.collider.gameObject == EXIT)
                    {
                        if (!HelpFrame.enabled)
                        {
                            ButtonSound.Play();
                            ANIM.Play(DwarvenString.HELP);
                            menuOpen = true;
                        }
                    }
                    else if (temp_hit.collider.gameObject == PLAY)
                    {
                        if (!HelpFrame.enabled)
                        {
                            ButtonSound.Play();
                            // The gameplay scene gets its start stage name through PlayerPrefs.
                            // The result screen's AGAIN and NEXT buttons write the same value.
                            PlayerPrefs.SetString(DwarvenString.STAGE_NAME,DwarvenString.STAGE_START);
                            Application.LoadLevel(DwarvenString.DWARVEN_SCENE);
                            // Application.LoadLevel finishes loading at the end of the frame, so
                            // this call still runs in the menu scene.
                            WapsUnitySDK.removeBannerAdAction();
                        }
                    }
                }
            }
        }

    }
}

/// <summary>
/// A floating decoration that drifts upward with a random sideways speed, size and colour, and is
/// destroyed once it passes y 600.
/// </summary>
public class MENUpopo : MonoBehaviour
{
    public Vector3 velocity;
    /// <summary>
    /// Must not be empty. The int Random.Range excludes Length, so every index is valid.
    /// </summary>
    public Color[] color_ramdom;
    private void Start()
    {
        velocity = new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(1.2f, 2f), 0);
        transform.localScale = Vector3.one * UnityEngine.Random.Range(60f, 120f);
        GetComponent<SpriteRenderer>().color = color_ramdom[UnityEngine.Random.Range(0, color_ramdom.Length)];
    }
    
    private void Update()
    {
        // Moves by a fixed amount each frame with no deltaTime scaling, along the object's own
        // axes (the Translate default).
        transform.Translate(velocity);
        if (transform.position.y > 600)
            Destroy(this.gameObject);
    }
}

/// <summary>
/// Moves by velocity each frame. Once |x| passes 800 it jumps to the opposite edge and plays its
/// AudioSource. For example, x 805 becomes -800 and x -810 becomes 800.
/// </summary>
public class MENUsheep : MonoBehaviour
{
    public Vector3 velocity;
    private void Update()
    {
        transform.Translate(velocity);
        Vector3 pos = transform.position;
        if (Mathf.Abs(pos.x) > 800)
        {
            transform.position = new Vector3(-800 * Mathf.Sign(transform.position.x), transform.position.y, transform.position.z);
            // Enables the AudioSource before playing it so the wrap sound can be heard even if the
            // source started disabled.
            audio.enabled = true;
            audio.Play();
        }
    }
}

/// <summary>
/// Shifts the inspector pitch by up to ±10% when spawned, so repeated copies sound slightly
/// different. For example, a pitch of 1 becomes a value between 0.9 and 1.1.
/// </summary>
public class MutiplaySound : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        float tempPitch = audio.pitch;
        audio.pitch = tempPitch * UnityEngine.Random.Range(0.9f, 1.1f);
    }
}

/// <summary>
/// Shows a value as three digit sprites with a back icon in the same spot. A num of -1 shows only
/// the icon.
/// </summary>
public class number : MonoBehaviour
{
    /// <summary>
    /// Written by other code. The value -1 is reserved for the back icon.
    /// </summary>
    [HideInInspector]
    public int num = 0;
    /// <summary>
    /// Needs 20 sprites: indices 0-9 and 10-19 are the two digit sets chosen in Update.
    /// </summary>
    public Sprite[] numSpr;
    MainControl mainControl;
    private GameObject num1;
    private GameObject num2;
    private GameObject num3;
    private GameObject num4;
    private SpriteRenderer digit1;
    private SpriteRenderer digit2;
    private SpriteRenderer digit3;
    private SpriteRenderer backIcon;
    public bool compare = true;

    // Use this for initialization
    void Start()
    {
        // The object named DWARVEN must exist with a MainControl when Start runs, because Update
        // reads mainControl.GY every frame.
        mainControl = GameObject.Find(DwarvenString.DWARVEN).GetComponent<MainControl>();
        // The three digits sit 16 units apart, centred and 26.4 units below this object. The back
        // icon occupies the middle digit's spot.
        num1 = (GameObject)Instantiate(Resources.Load(DwarvenString.NUMBER), transform.position + new Vector3(-16, -26.4f, 0), Quaternion.identity);
        num2 = (GameObject)Instantiate(Resources.Load(DwarvenString.NUMBER), transform.position + new Vector3(0, -26.4f, 0), Quaternion.identity);
        num3 = (GameObject)Instantiate(Resources.Load(DwarvenString.NUMBER), transform.position + new Vector3(16, -26.4f, 0), Quaternion.identity);
        num4 = (GameObject)Instantiate(Resources.Load(DwarvenString.BACK_ICON), transform.position + new Vector3(0, -26.4f, 0), Quaternion.identity);
        // Parenting comes first, so the localScale set next is measured in this object's space.
        num1.transform.parent = gameObject.transform;
        num2.transform.parent = gameObject.transform;
        num3.transform.parent = gameObject.transform;
        num4.transform.parent = gameObject.transform;
        num1.transform.localScale = new Vector3(84, 84, 1);
        num2.transform.localScale = new Vector3(84, 84, 1);
        num3.transform.localScale = new Vector3(84, 84, 1);
        num4.transform.localScale = new Vector3(84, 84, 1);
        digit1 = num1.GetComponent<SpriteRenderer>();
        digit2 = num2.GetComponent<SpriteRenderer>();
        digit3 = num3.GetComponent<SpriteRenderer>();
        backIcon = num4.GetComponent<SpriteRenderer>();
    }
    void Update()
    {
        // Visibility is re-checked every frame, so changing num between -1 and a real value
        // switches the display on the next Update.
        if (num == -1)
        {
            digit1.enabled = false;
            digit2.enabled = false;
            digit3.enabled = false;
            backIcon.enabled = true;
        }
        else
        {
            digit1.enabled = true;
            digit2.enabled = true;
            digit3.enabled = true;
            backIcon.enabled = false;
        }
        if (compare == true)
        {
            // Sprites 0-9 and 10-19 are two digit sets. The first set is used only when compare is
            // on and num is above mainControl.GY. Example: 123 uses indices 1, 2, 3 or 11,
            // 12, 13. Only three digits are drawn, so values are expected to stay within 0..999.
            if (num > mainControl.GY)
            {
                digit1.sprite = numSpr[num/100];
                digit2.sprite = numSpr[num / 10%10];
                digit3.sprite = numSpr[num % 10];
            }
            else
            {
                digit1.sprite = numSpr[10+num / 100];
                digit2.sprite = numSpr[10+num / 10%10];
                digit3.sprite = numSpr[10+num % 10];
            }
        }
        else
        {
            // With compare off, the second sprite set (indices 10-19) is always used.
            digit1.sprite = numSpr[10+num / 100];
            digit2.sprite = numSpr[10+num / 10 % 10];
            digit3.sprite = numSpr[10+num % 10];
        }
    }
}
public static class payment
{
    public static MainControl requestControl;
    public static MapData requestMaps;
    public static theSheep requestsheep;
    public static Animator requestBackAnim;
    /// <summary>
    /// Shuts down the game controller, the map and every entry of Sheeps, then destroys the build,
    /// upgrade and cursor objects. All four static fields must be set before any payment callback
    /// runs.
    /// </summary>
    private static void closeRequest()
    {
        requestControl.enabled = false;
        requestMaps.enabled = false;
        // Each sheep is disabled before the list is cleared, so no entry keeps updating after
        // MainControl drops its references.
        for (int i = 0; i < requestControl.Sheeps.Count; i++)
        {
            requestControl.Sheeps[i].enabled = false;
        }
        requestControl.Sheeps.Clear();
        UnityEngine.Object.Destroy(requestControl.box);
        UnityEngine.Object.Destroy(requestControl.allboxes);
        UnityEngine.Object.Destroy(requestControl.allSheeps);
    }
    /// <summary>
    /// Always tears down the request first. For example, num 7 gives 7%15 = 7%31 = 7, while num 20
    /// gives 5 and 20. When the two remainders match, num is stored under payID only if the current
    /// second plus minute equals num + int.Parse(payID), and VIP is left unchanged. Otherwise payID
    /// is written under the VIP key.
    /// </summary>
    public static void payInfoSend(string payID, int num)
    {
        closeRequest();
        if (num % 15 == num % 31)
        {
            DateTime temp = System.DateTime.Now;
            // int.Parse(payID) runs only in this branch and throws if payID is not numeric.
            if (temp.Second + System.DateTime.Now.Minute == (num + int.Parse(payID)))
            {
                PlayerPrefs.SetString(payID, num.ToString());
            }
            return;
        }
        PlayerPrefs.SetString(DwarvenString.VIP, payID);
    }
    /// <summary>
    /// The success path runs payInfoSend's teardown and PlayerPrefs logic, then plays PAY_OK.
    /// </summary>
    public static void payOK(string payID, int num)
    {
        payInfoSend(payID, num);
        requestBackAnim.Play(DwarvenString.PAY_OK);
    }
    /// <summary>
    /// The failure path only tears down and plays PAY_FAILD, with no PlayerPrefs write.
    /// </summary>
    public static void payFaild(string payID, int num)
    {
        closeRequest();
        requestBackAnim.Play(DwarvenString.PAY_FAILD);
    }
}

public class playOnce : MonoBehaviour
{
    /// <summary>
    /// A private, parameterless method of the kind Unity can call by name from an animation event
    /// or SendMessage. It removes the whole GameObject.
    /// </summary>
    void destroyMe()
    {
        Destroy(this.gameObject);
    }
}

/// <summary>
/// Static results carried into the result screen, where scoreCount reads them in Start.
/// </summary>
public static class score
{
    public static string sheepKey;
    public static string stageKey;
    public static string playerKey;
    public static int time;
    public static int sheepPs;
    public static int MaxTime;
    public static int MaxSheep;
    public static int Stage;
    public static int range;
    /// <summary>
    /// Read by scoreCount as row*10+col, with rows 0..6 and columns 0..9.
    /// </summary>
    public static int[] iScore = new int[70];
    public static byte[] checkBytes = {0,1,2,3,4,5,6,7,8,9};
    public static void check(string keycode)
    {
        for (int i = 0; i < 9; i++)
        {
            checkBytes[9-i] = (byte)(checkBytes[i]>>(range%(keycode.GetHashCode()%256)));
        }
        range = 0;
    }
    /// <summary>
    /// Wipes every saved key, then resets the volume to 1 and stamps both the register and
    /// last-game date and time. It also stores the device's unique identifier and returns it.
    /// </summary>
    public static string helloworld()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetFloat(DwarvenString.SOUND,1);
        PlayerPrefs.SetString(DwarvenString.LAST_RIGISTER_DATE, System.DateTime.Now.Year.ToString(DwarvenString.YEAR_FORMAT) + System.DateTime.Now.Month.ToString(DwarvenString.NUMBER_FORMAT) + System.DateTime.Now.Day.ToString(DwarvenString.NUMBER_FORMAT));
        PlayerPrefs.SetString(DwarvenString.LAST_RIGISTER_TIME, System.DateTime.Now.Hour.ToString(DwarvenString.NUMBER_FORMAT) + System.DateTime.Now.Minute.ToString(DwarvenString.NUMBER_FORMAT) + System.DateTime.Now.Second.ToString(DwarvenString.NUMBER_FORMAT));
        PlayerPrefs.SetString(DwarvenString.LAST_GAME_DATE, System.DateTime.Now.Year.ToString(DwarvenString.YEAR_FORMAT) + System.DateTime.Now.Month.ToString(DwarvenString.NUMBER_FORMAT) + System.DateTime.Now.Day.ToString(DwarvenString.NUMBER_FORMAT));
        PlayerPrefs.SetString(DwarvenString.LAST_GAME_TIME, System.DateTime.Now.Hour.ToString(DwarvenString.NUMBER_FORMAT) + System.DateTime.Now.Minute.ToString(DwarvenString.NUMBER_FORMAT) + System.DateTime.Now.Second.ToString(DwarvenString.NUMBER_FORMAT));
        string deviceId = SystemInfo.deviceUniqueIdentifier;
        PlayerPrefs.SetString(DwarvenString.SPECIAL_KEY, deviceId);
        return deviceId;
    }

    /// <summary>
    /// Rewrites only the last-game date and time, leaving the register stamps untouched.
    /// </summary>
    public static void now()
    {
        PlayerPrefs.SetString(DwarvenString.LAST_GAME_DATE, System.DateTime.Now.Year.ToString(DwarvenString.YEAR_FORMAT) + System.DateTime.Now.Month.ToString(DwarvenString.NUMBER_FORMAT) + System.DateTime.Now.Day.ToString(DwarvenString.NUMBER_FORMAT));
        PlayerPrefs.SetString(DwarvenString.LAST_GAME_TIME, System.DateTime.Now.Hour.ToString(DwarvenString.NUMBER_FORMAT) + System.DateTime.Now.Minute.ToString(DwarvenString.NUMBER_FORMAT) + System.DateTime.Now.Second.ToString(DwarvenString.NUMBER_FORMAT));
    }
}

/// <summary>
/// Result screen. Start fills the digit sprites, turns the run's time and sheep counts into a
/// rating capped at 100, and picks the success or failure layout. Update sends the AGAIN, SAVE and
/// NEXT buttons back to the gameplay scene.
/// </summary>
public class scoreCount : MonoBehaviour
{
    public SpriteRenderer shp;
    public GameObject successMark;
    public GameObject failMark;
    public GameObject successPanel;
    public GameObject failPanel;
    public int i;
    public int j;
    public int k;
    public int l;
    public SpriteRenderer[] basePoint;
    public SpriteRenderer[] nowPoint;
    public SpriteRenderer[] timePoint;
    public SpriteRenderer[] bonusPoint;
    public SpriteRenderer[] eightPoint;
    public SpriteRenderer[] ordersPoint;
    public Sprite[] bonusDigits;
    public Sprite[] digits;
    public Sprite[] MIS;
    public Sprite NONE;
    public AudioClip shy;
    /// <summary>
    /// Running total kept by gotosave.
    /// </summary>
    public int saveCounter;

    void Start()
    {
        // Restores the saved volume, as the menu does in its Awake.
        if (PlayerPrefs.HasKey(DwarvenString.SOUND))
        {
            AudioListener.volume = PlayerPrefs.GetFloat(DwarvenString.SOUND);
        }
        Time.timeScale = 1;
        int point=0;
        point = score.time;
        // Four-digit display that hides leading zeros. For example, time 57 gives sprites 0,0,5,7
        // with the first two hidden. The ones digit always shows, and values of 10000 or more keep
        // only their last four digits.
        basePoint[0].sprite = digits[point / 1000 % 10]; basePoint[0].enabled = (point>999?1:0)==1; basePoint[1].sprite = digits[point / 100 % 10]; basePoint[1].enabled = (point > 99 ? 1 : 0) == 1; basePoint[2].sprite = digits[point / 10 %10]; basePoint[2].enabled = (point > 9 ? 1 : 0) == 1;
        basePoint[3].sprite = digits[point % 10];
        point = score.sheepPs;
        nowPoint[0].sprite = digits[point/1000%10];nowPoint[0].enabled = (point>999?1:0)==1;nowPoint[1].sprite = digits[point / 100 % 10]; nowPoint[1].enabled = (point > 99 ? 1 : 0) == 1;nowPoint[2].sprite = digits[point / 10 % 10]; nowPoint[2].enabled = (point > 9 ? 1 : 0) == 1;
        nowPoint[3].sprite = digits[point % 10];
        // Both maxima are clamped to at least 1, so the ratios below never divide by zero.
        score.MaxTime = Mathf.Max(score.MaxTime, 1);
        score.MaxSheep = Mathf.Max(score.MaxSheep, 1);
        // The rating is 75*(time/MaxTime)^3 + 25*(sheepPs/MaxSheep)^3, truncated and capped at
        // 100. For example, time 80 of 100 gives 38.4 and sheep 9 of 10 gives 18.225, so the
        // rating is 56, a failure. Both at their maximum give exactly 100.
        point = (int)Mathf.Min(100, (int)((float)score.time / score.MaxTime * ((float)score.time / score.MaxTime) * ((float)score.time / score.MaxTime) * 75 + (float)score.sheepPs / score.MaxSheep * ((float)score.sheepPs / score.MaxSheep) * ((float)score.sheepPs / score.MaxSheep) * 25));
        timePoint[0].sprite = digits[point / 100 % 10]; timePoint[0].enabled = (point>99?1:0)==1; timePoint[1].sprite = digits[point / 10 % 10]; timePoint[1].enabled = (point > 9 ? 1 : 0) == 1; timePoint[2].sprite = digits[point % 10];
        // Calls DrawPoint with the larger of two values: what DelePoint returns for the same key,
        // and this rating.
        theDraw.DrawPoint(DwarvenString.TIME_POINT +score.playerKey, (int)Mathf.Max(theDraw.DelePoint(DwarvenString.TIME_POINT+score.playerKey, int.Parse(DwarvenString.zero)), point));
        // A rating of 80 or more counts as a success.
        if (point >= 80)
        {
            theDraw.NewPoint(DwarvenString.StageCount + score.playerKey,1);
            // Integer arithmetic keeps the bonus between Stage and 2*Stage. With Stage 3, point 90
            // gives 3+30/20 = 4 and point 100 gives 6.
            int bonus = (int)(score.Stage + score.Stage * (point - 80) / 20);
            Destroy(failMark);
            Destroy(failPanel);
            bonusPoint[0].sprite = bonusDigits[bonus/1000%10]; bonusPoint[0].enabled = (bonus>999?1:0)==1;bonusPoint[1].sprite = bonusDigits[bonus / 100 % 10]; bonusPoint[1].enabled = (bonus > 99 ? 1 : 0) == 1; bonusPoint[2].sprite = bonusDigits[bonus / 10 % 10]; bonusPoint[2].enabled = (bonus > 9 ? 1 : 0) == 1;
            bonusPoint[3].sprite = bonusDigits[bonus % 10];
            theDraw.NewPoint(DwarvenString.TOTALSCORE, (int)bonus);
            // The bonus variable is reused here as the sum of every nonzero iScore entry.
            bonus = 0;
            for (int n = 0; n < 70; n++)
            {
                if (score.iScore[n] != 0)
                {
                    bonus += score.iScore[n];
                    // Each nonzero entry is also sent to NewPoint under a key built from its
                    // index.
                    theDraw.NewPoint(DwarvenString.BONUS_POINT + n.ToString(DwarvenString.NUMBER_FORMAT), (int)score.iScore[n]);
                }
            }
            eightPoint[0].sprite = bonusDigits[bonus / 100 % 10];
            eightPoint[1].sprite = bonusDigits[bonus / 10 % 10];
            eightPoint[2].sprite = bonusDigits[bonus % 10];
            // Leading digits are hidden by making them fully transparent rather than by disabling
            // the renderer.
            if (bonus < 100)
            {
                eightPoint[0].color = new Color(0, 0, 0, 0);
            }
            if (bonus < 10)
            {
                eightPoint[1].color = new Color(0, 0, 0, 0);
            }
            int count = 0;
            // Fills up to four order slots with MIS sprites for positive entries. The scan runs
            // from column 9 down to 0 and, within each column, from row 6 down to 0. For example,
            // entries 5, 15 and 62 appear in the order 15, 5, 62.
            for (int col = 9; col > -1; col--)
            {
                for (int row = 6; row > -1; row--)
                {
                    if (score.iScore[row * 10 + col] > 0 && count < 4)
                    {
                        ordersPoint[count].sprite = MIS[row * 10 + col];
                        count++;
                    }
                }
            }
            audio.Play();
            theDraw.DrawPoint(DwarvenString.STAGE_CLEAR + score.stageKey, int.Parse(DwarvenString.clearInit));
            theDraw.DrawPoint(DwarvenString.STAGE_CLEAR + score.sheepKey, int.Parse(DwarvenString.clearInit));
            // Re-caches the player, stage and sheep values in theData, so StageInfo reads the
            // updated numbers when it uses the cache. The sheep key is skipped when it is empty.
            theData.flush(DwarvenString.DATA+score.playerKey);
            theData.flush(DwarvenString.DATA + score.stageKey);
            if (score.sheepKey != string.Empty)
                theData.flush(DwarvenString.DATA + score.sheepKey);
        }
        else
        {
            // Failure layout. It removes the success mark, shrinks the success panel to nothing
            // and plays the shy clip. It also hides the four bonus digits, shows NONE tripled in
            // the fifth slot and greys out shp with its collider disabled. bonusPoint therefore
            // needs five entries.
            Destroy(successMark);
            successPanel.transform.localScale = Vector3.zero;
            audio.clip = shy;
            audio.Play();
            bonusPoint[0].enabled = false;
            bonusPoint[1].enabled = false;
            bonusPoint[2].enabled = false;
            bonusPoint[3].enabled = false;
            bonusPoint[4].sprite = NONE;
            bonusPoint[4].gameObject.transform.localScale *= 3;
            shp.gameObject.collider.enabled = false;
            shp.color = Color.gray;
        }
        // Runs on both the success and failure paths.
        score.check(DwarvenString.score + gotosave(DwarvenString.ItemCount).ToString(DwarvenString.itemInit));
    }
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit temp_hit;
            Vector3 mousePos = Input.mousePosition;
            // Uses the same 1280x720 mapping as the menu, but starts at z -500 and has no distance
            // limit.
            mousePos.x = ((mousePos.x * 1280) / Screen.width) - 640;
            mousePos.y = ((mousePos.y * 720) / Screen.height) - 360;
            mousePos.z = -500;
            if (Physics.Raycast(mousePos, new Vector3(0, 0, 1), out temp_hit))
            {
                string hitName = temp_hit.collider.gameObject.name;
                if (hitName == DwarvenString.AGAIN)
                {
                    PlayerPrefs.SetString(DwarvenString.STAGE_NAME, DwarvenString.STAGE_START);
                    Application.LoadLevel(DwarvenString.DWARVEN_SCENE);
                }
                else if (hitName == DwarvenString.SAVE)
                {
                    // SAVE gives the gameplay scene the player's data key as the stage name
                    // instead of the start stage.
                    PlayerPrefs.SetString(DwarvenString.STAGE_NAME, DwarvenString.DATA + score.playerKey);
                    Application.LoadLevel(DwarvenString.DWARVEN_SCENE);
                }
                else if (hitName == DwarvenString.NEXT)
                {
                    PlayerPrefs.SetString(DwarvenString.STAGE_NAME, DwarvenString.STAGE_START);
                    // Stores the first character of stageKey as a number: "3..." stores 3.
                    // int.Parse throws if that character is not a digit, and Substring throws if
                    // stageKey is empty.
                    PlayerPrefs.SetInt(DwarvenString.NEXT_NAME, int.Parse(score.stageKey.Substring(0, 1)));
                    Application.LoadLevel(DwarvenString.DWARVEN_SCENE);
                }
            }
        }
    }
    private int gotosave(string key)
    {
        // Adds int.Parse(key) to the counter, wraps it modulo 262144 and flushes PlayerPrefs to
        // disk. For example, a counter of 0 with key "5" returns 5.
        saveCounter = (saveCounter + int.Parse(key)) % (262144); PlayerPrefs.Save(); return saveCounter;
    }
}

public class scoreFlowerOpenn : MonoBehaviour
{
    public Animator[] ANIMATOR;
    /// <summary>
    /// A private method with an int parameter, which suits animation events. The index must be
    /// within ANIMATOR, and the target needs an AudioSource.
    /// </summary>
    private void open(int i)
    {
        ANIMATOR[i].Play(DwarvenString.FLOWER_OPEN);
        ANIMATOR[i].gameObject.audio.Play();
    }
}

public class SlowEffect : MonoBehaviour
{
    public theSheep magicControl;
    public int magicNum;
    void Update()
    {
        // Destroys this effect once magicControl.lr[magicNum] reaches zero or less. magicControl
        // must be assigned, and magicNum must be a valid index.
        if (magicControl.lr[magicNum] <= 0)
            Destroy(this.gameObject);
    }
}

/// <summary>
/// Loads a stage's score, time and sheep count, then attaches one effect: a lock when the score is
/// 0, otherwise a cup or a halo tier chosen by the sheep count.
/// </summary>
public class StageInfo : MonoBehaviour
{
    public int infoValue;
    public Sprite infoSprite1;
    public Sprite infoSprite2;
    public Sprite infoSprite3;
    public Sprite infoSprite4;
    public Sprite infoSprite5;
    public Sprite infoSprite6;
    public Sprite infoSprite7;
    public Sprite infoSprite8;
    public int infoValue2;

    public int infoValue3;
    [HideInInspector]
    public Animator anim;
    [HideInInspector]
    public int stageTime;
    [HideInInspector]
    public int sheepCount;
    [HideInInspector]
    public int stageScore;
    [HideInInspector]
    public GameObject lock_effect;


    void Awake()
    {
        // GetComponentInChildren also searches this object itself.
        anim = this.GetComponentInChildren<Animator>();
        if (theData.needLoad)
        {
            // While theData.needLoad is true, the values come from theDraw with this object's name
            // as the key suffix and are then cached. theData.input reads the name's characters 5
            // to 7, so the name needs a world digit at index 5 and a two-digit level at 6-7.
            stageScore = theDraw.DelePoint(DwarvenString.STAGE_SCORE + this.name, int.Parse(DwarvenString.StageScore));
            stageTime = theDraw.DelePoint(DwarvenString.TIME + this.name, int.Parse(DwarvenString.stageTime));
            sheepCount = theDraw.DelePoint(DwarvenString.SHEEP_COUNT + this.name, int.Parse(DwarvenString.sheepCount));
            theData.input(this.name, stageScore,stageTime,sheepCount);

        }
        else
        {
            theData.output(this.name, ref stageScore,ref stageTime,ref sheepCount);
        }
        // A score of 0 means locked. The animator is frozen, the lock effect is added and the
        // method returns before any reward effect.
        if (stageScore == 0)
        {
            anim.speed = 0;
            lock_effect = (GameObject)Instantiate(Resources.Load(DwarvenString.LOCK_EFFECT), transform.position, Quaternion.identity);
            lock_effect.transform.parent = transform;
            return;
        }
        // Tiers are tested from highest to lowest with else-if, so at most one effect is added.
        // The cup tier needs an exact count, while the halo tiers use thresholds.
        if (sheepCount == int.Parse(DwarvenString.CUP_COUNT))
        {
            lock_effect = (GameObject)Instantiate(Resources.Load(DwarvenString.CUP_EFFECT), transform.position, Quaternion.identity);
            lock_effect.transform.parent = transform;
        }
        else if (sheepCount >= int.Parse(DwarvenString.HALO3_COUNT))
        {
            lock_effect = (GameObject)Instantiate(Resources.Load(DwarvenString.HALO_EFFECT3), transform.position, Quaternion.identity);
            lock_effect.transform.parent = transform;
        }
        else if (sheepCount >= int.Parse(DwarvenString.HALO2_COUNT))
        {
            lock_effect = (GameObject)Instantiate(Resources.Load(DwarvenString.HALO_EFFECT2), transform.position, Quaternion.identity);
            lock_effect.transform.parent = transform;
        }
        else if (sheepCount >= int.Parse(DwarvenString.HALO1_COUNT))
        {
            lock_effect = (GameObject)Instantiate(Resources.Load(DwarvenString.HALO_EFFECT1), transform.position, Quaternion.identity);
            lock_effect.transform.parent = transform;
        }
        else if (sheepCount >= int.Parse(DwarvenString.HALO0_COUNT))
        {
            lock_effect = (GameObject)Instantiate(Resources.Load(DwarvenString.HALO_EFFECT0), transform.position, Quaternion.identity);
            lock_effect.transform.parent = transform;
        }
    }

}
public class StartUIsound : MonoBehaviour
{
    public AudioClip secondClip;
    MainControl mainControl;
    void Start()
    {
        mainControl = GameObject.Find(DwarvenString.DWARVEN).GetComponent<MainControl>();
    }
    /// <summary>
    /// Called with a step index, the shape Unity animation events use. Step 0 plays the current
    /// clip and step 1 switches to secondClip and plays it. Any other value calls mainControl.OK()
    /// and removes this object, which needs Start to have found mainControl first.
    /// </summary>
    private void Sound(int i)
    {
        if (i == 0)
            audio.Play();
        else if (i == 1)
        {
            audio.clip = secondClip;
            audio.Play();
        }
        else
        {
            mainControl.OK();
            Destroy(this.gameObject);
        }
    }
}

/// <summary>
/// A board slot that opens the build or upgrade menu on MainControl when clicked. Tagger slots
/// never keep a menu open.
/// </summary>
public class theBoxes : MonoBehaviour
{
    public GameObject click_obj;
    [HideInInspector]
    public theTools tool_control;
    public bool tagger;
    public bool is_shuffle;
    private MainControl BackControl;
    void Start()
    {
        BackControl = GameObject.Find(DwarvenString.DWARVEN).GetComponent<MainControl>();
        if (is_shuffle)
        {
            // Shuffle slots register their transform with MainControl and turn by a random
            // multiple of 90 degrees; the int Range(0,4) yields 0 to 3.
            BackControl.createPositions.Add(this.transform);
            this.transform.Rotate(0, 0, UnityEngine.Random.Range(0, 4) * 90);
        }
        if (tagger == false)
        {
            RaycastHit hit;
            // The ray starts 50 units in front and runs 100 units back along -z, so it covers z
            // from +50 to -50 around the slot. Only a hit whose name contains BACKS is taken as
            // click_obj.
            if (Physics.Raycast(this.transform.position + new Vector3(0, 0, 50), new Vector3(0, 0, -1), out hit,100))
            {
                if (hit.collider.gameObject.name.Contains(DwarvenString.BACKS))
                {
                    click_obj = hit.collider.gameObject;
                }
                
            }
            // Non-tagger slots are drawn at 80% opacity.
            this.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.8f);
            
        }
    }
    
    public void click()
    {
        // isMyTurn works as a toggle. A click while a menu is open closes the cursor and both
        // menus.
        if (BackControl.isMyTurn == true)
        {
            BackControl.isMyTurn = false;
            BackControl.allSheeps.transform.localScale = Vector3.zero;
            BackControl.box.transform.localScale = Vector3.zero;
            BackControl.allboxes.transform.localScale = Vector3.zero;
        }
        else
        {
            BackControl.isMyTurn = true;
            if (tagger)
            {
                BackControl.allSheeps.transform.localScale = Vector3.zero;
                BackControl.box.transform.localScale = Vector3.zero;
                BackControl.allboxes.transform.localScale = Vector3.zero;
                // Tagger boxes never keep a menu open, so isMyTurn is reset immediately.
                BackControl.isMyTurn = false;
            }
            else
            {
                // MainControl's allSheeps object serves as the selection cursor.
                GameObject cursor = BackControl.allSheeps;
                cursor.transform.position = transform.position;
                // Everything is zeroed first and then resized by the branch below. If click_obj is
                // a BACKS object, neither branch runs, so nothing is visible although isMyTurn is
                // true.
                cursor.transform.localScale = Vector3.zero;
                Animator cursorAnim = cursor.GetComponent<Animator>();
                cursorAnim.Play(DwarvenString.box_ui);
                BackControl.box.transform.localScale = Vector3.zero;
                BackControl.allboxes.transform.localScale = Vector2.zero;
                // An empty slot opens the build menu, and a tool opens the upgrade menu sized by
                // that tool's Range.
                if (click_obj == null)
                {
                    cursor.transform.localScale = new Vector3(160, 160, 1);
                    BackControl.box.transform.position = cursor.transform.position;
                    BackControl.box.transform.localScale = new Vector3(180, 180, 1);
                }
                else if (!click_obj.name.Contains(DwarvenString.BACKS))
                {
                    tool_control = click_obj.GetComponent<theTools>();
                    // The cursor is scaled to the tool's Range, so it outlines that tool's reach.
                    cursor.transform.localScale = new Vector3(tool_control.Range, tool_control.Range, 1);
                    BackControl.allboxes.transform.position = cursor.transform.position;
                    BackControl.allboxes.transform.localScale = new Vector3(180, 180, 1);
                    BackControl.allboxes.GetComponent<ShopPanel>().upgrade(click_obj.GetComponent<theTools>());
                }
            }
        }
    }
}

/// <summary>
/// Static per-stage cache with 147 slots, indexed by world*21+level-1. For example, world 2 and
/// level "05" map to 2*21+5-1 = 46, which holds for worlds 0..6 and levels 1..21.
/// </summary>
public static class theData
{
    /// <summary>
    /// StageInfo loads from theDraw while this is true and reads these arrays otherwise.
    /// </summary>
    public static bool needLoad = true;
    public static int[] scores = new int[147];
    public static int[] times = new int[147];
    public static int[] sheeps = new int[147];
    private static int[] scoreOffsets = new int[147];
    private static int[] timeOffsets = new int[147];
    private static int[] sheepOffsets = new int[147];
    public static void input(string name,int a,int b,int c)
    {
        int world = int.Parse(name.Substring(5, 1));
        int level = int.Parse(name.Substring(6, 2));
        // Each input draws a fresh offset in -200..199 and stores value+offset. output subtracts
        // the same offset, so a round trip returns the original value.
        scoreOffsets[world * 21 + level - 1] = UnityEngine.Random.Range(-200, 200);
        timeOffsets[world * 21 + level - 1] = UnityEngine.Random.Range(-200, 200);
        sheepOffsets[world * 21 + level - 1] = UnityEngine.Random.Range(-200, 200);
        scores[world * 21 + level - 1] = a + scoreOffsets[world * 21 + level - 1];
        times[world * 21 + level - 1] = b + timeOffsets[world * 21 + level - 1];
        sheeps[world * 21 + level - 1] = c + sheepOffsets[world * 21 + level - 1];
    }
    public static void output(string name,ref int a, ref int b,ref int c)
    {
        int world=int.Parse(name.Substring(5,1));
        int level=int.Parse(name.Substring(6,2));
        // A slot never written by input reads as 0, since both arrays start zeroed.
        a = scores[world * 21 + level - 1] - scoreOffsets[world * 21 + level - 1];
        b = times[world * 21 + level - 1] - timeOffsets[world * 21 + level - 1];
        c = sheeps[world * 21 + level - 1] - sheepOffsets[world * 21 + level - 1];
    }
    /// <summary>
    /// Re-reads a stage's three values through DelePoint with their default strings and caches them
    /// again through input, which also gives them new offsets.
    /// </summary>
    public static void flush(string name)
    {
        int temp = theDraw.DelePoint(DwarvenString.STAGE_SCORE +name, int.Parse(DwarvenString.StageScore));
        int temp2 = theDraw.DelePoint(DwarvenString.TIME+name, int.Parse(DwarvenString.stageTime));
        int temp3 = theDraw.DelePoint(DwarvenString.SHEEP_COUNT + name, int.Parse(DwarvenString.sheepCount));
        input(name, temp, temp2, temp3);
    }
}
