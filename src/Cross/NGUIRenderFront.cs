/*
 * Keeps the renderer's shared material on the RenderQueue value, reapplying it each frame it
 * differs.
 */
using UnityEngine;

namespace Cross
{
	public class NGUIRenderFront : MonoBehaviour
	{
		[SerializeField] private Renderer _renderer;
		public int RenderQueue = 10000;
		
		private void OnEnable ()
		{
			if (_renderer == null)
				_renderer = GetComponent<Renderer> ();
		}
		
		private void Update ()
		{
			if (_renderer == null || _renderer.sharedMaterial == null) {
				return;	
			}

			if (_renderer.sharedMaterial.renderQueue != RenderQueue) {
				// This edits the shared material, so every renderer using that material is
				// affected.
				_renderer.sharedMaterial.renderQueue = RenderQueue;
			}
		}
	}
}
