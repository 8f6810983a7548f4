/*
 * Declares a delegate type that takes no arguments and returns a string.
 */
using UnityEngine;
	
namespace ObveZa.MonoBehaviour.Profiler
{			
	internal delegate string DrawScreen();
}
