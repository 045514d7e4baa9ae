using UnityEngine;

public class PlayerBuffObject : MonoBehaviour
{

    public int skillID;
    public ParticleSystem buffEffect;
    public AnimationClip animClip;

    /// <summary>
    /// Adds the optional clip to the Animation component under the clip's own name, so StartEffect
    /// and StopEffect can play and stop it by that name.
    /// </summary>
    public void Awake()
    {
        if (null != animClip)
        {
            animation.AddClip(animClip, animClip.name);
        }
    }

    public void Init()
    {
        TransformUtils.SetActivateChild(this.gameObject, false);
    }

    public void StartEffect(int skillLV)
    {
        // Calls SetActivateChild with true before playing the particles and clip; StopEffect and
        // Init pass false.
        TransformUtils.SetActivateChild(gameObject, true);

        if (null != buffEffect)
        {
            buffEffect.Play();
        }

        if (null != animClip)
        {
            animation.Play(animClip.name);
        }
    }

    /// <summary>
    /// Undoes StartEffect in reverse order: stops the particles and clip first, then calls
    /// SetActivateChild with false.
    /// </summary>
    public void StopEffect(int skillLV)
    {
        if (null != buffEffect)
        {
            buffEffect.Stop();
        }

        if (null != animClip)
        {
            animation.Stop(animClip.name);
        }

        TransformUtils.SetActivateChild(gameObject, false);
    }
}
