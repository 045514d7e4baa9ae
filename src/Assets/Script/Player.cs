/*
 * Drives the player character during a run. StartGame loads stats from PlayerData.curCharacter,
 * rebuilds the model, pet, skills and buffs, and starts an auto-fire coroutine; from then on
 * Update eases the player toward the lane chosen by MoveUp and MoveDown. Trigger collisions are
 * routed to handlers for NPC contact, drop-item pickup and warnings, and damage is computed
 * through BattleSystem from base stats plus PlayerBuff bonuses. Timed events (magnet, coin shower,
 * super mode) run as coroutines guarded by bool flags, and StopGame or death stops them all at
 * once. Play items chosen through UI_DLG_StartGame change several of these paths.
 */
using UnityEngine;
using System.Collections;

public class Player : BattleUnit
{
    public int id;
    public PlayerParts parts;
    public PlayerBuff buff;
    public PlayerSkill skill;

    // Effect
    public ParticleSystem effect_Magnetic;

    // Position
    private int posIndex;

    // Pet
    public Transform petPosition;
    public Pet pet;
    public Pet[] petPrefabList;

    private Vector3 targetPos = Vector3.zero;

    /// <summary>
    /// Set by StartGame; until then Update returns at once, so lane easing begins only after a run
    /// has started.
    /// </summary>
    private bool init;
    /// <summary>
    /// Power-up level from EVENT_POWERUP pickups, capped at 4. Each level adds 10% to normal-shot
    /// attack power in OnNPCHit, and the level is reset to 0 when the player takes damage.
    /// </summary>
    private int shotCount;
    /// <summary>
    /// These flags keep each timed event from starting again while it is already running; the event
    /// coroutines clear them when they finish.
    /// </summary>
    private bool bEventCoin;
    private bool bEventMagnetic;
    private bool bEventSuper;

    void Awake()
    {
        base.Awake();

        parts = GetComponentInChildren<PlayerParts>();
        buff = GetComponentInChildren<PlayerBuff>();
        skill = GetComponentInChildren<PlayerSkill>();

        // The player object and all its children start inactive.
        gameObject.SetActiveRecursively(false);
    }

    public void SetModel()
    {
        effect_Magnetic.Stop();
        damageEffect.gameObject.SetActiveRecursively(false);

        parts.PlayAnimRun();
        // Concatenating with "" turns the weapon slot number into the sprite animation name that
        // ChangeSword plays.
        parts.ChangeSword("" + PlayerData.curCharacter.slot_weapon);
        skill.Init();
        buff.Init();

        if (null != GameManager.instance)
        {
            // Stage 2 hides the shadow and every other stage shows it; nothing changes when no
            // GameManager exists.
            if (GameManager.instance.StageNum == 2)
            {
                SetVisibleShadow(false);
            }
            else
            {
                SetVisibleShadow(true);
            }
        }

        // Any pet from an earlier call is destroyed before the current pet is spawned, so repeated
        // calls don't stack pets.
        if (null != pet)
        {
            GameObject.DestroyImmediate(pet.gameObject);
        }

        MyPet myPet = PlayerData.petSystem.GetCurPet();

        if (myPet != null)
        {
            foreach (Pet petPrefab in PlayerData.instance.petsPrefab)
            {
                // The equipped pet's id selects which prefab to instantiate. With no equipped pet,
                // or no prefab with that id, no pet is spawned.
                if (myPet.id == petPrefab.petID)
                {
                    GameObject petObj = (GameObject)GameObject.Instantiate(petPrefab.gameObject);
                    this.pet = petObj.GetComponent<Pet>();
                    this.pet.Initialize(myPet, this);
                }
            }
        }
    }

