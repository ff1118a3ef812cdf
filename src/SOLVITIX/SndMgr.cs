using System.Collections.Generic;
using UnityEngine;

namespace SOLVITIX
{
    /// <summary>
    /// Plays clips from Resources on AudioSources of its own object, one source per clip. Play and
    /// IsPlayingBgm take the Resources path; pause, resume and stop take the clip name, the part of
    /// the path after the last '/'.
    /// </summary>
    public class SndMgr : Singleton<SndMgr>
    {
        private Dictionary<string, AudioSource> mDictBgm = new Dictionary<string, AudioSource>();
        private Dictionary<string, AudioSource> mDictEff = new Dictionary<string, AudioSource>();
        private HashSet<string> mPausedBgm = new HashSet<string>();

        #region Bgm

        public void PlayBgm(string _szPath, float _fVolume, bool _bLoop)
        {
            AudioSource source = GetSource(mDictBgm, _szPath);
            if (source == null)
            {
                return;
            }

            mPausedBgm.Remove(GetName(_szPath));
            source.volume = _fVolume;
            source.loop = _bLoop;
            source.Play();
        }

        public void PauseBgm(string _szName)
        {
            AudioSource source;
            if (mDictBgm.TryGetValue(_szName, out source) && source.isPlaying)
            {
                source.Pause();
                mPausedBgm.Add(_szName);
            }
        }

        /// <summary>
        /// False when no track of that name is paused.
        /// </summary>
        public bool ResumeBgm(string _szName)
        {
            if (mPausedBgm.Remove(_szName) == false)
            {
                return false;
            }

            mDictBgm[_szName].UnPause();
            return true;
        }

        public void StopBgm(string _szName)
        {
            AudioSource source;
            if (mDictBgm.TryGetValue(_szName, out source))
            {
                source.Stop();
            }
            mPausedBgm.Remove(_szName);
        }

        public bool IsPlayingBgm(string _szPath)
        {
            AudioSource source;
            return mDictBgm.TryGetValue(GetName(_szPath), out source) && source.isPlaying;
        }

        #endregion

        #region Effect

        /// <summary>
        /// Playing an effect again restarts it on the same source.
        /// </summary>
        public void PlayEff(string _szPath, bool _bLoop)
        {
            AudioSource source = GetSource(mDictEff, _szPath);
            if (source == null)
            {
                return;
            }

            source.loop = _bLoop;
            source.Play();
        }

        public void StopEff(string _szName)
        {
            AudioSource source;
            if (mDictEff.TryGetValue(_szName, out source))
            {
                source.Stop();
            }
        }

        #endregion

        #region inline

        private static string GetName(string _szPath)
        {
            int nPos = _szPath.LastIndexOf("/");
            if (nPos >= 0)
            {
                return _szPath.Substring(nPos + 1);
            }
            return _szPath;
        }

        /// <summary>
        /// The source of the clip at _szPath, made with its clip on first use; null when no clip is
        /// there.
        /// </summary>
        private AudioSource GetSource(Dictionary<string, AudioSource> _dict, string _szPath)
        {
            string name = GetName(_szPath);
            AudioSource source;
            if (_dict.TryGetValue(name, out source))
            {
                return source;
            }

            AudioClip clip = Resources.Load(_szPath, typeof(AudioClip)) as AudioClip;
            if (clip == null)
            {
                Debug.LogWarning("SndMgr: no clip at " + _szPath);
                return null;
            }

            source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            _dict.Add(name, source);
            return source;
        }

        #endregion
    }
}
