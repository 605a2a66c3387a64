/*
 * Runs a menu scene whose panels, counters and shop are all drawn with SpriteRenderers. Each frame
 * Update first lets select handle a mouse-down: it raycasts from the tap, picks a branch by the
 * hit collider's name, and changes state or saved counts through theDraw. Then show redraws the
 * clock, the preview and the digit counters. Three fields tie this together: gi is the active
 * panel index into eq and fr, gp marks an open dialog and blocks most other taps, and gq is a
 * dirty flag that any change sets and only show clears. Numbers are drawn one digit at a time with
 * /10 % 10, and leading cells are hidden or blanked.
 */
using System;
using UnityEngine;

// 关卡方法
public class LevelsChange : MonoBehaviour
{
  // 音效on-off状态
  public SpriteRenderer A;
  // 默认动画播放器数组
  public Animator[] eq;
  // 默认音频管理器
  public AudioSource er;
  // 工具（人物）区域位置的锚点
  public Transform es;
  // 工具锚点
  public Transform a;
  // 工具名称
  public SpriteRenderer et;
  // 工具细节属性
  public SpriteRenderer[] eu;
  // 风格按钮位置
  public Transform[] ev;
  // 技能详细背景层
  public Transform B;
  // 技能动画播放器数组
  public Animator[] ew;
  // 界面背景
  public SpriteRenderer ex;
  // 商店锚点
  public Transform b;
  // 商店区域文字
  public SpriteRenderer[] ey;
  // 商店石头区域文字
  public SpriteRenderer[] ez;
  // 商店音效管理器
  public AudioSource fa;
  // 技能升级详细属性
  public SpriteRenderer[] fb;
  // 技能升级属性
  public SpriteRenderer[] C;
  // 技能升级动画播放器
  public Animator fc;
  // 技能升级背景图
  public SpriteRenderer fd;
  // 技能重置动画播放器
  public Animator fe;
  // 关卡选择得分
  public SpriteRenderer[] c;
  // 关卡详细细节
  public SpriteRenderer[] D;
  // 关卡选择状态
  public SpriteRenderer[] d;
  // 关卡选择难度
  public SpriteRenderer[] E;
  // 难度图片
  public Sprite ff;
  // 难度图片
  public Sprite fg;
  // 关卡选择动画播放器
  public Animator fh;
  // 积分排行
  public SpriteRenderer[] e;
  // 宝石类别位置
  public Transform[] fi;
  // 积分时间
  public SpriteRenderer[] F;
  // 选择积分
  public SpriteRenderer[] f;
  // 选择积分时间
  public SpriteRenderer[] G;
  // 升级附近锚点
  public Transform fj;
  // 选择风格锚点
  public Transform fk;
  // 选择积分锚点
  public Transform fl;
  // 积分滑动锚点
  public Transform fm;
  // 主要动画播放器数组
  public Animator[] fn;
  // 当前动画索引
  public int fo;
  // 显示信息框锚点
  public Transform fp;
  // 显示信息框人物状态
  public SpriteRenderer[] g;
  // 人物状态
  public Sprite[] fq;
  // 音效状态
  public Sprite[] fr;
  // 积分状态
  public Sprite[] fs;
  // 关卡选择状态
  public Sprite[] ft;
  // 技能升级属性
  public Sprite[] fu;
  // 大数字
  public Sprite[] fv;
  // 小数字
  public Sprite[] fw;
  // 主角状态
  public Sprite[] fx;
  // 技能信息
  public Sprite[] fy;
  // 技能升级动画
  public Sprite[] fz;
  // 确认取消图案
  public Sprite ga;
  // 无花费标记
  public String gb;
  // 当前积分
  public String ge = String.Empty;
  // 关卡存档键
  [HideInInspector]
  public String gc;
  // 显示信息框人物状态
  public SpriteRenderer[] H;
  // 显示信息框
  public Transform gd;
  // 信息框位置
  public Transform gf;
  // 界面刷新标记
  [HideInInspector]
  public bool gq = true;
  // 当前工具
  [HideInInspector]
  public theTools gg;
  // 已装备工具数量
  [HideInInspector]
  public int gh;
  // 当前界面索引
  [HideInInspector]
  public int gi;
  // 当前选择工具
  [HideInInspector]
  public int gj;
  // 工具风格
  [HideInInspector]
  public int gk;
  // 当前宝石类别
  [HideInInspector]
  public int gl;
  // 当前宝石等级
  [HideInInspector]
  public int gm;
  // 升级材料一等级
  [HideInInspector]
  public int gn;
  // 升级材料二等级
  [HideInInspector]
  public int go;
  // 弹窗打开状态
  [HideInInspector]
  public bool gp;
  [HideInInspector]
  public bool gr;
  // 选中关卡名称
  [HideInInspector]
  public String gs;
  // 帧计数
  [HideInInspector]
  public int gt;
  // 帧率
  [HideInInspector]
  public float gu;
  // 上次计算时间
  [HideInInspector]
  public float gv;
  // 关卡金币花费
  [HideInInspector]
  public int gw;
  // 关卡宝石花费
  [HideInInspector]
  public int gx;
  // 工具升级材料
  public int[] gy;
  // 工具解锁花费
  public int[] gz;
  // 主要场景信息段落
  void Start()
  {
    // 人物信息状态
    if (PlayerPrefs.HasKey(dc.aT()))
    {
      // The saved panel index is used once: the key is overwritten with 8 straight away, so a
      // later Start opens panel 8 unless something writes the key again.
      gi = PlayerPrefs.GetInt(dc.aT());
      PlayerPrefs.SetInt(dc.aT(), 8);
    }
    else gi = 8;
    // 加载地图
    theDraw.loadMap(dc.aR(), int.Parse(dc.ar()));
    // Panel changes in select play dc.Bj() on the old animator and dc.av() on the new one. At
    // start there is no old panel, so only the entry clip plays.
    eq[gi].Play(dc.av());
    // fr is indexed by the same gi as eq, so both arrays need entries up to the highest panel
    // index select assigns, which is 12.
    ex.sprite = fr[gi];
    // Time.timeScale carries over between scenes, so it is set back to 1 here and this scene's
    // animations run at normal speed.
    Time.timeScale = 1;
    // A saved volume is restored. The audio toggle in select only ever saves 0 or 1.
    if (PlayerPrefs.HasKey(dc.O())) AudioListener.volume = PlayerPrefs.GetFloat(dc.O());
    else theDraw.clear(dc.aW(), int.Parse(dc.aw()));
    // Default selection: tool 0, style 1, gem class 0, gem level 0. The style is 1-based, because
    // show loads the preview resource with gk - 1.
    gj = 0;
    gk = 1;
    gl = 0;
    gm = 0;
    fa.Play();
    theData.needLoad = false;
    // 初始化是否购买积分宝石
    if (theDraw.DelePoint(dc.aX(), int.Parse(dc.ax())) != 1) Destroy(GameObject.Find(dc.aY()));
    WapsUnitySDK.GetPoints();
    // 广告
    WapsUnitySDK.ad(gf);
    WapsUnitySDK.miniAdShowAction();
  }
  // 服务器更新积分
  public void updatePoints(string javaPoints)
  {
    // ge keeps the raw string. show runs int.Parse on it whenever it is not empty, so a
    // non-numeric string throws there. An empty string is drawn as the ga sprite.
    ge = javaPoints;
    // Setting gq makes the next show redraw the points digits.
    gq = true;
  }
  // 服务器购买结果
  public void isbuySuccess(string javaPoints)
  {
    // The parsed amount is passed to NewPoint under dc.ay(), the same key show reads for the four
    // cells c[6..9].
    theDraw.NewPoint(dc.ay(), int.Parse(javaPoints));
    gq = true;
  }
  // 更新界面信息
  void Update()
  {
    // 更新音频状态
    A.sprite = AudioListener.volume == 1 ? fv[0] : fv[1];
    // 触摸
    select();
    // 显示
    show();
    // 计算得分
    gt++;
    // Every 3 real seconds, gu takes the number of frames counted since the last check, so it
    // holds frames per 3 seconds (about 180 at 60 fps). realtimeSinceStartup ignores timeScale.
    if ((Time.realtimeSinceStartup - gv) >= 3)
    {
      gu = gt;
      gt = 0;
      gv = Time.realtimeSinceStartup;
      score.now();
    }
    WapsUnitySDK.bg();
  }
  // 显示界面方法
  void show()
  {
    // 更新时间
    int hour = System.DateTime.Now.Hour;
    // Hours show without a leading zero (7 draws only c[11] = fs[7]; 14 draws 1 and 4). Minutes
    // always show two digits, so 5 draws 0 and 5.
    c[10].sprite = fs[hour / 10 % 10];
    c[10].enabled = hour <= 9 ? false : true;
    c[11].sprite = fs[hour % 10];
    int minute = System.DateTime.Now.Minute;
    c[12].sprite = fs[minute / 10 % 10];
    c[13].sprite = fs[minute % 10];
    // 界面刷新
    if (gq || gg == null || gg.gameObject.name != (gk.ToString() + gj))
    {
      // The preview is rebuilt when gq is set, when there is no preview, or when the preview's
      // name no longer equals gk followed by gj. A style or tool tap changes that name without
      // touching gq.
      if (gg != null) Destroy(gg.gameObject);
      // 加载产品
      GameObject gameObj = (GameObject)Instantiate(Resources.Load(dc.aH() + (gk - 1).ToString() + gj.ToString(dc.ae())), es.position, Quaternion.identity);
      // This name is what the rebuild condition compares against. Without it the preview would be
      // destroyed and reloaded every frame.
      gameObj.name = gk.ToString() + gj;
      gg = gameObj.GetComponent<theTools>();
      gg.IsPreview = true;
      gameObj.transform.parent = es;
      gameObj.transform.localScale *= 1.5f;
      // level is read from the tool's own key (dc.ah() plus gj formatted with dc.aN()). The same
      // key feeds the damage growth below.
      int level = theDraw.DelePoint(dc.ah() + gj.ToString(dc.aN()), int.Parse(dc.aZ()));
      et.sprite = fw[gj];
      // Two-digit fields hide the tens cell below 10. Values above 99 show only their last two
      // digits.
      eu[0].sprite = fx[level / 10 % 10];
      eu[0].enabled = level <= 9 ? false : true;
      eu[1].sprite = fx[level % 10];
      // eu[2..3] draw MinDamage, and eu[4..5] draw MinDamage + MaxDamage, so MaxDamage acts as an
      // amount on top of the minimum. Min 20 with Max 10 shows 20 and 30.
      eu[2].sprite = fx[gg.MinDamage / 10 % 10];
      eu[2].enabled = gg.MinDamage <= 9 ? false : true;
      eu[3].sprite = fx[gg.MinDamage % 10];
      eu[4].sprite = fx[(gg.MinDamage + gg.MaxDamage) / 10 % 10];
      eu[4].enabled = gg.MinDamage + gg.MaxDamage <= 9 ? false : true;
      eu[5].sprite = fx[(gg.MinDamage + gg.MaxDamage) % 10];
      // The damage range grows with level: low grows 5% and high grows 8% per level. With MinDamage = 20,
      // MaxDamage = 10 and level 5, low = (int)(20 * 1.25) = 25 and high = (int)(30 * 1.4) = 42.
      int low = (int)(gg.MinDamage * (1 + 0.05f * level));
      int high = (int)((gg.MinDamage + gg.MaxDamage) * (1 + 0.08f * level));
      eu[6].sprite = fx[low / 10 % 10];
      eu[6].enabled = low <= 9 ? false : true;
      eu[7].sprite = fx[low % 10];
      eu[7].enabled = true;
      eu[8].sprite = fx[high / 10 % 10];
      eu[8].enabled = high <= 9 ? false : true;
      eu[9].sprite = fx[high % 10];
      eu[9].enabled = true;
      // A grown value above 99 hides both of its cells rather than showing a truncated number.
      if (low > 99)
      {
        eu[6].enabled = false;
        eu[7].enabled = false;
      }
      if (high > 99)
      {
        eu[8].enabled = false;
        eu[9].enabled = false;
      }
      // FireInterval is the seconds between shots, shown as whole seconds and tenths: rate is a hundred
      // times it, so eu[10] draws its hundreds and eu[11] its tens, and 0.35 shows 0 and 3.
      float rate = gg.FireInterval * 100;
      eu[10].sprite = fx[(int)rate / 100 % 10];
      eu[11].sprite = fx[(int)rate / 10 % 10];
      // Price, Range and the rate fields keep their leading zeros: a Price of 50 draws 0, 5, 0.
      // SellValue hides only its hundreds cell below 100.
      eu[12].sprite = fx[gg.Price / 100 % 10];
      eu[13].sprite = fx[gg.Price / 10 % 10];
      eu[14].sprite = fx[gg.Price % 10];
      eu[15].sprite = fx[(int)gg.Range / 100 % 10];
      eu[16].sprite = fx[(int)gg.Range / 10 % 10];
      eu[17].sprite = fx[(int)gg.Range % 10];
      eu[18].sprite = fx[gg.SellValue / 100 % 10];
      eu[18].enabled = gg.SellValue <= 99 ? false : true;
      eu[19].sprite = fx[gg.SellValue / 10 % 10];
      eu[20].sprite = fx[gg.SellValue % 10];
      // Equipped markers are rebuilt from scratch. All twelve are hidden, then each of the six
      // slots with a nonzero value enables E[value - 1], because slots store tool index + 1 and 0
      // means empty. gh ends as the number of filled slots.
      for (int index = 0; index < 12; index++) E[index].enabled = false;
      gh = 0;
      for (int slot = 0; slot < 6; slot++)
      {
        if (theDraw.DelePoint(dc.al() + slot, int.Parse(dc.az())) != 0)
        {
          E[theDraw.DelePoint(dc.al() + slot, int.Parse(dc.BA())) - 1].enabled = true;
          gh++;
        }
      }
      eu[21].sprite = fx[gh % 10];
      // 技能升级显示
      if (theDraw.DelePoint(dc.Ba() + gj.ToString(dc.aN()), int.Parse(dc.BB())) != 1) D[0].transform.localScale = new Vector3(86.39404f, 86.39404f, 1);
      else D[0].transform.localScale = Vector3.zero;
      // The unlock price gz[gj] is drawn in three cells with its leading zeros hidden.
      D[1].sprite = fs[gz[gj] / 100 % 10];
      D[1].enabled = gz[gj] <= 99 ? false : true;
      D[2].sprite = fs[gz[gj] / 10 % 10];
      D[2].enabled = gz[gj] <= 9 ? false : true;
      D[3].sprite = fs[gz[gj] % 10];
      // Tools 10 and 11 get the fg icon because select charges them from the dc.ay() counter.
      // Every other tool gets ff and is charged from dc.BE().
      if (gj == 10 || gj == 11) D[4].sprite = fg;
      else D[4].sprite = ff;
      D[5].enabled = theDraw.DelePoint(dc.Ba() + gj.ToString(dc.aN()), int.Parse(dc.Bb())) != 0 ? false : true;
      // d[index] marks every one of the twelve tools whose dc.Ba() flag reads 0, not only the
      // selected tool.
      for (int index = 0; index < 12; index++) d[index].enabled = theDraw.DelePoint(dc.Ba() + index.ToString(dc.aN()), int.Parse(dc.BC())) != 0 ? false : true;
    }
    // The upgrade panel is redrawn only while a dialog is open on panel 8 and something has set
    // gq, which each material step does.
    if (gp && gi == 8 && gq)
    {
      fb[0].sprite = fy[gj];
      // gy[gj] packs two material kinds as tens and ones digits. The sprite and key index is level
      // + 10 * kind, so gy = 35 with gn = 2 gives 32 for the first material and go + 50 for the
      // second.
      fb[1].sprite = fu[gn + 10 * (gy[gj] / 10)];
      fb[2].sprite = fu[go + 10 * (gy[gj] % 10)];
      // When both materials resolve to the same index, two of that one are needed; otherwise one
      // of each. gy = 33 with gn = go = 1 gives 31 twice, so cost is 2.
      int cost = (gn + 10 * (gy[gj] / 10)) != (go + 10 * (gy[gj] % 10)) ? 1 : 2;
      fb[6].enabled = false;
      fb[7].enabled = false;
      bool enough = true;
      if (theDraw.DelePoint(dc.Bc() + (gn + 10 * (gy[gj] / 10)).ToString(dc.aN()), int.Parse(dc.BD())) < 1)
      {
        fb[6].enabled = true;
        enough = false;
      }
      if (theDraw.DelePoint(dc.Bc() + (go + 10 * (gy[gj] % 10)).ToString(dc.aN()), int.Parse(dc.Bd())) < cost)
      {
        fb[7].enabled = true;
        enough = false;
      }
      // Besides the materials, the dc.BE() counter must hold at least 10, the amount the upgrade
      // branch of select charges.
      if (theDraw.DelePoint(dc.BE(), int.Parse(dc.Be())) < 10) enough = false;
      if (enough)
      {
        fb[3].sprite = fz[0];
        fb[6].enabled = false;
        fb[7].enabled = false;
      }
      else fb[3].sprite = fz[1];
      int toolLevel = theDraw.DelePoint(dc.ah() + gj.ToString(dc.aN()), int.Parse(dc.BF()));
      // Odds weights, with L as the value read from the tool key: success = 100 - L + 3(gn + go)²,
      // keep = 20 + 4L + (gn + go), fail = 12L. They are then scaled to per mille. L = 5 with no
      // materials gives 95, 40, 60, total 195, shown as 487, 205, 308.
      int success = 100 - theDraw.DelePoint(dc.ah() + gj.ToString(dc.aN()), int.Parse(dc.Bf())) + 3 * (gn + go) * (gn + go);
      int keep = 20 + 4 * theDraw.DelePoint(dc.ah() + gj.ToString(dc.aN()), int.Parse(dc.BG())) + (gn + go);
      int fail = 12 * theDraw.DelePoint(dc.ah() + gj.ToString(dc.aN()), int.Parse(dc.Bg()));
      int total = success + keep + fail;
      success = 1000 * success / total;
      keep = 1000 * keep / total;
      // fail takes the rounding remainder, so the three shares add up to exactly 1000.
      fail = 1000 - success - keep;
      // L = 0 with gn + go = 5 gives 175, 25, 0 over 200, which is 875, 125, 0. One per mille then
      // moves to fail, giving 874, 125, 1.
      if (fail == 0)
      {
        success--;
        fail = 1;
      }
      C[0].sprite = fx[toolLevel / 10 % 10];
      C[0].enabled = toolLevel <= 9 ? false : true;
      C[1].sprite = fx[toolLevel % 10];
      C[2].sprite = fx[gn % 10];
      C[3].sprite = fx[go % 10];
      C[4].sprite = fx[success / 100 % 10];
      C[4].enabled = success <= 99 ? false : true;
      C[5].sprite = fx[success / 10 % 10];
      C[6].sprite = fx[success % 10];
      C[7].sprite = fx[keep / 100 % 10];
      C[7].enabled = keep <= 99 ? false : true;
      C[8].sprite = fx[keep / 10 % 10];
      C[9].sprite = fx[keep % 10];
      C[10].sprite = fx[fail / 100 % 10];
      C[10].enabled = fail <= 99 ? false : true;
      C[11].sprite = fx[fail / 10 % 10];
      C[12].sprite = fx[fail % 10];
      // The bars scale with the per-mille shares. The fail bar's negative x makes it grow the
      // opposite way.
      fb[4].transform.localScale = new Vector3(success / 1000f, 1.006647f, 1);
      fb[5].transform.localScale = new Vector3(-fail / 1000f, 1.006647f, 1);
    }
    if (gq)
    {
      // Ten rows show the counts for gem class gl at levels 0 to 9, keyed dc.Bc() + gl + row. Row
      // r uses cells f[3r..3r+2].
      for (int row = 0; row < 10; row++)
      {
        int count = theDraw.DelePoint(dc.Bc() + gl.ToString() + row, int.Parse(dc.BH()));
        f[0 + row * 3].sprite = fs[count / 100 % 10];
        f[0 + row * 3].enabled = count <= 99 ? false : true;
        f[1 + row * 3].sprite = fs[count / 10 % 10];
        f[1 + row * 3].enabled = count <= 9 ? false : true;
        f[2 + row * 3].sprite = fs[count % 10];
      }
      // 积分成绩
      if (ge == String.Empty)
      {
        H[0].sprite = null;
        H[1].sprite = null;
        H[2].sprite = null;
        H[3].sprite = null;
        H[4].sprite = ga;
      }
      else
      {
        // Points are capped at 99999, and each leading cell is blanked by setting its sprite to
        // null.
        int points = Mathf.Min(99999, int.Parse(ge));
        H[0].sprite = (points <= 9999) ? null : fs[points / 10000 % 10];
        H[1].sprite = (points <= 999) ? null : fs[points / 1000 % 10];
        H[2].sprite = (points <= 99) ? null : fs[points / 100 % 10];
        H[3].sprite = (points <= 9) ? null : fs[points / 10 % 10];
        H[4].sprite = fs[points % 10];
      }
      // The branches scale the count so its first digit always lands in c[0], then hide the unused
      // trailing cells: 345 becomes 345000 and shows 3, 4, 5 with c[3..5] off. From 100000 up no
      // branch matches, so the value is drawn as is and the enabled flags stay as the last redraw
      // left them.
      int coins = theDraw.DelePoint(dc.BE(), int.Parse(dc.Bh()));
      if (coins <= 9)
      {
        coins = coins * 100000;
        c[5].enabled = false;
        c[4].enabled = false;
        c[3].enabled = false;
        c[2].enabled = false;
        c[1].enabled = false;
      }
      else if (coins <= 99)
      {
        coins = coins * 10000;
        c[5].enabled = false;
        c[4].enabled = false;
        c[3].enabled = false;
        c[2].enabled = false;
        c[1].enabled = true;
      }
      else if (coins <= 999)
      {
        coins = coins * 1000;
        c[5].enabled = false;
        c[4].enabled = false;
        c[3].enabled = false;
        c[2].enabled = true;
        c[1].enabled = true;
      }
      else if (coins <= 9999)
      {
        coins = coins * 100;
        c[5].enabled = false;
        c[4].enabled = false;
        c[3].enabled = true;
        c[2].enabled = true;
        c[1].enabled = true;
      }
      else if (coins <= 99999)
      {
        coins = coins * 10;
        c[5].enabled = false;
        c[4].enabled = true;
        c[3].enabled = true;
        c[2].enabled = true;
        c[1].enabled = true;
      }
      c[0].sprite = fs[coins / 100000 % 10];
      c[1].sprite = fs[coins / 10000 % 10];
      c[2].sprite = fs[coins / 1000 % 10];
      c[3].sprite = fs[coins / 100 % 10];
      c[4].sprite = fs[coins / 10 % 10];
      c[5].sprite = fs[coins % 10];
      // The same left alignment is applied over four cells: 42 becomes 4200 and shows 4, 2 with
      // c[8] and c[9] off.
      int gems = theDraw.DelePoint(dc.ay(), int.Parse(dc.BI()));
      if (gems <= 9)
      {
        gems = gems * 1000;
        c[9].enabled = false;
        c[8].enabled = false;
        c[7].enabled = false;
      }
      else if (gems <= 99)
      {
        gems = gems * 100;
        c[9].enabled = false;
        c[8].enabled = false;
        c[7].enabled = true;
      }
      else if (gems <= 999)
      {
        gems = gems * 10;
        c[9].enabled = false;
        c[8].enabled = true;
        c[7].enabled = true;
      }
      c[6].sprite = fs[gems / 1000 % 10];
      c[7].sprite = fs[gems / 100 % 10];
      c[8].sprite = fs[gems / 10 % 10];
      c[9].sprite = fs[gems % 10];
      // gq is cleared only here, so each change that sets it causes exactly one full redraw.
      gq = false;
    }
  }
  // 触摸方法
  void select()
  {
    // Only a fresh press of the primary button counts, so holding it down triggers a single
    // action.
    if (Input.GetMouseButtonDown(0))
    {
      Vector3 pos = Input.mousePosition;
      // 调整
      pos.x = 1280 * pos.x / Screen.width - 640;
      pos.y = 720 * pos.y / Screen.height - 360;
      Quaternion rotation = Quaternion.identity;
      rotation.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0f, 360f));
      // A decal from dc.Bi() is spawned at every tap, with a random rotation and a scale between 1
      // and 2, before any hit test.
      GameObject decal = (GameObject)Instantiate(Resources.Load(dc.Bi()), pos, rotation);
      decal.transform.localScale *= UnityEngine.Random.Range(1f, 2f);
      // 画射线
      pos.z = -1000;
      RaycastHit info;
      if (Physics.Raycast(pos, new Vector3(0, 0, 1), out info, 2000))
      {
        // The else-if chain below stops at the first name that matches, so branch order matters
        // for names holding several substrings. Most branches need !gp, so taps behind an open
        // dialog fall through.
        string name = info.collider.gameObject.name;
        // 改变环境
        if (name.Contains(dc.BJ()) && !gp)
        {
          // 播放动画
          eq[gi].Play(dc.Bj());
          // 检测结果
          gi = (gi <= 8) ? (gi + 1) % 9 : 8;
          eq[gi].Play(dc.av());
          ex.sprite = fr[gi];
          audio.Play();
        }
        else if (name.Contains(dc.BK()) && !gp)
        {
          // 播放动画
          eq[gi].Play(dc.Bj());
          // 检测结果
          gi = (gi > 8) ? 8 : (gi = (gi + 8) % 9);
          eq[gi].Play(dc.av());
          ex.sprite = fr[gi];
          audio.Play();
        }
        else if (name.Contains(dc.Bk()) && !gp && gi != 9)
        {
          // 播放动画
          eq[gi].Play(dc.Bj());
          // 检测结果
          gi = 9;
          eq[gi].Play(dc.av());
          ex.sprite = fr[gi];
          audio.Play();
        }
        else if (name.Contains(dc.BL()) && !gp && gi != 11)
        {
          // 播放动画
          eq[gi].Play(dc.Bj());
          // 检测结果
          gi = 11;
          eq[gi].Play(dc.av());
          ex.sprite = fr[gi];
          audio.Play();
          // This writes the key Start checks and removes the object Start would otherwise destroy,
          // so the next Start reads the new value. The catch swallows any exception from this
          // removal.
          theDraw.DrawPoint(dc.aX(), int.Parse(dc.P()));
          try { Destroy(GameObject.Find(dc.aY())); }
          catch { }
        }
        // 购买商品
        else if (name.Contains(dc.Bl()) && !gp)
        {
          if (name.Contains(dc.BM()))
          {
            // Each product name maps to a fixed amount passed to BuyGoods: 2, 5, 10 or 20.
            WapsUnitySDK.BuyGoods(2);
            Debug.Log(dc.Bm());
          }
          else if (name.Contains(dc.BN()))
          {
            WapsUnitySDK.BuyGoods(5);
            Debug.Log(dc.Bn());
          }
          else if (name.Contains(dc.BO()))
          {
            WapsUnitySDK.BuyGoods(10);
            Debug.Log(dc.Bo());
          }
          else if (name.Contains(dc.BP()))
          {
            WapsUnitySDK.BuyGoods(20);
            Debug.Log(dc.Bp());
          }
          else Debug.Log(dc.BQ());
        }
        // 游戏截图上翻
        else if (name == dc.Bq())
        {
          // fo is clamped to the last animator for Play and then to the one before it. With four
          // animators, fo = 2 plays fn[3] and comes back to rest at 2.
          fo++;
          fo = Mathf.Min(fo, fn.Length - 1);
          fn[fo].Play(dc.BR());
          fo = Mathf.Min(fo, fn.Length - 2);
          audio.Play();
        }
        // 游戏截图下翻
        else if (name == dc.Br())
        {
          // The animator at fo plays before the decrement, and fo never drops below 0.
          fn[fo].Play(dc.BS());
          fo--;
          fo = Mathf.Max(fo, 0);
          audio.Play();
        }
        else if (name.Contains(dc.Bs()) && !gp && gi != 10)
        {
          // Panel 10 opens off Android, or on Android when WapsUnitySDK.nv is true. Otherwise
          // panel 12 opens, and the return also skips the second if-chain below.
          if (Application.platform != RuntimePlatform.Android || WapsUnitySDK.nv)
          {
            // 播放动画
            eq[gi].Play(dc.Bj());
            // 检测结果
            gi = 10;
            eq[gi].Play(dc.av());
            ex.sprite = fr[gi];
            audio.Play();
            WapsUnitySDK.GetPoints();
          }
          else
          {
            // 播放动画
            eq[gi].Play(dc.Bj());
            // 检测结果
            gi = 12;
            eq[gi].Play(dc.av());
            ex.sprite = fr[gi];
            audio.Play();
            return;
          }
        }
        // 积分功能
        else if (name.Contains(dc.BT()))
        {
          // 返回
          if (name.Contains(dc.Bt()) && !gp)
          {
            // 播放动画
            eq[gi].Play(dc.Bj());
            // 检测结果
            gi = 12;
            eq[gi].Play(dc.av());
            ex.sprite = fr[gi];
            audio.Play();
          }
          // 兑换
          else if (name.Contains(dc.BU()) && !gp)
          {
            // Exchange needs strictly more than 100 points. It spends 100, lowers ge locally
            // ("250" becomes "150") and adds 10 under dc.ay(). With exactly "100" it only plays a
            // sound.
            if (ge != String.Empty && int.Parse(ge) > 100)
            {
              WapsUnitySDK.spendPointsAction(100);
              ge = (int.Parse(ge) - 100).ToString();
              theDraw.NewPoint(dc.ay(), 10);
            }
            else ew[0].audio.Play();
            // 更新积分
            WapsUnitySDK.GetPoints();
          }
          // 积分墙
          else if (name.Contains(dc.Bu()) && !gp)
            WapsUnitySDK.AppOffersShowAction();
          // 网页
          else if (name.Contains(dc.BV()) && !gp) WapsUnitySDK.browserrShowAction();
          // 反馈
          else if (name.Contains(dc.Bv()) && !gp) WapsUnitySDK.feedbackShowAction();
          // 显示信息框
          else if (name.Contains(dc.BW()) && !gp)
          {
            // Opening the info box sets gp, which blocks every !gp branch until the close branch
            // below clears it.
            gd.localScale = new Vector3(0.5f, 0.5f, 0.01f);
            gp = true;
          }
          //关闭 
          else if (name.Contains(dc.Bw()) && gp)
          {
            gd.localScale = Vector3.zero;
            gp = false;
          }
        }
        // 购买积分宝石
        else if (name.Contains(dc.BX()) && !gp)
        {
          // One unit under dc.ay() is traded for 100 under dc.BE(). With none left, ew[2] plays
          // instead.
          if (theDraw.DelePoint(dc.ay(), int.Parse(dc.Bx())) < 1)
          {
            ew[2].Play(dc.BY());
            ew[1].audio.Play();
          }
          else
          {
            info.collider.gameObject.audio.Play();
            theDraw.NewPoint(dc.ay(), -1);
            theDraw.NewPoint(dc.BE(), 100);
            fh.Play(dc.By());
            Instantiate(Resources.Load(dc.BZ()));
            gq = true;
          }
        }
        // 音效状态
        else if (name.Contains(dc.Bz()))
        {
          er.Play();
          // (v + 1) % 2 toggles 1 to 0 and 0 to 1. Update shows fv[0] only when the volume is
          // exactly 1.
          AudioListener.volume = (AudioListener.volume + 1) % 2;
          PlayerPrefs.SetFloat(dc.O(), AudioListener.volume);
        }
        // 退出游戏
        else if (name.Contains(dc.bA()))
        {
          er.Play();
          // The level confirmation writes gs under the same dc.B() key before loading the same
          // scene dc.C().
          PlayerPrefs.SetString(dc.B(), dc.ba());
          Application.LoadLevel(dc.C());
        }
        // 关闭石头界面
        else if (name == dc.bB() && gp)
        {
          b.localScale = Vector3.zero;
          gp = false;
        }
        // 购买石头界面
        else if (name == dc.bb() && gp)
        {
          // gb parsed is the no-cost marker. gx (charged from dc.ay()) and gw (charged from
          // dc.BE()) are checked only when they differ from it, and the gx check comes first.
          if (gx != int.Parse(gb) && gx > theDraw.DelePoint(dc.ay(), int.Parse(dc.bC())))
          {
            ew[2].Play(dc.BY());
            ew[1].audio.Play();
          }
          else if (gw != int.Parse(gb) && gw > theDraw.DelePoint(dc.BE(), int.Parse(dc.bc())))
          {
            ew[1].Play(dc.BY());
            ew[1].audio.Play();
          }
          else
          {
            // Both counters are charged before gx and gw return to the marker. The stage key gc is
            // then rewritten, and the stage-selection branch compares that key with the marker to
            // decide whether to ask a cost again.
            theDraw.NewPoint(dc.ay(), -gx);
            theDraw.NewPoint(dc.BE(), -gw);
            gw = int.Parse(gb);
            gx = int.Parse(gb);
            fp.localScale = Vector3.zero;
            Instantiate(Resources.Load(dc.bD()), fp.position, Quaternion.identity);
            gq = true;
            theDraw.DrawPoint(gc, int.Parse(dc.bd()));
          }
        }
        // 关卡选中确认状态
        if (name == dc.bE() && gp)
        {
          if (gx + gw != int.Parse(dc.be()) - int.Parse(dc.bF()) - int.Parse(dc.bf()))
          {
            ew[3].Play(dc.BY());
            ew[1].audio.Play();
          }
          else
          {
            theDraw.DrawPoint(dc.aX(), int.Parse(dc.P()));
            // gs, set when a stage is opened, is saved under dc.B() before the scene loads.
            PlayerPrefs.SetString(dc.B(), gs);
            Application.LoadLevel(dc.C());
            WapsUnitySDK.removeMiniAdAction();
          }
        }
        // 选择关卡
        else if (name.Contains(dc.bG()) && !gp)
        {
          er.Play();
          // A stage cannot be opened while no tool is equipped (gh == 0, as counted by show).
          if (gh == 0)
          {
            ew[7].Play(dc.BY());
            ew[1].audio.Play();
          }
          else
          {
            StageInfo stage = info.collider.gameObject.GetComponent<StageInfo>();
            // A stage whose stageScore is 0 ignores taps.
            if (stage.stageScore != 0)
            {
              // Each stage gets its own saved key: dc.bg() followed by the stage object's name.
              gc = dc.bg() + (stage.gameObject).name;
              // infoValue3 is drawn in four cells with its leading zeros hidden.
              g[0].sprite = fs[stage.infoValue3 / 1000 % 10];
              g[0].enabled = stage.infoValue3 <= 999 ? false : true;
              g[1].sprite = fs[stage.infoValue3 / 100 % 10];
              g[1].enabled = stage.infoValue3 <= 99 ? false : true;
              g[2].sprite = fs[stage.infoValue3 / 10 % 10];
              g[2].enabled = stage.infoValue3 <= 9 ? false : true;
              g[3].sprite = fs[stage.infoValue3 % 10];
              // The unlock cost is asked only when infoValue2 is 1 (coins) or 2 (gems) and the saved value
              // for this stage still equals the marker; otherwise the stage is treated as free.
              if (stage.infoValue2 == 0 || int.Parse(gb) != theDraw.DelePoint(gc, int.Parse(dc.bH())))
              {
                fp.localScale = Vector3.zero;
                gx = int.Parse(gb);
                gw = int.Parse(gb);
                g[4].sprite = null;
              }
              else if (stage.infoValue2 == 1)
              {
                // A coin cost goes into gw and a gem cost into gx. The other one stays at the
                // marker so the purchase branch skips it.
                fp.localScale = Vector3.one * 0.4f;
                gw = stage.infoValue3;
                gx = int.Parse(gb);
                g[4].sprite = ff;
              }
              else if (stage.infoValue2 == 2)
              {
                fp.localScale = Vector3.one * 0.4f;
                gw = int.Parse(gb);
                gx = stage.infoValue3;
                g[4].sprite = fg;
              }
              // Opening a stage shows panel b at the origin and sets gp. gs keeps the stage name
              // for the confirmation branch.
              b.position = Vector3.zero;
              b.localScale = 1.6f * Vector3.one;
              gp = true;
              gs = name;
              ey[0].sprite = stage.infoSprite1;
              ey[1].sprite = stage.infoSprite2;
              ey[2].sprite = stage.infoSprite3;
              ey[3].sprite = stage.infoSprite4;
              ey[4].sprite = stage.infoSprite5;
              ey[5].sprite = stage.infoSprite6;
              ey[6].sprite = stage.infoSprite7;
              ey[7].sprite = stage.infoSprite8;
              ez[0].sprite = fs[stage.infoValue / 100 % 10];
              ez[0].enabled = stage.infoValue <= 99 ? false : true;
              ez[1].sprite = fs[stage.infoValue / 10 % 10];
              ez[1].enabled = stage.infoValue <= 9 ? false : true;
              ez[2].sprite = fs[stage.infoValue % 10];
              // The two per-stage saved values are keyed by a prefix plus the object's name. The
              // first uses the fs digits and the second the fx digits.
              int value = theDraw.DelePoint(dc.bh() + (info.collider.gameObject).name, int.Parse(dc.bI()));
              ez[3].sprite = fs[value / 100 % 10];
              ez[3].enabled = value <= 99 ? false : true;
              ez[4].sprite = fs[value / 10 % 10];
              ez[4].enabled = value <= 9 ? false : true;
              ez[5].sprite = fs[value % 10];
              value = theDraw.DelePoint(dc.bi() + (info.collider.gameObject).name, int.Parse(dc.bJ()));
              ez[6].sprite = fx[value / 100 % 10];
              ez[6].enabled = value <= 99 ? false : true;
              ez[7].sprite = fx[value / 10 % 10];
              ez[7].enabled = value <= 9 ? false : true;
              ez[8].sprite = fx[value % 10];
            }
          }
        }
        // 工具选择
        #region
        else if (name.Contains(dc.bj()) && !gp)
        {
          // The tool index is read from characters 3 and 4 of the name ("xxx07" gives 7). A tap on
          // the tool already selected, with its flag at 1, toggles whether it is equipped; any
          // other tap just selects.
          if (gj == int.Parse(name.Substring(3, 2)) && theDraw.DelePoint(dc.Ba() + gj.ToString(dc.aN()), int.Parse(dc.bK())) == 1)
          {
            bool done = false;
            // 检测选择
            for (int slot = 0; slot < 6; slot++)
            {
              // Removal clears every slot holding gj + 1, so duplicates go as well.
              if (theDraw.DelePoint(dc.al() + slot, int.Parse(dc.bk())) == gj + 1)
              {
                theDraw.DrawPoint(dc.al() + slot, 0);
                done = true;
                gq = true;
              }
            }
            if (!done)
            {
              // When nothing was removed, the tool goes into the first empty slot. With all six
              // slots filled, nothing changes.
              for (int slot = 0; slot < 6; slot++)
              {
                if (!done && theDraw.DelePoint(dc.al() + slot, int.Parse(dc.bL())) == 0)
                {
                  theDraw.DrawPoint(dc.al() + slot, gj + 1);
                  done = true;
                  gq = true;
                }
              }
            }
          }
          // gj is set on every tap in this branch, and cursor a moves onto the tapped tool.
          gj = int.Parse(name.Substring(3, 2));
          a.position = info.collider.gameObject.transform.position;
        }
        #endregion
        // 升级工具状态
        #region
        else if (name == dc.bl())
        {
          // Tools 10 and 11 are paid from dc.ay(), all others from dc.BE(). Both paths write 1 to
          // the tool's flag, which hides D[0] and allows upgrades.
          if (gj != 11 && gj != 10)
          {
            if (theDraw.DelePoint(dc.BE(), int.Parse(dc.bM())) >= gz[gj])
            {
              theDraw.DrawPoint(dc.Ba() + gj.ToString(dc.aN()), 1);
              theDraw.NewPoint(dc.BE(), -gz[gj]);
              gq = true;
              Instantiate(Resources.Load(dc.bD()));
            }
            else
            {
              ew[1].Play(dc.BY());
              ew[1].audio.Play();
            }
          }
          else
          {
            if (theDraw.DelePoint(dc.ay(), int.Parse(dc.bm())) >= gz[gj])
            {
              theDraw.DrawPoint(dc.Ba() + gj.ToString(dc.aN()), 1);
              theDraw.NewPoint(dc.ay(), -gz[gj]);
              gq = true;
              Instantiate(Resources.Load(dc.bD()));
            }
            else
            {
              ew[2].Play(dc.BY());
              ew[1].audio.Play();
            }
          }
        }
        // 选择风格
        else if (name.Contains(dc.bN()) && !gp)
        {
          // All three style buttons drop to the lower y of ev[1] and ev[2], then the tapped one is
          // raised by 10. The digit at index 4 of the name becomes gk, which makes show rebuild
          // the preview.
          ev[0].position = new Vector3(ev[0].position.x, Mathf.Min(ev[1].position.y, ev[2].position.y), ev[0].position.z);
          ev[1].position = new Vector3(ev[1].position.x, ev[0].position.y, ev[1].position.z);
          ev[2].position = new Vector3(ev[2].position.x, ev[0].position.y, ev[2].position.z);
          info.collider.gameObject.transform.Translate(0, 10, 0);
          gk = int.Parse(name.Substring(4, 1));
        }
        // 技能状态
        else if (name.Contains(dc.bn()))
        {
          // 升级技能
          if (name.Contains(dc.bO()) && !gp)
          {
            // The upgrade panel opens only for a tool whose flag is 1, with both material levels
            // reset to 0.
            if (theDraw.DelePoint(dc.Ba() + gj.ToString(dc.aN()), int.Parse(dc.bo())) == 1)
            {
              gp = true;
              gq = true;
              gn = 0;
              go = 0;
              B.transform.localScale = new Vector3(0.0035f, 0.0035f, 0.01f);
            }
            else
            {
              ew[3].Play(dc.BY());
              ew[1].audio.Play();
            }
          }
          else if (name.Contains(dc.bP()) && gp)
          {
            gp = false;
            B.transform.localScale = Vector3.zero;
          }
          else if (name.Contains(dc.bp()) && gp && gn != 9)
          {
            gq = true;
            gn++;
          }
          else if (name.Contains(dc.bQ()) && gp && go != 9)
          {
            gq = true;
            go++;
          }
          else if (name.Contains(dc.bq()) && gp && gn != 0)
          {
            gq = true;
            gn--;
          }
          else if (name.Contains(dc.bR()) && gp && go != 0)
          {
            gq = true;
            go--;
          }
          else if (name.Contains(dc.br()) && gp)
          {
            // The cost rule matches show, but here both material keys must hold at least cost.
            // When they are the same key, one count is checked twice.
            int cost = (gn + 10 * (gy[gj] / 10)) != (go + 10 * (gy[gj] % 10)) ? 1 : 2;
            if (theDraw.DelePoint(dc.BE(), int.Parse(dc.bS())) < 10)
            {
              ew[1].Play(dc.BY());
              ew[1].audio.Play();
            }
            else if (theDraw.DelePoint(dc.Bc() + (gn + 10 * (gy[gj] / 10)).ToString(dc.aN()), int.Parse(dc.bs())) < cost ||
            theDraw.DelePoint(dc.Bc() + (go + 10 * (gy[gj] % 10)).ToString(dc.aN()), int.Parse(dc.bT())) < cost)
            {
              ew[0].Play(dc.BY());
              ew[0].audio.Play();
            }
            else
            {
              gq = true;
              fe.Play(dc.br());
              int success = 100 - theDraw.DelePoint(dc.ah() + gj.ToString(dc.aN()), int.Parse(dc.bt())) + 3 * (gn + go) * (gn + go);
              int keep = 20 + 4 * theDraw.DelePoint(dc.ah() + gj.ToString(dc.aN()), int.Parse(dc.bU())) + (gn + go);
              int fail = 12 * theDraw.DelePoint(dc.ah() + gj.ToString(dc.aN()), int.Parse(dc.bu()));
              int total = success + keep + fail;
              // Random.Range with ints excludes the top, so roll runs from 0 to total - 1. With
              // 95, 40, 60: 0 to 94 raises the level, 95 to 134 keeps it, 135 to 194 lowers it.
              int roll = UnityEngine.Random.Range(0, total);
              // The same material is charged 2 when both indices match; otherwise each is charged
              // 1. The 10 from dc.BE() is charged whatever the roll.
              if (cost == 2)
              {
                theDraw.NewPoint(dc.Bc() + (gn + 10 * (gy[gj] / 10)).ToString(dc.aN()), -2);
              }
              else if (cost == 1)
              {
                theDraw.NewPoint(dc.Bc() + (gn + 10 * (gy[gj] / 10)).ToString(dc.aN()), -1);
                theDraw.NewPoint(dc.Bc() + (go + 10 * (gy[gj] % 10)).ToString(dc.aN()), -1);
              }
              theDraw.NewPoint(dc.BE(), -10);
              if (roll < success)
              {
                fd.sprite = ft[0];
                fc.Play(dc.BY());
                theDraw.NewPoint(dc.ah() + gj.ToString(dc.aN()), 1);
              }
              else if (roll < (success + keep))
              {
                fd.sprite = ft[1];
                fc.Play(dc.BY());
              }
              else
              {
                fd.sprite = ft[2];
                fc.Play(dc.BY());
                theDraw.NewPoint(dc.ah() + gj.ToString(dc.aN()), -1);
              }
            }
          }
        }
        #endregion
        // 选择积分
        else if (name.Contains(dc.bV()) && !gp)
        {
          // Six packs: 5, 20, 80 or 320 from dc.BE(), or 12 or 20 from dc.ay(). Each pack gives
          // five random kinds from 0 to 6, at the level shown by the sprite offset 0, 2, 4, 6, 8
          // or 9.
          bool bought = false;
          if (name == dc.bv())
          {
            if (theDraw.DelePoint(dc.BE(), int.Parse(dc.bW())) < 5)
            {
              ew[1].Play(dc.BY());
              ew[0].audio.Play();
            }
            else
            {
              bought = true;
              theDraw.NewPoint(dc.BE(), -5);
              for (int i = 0; i < 5; i++)
              {
                int kind = UnityEngine.Random.Range(0, 7);
                G[i].sprite = fu[kind * 10];
                theDraw.NewPoint(dc.Bc() + kind + dc.P(), 1);
              }
            }
          }
          else if (name == dc.bw())
          {
            if (theDraw.DelePoint(dc.BE(), int.Parse(dc.bX())) < 20)
            {
              ew[1].Play(dc.BY());
              ew[0].audio.Play();
            }
            else
            {
              bought = true;
              theDraw.NewPoint(dc.BE(), -20);
              for (int i = 0; i < 5; i++)
              {
                int kind = UnityEngine.Random.Range(0, 7);
                G[i].sprite = fu[kind * 10 + 2];
                theDraw.NewPoint(dc.Bc() + kind + dc.bx(), 1);
              }
            }
          }
          else if (name == dc.bY())
          {
            if (theDraw.DelePoint(dc.BE(), int.Parse(dc.by())) < 80)
            {
              ew[1].Play(dc.BY());
              ew[0].audio.Play();
            }
            else
            {
              bought = true;
              theDraw.NewPoint(dc.BE(), -80);
              for (int i = 0; i < 5; i++)
              {
                int kind = UnityEngine.Random.Range(0, 7);
                G[i].sprite = fu[kind * 10 + 4];
                theDraw.NewPoint(dc.Bc() + kind + dc.bZ(), 1);
              }
            }
          }
          else if (name == dc.bz())
          {
            if (theDraw.DelePoint(dc.BE(), int.Parse(dc.CA())) < 320)
            {
              ew[1].Play(dc.BY());
              ew[0].audio.Play();
            }
            else
            {
              bought = true;
              theDraw.NewPoint(dc.BE(), -320);
              for (int i = 0; i < 5; i++)
              {
                int kind = UnityEngine.Random.Range(0, 7);
                G[i].sprite = fu[kind * 10 + 6];
                theDraw.NewPoint(dc.Bc() + kind + dc.Ca(), 1);
              }
            }
          }
          else if (name == dc.CB())
          {
            if (theDraw.DelePoint(dc.ay(), int.Parse(dc.aJ())) < 12)
            {
              ew[2].Play(dc.BY());
              ew[0].audio.Play();
            }
            else
            {
              bought = true;
              theDraw.NewPoint(dc.ay(), -12);
              for (int i = 0; i < 5; i++)
              {
                int kind = UnityEngine.Random.Range(0, 7);
                G[i].sprite = fu[kind * 10 + 8];
                theDraw.NewPoint(dc.Bc() + kind + dc.Cb(), 1);
              }
            }
          }
          else if (name == dc.CC())
          {
            if (theDraw.DelePoint(dc.ay(), int.Parse(dc.Cc())) < 20)
            {
              ew[2].Play(dc.BY());
              ew[0].audio.Play();
            }
            else
            {
              bought = true;
              theDraw.NewPoint(dc.ay(), -20);
              for (int i = 0; i < 5; i++)
              {
                int kind = UnityEngine.Random.Range(0, 7);
                G[i].sprite = fu[kind * 10 + 9];
                theDraw.NewPoint(dc.Bc() + kind + dc.CD(), 1);
              }
            }
          }
          // A purchase opens the result panel fj and sets gp. The return branch below clears gp
          // again.
          if (bought)
          {
            gq = true;
            gp = true;
            fj.localScale = Vector3.one;
            Instantiate(Resources.Load(dc.Cd()));
          }
        }
        // 选择积分位置
        else if (name.Contains(dc.CE()) && !gp)
        {
          // Every tab is reset to the smaller x of fi[0] and fi[1]. The tapped tab moves 40 right
          // and becomes gl unless it already was gl.
          Vector3 firstPos = fi[0].position;
          float minX = Mathf.Min(firstPos.x, fi[1].position.x);
          for (int index = 0; index < fi.Length; index++)
          {
            fi[index].position = new Vector3(minX, fi[index].position.y, fi[index].position.z);
            if (info.collider.transform == fi[index] && gl != index)
            {
              fi[index].Translate(40, 0, 0);
              gl = index;
              gq = true;
              // 遍历积分
              for (int item = 0; item < 10; item++) F[item].sprite = fu[gl * 10 + item];
            }
          }
        }
        // 选择积分时间排序
        else if (name == dc.Ce() && !gp)
        {
          // fl's x scale is the toggle state: it shows or hides fl and slides fm 160 either way.
          if (fl.localScale.x == 0)
          {
            fl.localScale = Vector3.one;
            fm.Translate(160, 0, 0);
          }
          else
          {
            fl.localScale = Vector3.zero;
            fm.Translate(-160, 0, 0);
          }
        }
        // 积分减
        else if (name == dc.CF() && !gp)
        {
          // Combine: two of level gm become one of gm + 1. gl = 3, gm = 4 takes 2 from key 34 and
          // adds 1 to key 35. It is refused below 2, or at level 9.
          int count = theDraw.DelePoint(dc.Bc() + gl.ToString() + gm.ToString(), int.Parse(dc.Cf()));
          if (count < 2)
          {
            ew[0].Play(dc.BY());
            ew[0].audio.Play();
          }
          else if (gm == 9)
          {
            ew[5].Play(dc.BY());
            ew[0].audio.Play();
          }
          else
          {
            theDraw.NewPoint(dc.Bc() + gl.ToString() + gm.ToString(), -2);
            theDraw.NewPoint(dc.Bc() + gl.ToString() + (gm + 1).ToString(), 1);
            gq = true;
          }
        }
        // 积分加
        else if (name == dc.CG() && !gp)
        {
          // Split: one of level gm becomes two of gm - 1. It is refused with none held, or at
          // level 0.
          int count = theDraw.DelePoint(dc.Bc() + gl.ToString() + gm.ToString(), int.Parse(dc.Cg()));
          if (count < 1)
          {
            ew[0].Play(dc.BY());
            ew[0].audio.Play();
          }
          else if (gm == 0)
          {
            ew[6].Play(dc.BY());
            ew[0].audio.Play();
          }
          else
          {
            theDraw.NewPoint(dc.Bc() + gl.ToString() + gm.ToString(), -1);
            theDraw.NewPoint(dc.Bc() + gl.ToString() + (gm - 1).ToString(), 2);
            gq = true;
          }
        }
        // 积分返回
        else if (name == dc.CH() && gp)
        {
          gq = true;
          gp = false;
          fj.localScale = Vector3.zero;
        }
        // 选择闯关
        else if (name.Contains(dc.Ch()) && !gp)
        {
          // Ten name markers map to gem levels 0 to 9. A name matching none leaves gm as it was,
          // but the cursor fk still moves.
          if (name.Contains(dc.CI())) gm = 0;
          else if (name.Contains(dc.Ci())) gm = 1;
          else if (name.Contains(dc.CJ())) gm = 2;
          else if (name.Contains(dc.Cj())) gm = 3;
          else if (name.Contains(dc.CK())) gm = 4;
          else if (name.Contains(dc.Ck())) gm = 5;
          else if (name.Contains(dc.CL())) gm = 6;
          else if (name.Contains(dc.Cl())) gm = 7;
          else if (name.Contains(dc.CM())) gm = 8;
          else if (name.Contains(dc.Cm())) gm = 9;
          fk.position = info.collider.transform.position;
        }
      }
    }
  }
}
