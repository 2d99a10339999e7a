using System.Collections.Generic;
using Game;
using UnityEngine;

namespace ZenmeNia
{
	/// <summary>
	/// The game's sound: background music and sounds on two audio sources of its own (kept across
	/// scenes), and sounds played on the audio source of a target object. Sounds are loaded by path
	/// under Resources; a TallenorAudioID by its name.
	/// </summary>
	public static class TallenorAudio
	{
		private static AudioSource s_BgmSource;
		private static AudioSource s_SoundSource;
		private static readonly List<AudioSource> s_TargetSources = new List<AudioSource>();
		private static readonly HashSet<AudioSource> s_Paused = new HashSet<AudioSource>();
		private static bool s_Muted;

		/// <summary>False while all sound is muted.</summary>
		public static bool IsOn
		{
			get { return !s_Muted; }
		}

		public static void PlaySound(string path, bool loop = false)
		{
			Play(SoundSource, path, loop);
		}

		public static void PlaySound(TallenorAudioID audioId, bool loop = false)
		{
			PlaySound(audioId.ToString(), loop);
		}

		public static void StopSound()
		{
			Stop(SoundSource);
		}

		public static void PauseSound(bool pause)
		{
			Pause(SoundSource, pause);
		}

		public static void PlayBgMusic(string path)
		{
			Play(BgmSource, path, true);
		}

		public static void PlayBgMusic(TallenorAudioID audioId)
		{
			PlayBgMusic(audioId.ToString());
		}

		public static void StopBgMusic()
		{
			Stop(BgmSource);
		}

		public static void PauseBgMusic(bool pause)
		{
			Pause(BgmSource, pause);
		}

		/// <summary>Plays the sound on the target's own audio source (added when it has none).</summary>
		public static void PlayOnTarget(GameObject target, string path, bool isLoop = false)
		{
			Play(TargetSource(target), path, isLoop);
		}

		public static void PlayOnTarget(GameObject target, TallenorAudioID audioId, bool isLoop = false)
		{
			PlayOnTarget(target, audioId.ToString(), isLoop);
		}

		public static void StopOnTarget(GameObject target)
		{
			Stop(TargetSource(target));
		}

		public static void PauseOnTarget(GameObject target, bool pause)
		{
			Pause(TargetSource(target), pause);
		}

		/// <summary>Plays the clip the target's audio source already holds.</summary>
		public static void PlayTargetSound(GameObject target, bool loop = false)
		{
			AudioSource source = TargetSource(target);
			Debug.Log("TallenorAudio: play on " + target.name + (source.clip != null ? " " + source.clip.name : string.Empty));
			PlayClip(source, loop);
		}

		public static void StopTargetSound(GameObject target)
		{
			StopOnTarget(target);
		}

		public static void PauseAll(bool isPause)
		{
			Debug.Log("TallenorAudio: " + (isPause ? "pause all" : "resume all"));
			foreach (AudioSource source in AllSources())
			{
				Pause(source, isPause);
			}
		}

		public static void StopAll()
		{
			foreach (AudioSource source in AllSources())
			{
				Stop(source);
			}
		}

		public static void MuteAll(bool isMuted)
		{
			Debug.Log("TallenorAudio: " + (isMuted ? "mute" : "unmute"));
			s_Muted = isMuted;
			foreach (AudioSource source in AllSources())
			{
				source.volume = Volume;
			}
		}

		private static float Volume
		{
			get { return s_Muted ? 0f : 1f; }
		}

		private static AudioSource BgmSource
		{
			get { return OwnSource(ref s_BgmSource, "TallenorAudio_Bgm"); }
		}

		private static AudioSource SoundSource
		{
			get { return OwnSource(ref s_SoundSource, "TallenorAudio_Sound"); }
		}

		/// <summary>One of the audio sources of its own, made (kept across scenes) when first needed.</summary>
		private static AudioSource OwnSource(ref AudioSource source, string holderName)
		{
			if (source == null)
			{
				GameObject holder = new GameObject(holderName);
				Object.DontDestroyOnLoad(holder);
				source = holder.AddComponent<AudioSource>();
			}
			return source;
		}

		private static AudioSource TargetSource(GameObject target)
		{
			AudioSource source = TallenorLoad.GetOrAddComponent<AudioSource>(target);
			s_TargetSources.RemoveAll(s => s == null);
			if (!s_TargetSources.Contains(source))
			{
				s_TargetSources.Add(source);
			}
			return source;
		}

		private static IEnumerable<AudioSource> AllSources()
		{
			s_TargetSources.RemoveAll(s => s == null);
			List<AudioSource> all = new List<AudioSource>(s_TargetSources);
			all.Add(BgmSource);
			all.Add(SoundSource);
			return all;
		}

		private static void Play(AudioSource source, string path, bool loop)
		{
			Debug.Log("TallenorAudio: play " + path + (loop ? " (loop)" : string.Empty));
			source.clip = Resources.Load<AudioClip>(path);
			PlayClip(source, loop);
		}

		private static void PlayClip(AudioSource source, bool loop)
		{
			s_Paused.Remove(source);
			source.loop = loop;
			source.volume = Volume;
			source.Play();
		}

		private static void Stop(AudioSource source)
		{
			s_Paused.Remove(source);
			source.Stop();
		}

		/// <summary>A paused source is stopped and remembered; resuming plays it again.</summary>
		private static void Pause(AudioSource source, bool pause)
		{
			if (pause)
			{
				if (source.isPlaying)
				{
					source.Stop();
					s_Paused.Add(source);
				}
			}
			else if (s_Paused.Remove(source))
			{
				source.Play();
			}
		}
	}
}
