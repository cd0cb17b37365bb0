using UnityEngine;
using System.Collections;

/// <summary>
/// Once anything enters, fires a random pooled projectile along Direction every frequency seconds.
/// </summary>
public class LavalProjectile : MonoBehaviour {

	public GameObject[] Projectiles;
	public float Gravity = 0;

	public float LaunchSpeed;

	public Vector3 Direction = Vector3.forward;

	public float frequency;
    public float Delay = .1f;
	public float LifeTime;

	private Coroutine firing;

    void OnTriggerEnter() {
        // Only the first entry starts the loop; later entries leave it firing at its rate.
        if (firing == null) firing = StartCoroutine(Open());
	}

	// Disabling stops the loop, so the next entry after it starts the loop again.
	void OnDisable() {
		firing = null;
	}

	IEnumerator Open() {
        yield return new WaitForSeconds(Delay);
        // Never ends; it stops only when the object is disabled or destroyed.
        while (true)
        {
            GameObject item = Projectiles[UnityEngine.Random.Range(0, Projectiles.Length)];
            GameObject obj = PoolDictionary.Instance.InstantiateFromPool(item, true) as GameObject;
            Projectile rock = obj.GetComponent<Projectile>();
            rock.Launch(transform.TransformDirection(Direction), LaunchSpeed);
            // These overwrite the values on the pooled object, so reused projectiles do not keep
            // old settings.
            rock.Gravity = Gravity;
            rock.LifeTime = LifeTime;
            obj.transform.parent = transform;
            // Spawns at the launcher's origin, facing the launch direction.
            obj.transform.localPosition = Vector3.zero;
            obj.transform.forward = transform.TransformDirection(Direction);

            yield return new WaitForSeconds(frequency);
        }
	}
}
