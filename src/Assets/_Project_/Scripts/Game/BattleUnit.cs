/*
 * Holds a unit's stats and scene references, and builds one projectile pool per prefab in Awake.
 * When the unit is hit, it updates the HP bar and plays the damage particles. Attack and defense
 * come from BattleSystem, using this unit's own str, lv and con.
 */
using UnityEngine;
using System.Collections;

// Base of Player, NPC (BossNPC) and Pet: stats, HP bar, damage effect and the projectile pools.
public class BattleUnit : MonoBehaviour
{
    public int curHP;
    public int curSP;
    public int maxHP;

    public int con;
    public int str;
    public int lv;

    public float attackSpeed;
    public float knockbackDist;

    public Transform projectileStartPos;
    public ParticleSystem damageEffect;
    public HPProgressBar guiHpProgress;
    public GameObject shadow;

    // index-th projectile prefab (Player: shot power 0-4)
    public GameObject[] projectileList = new GameObject[0];
    /// <summary>
    /// Null until Awake runs; each entry pairs with the projectileList prefab at the same index.
    /// </summary>
    InstanciatePool[] objPool_Projectile;

    /// <summary>
    /// A subclass that overrides this must call base.Awake(), or the pools are never built.
    /// </summary>
    protected virtual void Awake()
    {
        objPool_Projectile = new InstanciatePool[projectileList.Length];
        for (int i = 0; i < projectileList.Length; i++)
        {
            objPool_Projectile[i] = new InstanciatePool();
            objPool_Projectile[i].prefabObject = projectileList[i];
        }
    }

    public GameObject getProjectile(int index)
    {
        return objPool_Projectile[index].Instanciate();
    }

    public void destroyProjectile(GameObject obj)
    {
        // This form always returns the object to pool 0, so objects taken from another pool need
        // the index overload.
        destroyProjectile(obj, 0);
    }

    public void destroyProjectile(GameObject obj, int index)
    {
        objPool_Projectile[index].Destroy(obj);
    }

    public void playDamageEffect(bool dead)
    {
        if (null != guiHpProgress)
        {
            if (dead)
                guiHpProgress.SetVisible(false);
            else
                guiHpProgress.SetHP((float)curHP / maxHP);
        }

        // damageEffect has no null check, unlike guiHpProgress, so every unit needs one assigned.
        damageEffect.gameObject.SetActiveRecursively(true);
        damageEffect.Play();
    }

    public void SetVisibleShadow(bool visible)
    {
        shadow.SetActiveRecursively(visible);
    }

    public int get_AttackPower()
    {
        return BattleSystem.get_AttackPower(str, lv);
    }

    public int get_DefensePower()
    {
        return BattleSystem.get_DefensePower(con);
    }
}
