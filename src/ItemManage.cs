/*
 * Tracks every object it takes from the item pool in one list and moves them itself each frame
 * while a run is on. A Create call registers the pooled transform with a kind, and Update scrolls
 * it and counts how long the light from EnemyManage has touched it. Update then either collects
 * the object or drops it once it falls behind the hero. Collection raises the saved achievement
 * counters and hands the reward to GameManage, and each removal of a sprite tells GameManage that
 * its sprite slot is free again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns the items and markers from GameManage.itemPool and scrolls them towards the hero as the
/// distance grows (a metre is 1/4 unit, 2 m/s). Sprite, rune and box pay out once lit long enough.
/// </summary>
public class ItemManage : MonoBehaviour {
    private static ItemManage _instance;

    [Header("Tuning")]
    public float scrollSpeed = 0.5f;
    public float spriteSpeed = 1.5f;
    public float spriteDistance = 4f;
    public float itemDistance = 12f;

    // Kinds: 0 sprite, 1 rune, 2 box, 3 marker.
    class Item
    {
        public Transform body;
        public int kind;
        public float litTime;
    }

    List<Item> items = new List<Item>();

    public static ItemManage Instance {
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
        if (GlobalVariable.isGameOver)
        {
            return;
        }

        float dt = Time.deltaTime;
        Vector3 heroPos = GameManage.Instance.GetHeroPosition();
        // Walks backwards so that Remove's RemoveAt never shifts an item that has not been visited
        // yet.
        for (int i = items.Count - 1; i >= 0; i--)
        {
            Item it = items[i];
            // Despawned by GameManage.GameInit: a sprite still has to free its slot.
            if (!it.body.gameObject.activeSelf)
            {
                Remove(i, false);
                continue;
            }

            Vector3 p = it.body.position;
            // During a boss fight nothing scrolls, though a sprite keeps drifting sideways.
            if (!GlobalVariable.isBossFight)
            {
                p.z -= scrollSpeed * dt;
            }
            if (it.kind == 0)
            {
                p.x += spriteSpeed * dt;
            }
            it.body.position = p;

            // Markers (kind 3) are never collected. Because of the short-circuit, litTime grows
            // only in frames where the item is lit, and it is never reset, so separate lit spells
            // add up: a sprite needs 0.3 s in total, a rune or box 0.5 s.
            if (it.kind < 3 && EnemyManage.Instance.IsInLight(p) && (it.litTime += dt) >= (it.kind == 0 ? 0.3f : 0.5f))
            {
                Collect(it.kind, p);
                Remove(i, true);
            }
            else if (p.z < heroPos.z - 2 || (it.kind == 0 && p.x > heroPos.x + 4))
            {
                // Dropped once it is 2 units behind the hero or, for a sprite, 4 units to its
                // right. A sprite starts 4 units to the left, so at 1.5 units/s it has about 5.3 s
                // to be lit.
                Remove(i, true);
            }
        }
    }

    public void CreateSprite()
    {
        Vector3 heroPos = GameManage.Instance.GetHeroPosition();
        Spawn("Sprite", heroPos + new Vector3(-4, 0, spriteDistance), 0);
    }

    public void CreateRuneItem()
    {
        Spawn("Rune", GameManage.Instance.GetHeroPosition() + new Vector3(0, 0, itemDistance), 1);
    }

    public void CreateBox()
    {
        // Called from a camera tween that may finish after the run has ended.
        if (!GlobalVariable.isGameOver)
        {
            Spawn("Box", GameManage.Instance.GetHeroPosition() + new Vector3(0, 0, itemDistance), 2);
        }
    }

    public void CreateBestLine(float z)
    {
        Spawn("BestLine", Marker(z), 3);
    }

    public void CreateCheckPoint(float z)
    {
        Spawn("CheckPoint", Marker(z), 3);
    }

    public void CreateDeadLine()
    {
        Spawn("DeadLine", GameManage.Instance.GetHeroPosition(), 3);
    }

    Vector3 Marker(float z)
    {
        Vector3 heroPos = GameManage.Instance.GetHeroPosition();
        return new Vector3(heroPos.x, heroPos.y, z);
    }

    void Spawn(string name, Vector3 pos, int kind)
    {
        Transform t = GameManage.Instance.itemPool.Spawn(name, pos, Quaternion.identity);
        // Drops any entry that already holds the returned transform, so one object is never
        // tracked twice.
        items.RemoveAll(x => x.body == t);
        items.Add(new Item { body = t, kind = kind });
    }

    void Remove(int i, bool despawn)
    {
        Item it = items[i];
        items.RemoveAt(i);
        if (despawn)
        {
            GameManage.Instance.itemPool.Despawn(it.body);
        }
        if (it.kind == 0)
        {
            // Runs whichever way a sprite leaves the list: collected, lost or found inactive.
            GameManage.Instance.ResetItemSpriteStatus();
        }
    }

    void Collect(int kind, Vector3 p)
    {
        if (kind == 0)
        {
            GlobalVariable.achievement.achievement_sprite++;
        }
        else if (kind == 1)
        {
            GlobalVariable.achievement.achievement_rune++;
        }
        else
        {
            GlobalVariable.achievement.achievement_box++;
        }
        GameManage.Instance.CheckAchievement(kind == 0 ? 5 : kind == 1 ? 3 : 2);
        // The counters are saved on every pick-up, after the achievement check.
        GameDataManger.SetAchievement();

        if (kind > 0)
        {
            GameManage.Instance.ItemDead(p, true, kind == 2);
        }
        else if (Random.Range(0, 2) == 0)
        {
            // A sprite gives one of two buffs at even odds: Random.Range with int bounds returns 0
            // or 1.
            GameManage.Instance.ActiveSuperLight();
            GameManage.Instance.ShowGameStatusTips("SUPER LIGHT", Color.yellow);
        }
        else
        {
            GameManage.Instance.ActiveCoinsReward();
            GameManage.Instance.ShowGameStatusTips("COINS FEAST", new Color(1f, 0.8f, 0f));
        }
    }
}
