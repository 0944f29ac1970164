/*
 * Keeps a single SoundManager alive across scene loads. Named helpers each pick a SoundType and a
 * loop flag and hand them to PlayingSound or StopSound, whose bodies are empty. Background music
 * lives in two fields: curBgm, a key chosen on each scene change, and isBackMusicOn, which
 * StartBackMusic and StopBackMusic switch.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the game's sounds and background music by GameDefine's clip names. Audio is a
/// device: this build makes no sound and only keeps what would be playing.
/// </summary>
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// The members are passed to PlayingSound and StopSound; a looped sound is stopped by the same
    /// member it was started with.
    /// </summary>
    public enum SoundType
    {
        SOUND_BOSS_APPEAR, SOUND_BOSS_DAODAN, SOUND_BOSS_DEAD, SOUND_BTN_CLICK_1, SOUND_BTN_CLICK_2,
        SOUND_BULLET_1, SOUND_BULLET_2, SOUND_CAR_EXPLOSION, SOUND_CAR_OUT, SOUND_CAR_READY,
        SOUND_CAR_TUPO, SOUND_CAR_UP, SOUND_CHONGCI_COLLISION, SOUND_CHONGJIBO, SOUND_COLLISION,
        SOUND_COUNTDOWN, SOUND_DAODAN_1, SOUND_DAODAN_2, SOUND_DAODAN_3, SOUND_ENGINE,
        SOUND_EXPLOSION, SOUND_FINISH_COMBO, SOUND_GAME_LOSE, SOUND_GAME_START, SOUND_GAME_WIN,
        SOUND_GET_COIN, SOUND_GET_COIN2, SOUND_GET_COMBO, SOUND_GET_GEM1, SOUND_GET_GEM2,
        SOUND_GET_GEM3, SOUND_GET_GEM4, SOUND_GET_GEM5, SOUND_GET_ITEM, SOUND_GET_MAGNET,
        SOUND_GET_MISSILE, SOUND_GET_RANDOMITEM, SOUND_GET_SPRINT, SOUND_GET_SPRINT2, SOUND_HELICOPTER,
        SOUND_JIASU, SOUND_JITING, SOUND_JUMP, SOUND_KAPAI_RIGHT, SOUND_KAPAI_WRONG,
        SOUND_MISSILE, SOUND_MISSILE_2, SOUND_PK_MATCH, SOUND_PLAYER_SHOT, SOUND_RESULT_STAR,
        SOUND_RUN, SOUND_SIDE_COLLISION, SOUND_SKILL_UP, SOUND_UI_LEVEL_UP_1, SOUND_UI_LEVEL_UP_2,
        SOUND_VS,
    }

    public enum BgmType
    {
        BGM_UI_MAIN_1, BGM_UI_MAIN_2, BGM_NORMAL_1, BGM_NORMAL_2, BGM_DESERT, BGM_FOREST,
        BGM_OCEAN, BGM_WUXIAN, BGM_HOUZIDAO, BGM_KAPAI, BGM_ZHANCHE,
    }

    public static SoundManager instance;

    public string curBgm;
    public bool isBackMusicOn;

    void Awake()
    {
        // A later SoundManager, such as the one each login scene build makes, destroys its own
        // object and returns before DontDestroyOnLoad, so instance keeps the first one.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// The one-shot overload takes no loop flag and defaults volume to 1; PlayEncourageSound and
    /// HitCar call it this way.
    /// </summary>
    public void PlayingSound(SoundType type, float volume = 1)
    {
    }

    public void PlayingSound(SoundType type, bool loop, float volume)
    {
    }

    public void StopSound(SoundType type)
    {
    }

    public void StopAllSound()
    {
    }

    public void PlayEncourageSound()
    {
        PlayingSound(SoundType.SOUND_GET_COMBO);
    }

    public void PlayFireBulletSound()
    {
        // Started with loop true, so it lasts until StopFireBulletSound stops the same
        // SOUND_PLAYER_SHOT.
        PlayingSound(SoundType.SOUND_PLAYER_SHOT, true, 1);
    }

    public void StopFireBulletSound()
    {
        StopSound(SoundType.SOUND_PLAYER_SHOT);
    }

    public void PlayRunSound()
    {
        PlayingSound(SoundType.SOUND_RUN, true, 1);
    }

    public void StopRunSound()
    {
        StopSound(SoundType.SOUND_RUN);
    }

    // The run loop comes back a second after a hit stops it.
    IEnumerator WaitToPlayRunSound()
    {
        yield return new WaitForSeconds(1f);
        PlayRunSound();
    }

    public void StopCarReady()
    {
        StopSound(SoundType.SOUND_CAR_READY);
    }

    public void HitCar()
    {
        // The run loop is stopped first, so a hit leaves only the collision sound requested.
        StopRunSound();
        PlayingSound(SoundType.SOUND_COLLISION);
    }

    public void StartBackMusic()
    {
        isBackMusicOn = true;
    }

    public void StopBackMusic()
    {
        isBackMusicOn = false;
    }

    public void OnChangeScene(bool isGameScene)
    {
        // BgmKeyList is indexed by BgmType: a game scene takes the BGM_NORMAL_1 key and any other
        // scene BGM_UI_MAIN_1's; music is switched on either way.
        curBgm = GameDefine.BgmKeyList[isGameScene ? BgmType.BGM_NORMAL_1 : BgmType.BGM_UI_MAIN_1];
        StartBackMusic();
    }
}
