/*
 * Drives a boss enemy: after the base setup it slides in, then two coroutines run side by side,
 * one firing a projectile every attackSpeed seconds and one drifting toward the player's height
 * and depth, both ending once the game stops playing. Damage lowers curHP, and the hit that takes
 * it to zero or below raises difficulty and starts a death sequence that clears the field, drops
 * items, records the kill and stage progress, and finally hands the boss back to NPCGenerator.
 */
using UnityEngine;
using System.Collections;

public class BossNPC : NPC
{
    //--------------------
    // 		각종 초기화
    //--------------------
    public override void Initialize(Data_NPC _npcData)
    {
        base.Initialize(_npcData);

        // Slides the boss 5 units toward negative x over half a second, relative to where the base
        // setup placed it.
        iTween.MoveAdd(gameObject, new Vector3(-5f, 0, 0), 0.5f);

        AudioController.Play("boss_appearance");


        // 공격 시작
        StartCoroutine(attack());

        // 추적 무브 시작
        StartCoroutine(followMove());

    }

    //-------------------------
    IEnumerator attack()
    {
        // The playing check comes before each shot and the wait comes after it, so the first shot
        // fires right when Initialize runs.
        while (true)
        {
            if (!GameManager.instance.isPlaying)
            {
                break;
            }

            
            AudioController.Play("boss_attack");
            shot(Vector3.zero);            


            yield return new WaitForSeconds(attackSpeed);
        }

        yield break;
    }

    //-------------------------
    IEnumerator followMove()
    {
        while (true)
        {
            if (!GameManager.instance.isPlaying)
            {
                break;
            }

            // Waiting first means each drift starts 0.7 to 2 seconds after the previous one was
            // issued.
            yield return new WaitForSeconds(Random.Range(0.7f, 2f));

            float targetY = GameManager.player.transform.position.y - transform.position.y;
            float targetZ = GameManager.player.transform.position.z - transform.position.z;

            // Duration depends only on the vertical gap: a 2-unit difference in y gives a 6-second
            // move, and equal heights give a duration of zero even when z differs.
            iTween.MoveAdd(gameObject, new Vector3(0, targetY, targetZ), Mathf.Abs(targetY) * 3);
        }

        yield break;

    }

    //-------------------------
    void shot(Vector3 offsetPos)
    {
        GameObject obj = getProjectile(0);
        // Unparenting means later boss movement no longer carries the projectile along.
        obj.transform.parent = null;
        obj.transform.position = projectileStartPos.position;
        // Translate works in the projectile's local space; with Vector3.zero it stays at the start
        // point.
        obj.transform.Translate(offsetPos);

        obj.GetComponent<NPCProjectile>().AttackStart(this, 0, 20);
    }

    //--------------------
    // 		업데이트
    //--------------------
    void Update()
    {

        // Update does nothing beyond this guard.
        if (!init)
        {
            return;
        }
        
    }

    //-------------------------
    public override void OnDamaged(int dam, float _knockbackDist, int skill)
    {
        // Hits on an already dead boss are ignored, so the death branch and the difficulty raise
        // run only on the killing hit.
        if (curHP <= 0)
        {
            return;
        }

        // Sound plays only while some camera is rendering the boss.
        if (gameObject.renderer.isVisible)
        {
            AudioController.Play("monster_damage");
        }

        // my data
        npcSprite.PlayAnim("damaged");
        curHP -= dam;

        if (curHP <= 0)
        {
            init = false;
            StartCoroutine(dead());
        }
        else
        {
            guiHpProgress.Show(1);
            playDamageEffect(false);
        }

        // Same condition as the death branch, so difficulty rises together with the start of
        // dead().
        if (curHP <= 0)
        {
            // 다음 단계 스테이지 난이도 업!
            NPCGenerator.instance.Difficult_UP();
        }
    }

    //-------------------------
    // 죽었을시 애니메이션
    IEnumerator dead()
    {
        AudioController.Play("boss_dead");

        yield return new WaitForSeconds(0.2f);


        // 이펙트 
        GameObject effect = Instantiate(deathEffect.gameObject) as GameObject;
        // The effect copy starts at the boss and is lifted 1 unit.
        effect.transform.position = transform.position;
        effect.transform.Translate(0, 1, 0);
        effect.GetComponent<ParticleSystem>().Play();


        // 현재 필드에 떠있는 몹을 전부 없앤다.
        NPCGenerator.instance.AllKill();


        // 아이템 체크
        DropItemGenerator.instance.CreateDropItem(this, npcData.dropTable);

        // 경험치 갱신
        PlayStatus.OnNpcKill(npcData.id, npcData.exp);


        // 스테이지 클리어 체크!!
        UnityEngine.Debug.Log("BossNpc : dead : stageSystem.OnBossNpcKill = " + npcData.id);
        // First callback receives the cleared stage's data, the second a cleared act id; each only
        // forwards it to the player info UI.
        PlayerData._stageSystem.OnBossNpcKill(npcData.id,
                    (Data_STAGE dataStage) =>
                    {
                        UnityEngine.Debug.Log("BossNpc : dead : clearStageID  = " + dataStage.serialNum);
                        UI_PlayerInfo.instance.UpdateStageClear(dataStage.serialNum);
                    },
                    (int clearActID) =>
                    {                        
                        UnityEngine.Debug.Log("BossNpc : dead : clearActID  = " + clearActID);
                        UI_PlayerInfo.instance.UpdateActClear(clearActID);
                    });

        AudioController.Play("boss_dead2");

        // Removal comes last, after this pause, so every step above runs while the boss still
        // exists.
        yield return new WaitForSeconds(0.2f);

        // 나를 사라트림 
        NPCGenerator.instance.OnNPCDestroy(this);
    }
}
