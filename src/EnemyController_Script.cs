using System;
using UnityEngine;

/// <summary>
/// An enemy. The enemy and its body and head colliders each carry this script; on the colliders,
/// enemy points at the enemy's own script, so a hit on either collider reaches the same enemy.
/// Three body hits or one head hit kill it, once: the whole enemy goes and the kill is counted in
/// both game modes. While it lives it fires at the player every fireInterval seconds.
/// </summary>
[Serializable]
public class EnemyController_Script : MonoBehaviour
{
    public EnemyController_Script enemy;
    public int bodyHitsToDie = 3;
    public int headHitsToDie = 1;
    public float fireInterval = 5f;

    private int bodyHealthCounter;
    private int headHealthCounter;
    private bool isDead;
    private float nextFire;

    public virtual void Start()
    {
        nextFire = Time.time + fireInterval;
    }

    public virtual void Update()
    {
        // Only the enemy itself fires, not its colliders. Each shot takes 10 from the player.
        if (enemy != null || Time.time < nextFire)
            return;

        nextFire = Time.time + fireInterval;
        PlayerController_Script.playerHealtBarWidht -= 10;
    }

    public virtual void IncreaseEnemyBodyHealthCounter()
    {
        if (enemy != null)
            enemy.IncreaseEnemyBodyHealthCounter();
        else if (++bodyHealthCounter >= bodyHitsToDie)
            die();
    }

    public virtual void IncreaseEnemyHeadHealthCounter()
    {
        if (enemy != null)
            enemy.IncreaseEnemyHeadHealthCounter();
        else if (++headHealthCounter >= headHitsToDie)
            die();
    }

    private void die()
    {
        if (isDead)
            return;

        isDead = true;
        Destroy(gameObject);
        GamePlayController_Script.enemyCounter--;
        GamePlaySSController_Script.enemyCounter--;
        GamePlaySSController_Script.killsCounter++;
    }
}
