using UnityEngine;

/// <summary>
/// A coin. Touching the leader takes it; with checkByDistance (the trails laid for a flight) it is
/// taken once the leader comes within pickDistance. With coinSave it flies to the drone (to the leader
/// when no drone is out) and is taken on arrival, as TG_Letter does. A taken coin counts into the run,
/// the wallet and the lifetime total, twice or three times with the coin items, and goes back to the
/// pool; so does a coin left behind the view.
/// </summary>
public class TG_Coin : MonoBehaviour
{
    public float speed = 30f;
    public float pickDistance = 3f;

    public bool checkByDistance;
    public bool coinSave;

    private Transform targetDrone;

    public void Reset()
    {
        checkByDistance = false;
        coinSave = false;
        targetDrone = null;
    }

    void Update()
    {
        TG_CharacterController leader = TG_PlayerManager.instance.mainCharControl;
        if (leader == null)
        {
            return;
        }

        if (coinSave)
        {
            transform.SetParent(TG_StaticVars.instance.ObjectParent.transform, true);
            if (targetDrone == null)
            {
                targetDrone = leader.droneOn ? leader.drone.transform : leader.transform;
            }

            Vector3 target = targetDrone.position;
            float distance = Vector2.Distance(transform.position, target);
            if (distance <= 1)
            {
                coinSave = false;
                GetCoin();
            }
            else
            {
                Vector3 direction = target - transform.position;
                direction.Normalize();
                Vector3 pos = transform.position;
                float step = speed * Time.deltaTime;
                if (step > distance)
                {
                    step = distance;
                }
                pos.x += direction.x * step;
                pos.y += direction.y * step;
                transform.position = pos;
            }
        }
        else if (checkByDistance && Vector2.Distance(transform.position, leader.transform.position) <= pickDistance)
        {
            GetCoin();
        }
        else if (Camera.main.WorldToViewportPoint(transform.position).x < -0.2f)
        {
            TG_ObjectPooler.instance.SaveGameObject(gameObject);
        }
    }

    public void GetCoin()
    {
        int value = 1;
        if (TG_HqManager.instance.itemShopManager.CheckEquipStatus("Triple Coin"))
        {
            value = 3;
        }
        else if (TG_HqManager.instance.itemShopManager.CheckEquipStatus("Double Coins"))
        {
            value = 2;
        }
        TG_Statistic.instance.coinCurrent += value;
        TG_Statistic.instance.coinWallet += value;
        TG_Statistic.instance.coinTotal += value;
        TG_SoundManager.instance.PlayCoinSound();

        TG_ObjectPooler.instance.SaveGameObject(gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (!coinSave)
            {
                GetCoin();
            }
        }
        else if (other.tag == "Drone")
        {
            targetDrone = other.transform;
            coinSave = true;
        }
    }
}
