/*
 * Runs the enemies of a run. While spawning is on and no boss fight runs, a Monster comes from
 * GameManage.enemyPool every spawnInterval seconds, spawnDistance ahead of the hero. Each frame
 * every tracked enemy moves toward him, loses hp while IsInLight holds, and either dies or ends
 * the run on reaching him. StartGame turns spawning on, CreateBoss adds the boss, and
 * ClearAllMonster turns spawning off and despawns. The enemies list is the state these methods
 * share.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns the ghosts and the boss from GameManage.enemyPool, floats them towards the hero and
/// hurts them while they stand in his light. IsInLight is the one light test, ItemManage uses it too.
/// </summary>
public class EnemyManage : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so the most recently awakened EnemyManage is the one Instance returns.
    /// </summary>
    private static EnemyManage _instance;

    [Header("Tuning")]
    public float spawnInterval = 2f;
    public float spawnDistance = 14f;
    public float monsterSpeed = 1f;
    public float bossDistance = 6f;
    public float bossSpeed = 0.15f;
    public int bossHpTimes = 10;

    class Enemy
    {
        public Transform body;
        public Animator anim;
        public float hp;
        public bool isBoss;
    }

    /// <summary>
    /// Holds only enemies spawned here; Update drops any whose object was deactivated elsewhere.
    /// </summary>
    List<Enemy> enemies = new List<Enemy>();
    HeroController hero;
    bool isSpawn;
    float spawnTime;

    public static EnemyManage Instance {
        get {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    void Update()
    {
        if (GlobalVariable.isGameOver || GetHero() == null)
        {
            return;
        }

        float dt = Time.deltaTime;
        Vector3 heroPos = hero.transform.position;
        // The countdown advances only while spawning is on and no boss fight runs; with
        // spawnInterval 2 at 1/30 s frames, a Monster comes about every 60 frames.
        if (isSpawn && !GlobalVariable.isBossFight && (spawnTime -= dt) <= 0)
        {
            spawnTime = spawnInterval;
            Spawn("Monster", new Vector3(heroPos.x + Random.Range(-2f, 2f), heroPos.y, heroPos.z + spawnDistance), GlobalVariable.currentGameLevel, false);
        }

        // Walking backwards keeps the indices of unvisited entries valid after RemoveAt.
        for (int i = enemies.Count - 1; i >= 0; i--)
        {
            Enemy e = enemies[i];
            // Despawned by someone else (GameManage.GameInit).
            if (!e.body.gameObject.activeSelf)
            {
                enemies.RemoveAt(i);
                continue;
            }

            Vector3 p = e.body.position;
            // Moves in the XZ plane straight at the hero, y unchanged: a Monster 14 ahead at speed
            // 1 reaches the 0.5 limit in about 13.5 s, a boss 6 ahead at 0.15 in about 37 s.
            p += new Vector3(heroPos.x - p.x, 0, heroPos.z - p.z).normalized * (e.isBoss ? bossSpeed : monsterSpeed) * dt;
            e.body.position = p;
            if (p.z <= heroPos.z + 0.5f)
            {
                // GameOver clears the list and sets isGameOver, so stop here.
                GameManage.Instance.HeroDead();
                return;
            }

            bool lit = IsInLight(p);
            e.anim.SetBool("Hit", lit);
            // Hp drains per second of light: a level-3 Monster (hp 3) under damage level 2 dies
            // after 1.5 s, a level-3 boss (hp 30) after 15 s.
            if (lit && (e.hp -= GlobalVariable.player.playerDamageLevel * dt) <= 0)
            {
                enemies.RemoveAt(i);
                Kill(e, p);
            }
        }
    }

    public void StartGame()
    {
        isSpawn = true;
        spawnTime = spawnInterval;
    }

    public void CreateBoss()
    {
        // The camera tween that calls this may finish after the run has ended.
        if (GlobalVariable.isGameOver || !GlobalVariable.isBossFight || GetHero() == null)
        {
            return;
        }

        Vector3 heroPos = hero.transform.position;
        Spawn("Boss", new Vector3(heroPos.x, heroPos.y, heroPos.z + bossDistance), GlobalVariable.currentGameLevel * bossHpTimes, true);
    }

    public void ClearAllMonster(bool includeBoss)
    {
        // Spawning stops even when the boss is kept; inactive bodies are skipped so nothing is
        // despawned twice.
        isSpawn = false;
        for (int i = enemies.Count - 1; i >= 0; i--)
        {
            if (enemies[i].isBoss && !includeBoss)
            {
                continue;
            }

            if (enemies[i].body.gameObject.activeSelf)
            {
                GameManage.Instance.enemyPool.Despawn(enemies[i].body);
            }
            enemies.RemoveAt(i);
        }
    }

    public void StopAllMonsterHitAnim()
    {
        foreach (Enemy e in enemies)
        {
            e.anim.SetBool("Hit", false);
        }
    }

    /// <summary>
    /// The light is a rectangle in front of the hero, turned with him: localScale.x wide and
    /// localScale.y long.
    /// </summary>
    public bool IsInLight(Vector3 p)
    {
        if (GetHero() == null || !hero.attack_light.activeInHierarchy)
        {
            return false;
        }

        // Moves the point into the hero's frame, x across and z forward: with scale (2, 6), local
        // (0.8, 0, 5) is inside and (1.2, 0, 5) outside.
        Vector3 local = Quaternion.Inverse(hero.transform.rotation) * (p - hero.transform.position);
        Vector3 size = hero.attack_light.transform.localScale;
        return Mathf.Abs(local.x) <= size.x / 2 && local.z >= 0 && local.z <= size.y;
    }

    HeroController GetHero()
    {
        if (hero == null)
        {
            // A destroyed hero compares equal to null in Unity, so the next call finds the new
            // one.
            hero = FindObjectOfType<HeroController>();
        }
        return hero;
    }

    void Spawn(string name, Vector3 pos, float hp, bool isBoss)
    {
        Transform t = GameManage.Instance.enemyPool.Spawn(name, pos, Quaternion.Euler(0, 180, 0));
        // The pool may hand back a transform that is still recorded, so any old record for it is
        // dropped first.
        enemies.RemoveAll(x => x.body == t);
        enemies.Add(new Enemy { body = t, anim = t.GetComponent<Animator>(), hp = hp, isBoss = isBoss });
    }

    void Kill(Enemy e, Vector3 pos)
    {
        e.anim.SetBool("Hit", false);
        GameManage.Instance.enemyPool.Despawn(e.body);
        if (e.isBoss)
        {
            GlobalVariable.achievement.achievement_boss++;
        }
        else
        {
            GlobalVariable.achievement.achievement_kill++;
        }
        GameManage.Instance.CheckAchievement(e.isBoss ? 1 : 0);
        GameDataManger.SetAchievement();

        if (e.isBoss)
        {
            GameManage.Instance.BossFightOver();
        }
        else
        {
            // Random.Range(0, 100) gives 0 to 99, so crit chance is playerCritLevel times 2
            // percent: level 5 gives 10%.
            GameManage.Instance.MonsterDead(pos, Random.Range(0, 100) < GlobalVariable.player.playerCritLevel * 2);
        }
    }
}
