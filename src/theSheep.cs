/*
 * Drives one map unit: it can follow the waypoints in lo, takes typed damage with armor and slow
 * effects, and reports its removal to MainControl. Start scales health by ll.start, creates an
 * HPshow bar and, when A is set, aims at the first waypoint. Each frame Update advances waypoints,
 * turns active slows into a speed factor and runs the timed spawns of mj or mk units. hit lowers
 * b, updates the bar and on death calls destroyMe, which passes the unit to ll.DeleteSheep. drop
 * is a separate weighted roll over the mb and mc tables that adds to ll.bag.
 */
using UnityEngine;
using System.Collections.Generic;

public class theSheep: MonoBehaviour {
	
	[HideInInspector]
	public MainControl ll;

	[HideInInspector]
	public Vector3[] lo;
	
	[HideInInspector]
	public Vector3 lm;
	
	[HideInInspector]
	public int ln;
	
	[HideInInspector]
	public int a;
	/// <summary>
	/// Drop weights per slot for item category lz; mc holds the same for category ma.
	/// </summary>
	public int[] mb = new int[10];
		
	public int[] mc = new int[10];
	public bool A;
	/// <summary>
	/// lt to lx make the unit immune to slow slots 0 to 4 of lr, because Update zeroes those timers
	/// every frame.
	/// </summary>
	public bool lt;
	public bool lu;
	public bool lv;
	public bool lw;
	public bool lx;
	
	[HideInInspector]
	public float F = -8f;
	
	/// <summary>
	/// Base movement speed, set to 0 on death.
	/// </summary>
	public float lp;
	
	[HideInInspector]
	public float lq;
	
	[HideInInspector]
	public float[] lr;
	
	public int B;
	
	public float ls;
	
	public float b;
	
	/// <summary>
	/// Damage reduction fraction for damage types 0, 1 and 3; c covers every other type except 8.
	/// </summary>
	public float C;
	
	public float c;

	public int ly;

	public int lz;
	
	public int ma;
	
	public string md = "0";
	
	[HideInInspector]
	public HPshow me;
	
	[HideInInspector]
	public GameObject mf;
	
	[HideInInspector]
	public float D;
	
	[HideInInspector]
	public Animator mg;
	
	[HideInInspector]
	public float d;
	
	[HideInInspector]
	public float E;
	
	[HideInInspector]
	public Vector3 mh;
	
	[HideInInspector]
	public float e;
	
	[HideInInspector]
	public float f;
	public bool mi;
	public bool mj;
	public bool mk;
	public bool ml;
	public bool mm;
	public bool mn;
	public bool G;
	public List<theBoxes> mo;
	public GameObject mp ;
		
	private void Start() {
		// Health scales with ll.start: at start 5, ls is 1.9 times its base value. b is the current
		// health and ls the maximum.
		ll = GameObject.Find(dc.K()).GetComponent<MainControl>();
		ls *= 1f + ll.start * 0.18f;
		b = ls;
		lr = new float[5] ;
		me = ((GameObject)Instantiate(Resources.Load(dc.W()), new Vector3(-200f,0f,0f), Quaternion.identity)).GetComponent<HPshow>();
		me.A = base.gameObject;
		me.ej = B;
		E = 0f;
		if (A) {
            if (mj)
            {
                // Only boxes with neither tagger nor is_shuffle set are kept as targets for the periodic spawns
                // in Update.
                theBoxes[] p = GameObject.Find(dc.w()).GetComponentsInChildren<theBoxes>();
                for (int i = 0; i < p.Length; i++)
                {
                    if (!p[i].tagger && !p[i].is_shuffle)
                        mo.Add(p[i]);
                }
            }
			mg = base.GetComponent<Animator>();
			ln = 1;
			lm = lo[1];
			// d is measured to lo[1] + mh before mh is added to the position.
			d = Vector3.Distance (base.transform.position, lo[1] + mh);
			base.transform.Translate (mh);
		} else if (!mi) {
			// Units that neither follow a path nor have mi set count toward MapData.goodsPoint.
			d = 0f;
			(GameObject.Find(dc.K()).GetComponent<MapData>()).goodsPoint ++;
		}
	}

