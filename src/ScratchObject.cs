using UnityEngine;

public class ScratchObject : MonoBehaviour
{
    public UISprite silver;
    public UISprite item;
    public int itemNo = 0;
    public ScratchManager manager;

    bool animation = false;
    float timer = 0;
    int spritenum = 2;

    void Start()
    {

    }

    void Update()
    {
        item.spriteName = "collection_" + itemNo;
        // Frames s_seal_2 to s_seal_7 advance every 0.1 s, then the cover fades by 0.1 alpha per
        // frame.
        if (animation)
        {
            timer += Time.deltaTime;
            if (timer > 0.1f)
            {
                spritenum++;
                timer = 0;
            }



            if (spritenum <= 7)
            {
                silver.spriteName = "s_seal_" + spritenum;
            }
            else
            {
                silver.alpha -= 0.1f;
                if (silver.alpha <= 0)
                {
                    // Frame index is reset so the next scratch, once the grid is shown again,
                    // replays from the start; GetItem runs once per completed fade.
                    spritenum = 2;
                    animation = false;
                    manager.GetItem(itemNo);
                }
            }
        }
        else
        {
            silver.spriteName = "s_seal_1";
        }
    }

    void OnClick()
    {
        // A card whose cover has faded out is scratched already; showing the grid again covers it.
        if (silver.alpha <= 0)
        {
            return;
        }
        animation = true;
    }
}
