using UnityEngine;

/// <summary>
/// Holds its particle system paused until ResumeEverything resumes it.
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class ParticlePause : MonoBehaviour
{
    ParticleSystem ps;

    void Awake()
    {
        ps = GetComponent<ParticleSystem>();
    }

    void Start()
    {
        ps.Pause();
    }

    public void ResumeParticles()
    {
        ps.Play();
    }
}
