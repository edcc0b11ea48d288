// Stand-in for Unity's sprites, renderers, animators, audio, WWW and the touch keyboard. Nothing is
// drawn or heard: missing art and sound are blank placeholders that keep their names and lengths.
using System;
using System.IO;

namespace UnityEngine
{
	public class Sprite : Object
	{
		public Sprite(string name)
		{
			this.name = name;
		}
	}

	public class Material : Object
	{
		System.Collections.Generic.Dictionary<string, float> floats = new System.Collections.Generic.Dictionary<string, float>();
		public Color color = Color.white;

		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }

		public float GetFloat(string propertyName)
		{
			return floats.TryGetValue(propertyName, out float v) ? v : 0f;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		[NonSerialized] Material mat;

		public Material material
		{
			get { return mat ?? (mat = new Material()); }
			set { mat = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public struct AnimatorStateInfo
	{
		internal string stateName;

		public bool IsName(string name)
		{
			return stateName == name;
		}
	}

	/// <summary>Plays one clip of clipLength seconds, then stands in the state "Done".</summary>
	public class Animator : Behaviour
	{
		public float clipLength = 1f;
		float elapsed;

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { stateName = elapsed >= clipLength ? "Done" : "Play" };
		}

		internal override void EngineUpdate(float deltaTime)
		{
			if(enabled) elapsed += deltaTime;
		}
	}

	public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }

	public class AudioClip : Object
	{
		public float length;
		public AudioDataLoadState loadState = AudioDataLoadState.Loaded;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	/// <summary>Silent playback: time runs while playing, and a clip that is not looped stops at its end.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool ignoreListenerPause;
		public float time;
		[NonSerialized] bool playing;

		public bool isPlaying
		{
			get { return playing; }
		}

		public void Play()
		{
			playing = clip != null;
		}

		public void Pause()
		{
			playing = false;
		}

		public void Stop()
		{
			playing = false;
			time = 0;
		}

		internal override void EngineUpdate(float deltaTime)
		{
			if(!playing || clip == null || (AudioListener.pause && !ignoreListenerPause)) return;
			time += deltaTime * pitch;
			if(time < clip.length) return;
			if(loop)
			{
				time = clip.length > 0 ? time % clip.length : 0;
			}
			else
			{
				time = 0;
				playing = false;
			}
		}
	}

	public enum ThreadPriority { Low, BelowNormal, Normal, High }

	/// <summary>
	/// Nothing is downloaded here: an audio file gives a silent placeholder named after the file,
	/// a second long for a sound (.wav) and ninety seconds for music (.mp3).
	/// </summary>
	public class WWW
	{
		public string url;
		public ThreadPriority threadPriority = ThreadPriority.Normal;

		public WWW(string url)
		{
			this.url = url;
		}

		public bool isDone
		{
			get { return true; }
		}

		public AudioClip GetAudioClip(bool threeD)
		{
			bool music = url.EndsWith(".mp3", StringComparison.OrdinalIgnoreCase);
			return new AudioClip(Path.GetFileNameWithoutExtension(url), music ? 90f : 1f);
		}
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	/// <summary>The on-screen keyboard; the host types into the open one, then confirms or cancels it.</summary>
	public class TouchScreenKeyboard
	{
		public string text;
		public bool active = true;
		public bool done;

		/// <summary>The keyboard open now, or null.</summary>
		public static TouchScreenKeyboard Current;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
		{
			return Current = new TouchScreenKeyboard { text = text };
		}

		/// <summary>Host entry: puts typed text into the open keyboard, which stays open.</summary>
		public static bool Type(string typed)
		{
			if(Current == null) return false;
			Current.text = typed;
			return true;
		}

		/// <summary>Host entry: closes the open keyboard, confirmed (done) or cancelled.</summary>
		public static bool Close(bool confirm)
		{
			if(Current == null) return false;
			Current.active = false;
			Current.done = confirm;
			Current = null;
			return true;
		}
	}
}
