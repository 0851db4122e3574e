/*
 * Plays the game's music and sound effects from the AudioSources set on its object. One sound
 * track plays at a time, and only while PlayerInfoIO.isMusicEnabled; an effect plays only while
 * PlayerInfoIO.isSoundEnabled.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public static SoundManager Instance;

	#region Sound tracks

	public AudioSource lobbySoundTrack;
	public AudioSource gamefieldSoundTrack;
	public AudioSource librarySoundTrack;

	private AudioSource _currentSoundTrack;

	#endregion

	#region Sound events

	public AudioSource buttonSoundEvent;
	public AudioSource buySoundEvent;
	public AudioSource explosionSoundEvent;
	public AudioSource levelStartSoundEvent;
	public AudioSource librarySoundEvent;
	public AudioSource locationChoirSoundEvent;
	public AudioSource locationTringSoundEvent;
	public AudioSource loseSoundEvent;
	public AudioSource magicTimeSoundEvent;
	public AudioSource matchFailSoundEvent;
	public AudioSource matchLianaBreakSoundEvent;
	public AudioSource starsLevelEndSoundEvent;
	public AudioSource storeSoundEvent;
	public AudioSource sweepWindowSoundEvent;
	public AudioSource winSoundEvent;
	/// <summary>
	/// One praise word per index, in the order of LaudatoryWordSwitcher's sprites.
	/// </summary>
	public AudioSource[] laudatoryWords;

	#endregion

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		// The option panels switch music on and off through PlayerInfoIO alone, so the current
		// track follows the setting here.
		if (_currentSoundTrack == null)
			return;
		if (PlayerInfoIO.isMusicEnabled) {
			if (!_currentSoundTrack.isPlaying)
				_currentSoundTrack.Play();
		} else if (_currentSoundTrack.isPlaying) {
			_currentSoundTrack.Stop();
		}
	}

	#region Sound tracks

	public void PlayLobbySoundTrack()
	{
		PlaySoundTrack(lobbySoundTrack);
	}

	public void PlayGameFieldSoundTrack()
	{
		PlaySoundTrack(gamefieldSoundTrack);
	}

	public void PlayLibrarySoundTrack()
	{
		PlaySoundTrack(librarySoundTrack);
	}

	/// <summary>
	/// Stops the other track. A track that is already playing goes on; either plays at full volume,
	/// as pause turns the volume down and a restart from pause loads the level again.
	/// </summary>
	private void PlaySoundTrack(AudioSource soundTrack)
	{
		if (soundTrack != null)
			soundTrack.volume = 1f;
		if (soundTrack == _currentSoundTrack)
			return;
		if (_currentSoundTrack != null)
			_currentSoundTrack.Stop();
		_currentSoundTrack = soundTrack;
		if (soundTrack == null)
			return;
		if (PlayerInfoIO.isMusicEnabled)
			soundTrack.Play();
	}

	#endregion

	#region Sound events

	public void PlayButtonSoundEvent()
	{
		PlaySoundEvent(buttonSoundEvent);
	}

	public void PlayBuySoundEvent()
	{
		PlaySoundEvent(buySoundEvent);
	}

	public void PlayExplosion()
	{
		PlaySoundEvent(explosionSoundEvent);
	}

	public void PlayLevelStartSoundEvent()
	{
		PlaySoundEvent(levelStartSoundEvent);
	}

	public void PlayLibrarySoundEvent()
	{
		PlaySoundEvent(librarySoundEvent);
	}

	public void PlayLocationChoirSoundEvent()
	{
		PlaySoundEvent(locationChoirSoundEvent);
	}

	public void PlayLocationTringSoundEvent()
	{
		PlaySoundEvent(locationTringSoundEvent);
	}

	public void PlayLoseSoundEvent()
	{
		PlaySoundEvent(loseSoundEvent);
	}

	public void PlayMagicTimeSound()
	{
		PlaySoundEvent(magicTimeSoundEvent);
	}

	public void PlayMatchFailSoundEvent()
	{
		PlaySoundEvent(matchFailSoundEvent);
	}

	public void PlayMatchLianaBreakSoundEvent()
	{
		PlaySoundEvent(matchLianaBreakSoundEvent);
	}

	public void PlayStarsLevelEndSoundEvent()
	{
		PlaySoundEvent(starsLevelEndSoundEvent);
	}

	public void PlayStoreSoundEvent()
	{
		PlaySoundEvent(storeSoundEvent);
	}

	public void PlaySweepWindowSound()
	{
		PlaySoundEvent(sweepWindowSoundEvent);
	}

	public void PlayWinSoundEvent()
	{
		PlaySoundEvent(winSoundEvent);
	}

	/// <summary>
	/// An index outside laudatoryWords plays nothing.
	/// </summary>
	public void PlayLaudatoryWords(int index)
	{
		if (laudatoryWords != null && index >= 0 && index < laudatoryWords.Length)
			PlaySoundEvent(laudatoryWords[index]);
	}

	private void PlaySoundEvent(AudioSource soundEvent)
	{
		if (soundEvent != null && PlayerInfoIO.isSoundEnabled)
			soundEvent.Play();
	}

	#endregion
}
