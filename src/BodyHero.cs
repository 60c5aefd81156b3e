/*
 * Attack calls Normal_Attack on the parent object's Hero component.
 */
using UnityEngine;

public class BodyHero : MonoBehaviour {

	void Attack(){
		transform.parent.GetComponent<Hero>().Normal_Attack ();
	}
}
