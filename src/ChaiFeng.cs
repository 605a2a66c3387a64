/*
 * A timed effect that, when its countdown dp runs out, casts rays along +z under its own x and y
 * and acts on what they hit. In mode A it spawns a resource, destroys the object held by the box
 * beneath it, and may move a named object away, then removes itself. In modes a or B it first
 * destroys a matching object on layer dr, then latches onto a tool held by the box beneath it or
 * removes itself.
 */
using UnityEngine;

public class ChaiFeng : MonoBehaviour
{
    public bool A;
    public bool a;
    public bool B;
    public float dp;
    public LayerMask dq;
    public LayerMask dr;
    public GameObject ds;
    public bool b;
    void Start()
    {
        ds = null;
        b = false;
        // A is checked first. A and a both wait 3 seconds, and B acts on the first frame. If none
        // is set, dp keeps its inspector value.
        if (A) dp = 3f;
        else if (a) dp = 3f;
        else if (B) dp = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        dp -= Time.deltaTime;
        // b is set only after a tool is latched. Once that tool is destroyed, ds compares equal to
        // null under Unity's object comparison, and the effect goes with it.
        if (b && ds == null)
        {
            Destroy(this.gameObject);
        }
        if (dp <= 0f)
        {
            // The checks repeat every half second while the effect survives, so a latched effect
            // removes itself once the box under it no longer holds a qualifying tool.
            dp = 0.5f;
            RaycastHit hit;
            if (A)
            {
                // The ray starts 40 units back along z and travels up to 1000 units forward, so it
                // hits the first dq collider stacked under this position.
                if (Physics.Raycast(this.transform.position + new Vector3(0, 0, -40), new Vector3(0, 0, 1f), out hit, 1000f, (int)dq))
                {
                    theBoxes box = hit.collider.gameObject.GetComponent<theBoxes>();
                    if (box != null && box.click_obj != null && !box.click_obj.name.Contains(dc.D()))
                    {
                        GameObject.Instantiate(Resources.Load(dc.d()), this.transform.position, Quaternion.identity);
                        Destroy(box.click_obj);
                        box.click_obj = null;
                        GameObject target = GameObject.Find(dc.E());
                        // The named object is moved only if it lies within 100 units of this
                        // effect.
                        if (Vector3.Distance(target.transform.position, this.transform.position) < 100f)
                        {
                            target.transform.position = new Vector3(-1640, -40, 0);
                            GameObject.Find(dc.e()).transform.position = target.transform.position;
                        }
                    }
                }
                // Mode A is one-shot: the effect is destroyed whether or not anything was hit.
                Destroy(this.gameObject);
            }
            else if (a || B)
            {
                if (Physics.Raycast(this.transform.position + new Vector3(0, 0, -40), new Vector3(0, 0, 1f), out hit, 1000f, (int)dr))
                {
                    // Only the nearest dr hit is tested. A name match on either text destroys it,
                    // but never this object itself.
                    if (hit.collider.gameObject.name.Contains(dc.F()) && hit.collider.gameObject != this.gameObject)
                    {
                        Destroy(hit.collider.gameObject);
                    }
                    else if (hit.collider.gameObject.name.Contains(dc.f()) && hit.collider.gameObject != this.gameObject)
                    {
                        Destroy(hit.collider.gameObject);
                    }
                }

                if (Physics.Raycast(this.transform.position + new Vector3(0, 0, -40), new Vector3(0, 0, 1f), out hit, 1000f, (int)dq))
                {
                    theBoxes box = hit.collider.gameObject.GetComponent<theBoxes>();
                    if (box != null && box.click_obj != null && !box.click_obj.name.Contains(dc.D()))
                    {
                        // Sets the tool's FireCooldown to 999 and keeps this effect alive until that tool is
                        // destroyed.
                        box.click_obj.GetComponent<theTools>().FireCooldown = 999f;
                        b = true;
                        ds = box.click_obj;
                    }
                    else
                    {
                        Destroy(this.gameObject);
                    }
                }
                else
                {
                    Destroy(this.gameObject);
                }
            }
        }
    }
}
