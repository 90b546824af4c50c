/*
 * A lazily created singleton component that plays sound effects and music loaded from Resources.
 * Each sound type gets its own AudioSource on first play, with its clip from "Sound/<type>", and
 * keeps it until StopAndDespawn removes it. Music uses one shared source whose clip PlayMusic
 * swaps. SoundEnabled is checked on every Play. Setting MusicEnabled false stops the music source,
 * and setting it true plays it.
 */
using System.Collections.Generic;
using DataBaseLib;
using UnityEngine;

namespace GameLogic
{
    /// <summary>
    /// Plays the game's sounds, one AudioSource per sound type, and its music. Made on first use,
    /// on an object of its own.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        private static SoundManager InstanceValue;

        public static SoundManager Instance
        {
            get
            {
                // Unity's == also reports a destroyed component as null, so a destroyed manager is
                // recreated on the next access.
                if (InstanceValue == null)
                    InstanceValue = new GameObject("SoundManager").AddComponent<SoundManager>();
                return InstanceValue;
            }
        }

        /// <summary>
        /// Holds one source per sound type. Replaying a type restarts its own source, while
        /// different types can sound together.
        /// </summary>
        private readonly Dictionary<SoundType, AudioSource> SourceDictionary = new Dictionary<SoundType, AudioSource>();
        private AudioSource MusicSource;
        private bool MusicEnabledValue = true;

        public bool SoundEnabled = true;

        public bool MusicEnabled
        {
            get { return MusicEnabledValue; }
            set
            {
                MusicEnabledValue = value;
                // Before the first PlayMusic there is no music source, so the flag is only stored;
                // PlayMusic reads it when it starts a clip.
                if (MusicSource != null && !value)
                    MusicSource.Stop();
                else if (MusicSource != null)
                    MusicSource.Play();
            }
        }

        public void Play(SoundType soundType)
        {
            if (!SoundEnabled)
                return;
            if (!SourceDictionary.TryGetValue(soundType, out var source))
            {
                source = gameObject.AddComponent<AudioSource>();
                source.clip = Resources.Load<AudioClip>("Sound/" + soundType);
                // Only WallHighlight loops, so it keeps sounding until StopAndDespawn stops it.
                source.loop = soundType == SoundType.WallHighlight;
                SourceDictionary.Add(soundType, source);
            }
            source.Play();
        }

        public void StopAndDespawn(SoundType soundType)
        {
            if (SourceDictionary.TryGetValue(soundType, out var source))
            {
                source.Stop();
                // Removes the source and its dictionary entry, so the next Play of this type
                // builds a fresh source and loads the clip again.
                Destroy(source);
                SourceDictionary.Remove(soundType);
            }
        }

        public void PlayMusic(MusicType musicType)
        {
            if (MusicSource == null)
                MusicSource = gameObject.AddComponent<AudioSource>();
            MusicSource.clip = Resources.Load<AudioClip>("Music/" + musicType);
            MusicSource.loop = true;
            // With music off the clip is still assigned, so switching MusicEnabled on later plays
            // it.
            if (MusicEnabled)
                MusicSource.Play();
        }
    }
}
