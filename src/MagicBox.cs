/*
 * Runs a clickable box through a timed life: it scales in, steps through four sprites one real
 * second apart, hides, then shrinks and destroys itself. Update reads the stage from R and times
 * it with Time.realtimeSinceStartup, so it keeps running while MainControl holds Time.timeScale at
 * 0. Open rolls a reward into MainControl and jumps R to stage 4.
 */
using UnityEngine;

public class MagicBox : MonoBehaviour {
	
	public Sprite openSprite;
	
	SpriteRenderer BOX;
	SpriteRenderer light;
	
	float dt1;
	
	float sT;
	
	float T;
	
	int R;
	
	public Sprite[] boxSprite;
	
	Transform GLI;

	void Awake () {
		// The dc.H() prefix is what MainControl.select matches with Contains to send clicks to
		// Open. Start looks up parts by this name, so it must be set here first.
		name = dc.H() +  gameObject.GetHashCode().ToString();
	}
	
	void Start () {
		sT = Time.realtimeSinceStartup;
		T = sT;
		R = 0;
		transform.localScale = Vector3.zero;
		
		BOX = GameObject.Find(name + dc.h()).GetComponent<SpriteRenderer>();
	    light = GameObject.Find(name + dc.I()).GetComponent<SpriteRenderer>();
		GLI = GameObject.Find(name + dc.i()).GetComponent<Transform>();
	}
	
	void Update () {
		sT = Time.realtimeSinceStartup;
			
		// Spins at 80 degrees per real second.
		GLI.Rotate(0f, 0f, 80f * (sT - T));
		
		#region open
		switch(R)
		{
		case 0:
			// Growing at 2 per second from 0 reaches full size after about 0.5 s, and only then
			// does the collider accept clicks.
			transform.localScale += 2f * Vector3.one * (sT - T);
			if(transform.localScale.x >= 1)
			{
				transform.localScale = Vector3.one;
				R += 1;
				BOX.sprite = boxSprite[0];
				collider.enabled = true;
			}
		break;
		
		case 1: 
			dt1 += sT - T;
			if(dt1 > 1)
			{
                // Subtracting 1 keeps the overshoot, so each step stays about one second after the
                // last one.
                dt1 --;
				R += 1;
				BOX.sprite = boxSprite[1];
			}
		break;
		
		case 2: 
			dt1 += sT - T;
			if(dt1 > 1)
			{
                dt1 --;
				R += 1;
				BOX.sprite = boxSprite[2];
			}
		break;
		
		case 3: 
			dt1 += sT - T;
			if(dt1 > 1)
			{
                dt1 --;
				R += 1;
				BOX.sprite = boxSprite[3];
			}
		break;
		
		case 4: 
			dt1 += sT - T;
			if(dt1 > 1)
			{
                dt1 --;
				R += 1;
				BOX.enabled = false;
				collider.enabled = false;
			}
		break;
		
		case 5:
			transform.localScale -= 3f * Vector3.one * (sT - T);
			if(transform.localScale.x <= 0)
			{
				Destroy(gameObject);
			}
			
		break;
		
		}
		#endregion
		
		T = sT;
	}
	
	public void Open(MainControl game)
	{
		audio.Play();
		
		float getGoods = Random.value;
		
		if( getGoods > 0.5f )
		{
			int i = Random.Range(20, 50);
			GameObject get = (GameObject)Instantiate(Resources.Load(dc.J()), transform.position, Quaternion.identity);
			get.GetComponent<getPoint>().A = i;
			game.GY += i;
			game.DEBUG(true);
		}
	
		
		else
		{
			// Example: start1 = 10 and a roll of 3 give 13; eight of the ten 75% draws leave 5;
			// the clamp keeps 5; Range(0, 5) gives 0 to 4; a row of 4 then adds 40. The index is
			// column 0 to 8 plus row times 10, so it stays inside the 70-slot bag.
			int RAN = Random.Range(0, 7) + game.start1;
			
			for(int k = 0; k < 10; k ++ )
			{
				if(Random.value < 0.75f)
				{
					RAN -= 1;
				}
			}
			
			RAN = Random.Range(0, Mathf.Max(0, Mathf.Min(9, RAN)));
			
			RAN += (Random.Range(0,7)*10);
			
			
			
			
			GameObject goodsIcon = (GameObject)Instantiate(Resources.Load(dc.j()), this.transform.position, Quaternion.identity);
			goodsIcon.GetComponentInChildren<SpriteRenderer>().sprite = game.goods[ RAN ];
			game.bag[ RAN ] += 1;
		}
		
        light.sprite = openSprite;
		
		collider.enabled = false;
		
		R = 4;
			
		BOX.enabled = false;
		
		// From 0.2 the stage-4 timer passes 1 after about 0.8 s, and the box then shrinks away.
		dt1 = 0.2f;
	
	}
}
