/*
 * Drives one pooled enemy. NPCGenerator pops it from a pool and calls Initialize with its table
 * row, which copies the stats, resets the HP bar and effects, and may start shooting and
 * player-following coroutines. Update then scrolls it left each frame, scaled by game speed, until
 * it passes the scroll end and hands itself back through NPCGenerator.OnNPCDestroy. OnDamaged
 * applies knockback and damage. At zero HP it awards SP and starts dead, which spawns effects and
 * drops and returns the NPC to the pool 0.3 seconds later.
 */
using UnityEngine;
using System.Collections;

public class NPC : BattleUnit
{
    public int npcID;
    /// <summary>
    /// Gate for Update. Initialize sets it, and death or leaving the screen clears it, so Update
    /// stops moving a dead NPC and does not also call OnNPCDestroy for it.
    /// </summary>
    protected bool init = false;

    public Data_NPC npcData;



    protected PackedSprite npcSprite;

    public ParticleSystem deathEffect;



    void Awake()
    {

        base.Awake();
        npcSprite = GetComponent<PackedSprite>();
        
    }

    /// <summary>
    /// Pooled objects are reused, so anything changed during play must be reset here. A null row
    /// aborts, but an ID mismatch is only logged and setup still proceeds.
    /// </summary>
    public virtual void Initialize(Data_NPC _npcData)
    {
        if( _npcData == null )
        {
            Debug.LogError("NPC Initialize ERROR : NPC Data NULL");
            return;
        }

        if( npcID != _npcData.id )
        {
            Debug.LogError("NPC Initialize ERROR : NPC ID Not match");
        }

        init = true;
        npcData = _npcData;

        lv = npcData.lv;
        con = npcData.con;
        str = npcData.str;
        curHP = npcData.hp;
        maxHP = npcData.hp;


        npcSprite.StopAnim();

        guiHpProgress.SetHP(1.0f);
        guiHpProgress.SetVisible(false);
        guiHpProgress.SetScale(0.4f);

        damageEffect.gameObject.SetActiveRecursively(false);


        if( GameManager.instance.StageNum == 2 )
        {
            SetVisibleShadow(false);
        }
        else
        {
            SetVisibleShadow(true);
        }
        

        // Stops loops left from a previous use of this pooled object before new ones may start, so
        // a reused NPC doesn't run old attack or follow loops alongside new ones.
        StopAllCoroutines();

        if(npcData.type == 1 )
        {
            if( npcData.attack_type == 2)
            {
                StartCoroutine(attack());
            }

            if (npcData.move_type == 2)
            {
                StartCoroutine(followMove());
            }
        }

		
    }

    /// <summary>
    /// Fires one projectile every attackSpeed seconds; the only way out of the loop is isPlaying
    /// turning false.
    /// </summary>
    IEnumerator attack()
    {
        while(true)
        {
            if( GameManager.instance.isPlaying == false )
            { 
                break;
            }
            shot(Vector3.zero);

            yield return new WaitForSeconds(attackSpeed);
        }


        yield break;

    }

    IEnumerator followMove()
    {

        while (true)
        {
            if (GameManager.instance.isPlaying == false )
            {
                break;
            }

            if (GameManager.instance.gameSpeed <= 0 )
            {
                yield return new WaitForSeconds(1.0f);
                continue;
            }

            // Pauses a random 0.7 to 2 seconds between moves. The tween lasts three times the
            // vertical gap, e.g. a 2 unit gap in y takes 6 seconds.
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.7f, 2.0f) );

            float targetY = GameManager.player.transform.position.y - transform.position.y;
            float targetZ = GameManager.player.transform.position.z - transform.position.z;

            iTween.MoveAdd(gameObject, new Vector3(0, targetY, targetZ), Mathf.Abs(targetY) * 3.0f);

        }



        yield break;
    }

    void shot(Vector3 offsetPos)
    {
        // Unparents the projectile so it moves in world space apart from the NPC. It is placed at
        // the muzzle plus the offset and started with range 20.
        GameObject projectileObj = getProjectile(0);
        projectileObj.transform.parent = null;
        projectileObj.transform.position = projectileStartPos.position;
        projectileObj.transform.Translate(offsetPos);
        projectileObj.GetComponent<NPCProjectile>().AttackStart(this, 0, 20.0f);
    }

    void Update()
    {
        if (init == false)
        {
            return;
        }


        Vector3 pos = transform.position;
        // E.g. moveSpeed 2, gameSpeed 1 at 60 fps moves about 0.033 units per frame; gameSpeed 0
        // freezes it.
        pos.x -= Time.deltaTime * npcData.moveSpeed * GameManager.instance.gameSpeed;
        transform.position = pos;



        if (pos.x < GameManager.instance.scrollEndPosition)
        {
            init = false;
            NPCGenerator.instance.OnNPCDestroy(this);
            return;
        }


    }

    public virtual void OnDamaged(int dam, float _knockbackAttack, int skill)
    {
        // Ignores hits on an NPC that is already dead, so SP and death handling run once per life.
        if (curHP <= 0)
        {
            return;
        }

        npcSprite.PlayAnim("damaged"); // 데미지입을때 몬스터 쉐이크


        if (gameObject.renderer.isVisible == true)
        {
            AudioController.Play("monster_damage");
        }

        // resist_knockback is clamped to 0..1. E.g. a knockback of 2 with resist 0.25 pushes 1.5
        // units along local x; resist 1 or more cancels it.
        float knockback = _knockbackAttack * (1.0f - Mathf.Clamp(npcData.resist_knockback, 0.0f, 1.0f));
        gameObject.transform.Translate(knockback, 0, 0);


        curHP -= dam;
        if (curHP <= 0)
        {
            GameManager.player.OnAddSP(npcData.lv);

            init = false;
            StartCoroutine(dead());
        }
        else
        {
            guiHpProgress.Show(1.0f);
            playDamageEffect(false);
        }
    }

    IEnumerator dead()
    {

        playDamageEffect(true);
        // The death effect is a fresh instance, not pooled, and is placed 0.5 above the NPC.
        GameObject effect = (GameObject)GameObject.Instantiate(deathEffect.gameObject);
        effect.transform.position = transform.position;
        effect.transform.Translate(0, 0.5f, 0);
        effect.GetComponent<ParticleSystem>().Play();


        DropItemGenerator.instance.CreateDropItem(this, npcData.dropTable);
        PlayStatus.OnNpcKill(npcData.id , npcData.exp);

        yield return new WaitForSeconds(0.3f);
        NPCGenerator.instance.OnNPCDestroy(this);
    }
}