	private void Update () {

		if (mj) {
			e += Time.deltaTime;
			F += Time.deltaTime;
			// A payout fires every 2 seconds, or at once when f passes 999, and pays 10 plus up to
			// 989 of f. With f at 1500 it pays 999 and leaves 511; e still drops by 2, so a forced
			// payout can push e below zero and delay the next timed one.
			if (e >= 2f || f > 999f) {
				e -= 2f;
				GameObject obj = (GameObject)Instantiate(Resources.Load(dc.J()), base.transform.position + new Vector3(Random.Range(-50f, 50f), Random.Range(-50f, 50f), 0), Quaternion.identity);
				obj.GetComponent<getPoint>().A = (10 + Mathf.Min(989, (int)f));
				ll.GY += (10 + Mathf.Min(989, (int)f));
				f = f - Mathf.Min(989, (int)f);
				ll.DEBUG(true);
				audio.Play();
			}
			// Each wave spawns three dc.X and four dc.x objects at boxes picked at random from mo,
			// so mo needs at least one entry.
			if (F >= 30f) {
				F -= 30f;
				Instantiate(Resources.Load(dc.X()), mo[Random.Range(0, mo.Count)].transform.position, Quaternion.identity);
				Instantiate(Resources.Load(dc.X()), mo[Random.Range(0, mo.Count)].transform.position, Quaternion.identity);
				Instantiate(Resources.Load(dc.X()), mo[Random.Range(0, mo.Count)].transform.position, Quaternion.identity);
				Instantiate(Resources.Load(dc.x()), mo[Random.Range(0, mo.Count)].transform.position, Quaternion.identity);
				Instantiate(Resources.Load(dc.x()), mo[Random.Range(0, mo.Count)].transform.position, Quaternion.identity);
				Instantiate(Resources.Load(dc.x()), mo[Random.Range(0, mo.Count)].transform.position, Quaternion.identity);
				Instantiate(Resources.Load(dc.x()), mo[Random.Range(0, mo.Count)].transform.position, Quaternion.identity);
			}
		}

		if (mk) {
			e += Time.deltaTime;
			if (mp != null)
				mp.transform.position = base.transform.position;
			// Every 20 seconds a new mp is spawned only if the previous one is gone, and spawning
			// clears all slow timers; while mp exists, hit ignores damage.
			if (e >= 20f) {
				e = 0;
				if (mp == null) {
					audio.Play ();
					mp = (GameObject)Instantiate (Resources.Load (dc.Y()), base.transform.position, Quaternion.identity);
					lr [0] = 0;
					lr [1] = 0;
					lr [2] = 0;
					lr [3] = 0;
					lr [4] = 0;
				}
			}
		}
		
		base.collider.enabled = false;
		if (A) {
			if (d <= 0) {
				ln ++;
				// Passing the last waypoint removes the unit as not killed.
				if (ln >= lo.Length) {
					destroyMe (false);
				} else {
					if (mm) {
						Instantiate(Resources.Load(dc.y()), base.transform.position, Quaternion.identity);
						mg.Play(dc.Z());
						Instantiate(Resources.Load(dc.z()), base.transform.position + new Vector3(-80, -80, 0), Quaternion.identity);
						Instantiate(Resources.Load(dc.z()), base.transform.position + new Vector3(0, -80, 0), Quaternion.identity);
						Instantiate(Resources.Load(dc.z()), base.transform.position + new Vector3(80, -80, 0), Quaternion.identity);
						Instantiate(Resources.Load(dc.z()), base.transform.position + new Vector3(-80, 0, 0), Quaternion.identity);
						Instantiate(Resources.Load(dc.z()), base.transform.position + new Vector3(0, 0, 0), Quaternion.identity);
						Instantiate(Resources.Load(dc.z()), base.transform.position + new Vector3(80, 0, 0), Quaternion.identity);
						Instantiate(Resources.Load(dc.z()), base.transform.position + new Vector3(-80, 80, 0), Quaternion.identity);
						Instantiate(Resources.Load(dc.z()), base.transform.position + new Vector3(0, 80, 0), Quaternion.identity);
						Instantiate(Resources.Load(dc.z()), base.transform.position + new Vector3(80, 80, 0), Quaternion.identity);
					} else if (mn) {
						Instantiate(Resources.Load(dc.aA()), base.transform.position, Quaternion.identity);
						Instantiate(Resources.Load(dc.aA()), base.transform.position + new Vector3(0, -80, 0), Quaternion.identity);
						Instantiate(Resources.Load(dc.aA()), base.transform.position + new Vector3(0, +80, 0), Quaternion.identity);
					}
					lm = lo[ln];
					d = Vector3.Distance (base.transform.position, lo[ln] + mh);
					// Facing flips through the sign of localScale.x, with a 20-unit dead zone so a
					// target nearly straight above or below keeps the current facing.
					if (lm.x + 20 < base.transform.position.x)
						base.transform.localScale = new Vector3 (-Mathf.Abs (base.transform.localScale.x), base.transform.localScale.y, 1);
					else if (lm.x > base.transform.position.x + 20)
						base.transform.localScale = new Vector3 (Mathf.Abs (base.transform.localScale.x), base.transform.localScale.y, 1);
				}
			}
			if (A) {		
				if (lt)
					lr [0] = 0;
				if (lu)
					lr [1] = 0;
				if (lv)
					lr [2] = 0;
				if (lw)
					lr [3] = 0;
				if (lx)
					lr [4] = 0;
				// Active slows multiply, with a floor of 0.1: slots 0 and 3 together give 0.5 *
				// 0.75 = 0.375, and slot 2 alone gives 0.05, which is raised to 0.1.
				lq = 1;
				lq *= (lr [0] > 0) ? 0.5f : 1;
				lq *= (lr [1] > 0) ? 0.67f : 1;
				lq *= (lr [2] > 0) ? 0.05f : 1;
				lq *= (lr [3] > 0) ? 0.75f : 1;
				lq *= (lr [4] > 0) ? 0.85f : 1;
				lq = Mathf.Max(0.1f, lq);
				lr [0] = Mathf.Max (0, lr [0] - Time.deltaTime);
				lr [1] = Mathf.Max (0, lr [1] - Time.deltaTime);
				lr [2] = Mathf.Max (0, lr [2] - Time.deltaTime);
				lr [3] = Mathf.Max (0, lr [3] - Time.deltaTime);
				lr [4] = Mathf.Max (0, lr [4] - Time.deltaTime);
				base.transform.Translate ((lm - base.transform.position - mh).normalized * lq * lp * Time.deltaTime);
				// d and E change by the same step length as the move; normalized.magnitude is 1,
				// or 0 when the vector is zero.
				d -= (lm - base.transform.position - mh).normalized.magnitude * lq * lp * Time.deltaTime;
				E += (lm - base.transform.position - mh).normalized.magnitude * lq * lp * Time.deltaTime;
			}
		}
		
		base.collider.enabled = true;
		if (A) {
			// Animation speed follows the slow factor.
			mg.speed = lq;
		}
	}

