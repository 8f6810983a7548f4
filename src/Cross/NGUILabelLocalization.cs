/*
 * Sets a UILabel's text to either the Japanese or the English string. It uses the MainManager
 * language setting when that instance exists, and defaultJp otherwise. In the editor, Awake looks
 * up an unassigned label and fills it, and inspector edits refresh it. In play mode it refreshes
 * on enable, and every frame when upDateFlag is set.
 */
using UnityEngine;

namespace Cross
{
	[ExecuteInEditMode]
	public class NGUILabelLocalization : MonoBehaviour
	{
		[SerializeField] private UILabel label;
		[SerializeField] private bool button;
		[SerializeField] private bool defaultJp;
		[SerializeField] private string jp = string.Empty;
		[SerializeField] private string us = string.Empty;
		[SerializeField] private bool upDateFlag;
	
		private void Awake ()
		{
			if (Application.isPlaying)
				return;
			if (label == null) {
				label = this.GetComponent<UILabel> ();
				this.Set ();
			}
		}
		
		private void OnEnable ()
		{
			if (!Application.isPlaying)
				return;
			this.Set ();
		}
		
		private void OnValidate ()
		{
			this.Set ();
		}
	
		private void Set ()
		{
			if (label == null)
				return;
			if (MainManager.instance != null) {
				// Literal backslash-n sequences typed in the inspector become real line breaks.
				label.text = !MainManager.instance.GetLanguageIsJapanese(button) ? us.Replace ("\\n", "\n") : jp.Replace ("\\n", "\n");
			} else {
				label.text = !defaultJp ? us.Replace ("\\n", "\n") : jp.Replace ("\\n", "\n");
			}
		}
		
		private void Update ()
		{	
			if (upDateFlag)
				Set ();
		}
	}
}
