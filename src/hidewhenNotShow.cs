/*
 * Toggles every SpriteRenderer and Animator under this object, collected in Start, when hide or
 * show runs. A enables the behaviour and a records the hidden state.
 */
using UnityEngine;

public class hidewhenNotShow : MonoBehaviour
{
	public bool A;
	public bool a;
	public SpriteRenderer[] ee;
	public Animator[] ef;
	public Animator eg;
    void Start()
    {
        this.ee = base.GetComponentsInChildren<SpriteRenderer>();
        this.ef = base.GetComponentsInChildren<Animator>();
        this.eg = base.GetComponent<Animator>();
    }
	private void hide()
	{
		// hide does nothing unless A is set and the object is not already hidden.
		if (!this.A || this.a)
		{
			return;
		}
		for (int i = 0; i < this.ee.Length; i++)
		{
			this.ee[i].enabled = false;
		}
		for (int j = 0; j < this.ef.Length; j++)
		{
			this.ef[j].enabled = false;
		}
		this.a = true;
		// GetComponentsInChildren includes this object's own components, so eg was just disabled
		// in the loop; it is re-enabled so the root animator keeps running while hidden.
		this.eg.enabled = true;
	}
	private void show()
	{
		if (!this.A)
		{
			return;
		}
		for (int i = 0; i < this.ee.Length; i++)
		{
			this.ee[i].enabled = true;
		}
		for (int j = 0; j < this.ef.Length; j++)
		{
			this.ef[j].enabled = true;
		}
		this.a = false;
	}
}
