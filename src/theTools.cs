/*
 * Runs one placed tool, or an inactive preview when IsPreview is set. Each frame it rebuilds its
 * stats from the stored copies, picks a target, counts down FireCooldown and then acts. A tool
 * with a target fires BulletPrefab through Shooting, which hands damage, hit type and knockback to
 * weaponDamage. A tool with Range 0 adds a random amount to Control.GY on each interval.
 * DEBUG(true) writes every stat plus a new random offset into the Stored fields, and DEBUG(false)
 * rebuilds the plain fields from them, so a direct change to a plain field is lost on the next
 * frame unless DEBUG(true) follows it.
 */
using UnityEngine;


public class theTools : MonoBehaviour {
    public int MinDamage;
    public int MaxDamage;
    public int Level;
    public int AttackType;
    public float Range;
    public float FireInterval;
    public theSheep Target;
    public bool ShootAtTarget;
    public bool RotateToTarget;
    public bool RotateBulletToTarget;
    public string BulletPrefab;
    public int Price;
    public int UpgradeIndex;
    public int SellValue;
    public float Knockback;
    public bool IsPreview;

    public MainControl Control;

    [HideInInspector]
    public float FireCooldown;
    private Animator animator;
    public bool IsAttacking;
    private float timer;

    [HideInInspector]
    public int MinDamageStored;
    [HideInInspector]
    public int MaxDamageStored;
    [HideInInspector]
    public int LevelStored;
    [HideInInspector]
    public int AttackTypeStored;
    [HideInInspector]
    public float RangeStored;
    [HideInInspector]
    public float FireIntervalStored;
    [HideInInspector]
    public int UpgradeIndexStored;
    [HideInInspector]
    public int SellValueStored;
    [HideInInspector]
    public float KnockbackStored;
    [HideInInspector]
    public int[] Offsets;

    void Start () {
        if (IsPreview == false) Control = GameObject.Find("MainControl").GetComponent<MainControl>();
        // Delays the first action by half a second beyond the cooldown's starting value.
        FireCooldown += 0.5f;
        animator = GetComponent<Animator>();
        IsAttacking = false;

        if (IsPreview == false)
        {
            // A canUP object is spawned and linked to this tool and Control. dm gets the same
            // value ShopPanel.upgrade shows: the next tier's Price, or -1 when there is no next
            // tier.
            GameObject hilt = (GameObject)Instantiate(Resources.Load("canUP"), transform.position, Quaternion.identity);
            canUP iggg = hilt.GetComponent<canUP>();
            iggg.A = this;
            iggg.dl = Control;

            if (UpgradeIndex > 0)
            {
                iggg.dm = ((GameObject)Resources.Load("hilt" + UpgradeIndex.ToString("00"))).GetComponent<theTools>().Price;
            }
            else
            {
                iggg.dm = -1;
            }

            Quaternion cloverRot = Quaternion.identity;
            cloverRot.eulerAngles = new Vector3(0, 0, Random.Range(0, 360));
            Instantiate(Resources.Load("clover01"), transform.position, cloverRot);
            // Level comes from a key built from the object's name and must be read before
            // DEBUG(true) stores it.
            Level = theDraw.DelePoint("hilt_lp" + name, 3);
        }
        // Offsets and the stored copies must exist before the first Update, because DEBUG(false)
        // reads them. Previews also store their stats, but Update skips them.
        DEBUG(true);
    }
    public void DEBUG(bool isWrite)
    {
        if (isWrite)
        {
          
            // There is one offset per stat, drawn fresh on each write from -99 to 98, because the
            // integer Random.Range excludes its maximum.
            int count = 9;
            Offsets = new int[count];
            for (int i = 0; i < count; i++)
            {
                Offsets[i] = Random.Range(-99, 99);
            }
            MinDamageStored = MinDamage + Offsets[0];
            MaxDamageStored = MaxDamage + Offsets[1];
            LevelStored = Level + Offsets[2];
            AttackTypeStored = AttackType + Offsets[3];
            RangeStored = Range + Offsets[4];
            FireIntervalStored = FireInterval + Offsets[5];
            UpgradeIndexStored = UpgradeIndex + Offsets[6];
            SellValueStored = SellValue + Offsets[7];
            KnockbackStored = Knockback + Offsets[8];
            
        }
        else
        {
            // Valid only after a DEBUG(true) call has filled Offsets.
            MinDamage = MinDamageStored - Offsets[0];
            MaxDamage = MaxDamageStored - Offsets[1];
            Level = LevelStored - Offsets[2];
            AttackType = AttackTypeStored - Offsets[3];
            Range = RangeStored - Offsets[4];
            FireInterval = FireIntervalStored - Offsets[5];
            UpgradeIndex = UpgradeIndexStored - Offsets[6];
            SellValue = SellValueStored - Offsets[7];
            Knockback = KnockbackStored - Offsets[8];
        }
    }
	void Update () {
        if (IsPreview == false)
        {        
            // The plain stats are rebuilt from the stored copies before Aiming and firing use
            // them.
            DEBUG(false);
            Aiming();
            FireCooldown -= Time.deltaTime;
            if (FireCooldown <= 0.0f)
            {
                // With no target the cooldown stays at or below zero, so the tool fires on the
                // first frame a target appears.
                if (Target != null) 
                {
                    Shooting();
                    FireCooldown = FireInterval;
                }
                // A Range of 0 makes the tool act on each interval whether or not it has a target.
                if (Range == 0.0f)
                {
                    FireCooldown = FireInterval;
                    animator.Play("attack");
                    IsAttacking = true;

                    // The upper bound grows with Level: for Level 4 and Random.value 0.6, 2.4 +
                    // 0.5 truncates to 2. The integer Random.Range excludes its upper bound.
                    int cutgetPoint = Random.Range(int.Parse(StringPool.GetString30()), (int)(Random.value * Level + 0.5f) + int.Parse(StringPool.GetString70()));
                    Control.GY += cutgetPoint;
                    // GY is re-stored after every change to it, here and in ShopPanel.
                    Control.DEBUG(true);
                    // The popup is spawned 40 units above the tool, and its A is given the amount
                    // just added.
                    GameObject getPoints = (GameObject)Instantiate(Resources.Load(StringPool.GetString18()), transform.position + new Vector3(0, 40, 0), Quaternion.identity);
                    getPoints.GetComponent<getPoint>().A = cutgetPoint;
                    audio.pitch = Random.Range(0.8f, 1.2f);
                    audio.Play();
                }

            }
            // IsAttacking is cleared only in endAttacking, so "stand" plays only after that has
            // run.
            if(!IsAttacking)
            {
                animator.Play("stand");
            }
        }
	}

