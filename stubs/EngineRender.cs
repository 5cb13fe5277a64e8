// Stand-in for the engine (Unity): renderers, materials, sprites, particles, animator, audio and the UI
// components, written from the game's callers. Nothing is drawn; audio prints what it plays.
using System;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		/// <summary>
		/// Only the "_Color" property is stored and any other property name is ignored in this
		/// stub, unlike Unity, which keeps a colour for each named property.
		/// </summary>
		public void SetColor(string propertyName, Color value) { if (propertyName == "_Color") color = value; }
	}

	/// <summary>Art is missing: every sprite is a blank one world unit square.</summary>
	public class Sprite : Object
	{
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(1, 1, 0)); } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		Material[] mats = { new Material() };
		/// <summary>
		/// Reading material hands back the stored instance as it is, unlike Unity, which copies a
		/// shared material for this renderer the first time it is read.
		/// </summary>
		public Material material { get { return mats[0]; } set { mats[0] = value; } }
		public Material[] materials { get { return mats; } set { mats = value; } }
		/// <summary>Enabled, active and inside the main camera's view.</summary>
		public bool isVisible {
			get { Camera cam = Camera.main; return enabled && gameObject.activeInHierarchy && cam != null && cam.Sees(transform.position); }
		}
		internal override Component CloneComponent()
		{
			var r = (Renderer)MemberwiseClone();
			r.mats = Array.ConvertAll(mats, m => new Material { color = m.color, name = m.name });
			return r;
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite = new Sprite();
		public Color color = Color.white;
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }

	/// <summary>Plays for its duration; with playOnAwake it starts by itself.</summary>
	public class ParticleSystem : Component
	{
		public float duration = 1f;
		public bool playOnAwake = true;
		bool autoStarted, playing;
		float startTime;

		public bool isPlaying { get { return playing && gameObject.activeInHierarchy && Time.time - startTime < duration; } }
		public void Play() { playing = true; autoStarted = true; startTime = Time.time; }
		internal override void Tick()
		{
			if (!autoStarted && playOnAwake) Play();
			autoStarted = true;
		}
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
	}

	public class AudioClip : Object
	{
		public float length = 2f;
	}

	/// <summary>Prints what it plays.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		bool playing;
		float startTime;

		public bool isPlaying { get { return playing && (loop || clip == null || Time.time - startTime < clip.length); } }
		public void Play()
		{
			playing = true;
			startTime = Time.time;
			Console.WriteLine("[audio] play " + (clip == null ? "nothing" : clip.name) + (loop ? " (loop)" : ""));
		}
		public void Stop()
		{
			if (playing) Console.WriteLine("[audio] stop " + (clip == null ? "nothing" : clip.name));
			playing = false;
		}
		public void PlayOneShot(AudioClip effect) { Console.WriteLine("[audio] effect " + (effect == null ? "nothing" : effect.name)); }
	}
}

namespace UnityEngine.UI
{
	public class CanvasRenderer
	{
		readonly Graphic graphic;
		internal CanvasRenderer(Graphic graphic) { this.graphic = graphic; }
		public float GetAlpha() { return graphic.alpha; }
	}

	/// <summary>Base of Text and Image; CrossFadeAlpha fades the drawn alpha, apart from the colour.</summary>
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		internal float alpha = 1f, fadeFrom, fadeTo, fadeStart, fadeDuration;
		bool fadeUnscaled;

		public CanvasRenderer canvasRenderer { get { return new CanvasRenderer(this); } }
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			fadeFrom = this.alpha;
			fadeTo = alpha;
			fadeUnscaled = ignoreTimeScale;
			fadeStart = ignoreTimeScale ? Time.unscaledTime : Time.time;
			fadeDuration = duration;
			if (duration <= 0) this.alpha = alpha;
		}
		internal override void Tick()
		{
			if (fadeDuration <= 0) return;
			float t = ((fadeUnscaled ? Time.unscaledTime : Time.time) - fadeStart) / fadeDuration;
			alpha = Mathf.Lerp(fadeFrom, fadeTo, t);
			if (t >= 1) fadeDuration = 0;
		}
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic { }

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class Canvas : Behaviour { }
}
