/*
 * Gives a map background its atlas and sprite name from bgNo. Numbers below 9 use the first atlas
 * and the rest use the second, so two atlases are needed from 9 up.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageSelectMapBg : MonoBehaviour 
{
    public int bgNo = 0;
    public string bgName = "";
    public UISprite sprite = null;
    public List<UIAtlas> mapAtlasList = new List<UIAtlas>();
    private static int SpriteChangeNum = 9;

    /// <summary>
    /// 背景切り替えの場合使用する
    /// </summary>
    public void SetSprite()
    {
        if (mapAtlasList.Count > 0)
        {
            if (bgNo < SpriteChangeNum)
            {
                sprite.atlas = mapAtlasList[0];
            }
            else
            {
                sprite.atlas = mapAtlasList[1];
            }

            // The name cycles bgName plus 1 to 4. For example, bgNo 10 gives 10 % 4 + 1 = 3.
            sprite.spriteName = bgName + (bgNo % 4 + 1);
        }
    }
}
