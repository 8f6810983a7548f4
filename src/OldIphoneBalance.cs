/*
 * Only holds a Y value, a position and a pedestal object.
 */
using UnityEngine;

public class OldIphoneBalance : MonoBehaviour
{
	public float balancePosY;
	public Vector3 newPosition;
	//標準のiPhone用台座
	public GameObject iPhoneBalanceObject;
}
