using UnityEngine;

/// <summary>
/// Holds the labels for one ranking row: player, rank, score and country.
/// </summary>
public class RankingIndex : MonoBehaviour {
	
	public UILabel playerName;
	public UILabel rank;
	public UILabel date;
	public UILabel point;
	public UILabel stage;
	public UILabel country;
	public UISprite countrySprite;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}




}
