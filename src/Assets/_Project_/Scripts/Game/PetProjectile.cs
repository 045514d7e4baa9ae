using UnityEngine;
using System.Collections;

/// <summary>
/// Scripts to Attach to Projectile of Pet
/// </summary>
public class PetProjectile : MonoBehaviour
{
    public int id;                  // Unused
    public int skill;



    private bool init = false;
    private float range = 0;
    private float curRange = 0;


    private BattleUnit parent = null;

    void Update()
    {
        if (init == false)
        {
            return;
        }



        Vector3 pos = transform.position;
        // Moves along +x at 10 units per second times gameSpeed; a range of 20 at speed 1 takes 2
        // seconds.
        float delta = Time.deltaTime * 10.0f * GameManager.instance.gameSpeed;

        pos.x += delta;
        transform.position = pos;


        curRange += delta;    // 투시체가 고정된 Range까지 가면 사라짐 (주의: 임시처리 방법임)

        if (curRange > range && null != parent)
        {
            parent.destroyProjectile(gameObject);  // destoryProjectile 에서는 사라지는 방법을 자기가 정함
        }

    }

    public void AttackStart(BattleUnit _parent,int _skill, float _range)
    {
        parent = _parent;
        range = _range;
        skill = _skill;

        curRange = 0;

        init = true;
        

        // Restarting by name gives a reused projectile a fresh 3-second limit; StopCoroutine by
        // name only stops coroutines that were started by name.
        StopCoroutine("timeout");
        StartCoroutine("timeout");
    }

    /// <summary>
    /// This covers cases where the range is never reached, such as gameSpeed 0 freezing movement.
    /// </summary>
    IEnumerator timeout()
    {

        // Destroy 3 sec later
        yield return new WaitForSeconds(3.0f);


        if (null != parent)
        {
            parent.destroyProjectile(gameObject);  // destoryProjectile 에서는 사라지는 방법을 자기가 정함
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // 이 조건 빠지면 무조건 부모한테 데미지 들어간다.
        if (null == parent )
        {
            return;
        }



        if (col.gameObject.tag == "NPC")
        {
            // The player applies the hit, and the projectile is removed at once.
            GameManager.player.OnPetNPCHit(col.gameObject);
            parent.destroyProjectile(gameObject);  // destoryProjectile 에서는 사라지는 방법을 자기가 정함
        }
    }
}
