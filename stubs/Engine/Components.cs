// Stand-in for the Unity engine's built-in components and assets: Camera, Renderer, Material, Texture, ParticleSystem, Animator, AudioSource, Collider (not the real engine).
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		[SerializeField] float m_OrthographicSize = 5f;
		[SerializeField] Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.objects)
					if (g.tag == "MainCamera" && g.activeInHierarchy)
						foreach (Component c in g.components)
							if (c is Camera cam && cam.enabled) return cam;
				return null;
			}
		}

		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public Rect rect { get { return m_Rect; } set { m_Rect = value; } }
		public Rect pixelRect { get { return new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, m_Rect.width * Screen.width, m_Rect.height * Screen.height); } }
		public float aspect { get { Rect p = pixelRect; return p.height == 0f ? 1f : p.width / p.height; } }

		// Orthographic mapping; the camera's rotation is ignored.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect p = pixelRect;
			Vector3 c = transform.position;
			return new Vector3(
				c.x + ((position.x - p.x) / p.width * 2f - 1f) * m_OrthographicSize * aspect,
				c.y + ((position.y - p.y) / p.height * 2f - 1f) * m_OrthographicSize,
				c.z + position.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			Vector3 c = transform.position;
			return new Vector3(
				p.x + ((position.x - c.x) / (m_OrthographicSize * aspect) + 1f) / 2f * p.width,
				p.y + ((position.y - c.y) / m_OrthographicSize + 1f) / 2f * p.height,
				position.z - c.z);
		}
	}

	public class Texture : Object
	{
		[SerializeField] int m_Width, m_Height;
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		public Material() { }
		/// <summary>
		/// Here the copy takes only the name, render queue, main texture and color. Unity's copy
		/// constructor also takes the shader and every other property of the source.
		/// </summary>
		public Material(Material source) { if ((object)source != null) { name = source.name; renderQueue = source.renderQueue; mainTexture = source.mainTexture; color = source.color; } }

		public int renderQueue { get; set; } = 2000;
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class Renderer : Component
	{
		[SerializeField] Material m_Material;
		bool ownMaterial;

		public Material sharedMaterial { get { return m_Material; } set { m_Material = value; } }
		/// <summary>This renderer's own material: the shared one is copied on first use.</summary>
		public Material material
		{
			get
			{
				if (!ownMaterial || (object)m_Material == null)
				{
					// The copy here keeps the shared material's name. Unity adds " (Instance)" to
					// the name of the material it makes for the renderer.
					m_Material = (object)m_Material != null ? new Material(m_Material) : new Material();
					ownMaterial = true;
				}
				return m_Material;
			}
			set { m_Material = value; ownMaterial = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public class BoxCollider : Collider { }

	public class ParticleSystem : Component
	{
		[SerializeField] float m_StartLifetime = 5f;
		public float duration = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		bool playing;
		float elapsed;

		public float startLifetime { get { return m_StartLifetime; } set { m_StartLifetime = value; } }
		/// <summary>Seconds since Play (wraps with duration when looping).</summary>
		public float time { get { return elapsed; } }
		public bool isPlaying { get { return playing; } }

		public void Play() { if (!playing) elapsed = 0f; playing = true; }
		/// <summary>
		/// Clear does nothing in this stub. In Unity it removes every particle the system has
		/// emitted.
		/// </summary>
		public void Clear() { }

		internal override void Enabled() { if (playOnAwake) Play(); }
		internal override void Tick(float deltaTime)
		{
			if (!playing) return;
			elapsed += deltaTime;
			if (loop) { if (duration > 0f && elapsed >= duration) elapsed %= duration; }
			else if (elapsed >= duration + m_StartLifetime) { elapsed = duration; playing = false; }
		}
	}

	public class RuntimeAnimatorController : Object { }

	public struct AnimatorStateInfo
	{
		internal float stateTime, stateLength;
		public float normalizedTime { get { return stateLength > 0f ? stateTime / stateLength : 0f; } }
	}

	public class Animator : Behaviour
	{
		[SerializeField] RuntimeAnimatorController m_Controller;
		/// <summary>Length in seconds of every state (no clips here): normalizedTime reaches 1 after it.</summary>
		public float stateLength = 1f;
		public float speed = 1f;
		float stateTime;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set { m_Controller = value; stateTime = 0f; }
		}

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		/// <summary>
		/// The state name and layer are ignored, so every state shares one clock. Playing any state
		/// restarts that clock at normalizedTime times stateLength.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime) { stateTime = normalizedTime * stateLength; }

		/// <summary>
		/// layerIndex is ignored, so every layer reports the same state time.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { stateTime = stateTime, stateLength = stateLength };
		}

		internal override void Enabled() { stateTime = 0f; }
		internal override void Tick(float deltaTime) { stateTime += deltaTime * speed; }
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		[SerializeField] float m_Volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		bool playing;
		float delay, elapsed;

		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		/// <summary>True from Play until Stop, or until a non-looping clip's length has run.</summary>
		public bool isPlaying { get { return playing; } }

		public void Play() { playing = true; delay = 0f; elapsed = 0f; }
		public void PlayDelayed(float delay) { Play(); this.delay = delay; }
		public void Stop() { playing = false; elapsed = 0f; }

		internal override void Enabled() { if (playOnAwake && (object)clip != null) Play(); }
		internal override void Tick(float deltaTime)
		{
			if (!playing) return;
			if (delay > 0f) { delay -= deltaTime; return; }
			elapsed += deltaTime * Math.Abs(pitch);
			if ((object)clip != null && clip.length > 0f && elapsed >= clip.length)
			{
				if (loop) elapsed %= clip.length;
				else Stop();
			}
		}
	}
}
