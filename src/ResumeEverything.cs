/*
 * Releases a frozen scene and detonates it: Start caches the active rigidbodies and ParticlePause
 * components, and Resume restarts those particles, hands the bodies back to physics, blasts
 * toExplode and schedules the delayed UI reveals. Explode pushes bodies within 500 units away from
 * the blast, stops spline movers, plays effect 0 and a sound, then shakes this object.
 */
using UnityEngine;
using DG.Tweening;
using SWS;
using UnityEngine.UI;

public class ResumeEverything : MonoBehaviour
{
    ParticlePause[] pausedPS;
    Rigidbody[] allrigids;
    AudioManager AM;
    public Text text1, text2;
    public UnityEngine.UI.Image image1;
    public float text1ShowTime, text2ShowTime, image1ShowTime;
    public GameObject toExplode;
    public ObjectFactory objectFactory;

    // Use this for initialization
    void Start()
    {
        // Get all active rigidbodies
        allrigids = FindObjectsOfType<Rigidbody>();
        // Get all active paused particle systems
        pausedPS = FindObjectsOfType<ParticlePause>();
        AM = FindObjectOfType<AudioManager>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Resume()
    {
        foreach (ParticlePause paused in pausedPS)
        {
            paused.ResumeParticles();
        }

        // Bodies tagged Finish stay kinematic; this loop must run before Explode because
        // AddExplosionForce does not move kinematic bodies.
        for (int i = 0; i < allrigids.Length; i++)
        {
            if (allrigids[i].CompareTag("Finish"))
            {
                continue;
            }
            allrigids[i].isKinematic = false;
        }

        Explode(toExplode, toExplode.transform.position);

        // Invoke looks up methods by name, so renaming ShowText1, ShowText2 or ShowImage1 breaks
        // these delays without an error; the delays count in seconds from this call.
        Invoke("ShowText1", text1ShowTime);
        Invoke("ShowText2", text2ShowTime);
        Invoke("ShowImage1", image1ShowTime);
    }

    void ShowText1()
    {
        text1.enabled = true;
    }

    void ShowText2()
    {
        text2.enabled = true;
    }

    void ShowImage1()
    {
        image1.enabled = true;
    }

    // Explode
    void Explode(GameObject target, Vector3 position)
    {
        target.SendMessage("Exploded", SendMessageOptions.DontRequireReceiver);

        Vector3 explosionPos = position;
        float explosionRange = 500f;

        GameData.GetInstance.factory.PlayGameEffect(0, explosionPos, Quaternion.identity, null); //Particle   

        Vector3 centerPos = explosionPos;
        Collider[] colliders = Physics.OverlapSphere(centerPos, explosionRange);

        foreach (Collider hit in colliders)
        {

            // Skip ground and water colliders; stop anything moving along a spline.
            splineMove spMove = hit.gameObject.GetComponent<splineMove>();
            if (hit.gameObject.layer == LayerMask.NameToLayer("GroundFixed") ||
                hit.gameObject.layer == LayerMask.NameToLayer("Water"))
            {
                continue;
            }
            else if (spMove != null)
                spMove.Stop();

            float distance = Vector3.Distance(explosionPos, hit.gameObject.transform.position);
            // Power falls off linearly with distance and never drops below 150000: at the centre
            // 250000*500/500+150000 = 400000, at 250 units 275000, at 500 units 150000.
            float power = 250000 * (explosionRange - distance) / explosionRange + 150000;

            Rigidbody rig = hit.GetComponent<Rigidbody>();
            if (rig != null)
            {
                if (hit.gameObject.layer == LayerMask.NameToLayer("GroundFixed") ||
                    hit.gameObject.layer == LayerMask.NameToLayer("Water"))
                {
                    continue;
                }
                // An upwards modifier of 3 makes the force act as if from below the centre, so
                // bodies are lifted as well as pushed out.
                rig.AddExplosionForce(power, centerPos, explosionRange, 3f);
            }

            // Call the object's dynamic function
            hit.SendMessage("EnableDynamicDestruction", SendMessageOptions.DontRequireReceiver);
        }
        // Removes this object's Animator before the shake that moves its position.
        Destroy(GetComponent<Animator>());
        ShakeCamera("y", 5, 3);

        AM.PlaySE("Explosion_000", explosionPos, 1);
    }

    public void ShakeCamera(string _direction, float _amount, float _time)
    {
        print("ShakeCamera : " + gameObject);
        iTween.ShakePosition(gameObject, iTween.Hash(_direction, _amount, "time", _time));
    }
}
