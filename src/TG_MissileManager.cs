/*
 * A singleton that schedules missile attacks once the current distance reaches
 * startSpawningMissileAfterDist. From then on, each cycle waits delayMissileSpawn seconds and
 * shows a pooled warning sign. After delayMissileShow more seconds it returns the sign to the pool
 * and places a missile just off the right edge of the screen at the player's height. Timing only
 * advances while the game is started, the player is alive and no tutorial is on. Pausing leaves
 * both counters where they are.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TG_MissileManager : MonoBehaviour
{
    public static TG_MissileManager instance;
    public GameObject prefabMissile;
    public GameObject prefabSign;

    float timeCounterMissileShow;
    float timeCounterMissileSpawn;

    public bool startMissileCountDown;
    bool signCreated;
    GameObject currentSign;
    Camera cam;

    /// <summary>
    /// A newer instance destroys the previous component, not its GameObject, and takes its place.
    /// </summary>
    void Awake()
    {
        if (instance != null)
        {
            Destroy (instance);
        }
        instance = this;
    }

    void Update()
    {
        if (TG_Statistic.instance != null && TG_StaticVars.instance != null)
        {
            if (TG_StaticVars.instance.gameStarted)
            {
                if (TG_PlayerManager.instance.mainCharControl != null && !TG_PlayerManager.instance.mainCharControl.dead)
                {
                    if (!TG_StaticVars.instance.tutorialOn)
                    {
                        if (TG_Statistic.instance.distanceCurrent >= TG_StaticVars.instance.startSpawningMissileAfterDist)
                        {
                            // Once set, this flag is never cleared here, so later cycles keep
                            // running even if the distance condition changes.
                            startMissileCountDown = true;
                        }

                        if (startMissileCountDown)
                        {
                            if (!signCreated)
                            {
                                // The spawn timer only runs while no sign is up, so signs and
                                // missiles alternate one at a time.
                                timeCounterMissileSpawn += Time.deltaTime;
                                if (timeCounterMissileSpawn >= TG_StaticVars.instance.delayMissileSpawn)
                                {
                                    timeCounterMissileSpawn = 0;

                                    CreateSign();
                                }
                            }

                            if (signCreated)
                            {
                                timeCounterMissileShow += Time.deltaTime;

                                // The sign's animator switches to "shoot" during the last 0.5 s.
                                // Example: with delayMissileShow 3 it switches at 2.5 s and stays
                                // set until the missile fires at 3 s.
                                if (TG_StaticVars.instance.delayMissileShow - timeCounterMissileShow <= 0.5f)
                                {
                                    if (currentSign != null)
                                    {
                                        if (currentSign.GetComponent<Animator>() != null)
                                        {
                                            currentSign.GetComponent<Animator>().SetBool("shoot", true);
                                        }
                                    }
                                }
                                if (timeCounterMissileShow >= TG_StaticVars.instance.delayMissileShow)
                                {
                                    timeCounterMissileShow = 0;

                                    CreateMissile();

                                    signCreated = false;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    public void CreateSign()
    {
        // Objects are pooled by name. Resetting the name after Instantiate keeps a new clone under
        // the same key that GetGameObject is asked for.
        string name = prefabSign.name;
        GameObject go = TG_ObjectPooler.instance.GetGameObject(name);

        if (go == null)
        {
            go = Instantiate(prefabSign);
        }

        go.name = name;
        go.GetComponent<Animator>().SetBool("shoot", false);
        currentSign = go;

        // The show timer restarts for each new sign, so the warning always lasts the full
        // delayMissileShow.
        timeCounterMissileShow = 0;
        signCreated = true;
    }

    public void CreateMissile()
    {
        string name = prefabMissile.name;
        GameObject go = TG_ObjectPooler.instance.GetGameObject(name);
        if (go == null)
        {
            go = Instantiate(prefabMissile);
        }
        go.name = name;
        go.GetComponent<TG_Missile>().Reset();

        if (currentSign != null)
        {
            TG_ObjectPooler.instance.SaveGameObject(currentSign);
        }

        if (cam == null)
        {
            cam = Camera.main;
        }
        
        if (TG_PlayerManager.instance.mainCharControl != null)
        {
            Vector3 playerPos = TG_PlayerManager.instance.mainCharControl.transform.position;
            Vector3 playerViewportPos = cam.WorldToViewportPoint(playerPos);
            // A viewport x of 1.1 is 10% past the right edge. The player's viewport y and depth
            // keep the missile level with the player before the fixed offsets.
            Vector3 missilePos = cam.ViewportToWorldPoint(new Vector3(1.1f, playerViewportPos.y, playerViewportPos.z));

            missilePos.y += 1.3f;
            missilePos.z = -3;
            go.transform.position = missilePos;

            TG_SoundManager.instance.PlayMissileSound();
        }
    }
}