    public void StartGame()
    {
        init = true;

        // CalcStat runs first so the stat_ fields are recalculated before they are copied into the
        // BattleUnit fields below.
        PlayerData.curCharacter.CalcStat();
        curHP = PlayerData.curCharacter.stat_maxHp;
        curSP = PlayerData.curCharacter.stat_maxSp;
        maxHP = PlayerData.curCharacter.stat_maxHp;

        con = PlayerData.curCharacter.stat_con;
        str = PlayerData.curCharacter.stat_str;
        lv = PlayerData.curCharacter.lv;
        attackSpeed = PlayerData.curCharacter.stat_attackSpeed;
        knockbackDist = PlayerData.curCharacter.stat_knockback;

        damageEffect.gameObject.SetActiveRecursively(false);
        // SetModel also re-initialises skills and buffs, which clears active buffs, and respawns
        // the pet that pet.OnStartGame relies on further down.
        SetModel();

        buff.OnStartGame();

        shotCount = 0;

        UI_PlayerInfo.instance.UpdateLv(PlayerData.curCharacter.lv);
        UI_PlayerInfo.instance.UpdatePlayItems();
        UI_PlayerInfo.instance.UpdateHP(PlayerData.curCharacter.stat_maxHp, PlayerData.curCharacter.stat_maxHp);
        UI_PlayerInfo.instance.UpdateSP(PlayerData.curCharacter.stat_maxSp, PlayerData.curCharacter.stat_maxSp);

        // Play item 0 starts the magnet with timeCheck false, so it lasts until a hit or death
        // stops it. It is started by name so that OnDamaged can stop it with StopCoroutine using
        // the same name.
        if (UI_DLG_StartGame.IsUse(0))
        {
            this.bEventMagnetic = true;
            StartCoroutine("_event_EventMagnetic", false);
        }

        // Play item 4 starts a super mode lasting 10 seconds plus the grow and shrink waits.
        if (UI_DLG_StartGame.IsUse(4))
        {
            this.bEventSuper = true;
            StartCoroutine(this._event_EventSuper(10.0f));
        }

        if (null != pet)
            pet.OnStartGame();

        StartCoroutine(attack());
    }

    /// <summary>
    /// Fires one shot per interval for as long as the coroutine runs; while gameSpeed is 0 or below
    /// it only polls once a second. The interval is the base attack speed minus the buff's
    /// reduction, so 1.0 − 0.2 gives a shot every 0.8 s.
    /// </summary>
    private IEnumerator attack()
    {
  		while (true)
 	    {
            if (GameManager.instance.gameSpeed <= 0f)
            {
                yield return new WaitForSeconds(1);
            }
            else
            {
                this.shot(Vector3.zero);
                if (gameCheat.CHEAT_SUPER_STATE)
                {
                    yield return new WaitForSeconds(0.01f);
                }
                else
                {
                    yield return new WaitForSeconds(attackSpeed - buff.attackSpeed);
                }
            }
        }
    }

    private void shot(Vector3 offsetPos)
    {
        // Play item 2 pins the power-up level at its maximum of 4 on every shot.
        if (UI_DLG_StartGame.IsUse(2))
        {
            this.shotCount = 4;
        }

        AudioController.Play("player_attack");

        GameObject p = getProjectile(shotCount);

        // The projectile is placed at projectileStartPos, moved by offsetPos, then detached so it
        // no longer follows the player.
        p.transform.parent = this.transform;
        p.transform.position = projectileStartPos.position;
        p.transform.Translate(offsetPos);
        p.transform.parent = null;

        p.GetComponent<PlayerProjectile>().createSprite();
        // The projectile id carries the power-up level at the moment of firing.
        p.GetComponent<PlayerProjectile>().id = this.shotCount;
        p.GetComponent<PlayerProjectile>().AttackStart(this, PlayerData.curCharacter.slot_weapon, 12);
    }

    public void StopGame()
    {
        StopAllCoroutines();
    }

    private void Update()
    {
        if (!init)
            return;

        // Arrow keys work only in the editor; elsewhere lane changes come from calls to MoveUp and
        // MoveDown.
        if (Application.isEditor)
        {
            if (Input.GetKeyDown(KeyCode.UpArrow)) { this.MoveUp(); }
            if (Input.GetKeyDown(KeyCode.DownArrow)) { this.MoveDown(); }
        }
        // A lerp factor of 0.3 closes 30% of the remaining gap each frame, so the player glides
        // into the lane instead of snapping to it.
        this.transform.position = Vector3.Lerp(this.transform.position, BGManager.instance.posList[this.posIndex].position, 0.3f);
    }

    public void MoveDown()
    {
        // The key press is reported to NPCGenerator before the pause and playing checks, so it is
        // sent even when the move itself is rejected.
        if (null != NPCGenerator.instance)
            NPCGenerator.instance.OnUseKeyPressed();

        if (GameManager.instance.gameSpeed <= 0f)
        {
            return;
        }

        if (!GameManager.instance.isPlaying)
            return;

        AudioController.Play("player_move");

        // posIndex indexes BGManager.posList. Clamping keeps it within 0..Length−1, so pressing
        // down in the last lane leaves the player there.
        posIndex++;
        posIndex = Mathf.Clamp(posIndex, 0, BGManager.instance.posList.Length-1);
    }

