/*
 * Spawns enemies and warning hazards in waves from pattern tables and recycles them through pools
 * keyed by NPC id and warning index. Awake builds the pools from the prefab arrays. StartGenerator
 * resets difficulty and starts two coroutines. startGenerator repeatedly picks a random pattern
 * tree for the current difficulty and stage category and spawns its five pattern slots.
 * timeEventWarning, from difficulty 5 on, drops a warning on the player after ten seconds without
 * OnUseKeyPressed. Passing a tree's distance either spawns its boss or raises difficulty through
 * Difficult_UP. Spawned objects come back through OnNPCDestroy and OnWARNINGDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NPCGenerator : MonoBehaviour
{
    public static NPCGenerator instance;



    /// <summary>
    /// While true, startGenerator skips its distance check, so no second boss spawns and difficulty
    /// doesn't rise. Difficult_UP clears it only when a tree exists for the next difficulty.
    /// </summary>
    public bool bossMode = false;

    private int generateCount = 0;


    public GameObject[] npcList;
    public GameObject[] bossNpcList;

    public GameObject[] warningList;
    InstanciatePool[] objPool_WARNING;

    /// <summary>
    /// Normal and boss prefabs share this dictionary keyed by npcID, so ids must be unique across
    /// both lists; Dictionary.Add throws on a duplicate.
    /// </summary>
    private Dictionary<int, InstanciatePool> objPool_NPC = new Dictionary<int, InstanciatePool>();

    private bool pause = false;


    public Data_PATTERN_TREE curTree;
    public float regenPosition = 10.0f;

    private int difficulty = 1;
    private int stageCategoryID = -1;

    /// <summary>
    /// Seconds left before an idle warning. timeEventWarning counts it down once per second, and
    /// OnUseKeyPressed resets it to 10.
    /// </summary>
    private float inputEventWarningTimer = 10.0f;


    #region property

    /// <summary>
    /// Static so other scripts can read the current tree's speed without a reference. It returns 1
    /// before Awake or before the first tree is chosen.
    /// </summary>
    public static 
        float gameSpeed
    {
        get
        {
            if( null == instance || null == instance.curTree )
            {
                return 1.0f;
            }
            return instance.curTree.gameSpeed;
        }
    }

    public int diff
    {
        get { return difficulty; }
    }
    #endregion

    #region Instanciate

    /// <summary>
    /// Returns null for an id with no pool, so callers skip that spawn.
    /// </summary>
    GameObject pop_NPC(int poolID)
    {
        if (objPool_NPC == null)
        {
            return null;
        }

        if (objPool_NPC.ContainsKey(poolID) == false )
        {
            return null;
        }

        return objPool_NPC[poolID].Instanciate();
    }



    GameObject pop_WARNING(int poolID)
    {
        if (objPool_WARNING == null)
        {
            return null;
        }

        if (objPool_WARNING.Length <= poolID)
        {
            return null;
        }

        return objPool_WARNING[poolID].Instanciate();
    }

    /// <summary>
    /// Assumes the id was registered in Awake, since there is no key check here as there is in the
    /// pop methods.
    /// </summary>
    void push_NPC(GameObject obj, int poolID)
    {
        objPool_NPC[poolID].Destroy(obj);
    }

    void push_WARNING(GameObject obj, int poolID)
    {
        objPool_WARNING[poolID].Destroy(obj);
    }
    #endregion

    void Awake()
    {

        instance = this;


        if (npcList.Length > 0)
        {
            foreach (GameObject obj in npcList)
            {
                int id = obj.GetComponent<NPC>().npcID;

                objPool_NPC.Add(id, new InstanciatePool());
                objPool_NPC[id].prefabObject = obj;
                objPool_NPC[id].Reserve(5);

            }
        }

        if (bossNpcList.Length > 0)
        {
            foreach (GameObject obj in bossNpcList)
            {
                int id = obj.GetComponent<BossNPC>().npcID;

                objPool_NPC.Add(id, new InstanciatePool());
                objPool_NPC[id].prefabObject = obj;
                objPool_NPC[id].Reserve(5);

            }
        }



        if (0 < warningList.Length)
        {
            objPool_WARNING = new InstanciatePool[warningList.Length];
            int index = 0;
            foreach (GameObject obj in warningList)
            {
                // Stamps the array index on the prefab so objPoolID matches the slot that
                // OnWARNINGDestroy pushes the object back into.
                obj.GetComponent<WARNING>().objPoolID = index;

                objPool_WARNING[index] = new InstanciatePool();
                objPool_WARNING[index].prefabObject = obj;
                objPool_WARNING[index].Reserve(5);
                index++;
            }
        }
    }

    /// <summary>
    /// Stops both coroutines before starting fresh ones, so calling it again restarts the run
    /// rather than adding a second spawning loop.
    /// </summary>
    public void StartGenerator( int _stageCategoryID )
    {
        pause = false;
        difficulty = 1;
        stageCategoryID = _stageCategoryID;

        StopAllCoroutines();

        StartCoroutine(startGenerator());

		StartCoroutine(timeEventWarning());
    }

    public void PauseGenerator()
    {
        pause = true;
    }

    public void ResumeGenerator()
    {
        pause = false;
    }

    public void DestroyAll()
    {
        foreach (InstanciatePool pool in objPool_NPC.Values)
        {
            pool.DestoryAll();
        }

        foreach (InstanciatePool pool in objPool_WARNING)
        {
            pool.DestoryAll();
        }

        StopAllCoroutines();

    }

    /// <summary>
    /// Unlike DestroyAll, it clears every pooled object but leaves the coroutines running, so
    /// spawning continues.
    /// </summary>
    public void AllKill()
    {
        foreach (InstanciatePool pool in objPool_NPC.Values)
        {
            pool.DestoryAll();
        }

        foreach (InstanciatePool pool in objPool_WARNING)
        {
            pool.DestoryAll();
        }
    }

    /// <summary>
    /// when boss npc killed , call Difficult_UP
    /// so set bossMode = false
    /// </summary>
    public void Difficult_UP()
    {
        // Uses RandomPatternTree as a probe. If no tree exists for the next difficulty, difficulty
        // and bossMode stay as they are. The background tint then follows difficulty: white below
        // 5, bluish from 5 to 9, reddish from 10.
        if( instance.RandomPatternTree( difficulty + 1 ) != null )
        {
            bossMode = false;
            difficulty++;
        }

        if( difficulty < 5 )
        {
            BGManager.instance.ChangeColor(Color.white);
        }
        else if( difficulty < 10 )
        {
            BGManager.instance.ChangeColor(new Color(0.5f, 0.5f, 1.0f, 1.0f));
        }
        else
        {
            BGManager.instance.ChangeColor(new Color(1.0f, 0.5f, 0.5f, 1.0f));
        }
        
    }

    public void OnUseKeyPressed()
    {
        inputEventWarningTimer = 10.0f;
    }

    IEnumerator timeEventWarning()
    {
        while(true)
        {
            // Below difficulty 5 it only rechecks every 10 s. From 5 on it ticks each second, so
            // 10 ticks without a key press place warning type 0 at the player's position.
            if (diff < 5)
            {
                yield return new WaitForSeconds(10.0f);
                continue;
            }

            inputEventWarningTimer -= 1.0f;
            if( inputEventWarningTimer <= 0.0f )
            {
                createWARNING_OBJ(0, GameManager.player.transform.position);
                inputEventWarningTimer = 10.0f;
            }

            yield return new WaitForSeconds(1.0f);

        }

    }

    IEnumerator startGenerator()
    {
        bossMode = false;

        while (true)
        {

            // Draws a new random tree each pass, so consecutive waves can differ at the same
            // difficulty. A null tree ends the loop and spawning stops for good.
            curTree = RandomPatternTree(difficulty);


            if (null == curTree)
            {
                Debug.LogError("NPCGenerator : Error : curTree is null ");
                break;
            }


            // E.g. with tree distance 500 and travelled distance 520, a tree with bossNpc > 0
            // spawns its boss; otherwise difficulty rises at once.
            if (false == bossMode &&
                PlayStatus.distance.GetFloat() > curTree.distance)
            {
                if (0 < curTree.bossNpc)
                {
                    bossMode = true;
                    createBossNPC(curTree);
                }
                else
                {
                    bossMode = false;
                    Difficult_UP();
                }
            }



            yield return new WaitForSeconds(1.0f);



            // Walks the tree's five pattern slots and skips ids missing from the table. While
            // paused, t doesn't advance, so the wave resumes at the same slot.
            int t = 0;
            while (t < 5)
            {
                if (true == pause)
                {
                    yield return new WaitForSeconds(0.1f);
                    continue;
                }

                if (false == DataManager.TABLE_PATTERN.ContainsKey(curTree.patt_id[t]))
                {
                    t++;
                    continue;
                }

                Data_PATTERN pattern = DataManager.TABLE_PATTERN[curTree.patt_id[t]];


                createNPC(pattern);
                createWARNING(pattern);
                // Waits while gameSpeed is exactly zero so the delay below never divides by zero.
                // E.g. tree_delay 2 at gameSpeed 2 waits 1 s.
                if (0 >= GameManager.instance.gameSpeed )
                {
                    while ( GameManager.instance.gameSpeed == 0)
                    {
                        yield return new WaitForSeconds(1.0f);
                    }
                }
                yield return new WaitForSeconds(curTree.tree_delay / GameManager.instance.gameSpeed );

                generateCount++;
                t++;
            }
        }
    }

    /// <summary>
    /// Picks uniformly among trees matching both the given difficulty and the stageCategoryID set
    /// by StartGenerator, since Random.Range excludes its int maximum. Returns null when none
    /// match.
    /// </summary>
    Data_PATTERN_TREE RandomPatternTree(int difficulty)
    {
        List<Data_PATTERN_TREE> lst = new List<Data_PATTERN_TREE>();

        foreach (Data_PATTERN_TREE ptree in DataManager.TABLE_PATTERN_TREE.Values)
        {
            if (difficulty == ptree.diff_id && stageCategoryID == ptree.stageCategoryId )
            {
                lst.Add(ptree);
            }
        }

        if (lst.Count == 0)
        {
            return null;
        }

        return lst[UnityEngine.Random.Range(0, lst.Count)];
    }

    /// <summary>
    /// The boss always spawns at regenPosition in lane 2 of BGManager.posList; its position is set
    /// after Initialize.
    /// </summary>
    void createBossNPC(Data_PATTERN_TREE pattern_tree)
    {

        if (false == DataManager.TABLE_NPC.ContainsKey(pattern_tree.bossNpc))
        {
            return;
        }


        GameObject sobj = pop_NPC(pattern_tree.bossNpc);
        if (null == sobj)
        {
            return;
        }
        BossNPC boss = sobj.GetComponent<BossNPC>();



        boss.Initialize(DataManager.TABLE_NPC[pattern_tree.bossNpc]);


        sobj.transform.position = new Vector3(regenPosition,
            BGManager.instance.posList[2].position.y,
            BGManager.instance.posList[2].position.z
        );

    }

    void createNPC(Data_PATTERN pattern)
    {
        // Slot p maps to lane p in BGManager.posList. Ids of 0 or less mean an empty lane.
        for (int p = 0; p < 5; p++)
        {
            if (pattern.npc[p] <= 0 )
            {
                continue;
            }

            if (false == DataManager.TABLE_NPC.ContainsKey(pattern.npc[p]))
            {
                continue;
            }

            GameObject sobj = pop_NPC(pattern.npc[p]);
            if (null == sobj)
            {
                continue;
            }

            NPC nsc = sobj.GetComponent<NPC>();
            nsc.Initialize(DataManager.TABLE_NPC[pattern.npc[p]]);

            sobj.transform.position = new Vector3(regenPosition,
                BGManager.instance.posList[p].position.y,
                BGManager.instance.posList[p].position.z);

        }
    }

    void createWARNING(Data_PATTERN pattern)
    {
        for (int p = 0; p < 5; p++)
        {
            if (pattern.warning[p] <= 0)
            {
                continue;
            }


            // Warning values are 1-based with 0 meaning none, so value 1 uses warning pool 0.
            createWARNING_OBJ(pattern.warning[p] - 1 , BGManager.instance.posList[p].position);


        }
    }

    void createWARNING_OBJ(int type, Vector3 pos )
    {
        GameObject sobj = pop_WARNING(type);

        if (null == sobj)
        {
            return;
        }
        WARNING wsc = sobj.GetComponent<WARNING>();

        wsc.Initialize();


        // Only y and z come from pos; x is regenPosition, as it is for spawned NPCs.
        sobj.transform.position = new Vector3(regenPosition,
            pos.y,
            pos.z);
    }

    /// <summary>
    /// Returns the object to the pool keyed by its own npcID, the same key Awake registered.
    /// </summary>
    public void OnNPCDestroy(NPC npc)
    {
        push_NPC(npc.gameObject, npc.npcID);
    }

    public void OnWARNINGDestroy(WARNING warning)
    {
        push_WARNING(warning.gameObject, warning.objPoolID);
    }
}
