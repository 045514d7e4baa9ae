/*
 * Wraps the character's bone animation. The Play methods switch between named clips, and
 * ChangeSword attaches the weapon sprite to the Sword bone. User triggers on the MagicBall bone
 * send the Damaged and Skill clips back to Run when they fire.
 */
using UnityEngine;

public class PlayerParts : MonoBehaviour
{
    public const int AnimState_Run = 0;
    public const int AnimState_Damaged = 1;

    public GameObject swordObject;

    private SmoothMoves.BoneAnimation boneAnim;


    // Method
    void Awake()
    {
        boneAnim = this.GetComponent<SmoothMoves.BoneAnimation>();

        // The trigger handler is registered only when a BoneAnimation component is present.
        if (null != boneAnim)
        {
            boneAnim.RegisterUserTriggerDelegate(AnimUserTriggerEvent);
        }
    }

    public void PlayAnimSkill()
    {
        boneAnim.Play("Skill");
    }

    public void PlayAnimRun()
    {
        boneAnim.Play("Run");
    }

    public void PlayAnimDamaged()
    {
        boneAnim.Play("Damaged");
    }

    public void PlayAnimDead()
    {
        boneAnim.Play("Dead");
    }

    public void ChangeSword(string spriteName)
    {
        Transform sword = boneAnim.GetBoneTransform("Sword");
        swordObject.GetComponent<PackedSprite>().PlayAnim(spriteName);
        // The sword object is reparented to the bone and zeroed so it follows the bone's
        // animation.
        swordObject.transform.parent = sword;
        swordObject.transform.localPosition = Vector3.zero;
    }

    private void AnimUserTriggerEvent(SmoothMoves.UserTriggerEvent animEvent)
    {
        string animName = animEvent.animationName;
        string boneName = animEvent.boneName;

        if ("Damaged" == animName && "MagicBall" == boneName)
        {
            boneAnim.Play("Run");
        }

        if ("Skill" == animName && "MagicBall" == boneName)
        {
            boneAnim.Play("Run");
        }
    }
}