    public void MoveUp()
    {
        if (null != NPCGenerator.instance)
            NPCGenerator.instance.OnUseKeyPressed();

        if (GameManager.instance.gameSpeed <= 0f)
        {
            return;
        }

        if (!GameManager.instance.isPlaying)
            return;

        AudioController.Play("player_move");

        // Same clamp as in MoveDown: moving up from lane 0 stays at lane 0.
        posIndex--;
        posIndex = Mathf.Clamp(posIndex, 0, BGManager.instance.posList.Length-1);
    }

    public void UseSkill(int skillID)
    {
        // Skills cannot be used during super mode.
        if (bEventSuper)
            return;

        StartCoroutine(GameManager.player.skill.skillUse(skillID));
    }

    public void OnTriggerEnter(Collider col)
    {
        // Colliders are dispatched by tag; colliders with any other tag are ignored.
        if (col.gameObject.tag == "NPC")
        {
            OnCollision_NPC(col);
        }
        else if (col.gameObject.tag == "DROPITEM")
        {
            OnCollision_DROPITEM(col);
        }
        else if (col.gameObject.tag == "WARNING")
        {
            OnCollision_WARNING(col);
        }
    }

    public int get_DefensePower()
    {
        // Constitution from the character plus active buffs goes through BattleSystem, and the
        // buff's flat defense bonus is added afterwards.
        return BattleSystem.get_DefensePower(con + GameManager.player.buff.con) + GameManager.player.buff.addDefense;
    }

    public int get_AttackPower()
    {
        return BattleSystem.get_AttackPower(str + GameManager.player.buff.str, lv) + GameManager.player.buff.addDamage;
    }

    public void OnPetNPCHit(GameObject npcObj)
    {
        // Pet damage uses the pet's attack power but the player's level as the attacker level, and
        // it deals no knockback.
        int myAttackPower = pet.get_AttackPower();
        int targetDefensePower = npcObj.GetComponent<NPC>().get_DefensePower();

        int damage = BattleSystem.get_Damage(myAttackPower, this.lv, targetDefensePower, npcObj.GetComponent<NPC>().lv);

        Debug.Log("PET ATTACK : " + damage);

        NPC npc = npcObj.GetComponent<NPC>();
        // Type 1 NPCs take damage through NPC and type 10 through the BossNPC component; any other
        // type takes none.
        if (npc.npcData.type == 1)
        {
            npc.OnDamaged(damage, 0.0f, 0);
        }
        else if (npc.npcData.type == 10)
        {
            npcObj.GetComponent<BossNPC>().OnDamaged(damage, 0.0f, 0);
        }
    }

    /// <summary>
    /// Skill 0 means a normal shot, and a positive id adds that skill's bonus. An unknown or
    /// unlearned skill logs an error and deals no damage.
    /// </summary>
    public void OnNPCHit(GameObject npcObj, int skill)
    {
        int myAttackPower = get_AttackPower();

        if (skill > 0)
        {
            if (!DataManager.TABLE_SKILL.ContainsKey(skill))
            {
                Debug.LogError("OnNPCHit Error skill id " + skill);
                return;
            }

            if (!PlayerData.curCharacter.skillSystem.IsExist(skill.ToString()))
            {
                Debug.LogError("OnNPCHit Error skill is not exist id " + skill);
                return;
            }

            Skill playerSkill = PlayerData.curCharacter.skillSystem.GetSkill(skill.ToString());
            Data_SKILL tableData = DataManager.TABLE_SKILL[skill][playerSkill.lv];
            // The table row for the learned skill level adds its strength, fed through
            // BattleSystem together with the player's own strength, plus a flat damage bonus on
            // top of the base attack power.
            myAttackPower += BattleSystem.get_AttackPower(tableData.add_str + this.str, this.lv);
            myAttackPower += tableData.add_damage;
        }
        else
        {
            // Normal shots gain 10% per power-up level: a base of 200 with shotCount 3 becomes 200
            // + 60 = 260.
            myAttackPower += (int)(myAttackPower * (shotCount * 0.1f));
        }

        int defensePower = npcObj.GetComponent<NPC>().get_DefensePower();
        int damage = BattleSystem.get_Damage(myAttackPower, this.lv, defensePower, npcObj.GetComponent<NPC>().lv);

        Debug.Log("ATTACK : " + damage);

        NPC npc = npcObj.GetComponent<NPC>();
        // Knockback is the player's base knockback plus buff knockback, plus the skill's
        // add_knockback when skill data is found.
        float knockbackDist = GameManager.player.knockbackDist + GameManager.player.buff.knockback;

        Data_SKILL skillData = PlayerData.curCharacter.skillSystem.GetSkillData(skill);
        if (skillData != null)
            knockbackDist += skillData.add_knockback;

        if (npc.npcData.type == 1)
        {
            npc.OnDamaged(damage, knockbackDist, skill);
        }
        else if (npc.npcData.type == 10)
        {
            npcObj.GetComponent<BossNPC>().OnDamaged(damage, knockbackDist, skill);
        }
    }

