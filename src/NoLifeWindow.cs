using UnityEngine;

/// <summary>
/// The dialog shown when no life is left.
/// </summary>
public class NoLifeWindow : MonoBehaviour {

	public static bool NoLifeFlag;

	public MessageWindow noLifeWindow;
}
