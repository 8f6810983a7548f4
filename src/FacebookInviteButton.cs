/*
 * A friend entry in an invite list, with a check mark, a name label and a picture. Start hides the
 * check mark. A click asks the owning manager whether the toggle is allowed. InitFriendIcon
 * fetches the friend's large picture by user id and hands it to SetFriendIcon, which fits it into
 * a square icon.
 */
using UnityEngine;
using Cross;

public class FacebookInviteButton : MonoBehaviour {

	public FacebookInviteManager facebookInviteManager;
	public Renderer friendIcon;
	public UILabel friendName;
	public UISprite checkSprite;

	public UISprite dummySprite;

	public int  score;
	
	public string userId;

	// Use this for initialization
	void Start () {
		if (checkSprite != null) {
			checkSprite.gameObject.SetActive(false);
		}
	}
	
	void OnClick () {
		// The current checked state goes to the manager, and the mark flips only when the manager
		// returns true, so a refusal leaves it unchanged.
		if(facebookInviteManager.SetDecision (this,checkSprite.gameObject.activeSelf))
		{
			checkSprite.gameObject.SetActive(!checkSprite.gameObject.activeSelf);
		}
	}
	
	public void InitFriendIcon()
	{
		FacebookManager.GetPicture(userId,FacebookManager.PictureType.large,
                                   
                       //成功コールバック
                                   ((str,fbr)=>{
                                      // Only a success callback is given, so a failed fetch leaves
                                      // the icon as it is.
                                      SetFriendIcon(fbr.Texture);
                                   }));
	}
	
	public void SetFriendIcon(Texture2D texture)
	{
		// The icon is skipped once its material already has a texture, so a later picture never
		// replaces the first.
		if(texture == null || friendIcon == null || friendIcon.material == null || friendIcon.material.mainTexture != null)
			return;
		
		float size = 99.99f;
		
		float heigh = 0;
		float width = 0;
		
		// The longer side gets size and the shorter side is scaled to keep the ratio; a 200x100
		// texture gives 99.99 by 49.995.
		if(texture.width > texture.height)
		{
			heigh = size * texture.height / texture.width;
			
			friendIcon.transform.localScale = new Vector3(
				size,
				heigh ,
				friendIcon.transform.localScale.z);
			// Both branches give the dummy sprite the same square, because (int)99.99 truncates to
			// 99.
			dummySprite.SetDimensions((int)size,(int)size);
		}
		else
		{
			width = size * texture.width / texture.height;
			
			friendIcon.transform.localScale = new Vector3(
				width,
				size,
				friendIcon.transform.localScale.z);
			
			dummySprite.SetDimensions((int)size,(int)size);
			
		}
		
		friendIcon.GetComponent<Renderer>().material.mainTexture = texture;
		friendIcon.gameObject.SetActive(true);
		
	}
}