    void OnCollision_NPC(Collider col)
    {
        NPC npcObj = col.gameObject.GetComponent<NPC>();

        // In super mode, touching an NPC damages it like a normal shot instead of hurting the
        // player. Otherwise only NPCs with attack_type 1 hurt on contact.
        if (bEventSuper)
        {
            OnNPCHit(npcObj.gameObject, 0);
        }
        else
        {
            if (npcObj.npcData.attack_type == 1)
                OnDamaged(npcObj);
        }
    }

    public void OnDamaged(NPC npcObj)
    {
        if (gameCheat.CHEAT_SUPER_STATE)
        {
            return;
        }

        // The power-up level is lost on any hit that gets past the cheat check, before super mode
        // is checked.
        shotCount = 0;

        if (bEventSuper)
            return;

        // A hit ends the magnet, including the run-long one from play item 0; stopping it by name
        // works because it was started by name.
        if (this.bEventMagnetic)
        {
            this.bEventMagnetic = false;
            StopCoroutine("_event_EventMagnetic");
            effect_Magnetic.Stop();
        }        

        int damagePower = npcObj.get_AttackPower();
        int defensePower = get_DefensePower();
        int damage = BattleSystem.get_Damage(damagePower, npcObj.lv, defensePower, this.lv);

        Debug.LogWarning("DAMAGE : " + damage);

        // On lethal damage, HP is clamped to 0 before OnDead runs, and OnDead may still revive the
        // player.
        curHP -= damage;

        if (curHP <= 0)
        {
            curHP = 0;
            OnDead();
        }
        else
        {
            GameManager.player.parts.PlayAnimDamaged();
            playDamageEffect(false);
        }

        UI_PlayerInfo.instance.UpdateHP(GameManager.player.curHP, PlayerData.curCharacter.stat_maxHp);
    }


    public void OnAddSP(int sp)
    {
        GameManager.player.curSP += sp;
        // SP is capped at the character's maximum. The skill slot UI is refreshed because casting
        // a skill is gated on current SP.
        GameManager.player.curSP = Mathf.Min(GameManager.player.curSP, PlayerData.curCharacter.stat_maxSp);

        UI_PlayerInfo.instance.UpdateSP(GameManager.player.curSP, PlayerData.curCharacter.stat_maxSp);
        UI_SkillSlotEvent.instance.UpdateState();
    }

    private void OnDead()
    {
        // Play item 3 is a one-time revive: it is consumed and HP is restored to the maximum.
        if (UI_DLG_StartGame.IsUse(3))
        {
            UI_DLG_StartGame.use_playItem[3] = false;
            UI_PlayerInfo.instance.UpdatePlayItems();

            curHP = PlayerData.curCharacter.stat_maxHp;
            UI_PlayerInfo.instance.UpdateHP(curHP, curHP);
        }
        else
        {
            // Stopping all coroutines also ends the event coroutines before they can reset their
            // flags and scale, so those are reset here by hand.
            ITweenUtils.RemoveAllTweening(this.gameObject, false);

            StopAllCoroutines();

            bEventSuper = false;
            bEventMagnetic = false;
            bEventCoin = false;
            transform.localScale = Vector3.one;

            effect_Magnetic.Stop();

            playDamageEffect(true);

            GameManager.player.parts.PlayAnimDead();
            GameManager.instance.StopGame();
        }
    }

    void OnCollision_WARNING(Collider col)
    {
        if (gameCheat.CHEAT_SUPER_STATE)
        {
            return;
        }

        // In super mode, warnings are destroyed. Otherwise play item 1 absorbs one warning, and
        // without it the run ends at once. This path sets HP to 0 and calls StopGame directly
        // rather than going through OnDead, so the play item 3 revive does not apply.
        if (bEventSuper)
        {
            col.GetComponent<WARNING>().OnDestroyed();
        }
        else
        {
            if (UI_DLG_StartGame.IsUse(1))
            {
                UI_DLG_StartGame.use_playItem[1] = false;
                UI_PlayerInfo.instance.UpdatePlayItems();
            }
            else
            {
                curHP = 0;
                playDamageEffect(true);
                GameManager.instance.StopGame();
            }
        }
    }

