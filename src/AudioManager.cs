using UnityEngine;
using System.Collections;

/// <summary>
/// Persistent singleton that plays the game's sound through three sources: music for the track,
/// sfx for effects and click for the interface. musicVolume is the level the music returns to
/// after a fade; SetVolume and the options sliders change it.
/// </summary>
public class AudioManager : MonoBehaviour
{
	/// <summary>
	/// Every caller passes TITLEMENU (or 0, the same value).
	/// </summary>
	public enum MUSIC_TRACK
	{
		TITLEMENU,
	}

	public AudioSource music;
	public AudioSource sfx;
	public AudioSource click;

	public float musicVolume = 1f;

	/// <summary>
	/// Seconds PlayMusic and StopMusic take to fade the old track out; the same 0.8 s most
	/// FadeOutMusic callers pass.
	/// </summary>
	const float musicFadeTime = 0.8f;

	private static AudioManager _instance;
	public static AudioManager Instance
	{
		get { return _instance; }
	}

	/// <summary>
	/// The running fade or track change, null when the music is steady.
	/// </summary>
	Coroutine musicFade;
	/// <summary>
	/// The clip a running track change will start, so a repeated PlayMusic of it does not restart
	/// the change.
	/// </summary>
	AudioClip pendingClip;
	/// <summary>
	/// Set by PauseMusic, so a paused track still counts as the current one.
	/// </summary>
	bool bMusicPaused;

	void OnDestroy()
	{
		_instance = null;
		music = null;
		sfx = null;
		click = null;
		pendingClip = null;
	}

	/// <summary>
	/// Sources not set in the inspector are added here, so the manager always has all three.
	/// </summary>
	void Awake()
	{
		_instance = this;
		DontDestroyOnLoad( gameObject );

		if ( music == null )
		{
			music = gameObject.AddComponent<AudioSource>();
			music.loop = true;
			music.playOnAwake = false;
		}
		if ( sfx == null )
		{
			sfx = gameObject.AddComponent<AudioSource>();
			sfx.playOnAwake = false;
		}
		if ( click == null )
		{
			click = gameObject.AddComponent<AudioSource>();
			click.playOnAwake = false;
		}
		music.volume = musicVolume;
	}

	/// <summary>
	/// Plays the clip once on the sfx source; a null clip plays nothing.
	/// </summary>
	public void PlaySoundEffect( AudioClip clip )
	{
		if ( clip == null )
			return;

		sfx.PlayOneShot( clip );
	}

	/// <summary>
	/// Plays the clip after delay seconds of game time; a delay of 0 or less plays it at once.
	/// </summary>
	public void PlaySoundEffect( AudioClip clip, float delay )
	{
		if ( clip == null )
			return;

		if ( delay <= 0f )
		{
			PlaySoundEffect( clip );
		}
		else
		{
			StartCoroutine( PlaySoundEffectDelayed( clip, delay ) );
		}
	}

	IEnumerator PlaySoundEffectDelayed( AudioClip clip, float delay )
	{
		yield return new WaitForSeconds( delay );
		PlaySoundEffect( clip );
	}

	/// <summary>
	/// Changes to the clip: a clip that is already playing (or paused) goes on undisturbed, another
	/// playing track is faded out first, and silence is broken at once. A null clip changes
	/// nothing.
	/// </summary>
	public void PlayMusic( AudioClip clip )
	{
		PlayMusic( clip, 0 );
	}

	public void PlayMusic( AudioClip clip, bool immediate )
	{
		if ( immediate )
		{
			PlayMusicImmediate( clip );
		}
		else
		{
			PlayMusic( clip );
		}
	}

	/// <summary>
	/// As PlayMusic, starting the new track at samplePos (a position from GetCurrentTimeSamples).
	/// </summary>
	public void PlayMusic( AudioClip clip, int samplePos )
	{
		if ( clip == null )
			return;

		if ( musicFade != null )
		{
			if ( pendingClip == clip )
				return;
		}
		else if ( music.clip == clip && ( music.isPlaying || bMusicPaused ) )
		{
			return;
		}

		if ( music.isPlaying )
		{
			StopMusicFade();
			pendingClip = clip;
			musicFade = StartCoroutine( FadeOut( musicFadeTime, clip, samplePos ) );
		}
		else
		{
			PlayMusicImmediate( clip, samplePos );
		}
	}

	/// <summary>
	/// Starts the clip from the beginning at once, cutting off the current track and any fade. A
	/// null clip changes nothing.
	/// </summary>
	public void PlayMusicImmediate( AudioClip clip )
	{
		PlayMusicImmediate( clip, 0 );
	}

	public void PlayMusicImmediate( AudioClip clip, int samplePos )
	{
		if ( clip == null )
			return;

		StopMusicFade();
		music.Stop();
		bMusicPaused = false;
		music.clip = clip;
		music.volume = musicVolume;
		music.Play();
		music.timeSamples = samplePos;
	}

	/// <summary>
	/// Lowers the music to silence over time seconds (0 or less stops it at once), then stops it
	/// and restores the volume for the next track. There is one music source, so track always
	/// names it.
	/// </summary>
	public void FadeOutMusic( float time, MUSIC_TRACK track )
	{
		if ( time <= 0f )
		{
			StopMusicImmediate();
			return;
		}

		StopMusicFade();
		musicFade = StartCoroutine( FadeOut( time, null, 0 ) );
	}

	/// <summary>
	/// Fades the music out over the usual fade time.
	/// </summary>
	public void StopMusic()
	{
		FadeOutMusic( musicFadeTime, MUSIC_TRACK.TITLEMENU );
	}

	public void StopMusicImmediate()
	{
		StopMusicFade();
		music.Stop();
		bMusicPaused = false;
		music.volume = musicVolume;
	}

	public void PauseMusic()
	{
		if ( music.isPlaying )
		{
			music.Pause();
			bMusicPaused = true;
		}
	}

	public void ResumeMusic()
	{
		if ( bMusicPaused )
		{
			music.UnPause();
			bMusicPaused = false;
		}
	}

	/// <summary>
	/// Sets all three levels; a running fade keeps lowering the music and ends at the new level.
	/// </summary>
	public void SetVolume( float musicVol, float sfxVol, float clickVol )
	{
		musicVolume = musicVol;
		if ( musicFade == null )
		{
			music.volume = musicVol;
		}
		sfx.volume = sfxVol;
		click.volume = clickVol;
	}

	public int GetCurrentTimeSamples()
	{
		return music.timeSamples;
	}

	void StopMusicFade()
	{
		if ( musicFade != null )
		{
			StopCoroutine( musicFade );
			musicFade = null;
		}
		pendingClip = null;
	}

	/// <summary>
	/// Fades in real time, so a paused game (time scale 0) does not hold the music. When next is
	/// set it starts at samplePos once the old track is silent.
	/// </summary>
	IEnumerator FadeOut( float time, AudioClip next, int samplePos )
	{
		float startVolume = music.volume;
		float elapsed = 0f;
		while ( elapsed < time )
		{
			music.volume = startVolume * ( 1f - elapsed / time );
			yield return null;
			elapsed += Time.unscaledDeltaTime;
		}
		musicFade = null;
		if ( next != null )
		{
			PlayMusicImmediate( next, samplePos );
		}
		else
		{
			StopMusicImmediate();
		}
	}
}
