/*
 * Holds one static, writable UnityEngine.Rect instance shared by every caller.
 */
using UnityEngine;

namespace ObveZa.Basic
{
	public static class Rect
	{
		public static UnityEngine.Rect temporary = new UnityEngine.Rect();
	}

}
