/*
 * Shows the number A as up to three digit sprites just below this object. Start spawns three digit
 * objects from one resource, picks sprites from ed for the hundreds, tens and ones, and hides and
 * recentres leading digits. Update fades all three together.
 */
using UnityEngine;

public class getPoint : MonoBehaviour
{
	public int A;
	private GameObject hundredsDigit;
	private GameObject tensDigit;
	private GameObject onesDigit;
	private SpriteRenderer hundredsRenderer;
	private SpriteRenderer tensRenderer;
	private SpriteRenderer onesRenderer;
	public Sprite[] ed;
	private void Start()
	{
		// If A is zero or negative, nothing is created, and the renderers stay null so Update does
		// nothing.
		if (this.A > 0)
		{
			this.hundredsDigit = (GameObject)Object.Instantiate(Resources.Load(dc.k()), base.transform.position + new Vector3(-14f, -15f, 0f), Quaternion.identity);
			this.tensDigit = (GameObject)Object.Instantiate(Resources.Load(dc.k()), base.transform.position + new Vector3(0f, -15f, 0f), Quaternion.identity);
			this.onesDigit = (GameObject)Object.Instantiate(Resources.Load(dc.k()), base.transform.position + new Vector3(14f, -15f, 0f), Quaternion.identity);
			this.hundredsRenderer = this.hundredsDigit.GetComponent<SpriteRenderer>();
			this.tensRenderer = this.tensDigit.GetComponent<SpriteRenderer>();
			this.onesRenderer = this.onesDigit.GetComponent<SpriteRenderer>();
			this.hundredsDigit.transform.localScale = Vector3.one * 80f;
			this.tensDigit.transform.localScale = Vector3.one * 80f;
			this.onesDigit.transform.localScale = Vector3.one * 80f;
			this.hundredsDigit.transform.parent = base.transform;
			this.tensDigit.transform.parent = base.transform;
			this.onesDigit.transform.parent = base.transform;
			// For A = 47 the indices are 0, 4 and 7. A/100 is not reduced mod 10, so A above 999
			// would index past the tenth sprite.
			this.hundredsRenderer.sprite = this.ed[this.A / 100];
			this.tensRenderer.sprite = this.ed[this.A / 10 % 10];
			this.onesRenderer.sprite = this.ed[this.A % 10];
			// A single digit is centred under the object, and both leading digits are hidden.
			if (this.A < 10)
			{
				this.hundredsRenderer.enabled = false;
				this.tensRenderer.enabled = false;
				this.onesDigit.transform.position = base.transform.position + new Vector3(0f, -15f, 0f);
			}
			else if (this.A < 100)
			{
				this.hundredsRenderer.enabled = false;
				// Two digits sit 7.2 units either side of centre instead of the three-digit
				// 14-unit spacing.
				this.tensDigit.transform.position = base.transform.position + new Vector3(-7.2f, -15f, 0f);
				this.onesDigit.transform.position = base.transform.position + new Vector3(7.2f, -15f, 0f);
			}
		}
	}

    private void Update()
	{
		if (this.hundredsRenderer != null)
		{
			// Alpha drops by 0.8 per second, so from 1 the digits vanish after 1.25 seconds. Tens
			// and ones copy the hundreds colour each frame.
			this.hundredsRenderer.color = new Color(1f, 1f, 1f, this.hundredsRenderer.color.a - 0.8f * Time.deltaTime);
			this.tensRenderer.color = this.hundredsRenderer.color;
			this.onesRenderer.color = this.hundredsRenderer.color;
		}
	}
	/// <summary>
	/// Destroying this object also removes the three digit objects parented to it.
	/// </summary>
	private void DestroyMe()
	{
		Object.Destroy(base.gameObject);
	}
}
