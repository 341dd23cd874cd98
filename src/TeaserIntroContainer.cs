/*
 * Explodes this object on a public CallExplode call, with no key binding. It sends Exploded to the
 * object and plays effect 0. Within 500 units it skips GroundFixed and Water colliders, stops
 * spline movers, and makes rigidbodies dynamic and pushes them. It then plays a sound through AM,
 * which must be assigned.
 */
using UnityEngine;

public class TeaserIntroContainer : MonoBehaviour
{
    public ObjectFactory objectFactory;
    public AudioManager AM;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void CallExplode()
    {
        Explode(gameObject, transform.position);
    }

    // Explode
    protected void Explode(GameObject target, Vector3 position)
    {
        target.SendMessage("Exploded", SendMessageOptions.DontRequireReceiver);

        Vector3 explosionPos = position;
        float explosionRange = 500f;

        GameData.GetInstance.factory.PlayGameEffect(0, explosionPos, Quaternion.identity, null); //Particle   

        Vector3 centerPos = explosionPos;
        // OverlapSphere returns colliders, so an object with several colliders is handled once per
        // collider.
        Collider[] colliders = Physics.OverlapSphere(centerPos, explosionRange);

        foreach (Collider hit in colliders)
        {

            // Skip ground and water colliders; stop anything moving along a spline.
            SWS.splineMove spMove = hit.gameObject.GetComponent<SWS.splineMove>();
            if (hit.gameObject.layer == LayerMask.NameToLayer("GroundFixed") ||
                hit.gameObject.layer == LayerMask.NameToLayer("Water"))
            {
                continue;
            }
            else if (spMove != null)
                spMove.Stop();

            float distance = Vector3.Distance(explosionPos, hit.gameObject.transform.position);
            // Power falls linearly from 400000 at the blast centre to 150000 at 500 units; at 400
            // units it is 250000*100/500+150000 = 200000.
            float power = 250000 * (explosionRange - distance) / explosionRange + 150000;

            Rigidbody rig = hit.GetComponent<Rigidbody>();
            if (rig != null)
            {
                // Kinematic bodies ignore AddExplosionForce, so each one is released before being
                // pushed.
                rig.isKinematic = false;
                rig.AddExplosionForce(power, centerPos, explosionRange, 3f);
            }

            // Call the object's dynamic function
            hit.SendMessage("EnableDynamicDestruction", SendMessageOptions.DontRequireReceiver);
        }

        AM.PlaySE("Explosion_000", explosionPos, 1);
    }
}