	public void hit(float demage, int damageType, float TypeTime) {
		if (mk && mp != null)
			return;
		if (b > 0) {
			if (G && damageType == 2)
				demage *= 999;
			// Type 1 always doubles, and any type has a 20 percent chance to double on top of the
			// 999 times multiplier that G units take from type 2.
			if (damageType == 1 || Random.value < 0.2f)
				demage *= 2;
			if (damageType == 0 || damageType == 1 || damageType == 3) {
				// f gains damage only up to the remaining health. With b 30, C 0.25 and 50 type 0
				// damage that does not double, 37.5 is dealt, f grows by 30 and b ends at -7.5.
				f = f + Mathf.Min(b, (1f - C) * demage);
				b -= (1f - C) * demage;
			} else if (damageType == 8) {
				f = f + Mathf.Min(b, demage);
				b -= demage;
			} else {
				f = f + Mathf.Min(b, (1f - c) * demage);
				b -= (1f - c) * demage;
			}
			// Types 3 to 7 start or extend slow slots 0 to 4. The effect object is made only when
			// the slot was idle, and the timer keeps the longer of the old and new times; type 5
			// makes its effect only for times over 0.5.
			if (A) {
				if (damageType == 3) {
					if (lr [0] == 0) {
						GameObject obj = (GameObject)Instantiate(Resources.Load(dc.aa()), base.transform.position, Quaternion.identity);
						obj.transform.localScale = base.transform.localScale;
						obj.transform.parent = base.transform;
						obj.GetComponent<SlowEffect>().magicControl = this;
					}
					lr [0] = Mathf.Max(lr [0], TypeTime);
				} else if (damageType == 4) {
					if (lr [1] == 0) {
						GameObject obj = (GameObject)Instantiate(Resources.Load(dc.aB()), base.transform.position, Quaternion.identity);
						obj.transform.localScale = base.transform.localScale;
						obj.transform.parent = base.transform;
						obj.GetComponent<SlowEffect>().magicControl = this;
					}
					lr [1] = Mathf.Max(lr [1], TypeTime);
				} else if (damageType == 5) {
					if (TypeTime > 0.5f) if (lr [2] == 0) {
						GameObject obj = (GameObject)Instantiate(Resources.Load(dc.ab()), base.transform.position, Quaternion.identity);
						obj.transform.localScale = base.transform.localScale * 1.5f;
						obj.transform.parent = base.transform;
						obj.GetComponent<SlowEffect>().magicControl = this;
					}
					lr [2] = Mathf.Max(lr [2], TypeTime);
				} else if (damageType == 6) {
					if (lr [3] == 0) {
						GameObject obj = (GameObject)Instantiate(Resources.Load(dc.aC()), base.transform.position, Quaternion.identity);
						obj.transform.localScale = base.transform.localScale * 1.2f;
						obj.transform.parent = base.transform;
						obj.GetComponent<SlowEffect>().magicControl = this;
					}
					lr [3] = Mathf.Max(lr [3], TypeTime);
				} else if (damageType == 7) {
					if (lr [4] == 0) {
						GameObject obj = (GameObject)Instantiate(Resources.Load(dc.ac()), base.transform.position, Quaternion.identity);
						obj.transform.localScale = base.transform.localScale * 1.2f;
						obj.transform.parent = base.transform;
						obj.GetComponent<SlowEffect>().magicControl = this;
					}
					lr [4] = Mathf.Max(lr [4], TypeTime);
				}
			}
			me.a = 2.5f;
			// b can be negative here, so the ratio given to the bar can fall below 0.
			me.eh = ((float)b / ls);
			if (b <= 0) {
				lp = 0f;
				// mi units are destroyed directly and skip destroyMe, so ll.DeleteSheep is not
				// called for them.
				if (mi) {
					Destroy(base.gameObject);
				} else {
					if (ml) {
						Instantiate (Resources.Load(dc.aD()), base.transform.position, Quaternion.identity);
						for (int i=0; i<3; ++i)
							for (int j=0; j<4; ++j) {
								// The 3 by 4 grid uses x offsets -80, 0 and 80 and y offsets -120,
								// -40, 40 and 120; each cell also gets a prefab picked from 12
								// numbered variants.
								Instantiate (Resources.Load(dc.ad()), base.transform.position + new Vector3 (i * 80 - 80, j * 80 - 120, 0), Quaternion.identity);
								Instantiate (Resources.Load(dc.aE() + Random.Range (0, 12).ToString(dc.ae())), base.transform.position + new Vector3 (i * 80 - 80, j * 80 - 120, 0), Quaternion.identity);
					}
					}
					destroyMe (true);
				}
				Quaternion rotation = Quaternion.identity;
			    rotation.eulerAngles = new Vector3(0,0,Random.Range(0,360));
				if (A) {
					// Path followers spawn a randomly rotated effect when md equals dc.P();
					// otherwise they spawn a prefab named with md that copies the unit's facing.
					if (md == dc.P())
						Instantiate(Resources.Load(dc.aF()), this.transform.position, rotation);
					else {
						GameObject obj = (GameObject)Instantiate(Resources.Load(dc.af() + md), base.transform.position, Quaternion.identity);
						obj.transform.localScale = base.transform.localScale;
				}
				} else
					Instantiate(Resources.Load(dc.d()), this.transform.position, rotation);
			}
		}
	}

