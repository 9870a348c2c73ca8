using UnityEngine;

/// <summary>
/// A roof enemy. It is smashed when the leader's trigger reaches it, or by a bullet or a runner with a
/// power-up on: the kill counts, every enemyNeededToBeKilledToGetNewHero kills bring the new-hero
/// screen, and it goes back to the pool. An enemy left behind the view goes back to the pool too.
/// </summary>
public class TG_EnemyController : MonoBehaviour
{
    public bool canHit = true;

    protected virtual void Update()
    {
        if (Camera.main.WorldToViewportPoint(transform.position).x < -0.2f)
        {
            TG_ObjectPooler.instance.SaveGameObject(gameObject);
        }
    }

    public virtual void Reset()
    {
        canHit = true;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && canHit)
        {
            GotHit();
            canHit = false;
            TG_SoundManager.instance.PlayPunchSound();
        }
    }

    public void GotHit()
    {
        TG_Statistic statistic = TG_Statistic.instance;
        statistic.enemyKilledCurrent++;
        statistic.enemyKilledTotal++;
        statistic.enemyKilledCountToGetNewHero++;

        TG_StaticVars.instance.PlayPunchParticleSystem(transform.position);
        TG_ObjectPooler.instance.SaveGameObject(gameObject);

        // A full party keeps counting; the next kill after a place frees up brings the new hero.
        if (statistic.enemyKilledCountToGetNewHero >= statistic.enemyNeededToBeKilledToGetNewHero
            && TG_PlayerManager.instance.allPlayers.Count < TG_PlayerManager.instance.maxHeroes)
        {
            ShowNewHeroJoins();
        }
    }

    /// <summary>
    /// Picks the joining hero and shows it, paused as the extra-life screen is. The screen's button
    /// calls TG_StaticVars.CreateNewHero and ResumeTime.
    /// </summary>
    void ShowNewHeroJoins()
    {
        TG_PlayerManager.instance.CalculateEnemyNeededToBeKilledToGetNewHero();
        TG_PlayerManager.instance.PickRandomCostume();

        TG_NewHeroJoins newHeroJoins = TG_StaticVars.instance.newHeroJoinsUI;
        newHeroJoins.ChangeHero();
        TG_StaticVars.instance.PauseTime();
        newHeroJoins.uiAnimation.FadeIn();
        TG_SoundManager.instance.PlayPowerUpSound();
    }
}
