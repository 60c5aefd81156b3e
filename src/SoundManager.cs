/*
 * Keeps one music AudioSource and a list of named sound channels, each with its own AudioSource on
 * this object. Start waits until TowerMain signals isStartSound and NetWorkManager holds at least
 * 20 enemy models. It then seeds the volume prefs, starts the first track and builds the channels:
 * fixed names first, then one per item model, then one per enemy model. PlaySound finds a channel
 * through GetSound and plays a clip loaded from Resources on it. The volume setters apply a
 * slider's value, save it and mirror it into both slider pairs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;
    //music background
    public AudioSource audioSourceMusic;
    /// <summary>
    /// One named playback channel; isEnemy turns on the overlap limit in PlaySound.
    /// </summary>
    [System.Serializable]
    public struct audioSound
    {
        public string name;
        public AudioSource audio;
        public bool isEnemy;
    }
    /// <summary>
    /// Filled at runtime by Start. GetSound returns the first entry with a matching name, so
    /// earlier entries win over later ones that share the same name.
    /// </summary>
    public List<audioSound> audioSourceSounds;
    //list sound music background
    public List<AudioClip> list_music;
    public Slider sound;
    public Slider music;
    
    //setting panel
    public Slider sounds;
    public Slider musics;
    private void Awake()
    {
        if (Instance != null) return;
        Instance = this;

    }
    /// <summary>
    /// namesound picks the channel and namefile is a Resources path such as "SoundEvent/click"; a
    /// missing clip or an unknown channel name plays nothing.
    /// </summary>
    public void PlaySound(string namesound, string namefile)
    {
        AudioClip clip = Resources.Load<AudioClip>(namefile);
        if(clip != null)
        {
            audioSound s = GetSound(namesound);
            // When nothing matches, GetSound returns a default struct with a null name, which this
            // check filters out; this also happens before Start has built the channels.
            if (!string.IsNullOrEmpty(s.name))
            {
                if (!s.isEnemy)
                {
                    s.audio.PlayOneShot(clip);
                }
                else
                {
                    // An enemy channel that is already playing gets a new clip only once its time
                    // is at least 0.15 seconds; an idle one plays at once.
                    if (s.audio.isPlaying)
                    {
                        if (s.audio.time >= .15f)
                        {
                            s.audio.PlayOneShot(clip);
                        }
                    }
                    else
                    {
                        s.audio.PlayOneShot(clip);
                    }
                }

            }
        }
    }
    /// <summary>
    /// Adds fourteen fixed channels, each with a new AudioSource whose playOnAwake is off, so it
    /// stays silent until PlaySound. These names must match what callers pass, such as the item
    /// name plus "_skill" built in Sound_Skill.
    /// </summary>
    private void AddFixedSounds()
    {
        audioSound soundArcher = new audioSound();
        soundArcher.name = "Archer";
        soundArcher.audio = gameObject.AddComponent<AudioSource>();
        soundArcher.audio.playOnAwake = false;
        audioSourceSounds.Add(soundArcher);
        audioSound soundchilalchemist = new audioSound();
        soundchilalchemist.name = "Achemist_Child";
        soundchilalchemist.audio = gameObject.AddComponent<AudioSource>();
        soundchilalchemist.audio.playOnAwake = false;
        audioSourceSounds.Add(soundchilalchemist);
        audioSound soundchilswordman = new audioSound();
        soundchilswordman.name = "Swordsman_Child";
        soundchilswordman.audio = gameObject.AddComponent<AudioSource>();
        soundchilswordman.audio.playOnAwake = false;
        audioSourceSounds.Add(soundchilswordman);
        audioSound EventSound = new audioSound();
        EventSound.name = "Event";
        EventSound.audio = gameObject.AddComponent<AudioSource>();
        EventSound.audio.playOnAwake = false;
        audioSourceSounds.Add(EventSound);

        audioSound VenomancerSound = new audioSound();
        VenomancerSound.name = "Venomancer_skill";
        VenomancerSound.audio = gameObject.AddComponent<AudioSource>();
        VenomancerSound.audio.playOnAwake = false;
        audioSourceSounds.Add(VenomancerSound);

        audioSound IceWizardSound = new audioSound();
        IceWizardSound.name = "Ice Wizard_skill";
        IceWizardSound.audio = gameObject.AddComponent<AudioSource>();
        IceWizardSound.audio.playOnAwake = false;
        audioSourceSounds.Add(IceWizardSound);

        audioSound StormWizardSound = new audioSound();
        StormWizardSound.name = "Storm Wizard_skill";
        StormWizardSound.audio = gameObject.AddComponent<AudioSource>();
        StormWizardSound.audio.playOnAwake = false;
        audioSourceSounds.Add(StormWizardSound);

        audioSound WitchDoctorSound = new audioSound();
        WitchDoctorSound.name = "Witch Doctor_skill";
        WitchDoctorSound.audio = gameObject.AddComponent<AudioSource>();
        WitchDoctorSound.audio.playOnAwake = false;
        audioSourceSounds.Add(WitchDoctorSound);

        audioSound FireWizardSound = new audioSound();
        FireWizardSound.name = "Fire Wizard_skill";
        FireWizardSound.audio = gameObject.AddComponent<AudioSource>();
        FireWizardSound.audio.playOnAwake = false;
        audioSourceSounds.Add(FireWizardSound);

        audioSound AchemistNecromancerSound = new audioSound();
        AchemistNecromancerSound.name = "A.Necromancer_Child";
        AchemistNecromancerSound.audio = gameObject.AddComponent<AudioSource>();
        AchemistNecromancerSound.audio.playOnAwake = false;
        audioSourceSounds.Add(AchemistNecromancerSound);

        audioSound WarriorNecromancerSound = new audioSound();
        WarriorNecromancerSound.name = "W.Necromancer_Child";
        WarriorNecromancerSound.audio = gameObject.AddComponent<AudioSource>();
        WarriorNecromancerSound.audio.playOnAwake = false;
        audioSourceSounds.Add(WarriorNecromancerSound);

        audioSound MagicianNecromancerSound = new audioSound();
        MagicianNecromancerSound.name = "M.Necromancer_Child";
        MagicianNecromancerSound.audio = gameObject.AddComponent<AudioSource>();
        MagicianNecromancerSound.audio.playOnAwake = false;
        audioSourceSounds.Add(MagicianNecromancerSound);

        audioSound ElfSound = new audioSound();
        ElfSound.name = "Elf_Child";
        ElfSound.audio = gameObject.AddComponent<AudioSource>();
        ElfSound.audio.playOnAwake = false;
        audioSourceSounds.Add(ElfSound);

        audioSound DruidSound = new audioSound();
        DruidSound.name = "Druid_Child";
        DruidSound.audio = gameObject.AddComponent<AudioSource>();
        DruidSound.audio.playOnAwake = false;
        audioSourceSounds.Add(DruidSound);

    }
    IEnumerator Start()
    {
        // Both conditions are checked together each frame, so no channel exists until the enemy
        // list holds at least 20 entries.
        yield return new WaitUntil(() => TowerMain.Instance.isStartSound && NetWorkManager.Instance.list_model_enemy.Count >= 20);
        if (!PlayerPrefs.HasKey("VolumeSound"))
        {
            // Defaults are written only when a key is missing, so the reads below find a value.
            PlayerPrefs.SetFloat("VolumeSound", 100f);
        }
        if (!PlayerPrefs.HasKey("VolumeMusic"))
        {
            PlayerPrefs.SetFloat("VolumeMusic", 100f);
        }

        //play sound background
        PlayMusic(0);

        // Fixed channels are added before item and enemy ones, so if an item or enemy shares a
        // fixed name, GetSound returns the fixed channel.
        AddFixedSounds();

        for (int i = 0; i < NetWorkManager.Instance.list_model_item.Count; i++)
        {
            audioSound s = new audioSound();
            s.name = NetWorkManager.Instance.list_model_item[i].name;
            s.audio = gameObject.AddComponent<AudioSource>();
            s.audio.playOnAwake = false;
            audioSourceSounds.Add(s);
        }

        for (int i = 0; i < NetWorkManager.Instance.list_model_enemy.Count; i++)
        {
            audioSound s = new audioSound();
            s.name = NetWorkManager.Instance.list_model_enemy[i].name_enemy;
            s.audio = gameObject.AddComponent<AudioSource>();
            s.audio.playOnAwake = false;
            s.isEnemy = true; //sound enemy
            audioSourceSounds.Add(s);
        }

        // The sliders and every channel, including those just added, are set from the saved
        // values; music and sounds use separate keys.
        sound.value = PlayerPrefs.GetFloat("VolumeSound");
        music.value = PlayerPrefs.GetFloat("VolumeMusic");
        sounds.value = PlayerPrefs.GetFloat("VolumeSound");
        musics.value = PlayerPrefs.GetFloat("VolumeMusic");
        audioSourceMusic.volume = PlayerPrefs.GetFloat("VolumeMusic");
        foreach (audioSound asound in audioSourceSounds)
        {
            asound.audio.volume = PlayerPrefs.GetFloat("VolumeSound");
        }

    }

    /// <summary>
    /// index must be within list_music, or the list indexer throws; Play starts the clip from the
    /// beginning.
    /// </summary>
    public void PlayMusic(int index)
    {
        audioSourceMusic.clip = list_music[index];
        audioSourceMusic.Play();
    }

    /// <summary>
    /// Linear search by exact, case-sensitive match. When nothing matches, it returns the default
    /// struct, whose name and audio are both null.
    /// </summary>
    public audioSound GetSound(string name)
    {
        audioSound s = new audioSound();
        for (int i = 0; i < audioSourceSounds.Count; i++)
        {
            if (audioSourceSounds[i].name == name)
            {
                return audioSourceSounds[i];
            }
        }
        return s;

    }

    /// <summary>
    /// Takes whichever slider fired, applies its value, saves it, then copies the saved value into
    /// both music sliders.
    /// </summary>
    public void SetVolumeMusic(Slider _slider)
    {
        audioSourceMusic.volume = _slider.value;
        PlayerPrefs.SetFloat("VolumeMusic", _slider.value);
        musics.value = PlayerPrefs.GetFloat("VolumeMusic");
        music.value = PlayerPrefs.GetFloat("VolumeMusic");
    }
    /// <summary>
    /// Same flow for sounds: the value goes to every channel built so far, then into both sound
    /// sliders.
    /// </summary>
    public void SetVolumeSound(Slider _slider)
    {
        foreach (audioSound asound in audioSourceSounds)
        {
            asound.audio.volume = _slider.value;
        }
        PlayerPrefs.SetFloat("VolumeSound", _slider.value);
        sound.value = PlayerPrefs.GetFloat("VolumeSound");
        sounds.value = PlayerPrefs.GetFloat("VolumeSound");
    }
    public void Btn_Setting_Click()
    {
        PlaySound("Event", "SoundEvent/click");
        // The click still plays while ShopListHero is open, but the panel does not open.
        if (TowerMain.Instance.ShopListHero.activeSelf) return;
        TowerMain.Instance.panelSetting.SetActive(true);
        // The first child grows to full size in 0.25 seconds with an overshoot ease, starting from
        // the 0.7 scale set on close.
        TowerMain.Instance.panelSetting.transform.GetChild(0).DOScale(new Vector3(1, 1, 1), .25f).SetEase(Ease.OutBack);
    }

    public void Btn_CloseSetting_Click()
    {
        PlaySound("Event", "SoundEvent/click");
        TowerMain.Instance.panelSetting.SetActive(false);
        TowerMain.Instance.panelSetting.transform.GetChild(0).localScale = new Vector3(.7f, .7f, 1);
    }
}