	private void destroyMe(bool killed) {
		// killed is false when the unit leaves the path and true on death. A G unit leaves a
		// weaponDamage object whose Damage grows by 11 percent per ll.start, so it is 1.55 times
		// as large at start 5.
		ll.DeleteSheep(this, killed, A);
		if (G) {
			GameObject newObject = ((GameObject)Instantiate(Resources.Load(dc.aG()), base.transform.position, Quaternion.identity));
			weaponDamage wd = newObject.GetComponent<weaponDamage>();
			wd.Damage *= 1f + ll.start * 0.11f;
		}
	}

	public void drop() {
		// && binds tighter than ||, so path followers drop in 1 percent of calls and other units
		// in 3 percent.
		if (A && Random.value > 0.01f || !A && Random.value > 0.03f)
			return;
		int sum1 = 0, sum2 = 0;
		for (int i=0; i<10; ++i) {
			// Each slot's weight is its table entry plus e squared, where e falls by one per slot.
			// At start1 0, slot 0 adds 25 and slots from 5 up add 0.
			int e = Mathf.Max(5 + ll.start1 - i, 0);
			sum1 += mb[i] + e * e;
			sum2 += mc[i] + e * e;
		}
		// r1 and r2 walk the mb and mc tables together, and whichever lands first wins, with mb
		// checked first at each slot. With start1 0 and all mb zero, the weights run 25, 16, 9, 4,
		// 1 and then 0, summing to 55. An r1 of 30 passes slot 0 with 5 left and lands in slot 1,
		// since a remainder equal to a weight also selects. A roll of 0 skips that table.
		int r1 = Random.Range(0, sum1), r2 = Random.Range(0, sum2);
		for (int i=0; i<10; ++i) {
			int e = Mathf.Max(5 + ll.start1 - i, 0);
			if (r1 != 0) {
				if (r1 > mb[i] + e * e)
					r1 -= mb[i] + e * e;
				else {
					// Items are indexed as category*10 + slot, so lz and ma select blocks of ten
					// in bag and goods.
					ll.bag[lz*10 + i] ++;
					GameObject Obj = (GameObject)Instantiate(Resources.Load(dc.j()), base.transform.position, Quaternion.identity);
					Obj.GetComponentInChildren<SpriteRenderer>().sprite = ll.goods[lz*10 + i];
					return;
				}
			}
			if (r2 != 0) {
				if (r2 > mc[i] + e * e)
					r2 -= mc[i] + e * e;
				else {
					ll.bag[ma*10 + i] ++;
					GameObject Obj = (GameObject)Instantiate(Resources.Load(dc.j()), base.transform.position, Quaternion.identity);
					Obj.GetComponentInChildren<SpriteRenderer>().sprite = ll.goods[ma*10 + i];
					return;
				}
			}
		}
	}
}
