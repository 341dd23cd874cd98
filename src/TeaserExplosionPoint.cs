/*
 * Sets off an explosion at this object's position when E is pressed or CallExplode is called. It
 * plays effect 0, stops spline movers, and frees and pushes each rigidbody within 500 units except
 * those on the GroundFixed or Water layers. Each hit object gets a message, and a sound plays
 * through AM, which must be assigned.
 */
using UnityEngine;

public class TeaserExplosionPoint : MonoBehaviour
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
        if (Input.GetKeyDown(KeyCode.E))
        {
            CallExplode();
        }
    }

    public void CallExplode()
    {
        Explode(gameObject, transform.position);
    }

    // Explode
    protected void Explode(GameObject _cb, Vector3 _pos)
    {
        _cb.SendMessage("Exploded", SendMessageOptions.DontRequireReceiver);

        Vector3 explosionPos = _pos;
        float explosionRange = 500f;

        GameData.GetInstance.factory.PlayGameEffect(0, explosionPos, Quaternion.identity, null); //Particle   

        Vector3 centerPos = explosionPos;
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
            // Linear falloff from 400000 at the centre to 150000 at the 500-unit edge; for example
            // 100 units out gives 250000*400/500+150000 = 350000.
            float power = 250000 * (explosionRange - distance) / explosionRange + 150000;

            Rigidbody rig = hit.GetComponent<Rigidbody>();
            if (rig != null)
            {
                // Cleared first because AddExplosionForce has no effect on kinematic bodies.
                rig.isKinematic = false;
                rig.AddExplosionForce(power, centerPos, explosionRange, 3f);
            }

            // Call the object's dynamic function
            hit.SendMessage("EnableDynamicDestruction", SendMessageOptions.DontRequireReceiver);
        }

        AM.PlaySE("Explosion_000", explosionPos, 1);
    }
}
