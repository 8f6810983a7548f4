/*
 * Shows a combo effect whose sprite depends on the combo count. TweenEffect finds the effectLevel
 * band holding the count, which needs the list sorted by rising combo. It then sets that band's
 * sprite and scales the object from near zero to full size over TIME with iTween. When the scale
 * finishes, FinishScale turns on the TweenColor, which then runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Effect : MonoBehaviour 
{

    //色を変えて出すエフェクトのテーブル
    public List<EffectLevel> effectLevel;
    public const float TIME = 0.3f;
    public const float DELAY = 0.3f;
    public UISprite sprite;
    public TweenColor color;

    public void TweenEffect(int combo)
    {
        if (effectLevel == null)
        {
            return;
        }

        // Counts below the first threshold play nothing.
        if (effectLevel[0].combo > combo)
        {
            return;
        }

        if (sprite == null)
        {
            return;

        }

        for (int i = 0; i < effectLevel.Count - 1; i++)
        {
            if (effectLevel[i] != null && effectLevel[i + 1] != null)
            {
                // Band i runs from its own threshold up to the next one: with thresholds 10, 20,
                // 30, a combo of 25 picks the sprite for 20.
                if (effectLevel[i].combo <= combo && combo < effectLevel[i + 1].combo || i == effectLevel.Count - 2 && effectLevel[i + 1].combo <= combo)
                {
                    if (sprite != null)
                    { 
                        // The colour tween is rewound and held off while the object grows; the
                        // iTween oncomplete message FinishScale turns it back on.
                        color.ResetToBeginning();
                        color.enabled = false;
                        // チェンジ
                        sprite.spriteName = effectLevel[i].spriteName;
                        sprite.alpha = 1.0f;
                        // iTween
                        gameObject.transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
                        // 大きくしながら消す
                        Hashtable hashtable = new Hashtable();
                        hashtable.Add("x", 1);
                        hashtable.Add("y", 1);
                        hashtable.Add("z", 1);
                        hashtable.Add("time", TIME);
                        hashtable.Add("islocal", true);
                        hashtable.Add("oncomplete", "FinishScale");
                        iTween.ScaleTo(gameObject, hashtable);
                    }
                    return;
                }
            }
        }
    }
    void FinishScale()
    {
        if (color != null)
        {
            color.enabled = true;
        }
    }

    [System.Serializable]
    public class EffectLevel
    {
        // コンボ数
        public int combo;
        public string spriteName;
    }
}
