using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;
using DG.Tweening;

/// <summary>
/// On the floating message prefabs: despawns itself back into its pool after a moment.
/// </summary>
public class AutoDespawn : MonoBehaviour {
    SpawnPool pool;

    void OnDisable()
    {
        // A pool's DespawnAll may hide it early; nothing pending may touch the next spawn.
        CancelInvoke("Hide");
        transform.DOKill();
    }

    public void AutoHide(SpawnPool pool)
    {
        this.pool = pool;
        Invoke("Hide", 1f);
    }

    public void AutoHideMove(SpawnPool pool, string text, bool isShowTitle)
    {
        this.pool = pool;
        transform.Find("Text").GetComponent<Text>().text = text;
        transform.Find("Title").gameObject.SetActive(isShowTitle);
        transform.DOLocalMoveY(transform.localPosition.y + 1f, 1f).OnComplete(Hide);
    }

    void Hide()
    {
        if (gameObject.activeSelf)
        {
            pool.Despawn(transform);
        }
    }
}