    public void OnCollision_DROPITEM(Collider col)
    {
        DropItem item = col.gameObject.GetComponent<DropItem>();
        // Every pickup counts as a drop item for the score, whatever its type.
        item.OnItemGet();
        PlayStatus.OnDropItemGet();

        AudioController.Play("player_itemget");
        
        if(item.dropItemType == DropItemGenerator.Type.Coin_10)
        {
            PlayStatus.OnMoneyGet(10);
        }
        else if (item.dropItemType == DropItemGenerator.Type.Coin_100)
        {
            PlayStatus.OnMoneyGet(100);
        }
        else if (item.dropItemType == DropItemGenerator.Type.EVENT_POWERUP)
        {
            // Each power-up raises the shot level by one, up to 4; pickups beyond that are
            // collected with no effect.
            if (shotCount < 4)
            {
                shotCount += 1;
            }
        }
        else if (item.dropItemType == DropItemGenerator.Type.EVENT_EventCoin)
        {
            // Picking up an event of a kind that is already running is ignored rather than
            // extending it.
            if (!this.bEventCoin)
            {
                this.bEventCoin = true;
                StartCoroutine("_event_EventCoin");
            }
        }
        else if (item.dropItemType == DropItemGenerator.Type.EVENT_Magnetic)
        {
            if (!this.bEventMagnetic)
            {
                this.bEventMagnetic = true;
                // Pickup magnets pass timeCheck true, so they last stat_event_magnetic seconds.
                StartCoroutine("_event_EventMagnetic", true);
            }
        }
        else if (item.dropItemType == DropItemGenerator.Type.EVENT_Super)
        {
            if (!this.bEventSuper)
            {
                this.bEventSuper = true;
                StartCoroutine(this._event_EventSuper(PlayerData.curCharacter.stat_event_super));
            }
        }
        else if (item.dropItemType == DropItemGenerator.Type.EVENT_ITEMBOX)
        {
            PlayStatus.OnItemBoxGet();
        }

    }

    /// <summary>
    /// Pauses NPC spawning, spawns 15 event coins and resumes spawning a second later. The flag is
    /// cleared only at the end, so a second shower can't overlap this one.
    /// </summary>
    private IEnumerator _event_EventCoin()
    {
        NPCGenerator.instance.PauseGenerator();
        DropItemGenerator.instance.CreateEventCoin(15);
        yield return new WaitForSeconds(1f);
        NPCGenerator.instance.ResumeGenerator();
        this.bEventCoin = false;
    }

    /// <summary>
    /// Every 0.1 s, attaches a SmoothMoveToTarget that pulls toward the player to each collider on
    /// the DROPITEM_COIN layer within 5 units. With timeCheck true the magnet ends after
    /// stat_event_magnetic seconds of real time, which ignores Time.timeScale; with false it runs
    /// until stopped.
    /// </summary>
    private IEnumerator _event_EventMagnetic(bool timeCheck)
    {
        float timeStart = Time.realtimeSinceStartup;
        float timeEnd = Time.realtimeSinceStartup + PlayerData.curCharacter.stat_event_magnetic;

        effect_Magnetic.Play();
        while (true)
        {
            if (timeCheck && (Time.realtimeSinceStartup > timeEnd))
            {
                break;
            }

            Collider[] cols = Physics.OverlapSphere(this.transform.position, 5f);
            foreach (Collider col in cols)
            {
                if(col.gameObject.layer != LayerMask.NameToLayer("DROPITEM_COIN"))
                    continue;

                // Coins that are already being pulled are skipped, so each coin gets only one
                // mover component.
                if (null != col.gameObject.GetComponent<SmoothMoveToTarget>())
                    continue;

                SmoothMoveToTarget smooth = col.gameObject.AddComponent<SmoothMoveToTarget>();
                smooth.target = this.transform;
                smooth.time = 0.1f;
            }

            yield return new WaitForSeconds(0.1f);
        }
        effect_Magnetic.Stop();

        this.bEventMagnetic = false;

    }

    /// <summary>
    /// Doubles the game speed scale and grows the player to twice its size, then waits 0.5 s plus
    /// duration. It then shrinks the player back over a further 1 s wait before restoring the speed
    /// scale and clearing the flag. It is started with an IEnumerator rather than by name, so only
    /// StopAllCoroutines can end it early.
    /// </summary>
    private IEnumerator _event_EventSuper(float duration)
    {
        float backupGameSpeed = GameManager.instance.gameSpeed;
        GameManager.instance.SetGameSpeedScale(2f);

        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(2f, 2f, 2f), "time", 0.3f, "easetype", iTween.EaseType.easeOutBounce));
        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(duration);

        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.6f, "easetype", iTween.EaseType.easeOutSine));
        yield return new WaitForSeconds(1f);

        GameManager.instance.SetGameSpeedScale(1f);
        bEventSuper = false;
    }

}
