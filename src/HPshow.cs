/*
 * Shows an icon and a coloured bar above target A. Start spawns both as children, and Update
 * follows A, colours and scales the bar by eh, and fades both by a. When eh drops below zero or A
 * is gone, it destroys both parts and itself.
 */
using UnityEngine;

public class HPshow : MonoBehaviour
{
	public GameObject A;
	public float eh;
	[HideInInspector]
	public float en;
	public float a;
	private GameObject iconObject;
	private GameObject barObject;
	private SpriteRenderer iconRenderer;
	private SpriteRenderer barRenderer;
	public Sprite[] ei;
	public int ej;
    void Start()
    {
        // Start overrides inspector values. eh 1 means a full bar, and alpha 2.5 stays fully
        // opaque until it decays below 1, about 1.5 seconds later.
        this.en = 20f;
        this.a = 2.5f;
        this.eh = 1f;
        this.iconObject = ((GameObject)Instantiate(Resources.Load(dc.G()), 
            new Vector3(-200f, 30f, 0f), Quaternion.identity));
        this.barObject = ((GameObject)Instantiate(Resources.Load(dc.g()), 
            new Vector3(-240f, 30f, 0f), Quaternion.identity));
        this.iconObject.transform.parent = base.gameObject.transform;
        this.barObject.transform.parent = base.gameObject.transform;
        this.iconRenderer = this.iconObject.GetComponent<SpriteRenderer>();
        this.barRenderer = this.barObject.GetComponent<SpriteRenderer>();
        this.iconObject.transform.localScale = Vector3.one;
        this.iconRenderer.sprite = this.ei[this.ej];
    }
	private void Update()
	{
		if (this.eh < 0f || this.A == null)
		{
			Object.Destroy(this.iconObject);
			Object.Destroy(this.barObject);
			Object.Destroy(this.gameObject);
			return;
		}
		base.transform.position = this.A.transform.position;
		Vector3 position = base.transform.position;
		if (position.y < 600f)
		{
			// The display is raised by up to 20 units but never above y 600. For example, with A
			// at y 590 it rises only 10.
			base.transform.Translate(0f, Mathf.Min(20f, 600f - base.transform.position.y), 0f);
		}
		// The bar is green at eh 1, yellow at 0.5 with colour (0.5, 0.5, 0), and red at 0.
		this.barRenderer.color = new Color(1f - this.eh, this.eh, 0f, this.a);
		this.iconRenderer.color = new Color(1f, 1f, 1f, this.a);
		this.barObject.transform.localScale = new Vector3(this.eh, 1f, 1f);
		// a keeps falling every frame, so icon and bar fade out even while eh stays valid.
		this.a -= Time.deltaTime;
	}
}
