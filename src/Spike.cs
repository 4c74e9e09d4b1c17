/*
 * A spike that pops any bullet touching it. It plays the spike trigger, spawns a death effect
 * animated for the bullet's sprite type, destroys the bullet and lowers the launcher's in-flight
 * count. On the next fixed step it hides itself and notifies the parent SpikeGem.
 */
using UnityEngine;
using System.Collections;

public class Spike : MonoBehaviour 
{
	Animator anim;
	SpikeGem spikegem;
	[SerializeField]
	Transform ballDeath;

	void Start()
	{
		// The SpikeGem must sit on the direct parent for MinusSpike to reach it.
		spikegem = transform.parent.GetComponent<SpikeGem>();
		anim = transform.GetComponent<Animator>();
	}


	void OnCollisionEnter2D(Collision2D other)
	{
		if(other.collider.CompareTag("bullet"))
		{
			anim.SetTrigger("spike");
			Transform t = Instantiate(ballDeath, other.transform.position, other.transform.rotation) as Transform;
			// The trigger name is the sprite type's ToString, so the death animator needs one
			// trigger per type.
			t.GetComponent<Animator>().SetTrigger(other.transform.GetComponent<Bullet>().GetSpriteType().ToString());
			StartCoroutine(DisableSpike());
			SoundController.SoundPlay("koluchka", false);
			Destroy(other.gameObject);
			Launcher.runtime.ChangeCurFluingBulletCount(-1);
		}
	}

	public void PlayAnim()
	{
		anim.SetTrigger("spike");
	}

	public void EnableSpike()
	{
		gameObject.SetActive(true);
	}

	IEnumerator DisableSpike()
	{
		yield return new WaitForFixedUpdate();
		gameObject.SetActive(false);
		spikegem.MinusSpike();
	}
}