    private void endAttacking() {
        IsAttacking = false;
    }

    private void Shooting() {
        
        Vector3 shootPos;

        // With ShootAtTarget the bullet spawns on the target; otherwise it spawns on the tool.
        if(ShootAtTarget){
            shootPos = Target.gameObject.transform.position;
        }
        else {
            shootPos = transform.position;
        }

        animator.Play("attack");
        IsAttacking = true;

        GameObject cloneB = (GameObject)Instantiate(Resources.Load(BulletPrefab), shootPos, Quaternion.identity);
        if(RotateBulletToTarget) {
            Quaternion toRotB = new Quaternion(0.0f, 0.0f, 0.0f, 1.0f);
            // Turns the bullet's local +x toward the target with z flattened, and weaponDamage
            // moves the bullet along that axis.
            toRotB.SetFromToRotation(new Vector3(1.0f, 0f, 0f), new Vector3(Target.gameObject.transform.position.x, Target.gameObject.transform.position.y, 0f) - transform.position);
            cloneB.transform.rotation = toRotB;
        }

        if(RotateToTarget) {
            Quaternion toRot = new Quaternion(0.0f, 0.0f, 0.0f, 1.0f);
            toRot.SetFromToRotation(new Vector3(1.0f, 0f, 0f), new Vector3(Target.gameObject.transform.position.x, Target.gameObject.transform.position.y, 0f) - transform.position);
            transform.rotation = toRot;
        }
        else {
            Vector3 tempShoot = Target.gameObject.transform.position;

            // A target to the right flips the sprite through a negative x scale, and a bullet
            // spawned on the target is turned 180 degrees about y.
            if(tempShoot.x > transform.position.x) {
                transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
                if(ShootAtTarget) {
                    cloneB.transform.Rotate(0f, 180f, 0f);
                }
            }else {
                transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
            }
        }
        weaponDamage temp = cloneB.GetComponent<weaponDamage>();
        temp.HitType = AttackType;
        // The maximum uses MinDamage + MaxDamage. For example, Min 10, Max 20 and Level 5 give a
        // damage between 12.5 and 42.
        temp.Damage = Random.Range(MinDamage * (1 + Level * 0.05f), (MinDamage + MaxDamage) * (1 + Level * 0.08f));
        temp.Knockback = Knockback;
    }

    /// <summary>
    /// The target is cleared every frame. sheep wins if it is within Range (inclusive). Otherwise the
    /// Sheeps entry with the highest E strictly inside Range wins, and on equal E the earliest entry is
    /// kept.
    /// </summary>
    private void Aiming() {
        Target = null;
        int countSheep = Control.Sheeps.Count;
        int i;
        if(Control.sheep != null) {
            Vector3 pperson = Control.sheep.gameObject.transform.position;
            // Only sheep's position is flattened to z = 0 before the distance check; the Sheeps
            // entries are not.
            Vector3 temp = new Vector3(pperson.x, Control.sheep.gameObject.transform.position.y, 0f);
            if(Vector3.Distance(temp, transform.position) <= Range) {
                Target = Control.sheep;
                return;
            }
        } 
        
        if(countSheep > 0) {
            for(i = 0; i < countSheep; i++) {
                // The first entry in range is taken, and continue skips comparing it with itself.
                if(Target == null && Vector3.Distance(Control.Sheeps[i].gameObject.transform.position, transform.position) < Range) {
                    Target = Control.Sheeps[i];
                    continue;
                }
                if(Target != null && Control.Sheeps[i].E > Target.E && Vector3.Distance(Control.Sheeps[i].gameObject.transform.position, transform.position) < Range) {
                    Target = Control.Sheeps[i];
                }
            }
        }
    }
}
