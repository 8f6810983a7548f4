/*
 * Shows a 3 by 3 grid of scratch cards. On the first enable it clones the template card nine
 * times, giving each a random item from 1 to 40. On later enables it only makes every silver cover
 * opaque again, so the cards keep their items. GetItem records the revealed item, shows the new
 * label from the save call's result and opens the get window.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScratchManager : MonoBehaviour {

    public List<ScratchObject> scratchList = new List<ScratchObject>();
    public ScratchObject scratchBase;
    public MessageWindow getWindow;
    public MessageWindow errorWindow;
    public UISprite getItem;
    public GameObject newLabel;

    int columnSpacing = 128;
    int rowSpacing = 130;

    void Start()
    {

    }

    void Update()
    {
        
    }
    
    void OnEnable()
    {
        // Fewer than nine cards means the grid has not been built yet.
        if (scratchList.Count < 9)
        {
            //スクラッチ生成
            for (int i = 0; i < 3; i++)
            {
                for (int n = 0; n < 3; n++)
                {
                    ScratchObject scratch = Instantiate(scratchBase.gameObject).GetComponent<ScratchObject>();
                    scratch.transform.parent = scratchBase.transform.parent;
                    scratch.transform.localScale = scratchBase.transform.localScale;
                    // Columns step 128 to the right and rows 130 down: row 1, column 2 sits at the
                    // template plus 256 and minus 130.
                    scratch.transform.localPosition = new Vector3(scratchBase.transform.localPosition.x + n * columnSpacing, scratchBase.transform.localPosition.y - i * rowSpacing, 1.0f);
                    scratch.itemNo = Random.Range(1, 41);
                    scratchList.Add(scratch);
                }
            }
            scratchBase.gameObject.SetActive(false);
        }
        else
        {
            for (int i = 0; i < scratchList.Count; i++)
            {
                scratchList[i].silver.alpha = 1.0f;
            }
        }
    }

    public void GetItem(int itemNo)
    {
        newLabel.SetActive(SaveData.instance.oRMAccess.UpdateCollection(itemNo));

        getItem.spriteName = "collection_" + itemNo;
        getWindow.Open();
    }
}
