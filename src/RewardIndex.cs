using UnityEngine;

public class RewardIndex : MonoBehaviour
{
	/// <summary>
	/// Labels for one reward list entry; the ints below hold its data.
	/// </summary>
	public UILabel	getCountLabel;
	public UILabel	getRankLabel;
	public UILabel	itemNameLabel;

	//アイコン
	public UISprite	icon;


	//リストインデックス
	public int id;

	//プレゼントタイプ
	public int presentType;

	//presentId	報酬
	public int presentId;
	
	//element_volume
	public int elementVolume;


	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
