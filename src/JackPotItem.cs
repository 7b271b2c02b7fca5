/*
 * Each frame, once this Text rises to y 200, snaps it back to y -300 and tells the Settlement four
 * parents up.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

public class JackPotItem : MonoBehaviour
{
    public Text text;
    void Start()
    {
        // Replaces any Inspector-assigned Text with this object's own.
        text = GetComponent<Text>();

    }
    void Update()
    {
        if (text.rectTransform.anchoredPosition.y >= 200f)
        {
            text.rectTransform.anchoredPosition = new Vector2(0, -300f);
            transform.parent.parent.parent.parent.GetComponent<Settlement>().JackPotCon();
        }
    }
}
