// Stand-in for the Master Audio plug-in (DarkTonic.MasterAudio): a sound device without sound.
// It keeps which sounds play (each for its length), muted buses and playlists, paused playlists
// and the playlist volume, and prints one line per action. Every sound lasts DefaultSoundLength
// and is on no bus, so StopBus stops nothing.
// The static calls work whether or not a MasterAudio object exists; Awake only keeps the object.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio : MonoBehaviour
    {
        public static float DefaultSoundLength = 1f;

        // Readable state: Played (every id, in order), IsPlaying, IsBusMuted, IsPlaylistMuted,
        // PlaylistsPaused, PlaylistMasterVolume.
        public static readonly List<string> Played = new List<string>();
        static readonly Dictionary<string, float> playingUntil = new Dictionary<string, float>();
        static readonly HashSet<string> mutedBuses = new HashSet<string>();
        static readonly Dictionary<string, bool> playlistMuted = new Dictionary<string, bool>();
        static bool allPlaylistsMuted;
        static float playlistMasterVolume = 1f;

        public static bool PlaylistsPaused { get; private set; }
        public static bool IsBusMuted(string bus) { return mutedBuses.Contains(bus); }
        public static bool IsPlaylistMuted(string playlist)
        {
            bool muted;
            return playlistMuted.TryGetValue(playlist, out muted) ? muted : allPlaylistsMuted;
        }
        public static bool IsPlaying(string id)
        {
            float end;
            return playingUntil.TryGetValue(id, out end) && Time.time < end;
        }

        void Awake()
        {
            DontDestroyOnLoad(gameObject);
            Debug.Log("MasterAudio: created " + name);
        }

        static void Begin(string id, string how)
        {
            playingUntil[id] = Time.time + DefaultSoundLength;
            Played.Add(id);
            Debug.Log("MasterAudio: play " + id + how);
        }

        public static void PlaySound(string id) { Begin(id, ""); }

        /// <summary>
        /// The volume only appears in the printed line and changes nothing; Master Audio plays the
        /// sound at that volume. The wait lasts DefaultSoundLength of game time, or ends early if
        /// StopAllOfSound removes the id.
        /// </summary>
        public static IEnumerator PlaySoundAndWaitUntilFinished(string id, float volume)
        {
            Begin(id, " at " + volume + " and wait " + DefaultSoundLength + " s");
            while (IsPlaying(id))
                yield return null;
        }

        public static void StopAllOfSound(string id)
        {
            playingUntil.Remove(id);
            Debug.Log("MasterAudio: stop all of " + id);
        }

        /// <summary>
        /// Each call builds a new GroupInfo with exactly one source, which follows IsPlaying for
        /// the id. In Master Audio the group's info lists one source per variation of that group.
        /// </summary>
        public static GroupInfo GetGroupInfo(string id) { return new GroupInfo(id); }

        public static float PlaylistMasterVolume
        {
            get { return playlistMasterVolume; }
            set { playlistMasterVolume = value; Debug.Log("MasterAudio: playlist master volume " + value); }
        }

        public static void MutePlaylist(string playlist) { SetPlaylistMuted(playlist, true); }
        public static void UnmutePlaylist(string playlist) { SetPlaylistMuted(playlist, false); }

        static void SetPlaylistMuted(string playlist, bool muted)
        {
            playlistMuted[playlist] = muted;
            Debug.Log("MasterAudio: " + (muted ? "mute" : "unmute") + " playlist " + playlist);
        }

        public static void MuteAllPlaylists() { SetAllPlaylistsMuted(true); }
        public static void UnmuteAllPlaylists() { SetAllPlaylistsMuted(false); }

        static void SetAllPlaylistsMuted(bool muted)
        {
            allPlaylistsMuted = muted;
            playlistMuted.Clear();
            Debug.Log("MasterAudio: " + (muted ? "mute" : "unmute") + " all playlists");
        }

        public static void PauseAllPlaylists() { PlaylistsPaused = true; Debug.Log("MasterAudio: pause all playlists"); }
        public static void ResumeAllPlaylists() { PlaylistsPaused = false; Debug.Log("MasterAudio: resume all playlists"); }

        public static void MuteBus(string bus) { mutedBuses.Add(bus); Debug.Log("MasterAudio: mute bus " + bus); }
        public static void UnmuteBus(string bus) { mutedBuses.Remove(bus); Debug.Log("MasterAudio: unmute bus " + bus); }

        public static void StopBus(string bus)
        {
            Debug.Log("MasterAudio: stop bus " + bus);
        }
    }

    // What GetGroupInfo(id).Sources[0].Source.isPlaying reads: the group's one voice.
    public class GroupInfo
    {
        public readonly List<AudioInfo> Sources = new List<AudioInfo>();
        public GroupInfo(string id) { Sources.Add(new AudioInfo { Source = new SoundSource(id) }); }
    }

    public class AudioInfo
    {
        public SoundSource Source;
    }

    public class SoundSource
    {
        readonly string id;
        public SoundSource(string id) { this.id = id; }
        public bool isPlaying { get { return MasterAudio.IsPlaying(id); } }
    }
}
