/*
 * Plays an ending sequence. Every 2 seconds it spawns the next prefab named in du at the left,
 * strips its sheep script and physics, and sends it right with EndingMove, while dv scrolls
 * upward. Clicking an object whose name contains a given text plays its audio and starts fading dw
 * to black. At alpha 1.5 it stores a preference and loads another level.
 */
using UnityEngine;

public class EndingScene : MonoBehaviour
{
	public string[] du;
	public Transform dv;
	public SpriteRenderer dw;
	private float spawnTimer = 1f;
	private float fadeTime;
	private int spawnIndex;
	private int spawnCount;
	private void Start()
	{
		Time.timeScale = 1.2f;
		this.spawnIndex = 0;
	}

    private void Update()
	{
		this.spawnTimer -= Time.deltaTime;
		// The first spawn comes after 1 second, because spawnTimer starts at 1.
		if (this.spawnTimer < 0f && this.spawnIndex < this.du.Length)
		{
			this.spawnTimer = 2f;
			GameObject gameObject = (GameObject)Object.Instantiate(Resources.Load(dc.a() + this.du[this.spawnIndex]), 
				new Vector3(-800f, 40f, 0f), Quaternion.identity);
			Object.Destroy(gameObject.GetComponent<theSheep>());
			Object.Destroy(gameObject.GetComponent<Collider>());
			Object.Destroy(gameObject.GetComponent<Rigidbody>());
			gameObject.AddComponent<EndingMove>();
			this.spawnCount++;
			if (this.spawnCount == 1)
			{
				this.spawnIndex++;
				this.spawnCount = 0;
			}
			if (this.spawnIndex == this.du.Length)
			{
				// This return skips fading and scrolling for that one frame only.
				return;
			}
		}
		// fadeTime stays zero until a click adds 0.01, so it serves as the start flag for the
		// fade.
		if (this.fadeTime != 0f)
		{
			this.fadeTime += Time.deltaTime;
			this.dw.color = new Color(0f, 0f, 0f, this.dw.color.a + 0.3f * Time.deltaTime);
			// Color does not clamp alpha, so it climbs past 1. Rising by 0.3 per second from 0, it
			// reaches 1.5 after about 5 seconds of scaled time.
			if (this.dw.color.a >= 1.5f)
			{
				PlayerPrefs.SetString(dc.B(), dc.b());
				Application.LoadLevel(dc.C());
			}
		}
		this.dv.Translate(0f, 12f * Time.deltaTime, 0f);
		if (Input.GetMouseButtonDown(0))
		{
			Vector3 mousePosition = Input.mousePosition;
			// This maps screen pixels onto a 1066 by 600 area centred on the origin. On a
			// 1920-wide screen, x 960 maps to 0 and x 0 maps to -533.
			mousePosition.x = 1066f * mousePosition.x / (float)Screen.width - 533f;
			mousePosition.y = 600f * mousePosition.y / (float)Screen.height - 300f;
			mousePosition.z = -1000f;
			RaycastHit raycastHit;
			if (Physics.Raycast(mousePosition, new Vector3(0f, 0f, 1f), out raycastHit, 2000f) 
				&& raycastHit.collider.gameObject.name.Contains(dc.c()))
			{
				raycastHit.collider.gameObject.audio.Play();
				this.fadeTime += 0.01f;
				// Disabling the collider stops the same object from being clicked again.
				raycastHit.collider.enabled = false;
			}
		}
	}
}    
