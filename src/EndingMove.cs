/*
 * Slides its object right at 80 units per second and destroys it once x passes 800.
 */
using UnityEngine;

public class EndingMove : MonoBehaviour
{
	void Update()
	{
		base.transform.Translate(80f * Time.deltaTime, 0f, 0f);
		if (base.transform.position.x > 800f)
		{
			Object.Destroy(base.gameObject);
		}
	}
}
