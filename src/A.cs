using UnityEngine;

public class BookPage : MonoBehaviour
{
    /// <summary>
    /// Mirrors the object through the z plane, so calling it twice restores the original position.
    /// </summary>
    private void loc() { this.transform.position = new Vector3(
            this.transform.position.x,
            this.transform.position.y,
            -this.transform.position.z); }
}
public class canUP : MonoBehaviour
{
    public theTools A;
    public MainControl dl;
    public int dm;
    private SpriteRenderer spriteRenderer;
    void Start()
    {
        spriteRenderer = this.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Removes this marker once its tool is gone or the threshold is set to -1.
        if (this.A == null || this.dm == -1) Object.Destroy(this.gameObject);
        // Visible only while the control's GY value has reached this marker's threshold dm.
        spriteRenderer.enabled = (this.dl.GY >= this.dm);
    }
}
