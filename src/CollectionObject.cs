/*
 * Renders one slot each frame from itemId and itemNo: an owned slot (itemNo above 0) shows its
 * sprite in white with the count frame, and an unowned one shows a black silhouette and a question
 * mark, with no count frame or new label.
 */
using UnityEngine;

public class CollectionObject : MonoBehaviour {

    public UISprite sprite;
    public UISprite numFrame;
    public UISprite newLabel;
    public UILabel numLabel; 
    public UILabel question;
    public int itemId = 0;
    public int itemNo = 0;
	
	// Update is called once per frame
	void Update () {
        sprite.spriteName = "c_" + itemId;
        sprite.color = Color.white;
        numLabel.text = itemNo.ToString();

        if (itemNo <= 0)
        {
            sprite.color = Color.black;
            newLabel.gameObject.SetActive(false);
            question.gameObject.SetActive(true);
            numFrame.gameObject.SetActive(false);
        }
        else
        {
            question.gameObject.SetActive(false);
            numFrame.gameObject.SetActive(true);
        }
	}
}
