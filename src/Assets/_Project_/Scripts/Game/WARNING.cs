/*
 * Runs one pooled hazard in two phases. Initialize starts a timeout that flashes a caution sprite
 * for 1.5 to 3 seconds while Update eases the hazard toward the player's lane. It then switches to
 * a straight leftward flight. The hazard returns itself to NPCGenerator once past the scroll end,
 * or 0.3 seconds after OnDestroyed knocks it upward.
 */
using UnityEngine;
using System.Collections;

public class WARNING : MonoBehaviour
{
    public int objPoolID;

    public PackedSprite cautionSprite;

    /// <summary>
    /// Phase flags. chase holds during the warning and go during flight; both false means it is
    /// idle or dying.
    /// </summary>
    bool go  = false;
    bool chase = false;


    public float moveSpeed = 30.0f;

    public void Initialize()
    {
        chase = true;
        go = false;
        StartCoroutine(timeout());
    }

    IEnumerator timeout()
    {
        AudioController.Play("warning");

        cautionSprite.gameObject.SetActiveRecursively(true);
        cautionSprite.renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);

        iTween.FadeTo(cautionSprite.gameObject, iTween.Hash("alpha", 0, "time", 1, "looptype", iTween.LoopType.pingPong));


        yield return new WaitForSeconds(Random.Range(1.5f, 3.0f));


        cautionSprite.gameObject.SetActiveRecursively(false);

        go = true;
        chase = false;

        AudioController.Play("meteo_shot");

    }

    void Update()
    {

        if (true == chase)
        {


            Vector3 targetPos = new Vector3(transform.position.x, GameManager.player.transform.position.y, GameManager.player.transform.position.z);

            // Moves 0.4% of the remaining gap each frame without deltaTime, so tracking speed
            // depends on frame rate.
            transform.position = Vector3.Lerp(transform.position , targetPos,  0.004f);

        }
        else if (true == go)
        {




            Vector3 pos = transform.position;
            pos.x -= Time.deltaTime * moveSpeed * GameManager.instance.gameSpeed;

            transform.position = pos;


            if (pos.x < GameManager.instance.scrollEndPosition)
            {
                go = false;
                NPCGenerator.instance.OnWARNINGDestroy(this);
                return;
            }
        }
    }


    public void OnDestroyed()
    {
        // Only a flying hazard reacts. Clearing go first makes later calls return early here and
        // stops Update from also returning it to the pool.
        if (false == go)
        {
            return;
        }

        go = false;
        iTween.MoveAdd(gameObject, new Vector3(0, 10, 0), 0.3f);
        StartCoroutine(dead());
    }

    IEnumerator dead()
    {
        yield return new WaitForSeconds(0.3f);
        NPCGenerator.instance.OnWARNINGDestroy(this);
    }
}
