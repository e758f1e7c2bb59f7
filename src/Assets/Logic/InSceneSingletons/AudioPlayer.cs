/*
 * Plays game sounds from AudioSources kept on its own GameObject. Four low-priority sources are
 * reused strictly in turn, five high-priority sources are reused in turn when idle, and one more
 * source plays music. Start publishes the instance and then calls Init to create the sources, so
 * no play method works before Start has run. PlayHighPrioritySound falls back to the low-priority
 * pool when no high-priority source is idle.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Logic.InSceneSingletons
{
    public class AudioPlayer : MonoBehaviour 
    {
        /// <summary>
        /// The pool sizes are also the wrap points for the two rotation indexes, so they fix how
        /// many sounds of each kind can overlap.
        /// </summary>
        const int NUM_LP_AUDIO_SOURCES = 4;
        const int NUM_HP_AUDIO_SOURCES = 5;
        
        // Global
        public static AudioPlayer singleInstance;             // Need this to call it from other scripts.
        /// <summary>
        /// Indexed by the integer value of SoundType, so the order of the list must match the enum.
        /// A sound whose value is 3 plays SoundsList[3], and a value past the end throws.
        /// </summary>
        public List<AudioClip> SoundsList;
        private AudioSource[] oLowPrioritySoundPlayers;
        private AudioSource[] oHighPrioritySoundPlayers;
        private AudioSource oMusicPlayer;
        /// <summary>
        /// After each play, these hold the slot to use next, always wrapped into the range 0 to
        /// pool size minus one.
        /// </summary>
        private int LastLowPriorityAudioSourceUsed;
        private int LastHighPriorityAudioSourceUsed;

        
        #region Initialization
        
        void Start()
        {
            // DontDestroyOnLoad below keeps the player alive across scene loads.
            singleInstance = this;
            singleInstance.Init();
            DontDestroyOnLoad(this);
        }
        
        /// <summary>
        /// Stops any current track before swapping the clip. The clip lookup here is outside any
        /// try, so an out-of-range SoundType throws to the caller.
        /// </summary>
        public void PlayMusic(SoundType eSound, float delay, float volume, bool loop)
        {
            if(oMusicPlayer.isPlaying)
                StopMusic();

            oMusicPlayer.clip = SoundsList[System.Convert.ToInt32(eSound)];
            oMusicPlayer.volume = volume;
            oMusicPlayer.loop = loop;
            // Delays under 0.2 seconds start at once. For example, 0.15 plays immediately and 0.25
            // goes through PlayDelayed.
            if(delay < 0.2f)
                oMusicPlayer.Play();
            else
                oMusicPlayer.PlayDelayed(delay);
        }
        
        public void StopMusic()
        {                            
            oMusicPlayer.loop = false;
            oMusicPlayer.Stop();
            oMusicPlayer.clip = null;
        }
        
        /// <summary>
        /// Takes the next slot whether or not it is still playing, cutting off what it held. With
        /// four slots, a fifth sound started while the first is still playing interrupts the first.
        /// If the clip lookup throws, the error is logged and the index is not advanced.
        /// </summary>
        public void PlayLowPrioritySound(SoundType eSound, float pitch = 1.0f)
        {        
            try
            {
                oLowPrioritySoundPlayers[LastLowPriorityAudioSourceUsed].clip = SoundsList[System.Convert.ToInt32(eSound)];
                oLowPrioritySoundPlayers[LastLowPriorityAudioSourceUsed].pitch = pitch;
                oLowPrioritySoundPlayers[LastLowPriorityAudioSourceUsed].Play();
                LastLowPriorityAudioSourceUsed++;              

                // Wraps after the last slot: from index 3 the increment gives 4, which resets to
                // 0.
                if(LastLowPriorityAudioSourceUsed >= NUM_LP_AUDIO_SOURCES)
                    LastLowPriorityAudioSourceUsed = 0;
            }
            catch(System.Exception e)
            {
                Debug.Log("PlayLowPrioritySound() failed to play " + eSound.ToString() + " SoundID=" + System.Convert.ToInt32(eSound) + " SoundsList.Count=" + SoundsList.Count + " Details: " + e.Message);
            }

        }
        
        /// <summary>
        /// Uses the same strict rotation over the high-priority pool. It does not check whether a
        /// slot is busy and does not set pitch, so the source keeps the pitch from its previous
        /// use.
        /// </summary>
        public void PlayHighPrioritySoundLight(SoundType eSound)
        {        
            try
            {
                oHighPrioritySoundPlayers[LastHighPriorityAudioSourceUsed].clip = SoundsList[System.Convert.ToInt32(eSound)];
                oHighPrioritySoundPlayers[LastHighPriorityAudioSourceUsed].Play();
                LastHighPriorityAudioSourceUsed++;
                if(LastHighPriorityAudioSourceUsed >= NUM_HP_AUDIO_SOURCES)
                    LastHighPriorityAudioSourceUsed = 0;
            }
            catch(System.Exception e)
            {
                Debug.Log("PlayHighPrioritySound() failed to play " + eSound.ToString() + " SoundID=" + System.Convert.ToInt32(eSound) + " Details: " + e.Message);
            }

        }
        
        /// <summary>
        /// Tries three options in order. It first uses the preferred slot if that slot is idle,
        /// then the first idle slot found scanning from 0, then the low-priority pool. Each stage
        /// has its own try, so a failure in one stage is logged and the next stage still runs.
        /// </summary>
        public void PlayHighPrioritySound(SoundType eSound, float delay = 0.0f, float pitch = 1.0f)
        {        
            int iFreeChannel = -1;
            // See if last AudioSource used is free, then use it, if so, it will be the fastest
            try
            {
                if(!oHighPrioritySoundPlayers[LastHighPriorityAudioSourceUsed].isPlaying)
                { 
                    oHighPrioritySoundPlayers[LastHighPriorityAudioSourceUsed].clip = SoundsList[System.Convert.ToInt32(eSound)];
                    oHighPrioritySoundPlayers[LastHighPriorityAudioSourceUsed].pitch = pitch;
                    // Delays under 0.1 seconds play at once; longer delays are scheduled.
                    if(delay < 0.1f)
                        oHighPrioritySoundPlayers[LastHighPriorityAudioSourceUsed].Play();
                    else
                        oHighPrioritySoundPlayers[LastHighPriorityAudioSourceUsed].PlayDelayed(delay);
                    LastHighPriorityAudioSourceUsed++;
                    
                    if(LastHighPriorityAudioSourceUsed >= NUM_HP_AUDIO_SOURCES)
                        LastHighPriorityAudioSourceUsed = 0;
                    
                    return;
                }
            }
            catch(System.Exception e)
            {
                Debug.Log("PlayHighPrioritySound() failed to play " + eSound.ToString() + " SoundID=" + System.Convert.ToInt32(eSound) + " Details: " + e.Message);
            }
            
            try
            {
                // Last AudioSource used is still playing, go through the array of AudioSource until we find a free one
                for(int i = 0; i < NUM_HP_AUDIO_SOURCES; i++)
                {  
                    if(!oHighPrioritySoundPlayers[i].isPlaying)
                    {
                        iFreeChannel = i;
                        break;
                    }
                }
            }
            catch(System.Exception e)
            {
                Debug.Log("PlayHighPrioritySound() failed to find a free High Priority Audio Channel. Details: " + e.Message);
            }
            
            try
            {
                // This path starts the sound immediately and does not apply delay.
                if(iFreeChannel >= 0) // We found a free one
                {
                    LastHighPriorityAudioSourceUsed = iFreeChannel;
                    oHighPrioritySoundPlayers[LastHighPriorityAudioSourceUsed].clip = SoundsList[System.Convert.ToInt32(eSound)];
                    oHighPrioritySoundPlayers[LastHighPriorityAudioSourceUsed].pitch = pitch;
                    oHighPrioritySoundPlayers[LastHighPriorityAudioSourceUsed].Play();
                    LastHighPriorityAudioSourceUsed++;
                    if(LastHighPriorityAudioSourceUsed >= NUM_HP_AUDIO_SOURCES)
                        LastHighPriorityAudioSourceUsed = 0;
                    
                    return;
                }
            }
            catch(System.Exception e)
            {
                Debug.Log("PlayHighPrioritySound() failed to play " + eSound.ToString() + " SoundID=" + System.Convert.ToInt32(eSound) + " on Free Audio Channel. Details: " + e.Message);
            }         
            // All else has failed, just play it at low priority
            PlayLowPrioritySound(eSound, pitch);            
        }

        /// <summary>
        /// Plays at pitch 1.0; delay only has an effect on the high-priority path.
        /// </summary>
        public void PlaySound(SoundType eSound, bool bHighPriority, float delay)
        {        
            if(bHighPriority)           
                PlayHighPrioritySound(eSound, delay, 1.0f);
            else
                PlayLowPrioritySound(eSound, 1.0f);
        }

        public void PlaySound(SoundType eSound, bool bHighPriority, float delay, float pitch)
        {        
            if(bHighPriority)           
                PlayHighPrioritySound(eSound, delay, pitch);
            else
                PlayLowPrioritySound(eSound, pitch);
        }

        

        /// <summary>
        /// Creates all sources as components on this GameObject, so they share its position and
        /// lifetime.
        /// </summary>
        private void Init()
        {
            try
            {       
                oLowPrioritySoundPlayers = new AudioSource[NUM_LP_AUDIO_SOURCES];
                oHighPrioritySoundPlayers = new AudioSource[NUM_HP_AUDIO_SOURCES];
            }
            catch (System.Exception e)
            {   	
                Debug.LogWarning("AudioPlayer.Init() Failed to initialize arrays! " + e.Message);
            }

            // Initialize the low priorty Sound player pool
            for(int i = 0; i < NUM_LP_AUDIO_SOURCES; i++)   
            {                 
                oLowPrioritySoundPlayers[i] = gameObject.AddComponent<AudioSource>();             
                // Both pools get the same Unity priority of 255, near the least important end of
                // Unity's 0 to 256 range. High and low here differ only in which pool is used and
                // which reuse rule applies.
                if(oLowPrioritySoundPlayers[i] != null)
                    oLowPrioritySoundPlayers[i].priority = 255;
                else
                    Debug.LogWarning("oLowPrioritySoundPlayers["+i+"] == null");
            }  // init array
        
            // Initialize the high priority sound player pool
            for(int i = 0; i < NUM_HP_AUDIO_SOURCES; i++)   
            {                 
                oHighPrioritySoundPlayers[i] = gameObject.AddComponent<AudioSource>();  
                if(oHighPrioritySoundPlayers[i] != null)
                    oHighPrioritySoundPlayers[i].priority = 255;
                else
                    Debug.LogWarning ("oHighPrioritySoundPlayers["+i+"] == null");
            }  // init array


            // Initialize the Music player
            oMusicPlayer = gameObject.AddComponent<AudioSource>();
        }
        #endregion
        
    }
}
