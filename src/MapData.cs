/*
 * Builds a level's sheep schedule from SIN, spawns the sheep on that schedule once
 * MainControl.isOK is set, and at the end passes results to score before loading the next scene.
 * Start parses every entry into parallel arrays SheepNumber and TimeNext, and seeds MainControl's
 * counters with the total SIC. Update counts down sheepTime and spawns the sheep at SheepIndex
 * each time it runs out.
 */
using UnityEngine;

public class MapData : MonoBehaviour {

	public string Name;
	public string TRI;
	public string WAPSReportOrRefresh;

	public int goodsPoint;
	public int sheepStartScore;
	public int ShowLevel;
	
	//每项8位，前四位表示羊的类型，中间两位表示羊的数量，最后两位表示与下一类羊出现的时间间隔
	public string[] SIN;
	
	public int	      gy;

	public Vector3[] sheepPath;
	public float possibilityOfNormalBox;

	[HideInInspector] public int[] SheepNumber;
    [HideInInspector] public float[] TimeNext;

	public MainControl Battle;
	[HideInInspector] public float sheepTime;
	
	[HideInInspector] public int SIC;
	[HideInInspector] public float SZ = 1;
	
	[HideInInspector] public int SheepIndex = 0;
	
	public float RoundTime;

	// Use this for initialization
	void Start () 
	{
		sheepTime = 8;
		
		int M = 0;
		
		for(int i = 0; i < SIN.Length; i++)
		{
			// The first pass only totals the counts so the arrays can be sized.
			SIC += int.Parse(SIN[i].Substring(4, 2));
		}
		
		SheepNumber = new int[SIC];
		TimeNext = new float[SIC];
		
		Battle = gameObject.GetComponent<MainControl>();

		Battle.OutSheeps = SIC;
		Battle.FY = SIC;
				
		for(int j = 0; j < SIN.Length; j++)
		{
			int ST = int.Parse(SIN[j].Substring(0, 4));
			int NS = int.Parse(SIN[j].Substring(4, 2));
			
			for(int l = 0; l < NS; l++)
			{
				SheepNumber[M] = ST;
				// Each sheep in a group waits 1 s after the previous one. The group's last two
				// digits are added to the wait of the next group's first sheep. Example:
				// {"00010302", "00020201"} gives SIC = 5, SheepNumber [1,1,1,2,2] and TimeNext[3]
				// = 2 + 1 = 3. The last group's interval is never parsed.
				TimeNext[M] += 1;
				M += 1;
				
			}
			if(M < SIC)
			{
				TimeNext[M] = int.Parse(SIN[j].Substring(6, 2));
			}
		}
		SIN = null;
		
	}
	
	// Update is called once per frame
	void Update () {
		
		sheepTime -= Time.deltaTime; 
		// sheepTime keeps falling before isOK. Once spawning starts, a negative value spawns one
		// sheep per frame until the added gaps make it positive again.
		if(Battle.isOK && sheepTime <= 0 && SheepIndex < SIC )
		{
			GameObject newSheep = ( GameObject ) Instantiate(Resources.Load(dc.a() + SheepNumber[SheepIndex].ToString(dc.U())), sheepPath[0], Quaternion.identity);
			
			Battle.FY --;
			
			newSheep.name = dc.D() + newSheep.GetHashCode().ToString();
			
			theSheep GETTHESHEEP2 = newSheep.GetComponent<theSheep>();
			
			GETTHESHEEP2.lp *= SZ;
			
			Battle.Sheeps.Add(GETTHESHEEP2);
			
			GETTHESHEEP2.mh = new Vector3 ( 0 , 0 , Random.Range(0.0f, -2.0f) );
			
			GETTHESHEEP2.lo = sheepPath; 
			
			SheepIndex ++;
			
			// The delay before sheep k is TimeNext[k], added on top of any leftover time.
			if( SheepIndex < SIC )
			{
				sheepTime += TimeNext[ SheepIndex ];
			}
			
			// Each spawn that leaves more than 9.2 s to wait raises SZ by 0.5, so lp is multiplied
			// by a larger value for every sheep spawned after it.
			if(sheepTime > 9.2f )
			{
				SZ += 0.5f;
			}
			
			
		}
		
		
	}
	
	public void Score(int[] bag, int SheepCount, int SthCount)
	{
		score.playerKey = Name;
		score.sheepKey = WAPSReportOrRefresh;
		score.stageKey = TRI;
		score.MaxTime = SIC;
		score.MaxSheep = goodsPoint;
		score.Stage = ShowLevel;
		for(int i = 0; i < 70; i++)
		{
			score.iScore[i] = bag[i];
		}
		score.time = SheepCount;
		score.sheepPs = SthCount;

        // loadingMap reads this key to choose the scene it loads next.
        PlayerPrefs.SetString(dc.B(), dc.u());
        Application.LoadLevel(dc.C());
    }

}
