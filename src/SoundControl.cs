/*
 * Plays cut sounds with a short cooldown per crop type, plus a brief vibration. Each PlayCut
 * method picks a clip, plays it through PlaySound, and stores a timer id that blocks further plays
 * of that type until the timer resets it to -1. Watermelon, mushroom and corn cuts call OnShake
 * before that check, so vibration happens on every call even while the sound is blocked.
 */
using Qarth;
using System;
using UnityEngine;


namespace SydaTia.Game
{
    public class SoundControl : TMonoSingleton<SoundControl>
    {
        public void InitMgr()
        {
        }

        [SerializeField]
        private Transform m_SoundRoot;

        public const string CutGrass_Sound2 = "CutGrass2";
        public const string CutGrass_Sound3 = "CutGrass3";

        public const string CutWaterMelon_Sound = "CutWaterMelon";
        public const string CutWaterMelon_Sound1 = "CutWaterMelon1";
        public const string CutWaterMelon_Sound2 = "CutWaterMelon2";
        public const string CutWaterMelon_Sound3 = "CutWaterMelon3";
        public const string CutWaterMelon_Sound4 = "CutWaterMelon4";

        public const string CutCorn_Sound = "CutCorn";
        public const string CutCorn_Sound1 = "CutCorn1";

        public const string CutMushRoom_Sound = "CutMushRoom";
        public const string CutMushRoom_Sound1 = "CutMushRoom1";
        public const string CutMushRoom_Sound2 = "CutMushRoom2";
        public const string CutMushRoom_Sound3 = "CutMushRoom3";
        public const string CutMushRoom_Sound4 = "CutMushRoom4";

        ResLoader m_ResLoader;

        /// <summary>
        /// A value of -1 means no cooldown is running for that crop type; any other value is the
        /// pending timer id.
        /// </summary>
        private int m_cutGrassTimerId = -1;
        private int m_cutMushRoomTimerId = -1;
        private int m_cutCornTimerId = -1;
        private int m_cutWaterMelonTimerId = -1;

        public void PlayCutGrass()
        {
            // For example, two grass cuts 0.1 seconds apart play only one sound, since the second
            // finds the id still set until the 0.2 second timer clears it.
            if (m_cutGrassTimerId == -1)
            {
                // RandomHelper.Range picks the clip; results without a case fall through to the
                // default clip.
                switch (RandomHelper.Range(1, 3))
                {
                    case 1:
                        PlaySound(CutGrass_Sound3, 1f);
                        break;

                    case 2:
                        PlaySound(CutGrass_Sound2, 1f);
                        break;

                    default:
                        PlaySound(CutGrass_Sound2, 1f);
                        break;
                }

                m_cutGrassTimerId = TMonoSingleton<Timer>.S.Post2Scale((int V) => { m_cutGrassTimerId = -1; }, 0.2f);
            }
        }

        public void PlayCutWaterMelon()
        {
            OnShake();
            if (m_cutWaterMelonTimerId == -1)
            {
                // Watermelon clips play at half volume, and the cooldown is also 0.2 seconds.
                switch (RandomHelper.Range(1, 5))
                {
                    case 1:
                        PlaySound(CutWaterMelon_Sound1, 0.5f);
                        break;

                    case 2:
                        PlaySound(CutWaterMelon_Sound2, 0.5f);
                        break;

                    case 3:
                        PlaySound(CutWaterMelon_Sound3, 0.5f);
                        break;

                    case 4:
                        PlaySound(CutWaterMelon_Sound4, 0.5f);
                        break;

                    default:
                        PlaySound(CutWaterMelon_Sound1, 0.5f);
                        break;
                }

                m_cutWaterMelonTimerId = TMonoSingleton<Timer>.S.Post2Scale((int V) => { m_cutWaterMelonTimerId = -1; }, 0.2f);
            }
        }

        public void PlayCutMushRoom()
        {
            OnShake();
            if (m_cutMushRoomTimerId == -1)
            {
                switch (RandomHelper.Range(1, 5))
                {
                    case 1:
                        PlaySound(CutMushRoom_Sound1, 1f);
                        break;

                    case 2:
                        PlaySound(CutMushRoom_Sound2, 1f);
                        break;

                    case 3:
                        PlaySound(CutMushRoom_Sound3, 1f);
                        break;

                    case 4:
                        PlaySound(CutMushRoom_Sound4, 1f);
                        break;

                    default:
                        PlaySound(CutMushRoom_Sound2, 1f);
                        break;
                }

                // The mushroom cooldown is 0.14 seconds, shorter than grass and watermelon.
                m_cutMushRoomTimerId = TMonoSingleton<Timer>.S.Post2Scale((int V) => { m_cutMushRoomTimerId = -1; }, 0.14f);
            }
        }

        public void PlayCutCorn()
        {
            OnShake();
            if (m_cutCornTimerId == -1)
            {
                // Corn has one clip at default full volume and the shortest cooldown, 0.10
                // seconds.
                PlaySound(CutCorn_Sound);
                m_cutCornTimerId = TMonoSingleton<Timer>.S.Post2Scale((int V) => { m_cutCornTimerId = -1; }, 0.10f);
            }
        }

        public void PlaySound(string sound , float volume = 1f)
        {
            // The volume is applied to the sound id returned by AudioMgr after playback starts.
            int SoundID = TMonoSingleton<AudioMgr>.S.PlaySound(sound);
            TMonoSingleton<AudioMgr>.S.SetVolume(SoundID, volume);
        }

        private void OnShake()
        {
            // Vibration only fires when AudioMgr reports sound as enabled, so turning sound off
            // also stops it.
            if (TMonoSingleton<AudioMgr>.S.isSoundEnable == true)
                CustomVibration.Vibrate(20);
        }
    }
}
