/*
 * Pet unit that follows the player, shoots on a timer and can fly to nearby coins. Initialize must
 * run before OnStartGame, because it aims the follow mover at the player's petPosition and loads
 * the table data that OnStartGame and its coroutines read. OnStartGame restarts two loops that end
 * once the game stops playing. The attack loop shoots every attackSpeed seconds, and the
 * gettingItem loop swaps the follow mover for a temporary one aimed at a coin. OnTriggerEnter
 * restores following when a drop item is touched and hands the collider to the player.
 */
using UnityEngine;
using System.Collections;

using SmoothMoves;

public class Pet : BattleUnit
{
    public int petID;
    protected bool init = false;



    MyPet petInfo;
    public Data_PET petData;
    public Data_PET_STAT petStatData;

    public BoneAnimation petAnimation;

    /// <summary>
    /// Added at runtime by gettingItem and destroyed after each pull. A non-null value means a pull
    /// toward a coin is in progress.
    /// </summary>
    SmoothMoveToTarget smoothMoveDropItem;
    SmoothMoveToTarget smoothMovePlayer;

    void Awake()
    {

        base.Awake();

        smoothMovePlayer = GetComponent<SmoothMoveToTarget>();
    }

    public virtual void Initialize(MyPet _petInfo , Player _player )
    {
        if (_petInfo == null)
        {
            Debug.LogError("Pet Initialize ERROR : Pet Data NULL");
            return;
        }


        
        gameObject.GetComponent<SmoothMoveToTarget>().target = _player.petPosition;

        // A mismatch is only logged, and data is still loaded for _petInfo.id.
        if (petID != _petInfo.id)
        {
            Debug.LogError("Pet Initialize ERROR : Pet ID Not match");
        }

        init = true;
        petInfo = _petInfo;
        petData = DataManager.TABLE_PET[_petInfo.id];
        petStatData = DataManager.TABLE_PET_STAT[_petInfo.id][petInfo.lv];


        str = petStatData.str;


        projectileStartPos = petAnimation.GetBoneTransform("projectileStartPos");



    }

    public void OnStartGame()
    {
        // Stops the loops from a previous start so that each loop runs only once.
        StopAllCoroutines();


        if( 0 < petStatData.attackSpeed )
        {
            StartCoroutine(attack());
        }

        if(0 < petData.special_itemGetting)
        {
            StartCoroutine(gettingItem(petData.special_itemGetting) );
        }
    }

    IEnumerator attack()
    {
        while (true)
        {
            if (GameManager.instance.isPlaying == false)
            {
                break;
            }

            shot(Vector3.zero);

            yield return new WaitForSeconds(petStatData.attackSpeed);
        }


        yield break;

    }

    IEnumerator gettingItem(float checkTime)
    {
        while (true)
        {
            if (GameManager.instance.isPlaying == false)
            {
                break;
            }

            if ( GameManager.instance.gameSpeed <= 0)
            {
                yield return new WaitForSeconds(1.0f);
                continue;
            }

            if (null != smoothMoveDropItem)
            {
                yield return new WaitForSeconds(1.0f);
                continue;
            }


            // A candidate must be on the DROPITEM_COIN layer, have no mover of its own and be a 10
            // or 100 coin. The first match is taken.
            Collider[] cols = Physics.OverlapSphere(transform.position, 10.0f);
            foreach (Collider col in cols)
            {
                if( col.gameObject.layer != LayerMask.NameToLayer("DROPITEM_COIN"))
                {
                    continue;
                }

                if( col.gameObject.GetComponent<SmoothMoveToTarget>() )
                {
                    continue;
                }
                DropItem dropItem = col.gameObject.GetComponent<DropItem>();
                if( dropItem.dropItemType != DropItemGenerator.Type.Coin_10 &&
                    dropItem.dropItemType != DropItemGenerator.Type.Coin_100 )
                {
                    continue;
                }

                smoothMoveDropItem = gameObject.AddComponent<SmoothMoveToTarget>();
                smoothMoveDropItem.target = col.transform;
                smoothMoveDropItem.time = 0.05f;

                // The follow mover is disabled so it does not pull against the coin mover.
                smoothMovePlayer.enabled = false;
                break;
            }

            // After checkTime seconds, following is restored and the coin mover removed, even if
            // the coin was not reached.
            yield return new WaitForSeconds(checkTime);
            smoothMovePlayer.enabled = true;
            Destroy(smoothMoveDropItem);
        }


        yield break;

    }

    void shot(Vector3 offsetPos)
    {
        GameObject projectileObj = getProjectile(0);
        // Detached so it moves in world space from the projectileStartPos bone. PetProjectile then
        // moves it along +x until it has covered 20 units or 3 seconds have passed.
        projectileObj.transform.parent = null;
        projectileObj.transform.position = projectileStartPos.position;
        projectileObj.transform.Translate(offsetPos);
        projectileObj.GetComponent<PetProjectile>().AttackStart(this, 0, 20.0f);
    }

    void Update()
    {
        if (init == false)
        {
            return;
        }

    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "DROPITEM")
        {
            smoothMovePlayer.enabled = true;
            Destroy(smoothMoveDropItem);

            GameManager.player.OnCollision_DROPITEM(col);

        }
    }

}
