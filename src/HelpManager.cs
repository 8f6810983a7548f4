using UnityEngine;

/// <summary>
/// The help pages; HelpFlag is true while help is shown.
/// </summary>
public class HelpManager : MonoBehaviour {

	public bool HelpFlag;
}
