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
            GameObject projectileObject = PoolDictionary.Instance.InstantiateFromPool(item, true);
            Projectile rock = projectileObject.GetComponent<Projectile>();
            rock.Launch(transform.TransformDirection(Direction), LaunchSpeed);
            // These overwrite the values on the pooled object, so reused projectiles do not keep
            // old settings.
            rock.Gravity = Gravity;
            rock.LifeTime = LifeTime;
            projectileObject.transform.parent = transform;
            // Spawns at the launcher's origin, facing the launch direction.
            projectileObject.transform.localPosition = Vector3.zero;
            projectileObject.transform.forward = transform.TransformDirection(Direction);

            yield return new WaitForSeconds(frequency);
        }
	}
}
