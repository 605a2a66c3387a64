/*
 * Moves a projectile along its local x axis at Speed and destroys it once Lifetime runs out or it
 * leaves x from -80 to 1360 or y from -80 to 720. It passes Damage, HitType and Knockback to each
 * theSheep it touches. A piercing projectile hits each object at most once, tracked in hitTargets.
 * Other projectiles slow down and lose their collider on the first hit.
 */
using UnityEngine;
using System.Collections.Generic;

public class weaponDamage : MonoBehaviour {

    public float Damage;
    public int HitType;
    public float Knockback;
    public float Speed;
    public bool IsPiercing;
    public float Lifetime;
    public AudioClip HitSound;
    public bool CanRandomRotate;
    
    private Animator animator;

    List<GameObject> hitTargets = new List<GameObject>();

    private float timer;

	void Start () {
	    animator = GetComponent<Animator>();
    }
	
	void Update () {
        Lifetime -= Time.deltaTime;
        transform.Translate(Speed * Time.deltaTime, 0, 0);

        if(Lifetime <= 0 || transform.position.x < -80 || transform.position.x > 1360 || transform.position.y < -80 || transform.position.y > 720) {
            playOnce();
        }
        
	}
    void OnTriggerEnter(Collider col) {
        // Targets are recognized by "Sheep" in their name and must carry theSheep.
        if(col.gameObject.name.Contains("Sheep")) {
            if(IsPiercing){
                if(hitTargets.Contains(col.gameObject)==false) {
                    hitTargets.Add(col.gameObject);
                    theSheep temp = col.gameObject.GetComponent<theSheep>();
                    temp.hit(Damage,HitType,Knockback);
                    if(CanRandomRotate&&Random.Range(0,2)==1) {
                        RandomRotate();
                    }
                }
            }else {
                theSheep temp = col.gameObject.GetComponent<theSheep>();
                temp.hit(Damage, HitType, Knockback);
                animator.Play("stand");
                audio.clip = HitSound;
                audio.Play();
                // The speed drops to a fifth, so 300 becomes 60, while Lifetime keeps running.
                Speed *= 0.2f;
                // Removing the collider stops later trigger events for this projectile.
                Destroy(gameObject.collider);
            }
            
        }
    }
    void playOnce() {
        hitTargets.Clear();
        Destroy(gameObject);
    }
    void playAudio() {
        if (audio.enabled) {
            audio.Play();
        }
    }
    void RandomRotate() {
        transform.Rotate(0,0,Random.Range(0f,360f));
    }
}
