/*
 * Starts or stops the fire and smoke effects together. Both are gated on fire's state, so repeated
 * calls don't restart them.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TG_ParticlePlane : MonoBehaviour
{
    public ParticleSystem fire;
    public ParticleSystem smoke;

    public void PlayParticle()
    {
        if (!fire.isPlaying)
        {
            fire.Play();
            smoke.Play();
        }
    }

    public void StopParticle()
    {
        if (fire.isPlaying)
        {
            fire.Stop();
            smoke.Stop();
        }
    }
}
