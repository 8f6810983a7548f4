using UnityEngine;

/// <summary>
/// The stage select header. diamondDummy holds the jewels provisionally taken by ticked items.
/// </summary>
public class Header : MonoBehaviour {

	public int diamondDummy;
}
