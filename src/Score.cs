/*
 * Each frame halves the gap between workValue and currentValue, snapping when within one, and
 * shows the integer on numberLabel.
 */
using UnityEngine;

public class Score : MonoBehaviour
{
	public UILabel numberLabel;
	
	public int currentValue = 0;
	
	public float workValue = 0;

	void Start()
	{
	}

	void Update()
	{			
		workValue += ((currentValue - workValue) * 0.5f);
		
		if(currentValue-1 <= workValue){
			workValue = currentValue;
		}
			
		if(numberLabel != null)
			numberLabel.text = ((int)workValue).ToString();
	}
}
