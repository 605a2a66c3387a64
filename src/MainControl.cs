/*
 * Runs one level. It reads MapData from the same GameObject, spawns reward boxes every eight
 * seconds, and draws the score and remaining-sheep digits. It turns mouse clicks into raycasts for
 * buttons, boxes, speed controls and sheep selection. Input and box spawning wait until OK sets
 * isOK, and MapData also waits on isOK before spawning sheep. GY, the score, is kept equal to RGY
 * minus RFY. Every change to GY must be followed by DEBUG(true), or the next Update reverts it.
 * When the last scheduled sheep has been removed, goScore hands the bag and counts to
 * MapData.Score.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainControl : MonoBehaviour {
	
	public SpriteRenderer sound;
	public GameObject stop;
	
	public Sprite[] zanting;

	public GUIStyle aaa;
	public GameObject allboxes;
	public GameObject box;
	
	public theBoxes bbox;
	public LayerMask layerbox;
	public LayerMask buttonS;
	public LayerMask testU;
	
	/// <summary>
	/// Speed factor. Update turns it into Time.timeScale = world × 1.2, so 0, 0.5, 1 and 2 give 0,
	/// 0.6, 1.2 and 2.4.
	/// </summary>
	public float world;
	
	public GameObject allSheeps;
	public GameObject Aim;
	
	[HideInInspector] public theSheep sheep;
	public List<theSheep> Sheeps;
	
	/// <summary>
	/// The sign of this object's local x doubles as an input flag. Most game clicks are accepted
	/// only while it is negative, and multiplying its position by -1 flips the flag.
	/// </summary>
	public AudioSource buttonSound;
	
	public bool isMyTurn;
	
	public int start = 0;
	public int start1 = 0;
	
	public SpriteRenderer[] numer;
	public Sprite[] numers;

	/// <summary>
	/// Seven rows of ten item slots. MagicBox.Open writes to index column + row × 10, and
	/// MapData.Score copies all 70 slots, so goods needs a sprite at every index.
	/// </summary>
	[HideInInspector] public int[] bag = new int[10 * 7];
	public Sprite[] goods = new Sprite[10 * 7];
	
	public List<Transform> createPositions;
	
	[HideInInspector] public float sheepGettime;
	
	public bool isOK = false;
	
	public int Skill = 0;
	
	public Sprite[] skills;
	
	public SpriteRenderer Rskill;
	public SpriteRenderer Lskill;
		
	[HideInInspector] public int SheepCount = 0;
	[HideInInspector] public int Mines = 0;

	[HideInInspector] public MapData map;

	[HideInInspector] public int OutSheeps = 0;

	[HideInInspector] public int FY = 0;
	[HideInInspector] public int RFY = 0;
	[HideInInspector] public int GY = 0;
	[HideInInspector] public int RGY = 0;

	void Awake()
	{
		sheepGettime = 8;
		
		map = gameObject.GetComponent<MapData>();
		
		// start1 depends on the map name, and start adds the map's sheepStartScore to it. start1
		// also shifts the item column that MagicBox.Open rolls.
		start1 = theDraw.DelePoint(dc.N() + map.Name, int.Parse(dc.n()));
	
		start = start1 + map.sheepStartScore;
		
		GY = map.gy;
	}
	
	void Start () 
	{
		if(PlayerPrefs.HasKey(dc.O()))
		{
			AudioListener.volume = PlayerPrefs.GetFloat(dc.O());
		}
		
		// Sets 100 physics steps per second.
		Time.fixedDeltaTime = 0.01f;
		
		world = 1;
		
		Sheeps = new List<theSheep>(); 
		
		isMyTurn = false;
		
		// This records the GY that Awake set from map.gy. Without it, RGY and RFY would both be 0,
		// and the first DEBUG(false) in Update would reset GY to 0.
		DEBUG(true);
		
	}
	
	public void OK()
	{
		isOK = true;	
	}
	
	
	
	
	/// <summary>
	/// On write, GY is stored as RGY with a fresh random offset RFY. On read, GY is rebuilt as RGY
	/// - RFY. Example: GY = 50 and RFY = -300 give RGY = -250. A later read gives -250 - (-300) =
	/// 50, so any direct GY change without a write is lost.
	/// </summary>
	public void DEBUG(bool isWrite)
	{
		if(isWrite)
		{
			RFY = Random.Range(-10000, 10000);
			RGY = GY + RFY;
		}
		else
		{
			GY = RGY - RFY;
		}
	}
	
	
	
	
	
	void Update () 
	{
        sound.sprite = AudioListener.volume == 1 ? zanting[0] : zanting[1];

        DEBUG(false);
		Time.timeScale = Mathf.Max(0, world * 1.2f);
		
		if(isOK)
		{
			select();
			AimShow();
			
			// Time.deltaTime is scaled, so the eight-second box timer speeds up with the game
			// speed and stops while world is 0.
			sheepGettime -= Time.deltaTime;
			
			if( sheepGettime <= 0 )
			{
				sheepGettime = 8;
				score.now();
				
				if(Random.value < map.possibilityOfNormalBox)
				{
					Vector3 ranV = createPositions[ Random.Range(0, createPositions.Count) ].position;
					Instantiate(Resources.Load(dc.o()) , ranV, Quaternion.identity);
				}
			}
			
		}
		
		showNumer();
		
		// Once the sheep count equals the configured value, the wait before MapData's next spawn
		// is capped at 8 seconds.
		if(Sheeps.Count == int.Parse(dc.P()))
		{
			map.sheepTime = Mathf.Min(map.sheepTime, 8);
		}
		
	    //快进【调试】
        if(Input.GetKey(KeyCode.F1))
		{
			Time.timeScale = 10;
		}
	
	}
	
	
	//显示加分
	void showNumer()
	{
		// Digits are drawn left-aligned and unused slots are hidden. Example: GY = 347 puts 3, 4
		// and 7 in numer[0], [1] and [2] and hides [3] to [5]. From 100000 up, only the lowest six
		// digits are shown.
		int fy = (int)GY;
	
		if(fy < 10)
		{
			numer[0].sprite = numers[fy % 10];
			numer[0].enabled = true;
			
			numer[1].enabled = false;
			numer[2].enabled = false;
			numer[3].enabled = false;
			numer[4].enabled = false;
			numer[5].enabled = false;
		}
		
		else if(fy < 100)
		{
			numer[0].sprite = numers[fy / 10 % 10];
			numer[0].enabled = true;
			
			numer[1].sprite = numers[fy % 10];
			numer[1].enabled = true;
			
			numer[2].enabled = false;
			numer[3].enabled = false;
			numer[4].enabled = false;
			numer[5].enabled = false;
		}
		
		else if(fy < 1000)
		{
			numer[0].sprite = numers[fy / 100 % 10];
			numer[0].enabled = true;
			
			numer[1].sprite = numers[fy / 10 % 10];
			numer[1].enabled = true;
			
			numer[2].sprite = numers[fy % 10];
			numer[2].enabled = true;
			
			numer[3].enabled = false;
			numer[4].enabled = false;
			numer[5].enabled = false;
		}
		
		else if(fy < 10000)
		{
			numer[0].sprite = numers[fy / 1000 % 10];
			numer[0].enabled = true;
			
			numer[1].sprite = numers[fy / 100 % 10];
			numer[1].enabled = true;
			
			numer[2].sprite = numers[fy / 10 % 10];
			numer[2].enabled = true;
			
			numer[3].sprite = numers[fy % 10];
			numer[3].enabled = true;
			
			numer[4].enabled = false;
			numer[5].enabled = false;
		}
		
		else if(fy < 100000)
		{
			numer[0].sprite = numers[fy / 10000 % 10];
			numer[0].enabled = true;
			
			numer[1].sprite = numers[fy / 1000 % 10];
			numer[1].enabled = true;
			
			numer[2].sprite = numers[fy / 100 % 10];
			numer[2].enabled = true;
			
			numer[3].sprite = numers[fy / 10 % 10];
			numer[3].enabled = true;
			
			numer[4].sprite = numers[fy % 10];
			numer[4].enabled = true;
			
			numer[5].enabled = false;
		}
		
		else
		{
			numer[0].sprite = numers[fy / 100000 % 10];
			numer[0].enabled = true;
			
			numer[1].sprite = numers[fy / 10000 % 10];
			numer[1].enabled = true;
			
			numer[2].sprite = numers[fy / 1000 % 10];
			numer[2].enabled = true;
			
			numer[3].sprite = numers[fy / 100 % 10];
			numer[3].enabled = true;
			
			numer[4].sprite = numers[fy / 10 % 10];
			numer[4].enabled = true;
			
			numer[5].sprite = numers[fy % 10];
			numer[5].enabled = true;
			
		}
		
		// FY counts sheep not yet spawned and is drawn the same way on numer[6] to [9], showing at
		// most its lowest four digits.
		int hh  = FY;
		
		if(hh < 10)
		{
			numer[6].sprite = numers[hh % 10];
			numer[6].enabled = true;
			
			numer[7].enabled = false;
			numer[8].enabled = false;
			numer[9].enabled = false;
		}
		
		else if(hh < 100)
		{
			numer[6].sprite = numers[hh / 10 % 10];
			numer[6].enabled = true;
			
			numer[7].sprite = numers[hh % 10];
			numer[7].enabled = true;
			
			numer[8].enabled = false;
			numer[9].enabled = false;
		}
		
		else if(hh < 1000)
		{
			numer[6].sprite = numers[hh / 100 % 10];
			numer[6].enabled = true;
			
			numer[7].sprite = numers[hh / 10 % 10];
			numer[7].enabled = true;
			
			numer[8].sprite = numers[hh % 10];
			numer[8].enabled = true;
			
			numer[9].enabled = false;
			
		}
		
		else
		{
			numer[6].sprite = numers[hh / 1000 % 10];
			numer[6].enabled = true;
			
			numer[7].sprite = numers[hh / 100 % 10];
			numer[7].enabled = true;
			
			numer[8].sprite = numers[hh / 10 % 10];
			numer[8].enabled = true;
			
			numer[9].sprite = numers[hh % 10];
			numer[9].enabled = true;
		}
		
		// Skill is capped at 99 in DeleteSheep, so two digit sprites are enough.
		Rskill.sprite = skills[Skill / 10 % 10];
		Lskill.sprite = skills[Skill % 10];
		
	}
	
	
	
	//瞄准显示
	void AimShow()
	{
		if(sheep == null)
		{
			Aim.transform.position = new Vector3(-200 , -200);
		}
		else
		{
			Aim.transform.position = sheep.transform.position;
		}
	}
	
	
	void select()
	{
		#region refactor
		if( Input.GetMouseButtonDown(0) )
		{
			RaycastHit hit;
			// Maps the mouse from screen pixels into a 1280 × 720 space. The ray starts at z = -50
			// and looks along +z for 100 units, so colliders must sit in that range at matching x
			// and y.
			Vector3 rayPosition = new Vector3(1280f * Input.mousePosition.x / Screen.width, 
				                              720f * Input.mousePosition.y / Screen.height, -50);
	
			if (Physics.Raycast(rayPosition, new Vector3 (0, 0, 1), out hit, 100, testU))
			{
				string B = hit.collider.gameObject.name;
				if(B == dc.p())
				{
					buttonSound.Play();
					buttonSound.gameObject.transform.position *= -1;
				}
				
				else if(B == dc.Q())
				{
					buttonSound.Play();
					Application.LoadLevel(Application.loadedLevel);
				}
				
				else if(B == dc.q())
				{
					buttonSound.Play();
					PlayerPrefs.SetString(dc.B(), dc.b());
					Application.LoadLevel(dc.C());
				}
				
				else if(buttonSound.transform.localPosition.x < 0)
				{
					hit.collider.gameObject.GetComponent<uiButtons>().click();
				}
					
			}
			else 
			{
				// Because of the &&, a box-layer hit while the input flag is not negative falls
				// through to the buttonS raycast below. That branch also checks the flag, so the
				// click does nothing.
				if (Physics.Raycast(rayPosition, new Vector3 (0, 0, 1), out hit, 100, layerbox) && buttonSound.transform.localPosition.x < 0)
				{
					string A = hit.collider.gameObject.name;
		          	
				    if(A.Contains(dc.H()))
				    {
					    hit.collider.gameObject.GetComponent<MagicBox>().Open(this);
				    }  
					else if(A == dc.R())
					{
						// Volume toggles between 1 and 0: (1 + 1) % 2 = 0 and (0 + 1) % 2 = 1. The
						// stored value restores it in Start.
						AudioListener.volume = (AudioListener.volume + 1) % 2;
						buttonSound.Play();
						PlayerPrefs.SetFloat(dc.O(), AudioListener.volume);
					}
					else if(A == dc.r())
					{
						if(buttonSound.transform.localPosition.x < 0 )
						{
							buttonSound.Play();
							world = 0f;
							stop.transform.position = hit.collider.gameObject.transform.position;
						}
					}
					else if(A == dc.S())
					{
						if(buttonSound.transform.localPosition.x < 0 )
						{
							buttonSound.Play();
							world = 0.5f;
							stop.transform.position = hit.collider.gameObject.transform.position;
						}
					}
					else if(A == dc.s())
					{
						if(buttonSound.transform.localPosition.x < 0 )
						{
							buttonSound.Play();
							world = 1f;
							stop.transform.position = hit.collider.gameObject.transform.position;
						}
					}
					else if(A == dc.T())
					{
						if(buttonSound.transform.localPosition.x < 0 )
						{
							buttonSound.Play();
							world = 2f;
							stop.transform.position = hit.collider.gameObject.transform.position;
						}
					}
					else if(A == dc.t())
					{
						// Flips the input flag, freezes time and puts the stop marker at a fixed
						// spot.
						buttonSound.Play();
						buttonSound.gameObject.transform.position *= -1;
						world = 0;
						stop.transform.position = new Vector3(780, 680, 0);
					}
				    else
				    {
					    // Any other hit on this layer is treated as a sheep. The panels are hidden
					    // or moved away, and clicking the selected sheep again clears the
					    // selection.
					    allSheeps.transform.localScale = Vector3.zero;
					    box.transform.position = new Vector3(-800, -240, 0);
					    allboxes.transform.position = new Vector3(-800, 240, 0);
					    isMyTurn = false;
					    if(sheep != null && sheep.gameObject == hit.collider.gameObject)
					    {
						    sheep = null;
					    }
					    else
					    {
						    sheep = hit.collider.gameObject.GetComponent<theSheep>();
					    }
				
				    }	
				}
				else if (Physics.Raycast(rayPosition, new Vector3 (0, 0, 1), out hit, 100, buttonS))
				{
					if(buttonSound.transform.localPosition.x < 0)
					{
						bbox = hit.collider.gameObject.GetComponent<theBoxes>();
						bbox.click();
					}
				}
			}
	    
		}
		#endregion
		
		
	}
	
	
	public void DeleteSheep(theSheep sheep, bool killed, bool isAsheep)
	{
		if(killed)
		{
			int getSheep = sheep.ly;
			
			GY += getSheep;
			
			DEBUG(true);
			
			GameObject gotPoint = (GameObject)Instantiate(Resources.Load(dc.J()), sheep.gameObject.transform.position, Quaternion.identity);
			gotPoint.GetComponent<getPoint>().A = getSheep;
			
			sheep.drop();
            if (isAsheep)
                this.SheepCount++;
            else
                this.Mines++;
			
		}
		else
		{
			// A sheep that leaves without being killed adds one to Skill.
			Skill +=1 ;
			Skill = Mathf.Min(99, Skill);
		}
		
		Sheeps.Remove(sheep);
		Destroy(sheep.gameObject);
		
		// The level ends only when MapData has spawned every scheduled sheep and none are left in
		// the list.
		if(map.SheepIndex == map.SIC && Sheeps.Count == 0)
		{
			StartCoroutine (goScore ());
		}
	}
	
	IEnumerator goScore ()
	{
		// WaitForSeconds uses scaled time, so a paused game delays the score screen.
		yield return new WaitForSeconds(map.RoundTime + 1);
		map.Score ( this.bag, this.SheepCount, this.Mines );
    }

}
