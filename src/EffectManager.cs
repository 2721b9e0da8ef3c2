/*
 * Singleton that plays sounds and particle effects for other scripts. Sounds go through the
 * AudioSource components on the same object, which act as a small pool: a free source is used
 * first, and when all are busy one is taken over. Particle effects are moved to a given position
 * and restarted, either a single system or the first idle one from an array.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour {
	
	static EffectManager instance;
	public static EffectManager Instance {get{return instance;}}

    public AudioClip audio_btnStartClick;
    public AudioClip audio_btnClick;

	public AudioClip audio_coinGet;
	public AudioClip audio_reapairKit;
	public AudioClip audio_damage;
	public AudioClip audio_bighorn;
	
	public AudioClip[] audio_FirstCrash;
	public AudioClip[] audios_hit;
	public AudioClip[] audios_horn;

	
	public ParticleSystem waterSplashEffect;
	public ParticleSystem freeFallEffect;
	public ParticleSystem paperFireworkEffect; // C-Firework
	
	public ParticleSystem[] carHitPool;


	/// <summary>
	/// Filled in Start from every AudioSource on this object, so play requests must come after
	/// Start has run.
	/// </summary>
	AudioSource[] audioSrcs;
	/// <summary>
	/// Index of the source that most recently started a clip from the free-source search, used to
	/// choose which busy source to take over.
	/// </summary>
	int lastPlayedAudioSrc_index;

		void Awake()
		{
			if(instance == null)
			{
				instance = this;
			}
			else
			{
				Debug.Log("Something weird happens. second singleton created!!!");
			}
		}
	// Use this for initialization
	void Start () {
		audioSrcs = GetComponents<AudioSource>();
	}
	
	public void PlayRequestedAudio(AudioClip audioClip)
	{
        int counter = 0;
        // Counts busy sources and starts the clip on the first idle one it finds; counter equals
        // the array length only when none was idle.
        for (int i = 0; i < audioSrcs.Length; i++)
        {
            if (!audioSrcs[i].isPlaying)
            {
                audioSrcs[i].clip = audioClip;
                audioSrcs[i].Play();
                lastPlayedAudioSrc_index = i;
                break;
            }
            else
            {
                counter++;
            }
        }
        if (counter == audioSrcs.Length && audioSrcs.Length > 0)
        {
            // With three sources and lastPlayedAudioSrc_index 1, source 2 is stopped and reused;
            // with index 2 it wraps to source 0. An empty array plays nothing.
            int leastElapsedAudioSrc_index = (lastPlayedAudioSrc_index + 1) % audioSrcs.Length;
            audioSrcs[leastElapsedAudioSrc_index].Stop();
            audioSrcs[leastElapsedAudioSrc_index].clip = audioClip;
            audioSrcs[leastElapsedAudioSrc_index].Play();
        }
	}
	
    public void PlayRandomAudio(AudioClip[] audioClips)
    {
        // The upper bound is exclusive, so the index runs from 0 to Length - 1; the array must
        // hold at least one clip.
        int diceResult_audioChanger = Random.Range(0, audioClips.Length);
        PlayRequestedAudio(audioClips[diceResult_audioChanger]);
    }

    public void PlayRequestedEffect(ParticleSystem ptcSystem, Vector3 position)
    {
        // Stopping first makes an effect that is still running restart at the new position instead
        // of continuing.
        if(ptcSystem.isPlaying)
        {
            ptcSystem.Stop();
        }
        ptcSystem.gameObject.transform.position = position;
        ptcSystem.Play();
    }

    public void PlayRequestedEffect(ParticleSystem[] ptcSystems, Vector3 position)
    {
        Debug.Log("Particle will be played from pool");
        // Uses the first system in the pool that is not playing; when every one is busy, nothing
        // is played.
        for(int i = 0; i < ptcSystems.Length; i++)
        {
            if (!ptcSystems[i].isPlaying)
            {
                Debug.Log("Particle will be played : "+i);
                ptcSystems[i].gameObject.transform.position = position;
                ptcSystems[i].Play();
                break;
            }
            Debug.Log("No Particle was played from pool");
        }
    }
}
