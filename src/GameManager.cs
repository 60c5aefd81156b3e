/*
 * Runs the wave loop of a tower-defense round. Start waits for TowerMain to signal sound start,
 * then seeds the wave's scaling values. UpdateInfoWave compounds those values up to the saved wave
 * index, WaveInfo turns them into enemy counts, and UpdateEnemy rescales every enemy model from
 * its defaults. After that, Update polls each frame: while playing, it ends the round on zero
 * tower HP or zero remaining enemies, starts SpawnWaves once, and tweens the progress bar. The
 * endgame flag keeps GameOver or WinGame from starting twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first GameManager to run Awake; later instances leave it unchanged.
    /// </summary>
    public static GameManager Instance;

    // Values compared with check_tutorial: TOWER_TURORIAL is the tutorial that begins at wave 20.
    public class TUTORIAL
    {
        public const int TOWER_TURORIAL = 1;
    }

    public TYPE_REPLAY type_replay;

    public int sum_default;

    [HideInInspector]
    public bool isWatchVideo;

    [Header("Panel Win")] public GameObject panelwin;
    [Header("Panel GameOver")] public GameObject panelgameover;

    [Header("Check Creat")] public Transform checkCreat;
    private readonly string[] arr_hint = new string[]
    {
        "You can't defeat strong monsters with weak army. Upgrade your towers before facing them",
        "Heroes with special stats will help you get through the game easier",
        "Flying monster can't be attacked by melee unit",
        "Upgrade your army strength to crush enemy forces!",
        "Skill up your heroes to maximize their powers",
        "Some heroes need MP to use their skills",
        "Try another heroes combination may help you retrieve victory",
        "Towers are strong, but they have limited slots. Use them wisely."
    };
    [Header("Wave Infomation")] public Wave wavecurrent;
    /// <summary>
    /// ObscuredFloat and ObscuredInt keep these values encoded in memory but read and write like
    /// float and int.
    /// </summary>
    private ObscuredFloat startWait = 1f;
    private ObscuredFloat spawnWait2 = 0.6f, spawnWait = 0.3f, waveWait = 1.25f;
    private ObscuredInt minion = 0, major = 0, fly = 0, miniboss = 0, boss = 0;
    private ObscuredInt indexminion = 3, indexmajor = 1, indexfly = 1, indexminiboss = 1;

    [Header("Info Data Wave")] public string[] minions;
    public string[] majors, flys, minibosss, bosss;
    public ObscuredInt indexCreep = 0;
    public ObscuredInt sumcreepall = 0;
    public Image wavetime;
    public Text numberwave;
    private ObscuredBool isnextwave;
    private bool endgame;

    private int replay_succes;
    public GameObject obj_reward_video;
    public ObscuredInt index_play_wave;
    public Text txt_reward_video;
    public ObscuredInt gold_reward;
    public GameObject btn_buy_gold,btn_buy_gem;
    public GameObject obj_skill_point;
    public Text txt_skill_point;
    [HideInInspector]
    public bool isUsingHero;
    public Transform parent_battle;
    public bool isSpeedEnemy;

    public GameObject trans_skilltree;
    public Transform parent_skilltree;
    [HideInInspector]
    public bool isStunTutorial;
    public ObscuredInt check_tutorial = 0;
    public ObscuredInt check_hyper = 0;

    public GameObject txt_auto;

    private bool isPower;
    public Button btn_Replay;
    public GameObject  prb_replay_mode,obj_replay_mode ;

    public GameObject  prb_popup_replay,obj_popup_replay ;
    public static event EventStartWave UpdateGetDataHero;

    public GameObject  prb_popup_gift ;
    private void OnUpdateDataHero()
    {
        if (UpdateGetDataHero != null) UpdateGetDataHero();
    }

    private void Awake()
    {
        // A second GameManager keeps Instance pointing at the first one and is not destroyed.
        if (Instance != null)
        {
            return;
        }

        Instance = this;
    }

    private IEnumerator Start()
    {
        // Needs TowerMain.Instance to exist already, and blocks until its isStartSound turns true.
        yield return new WaitUntil(() => TowerMain.Instance.isStartSound == true);
        // These seeds must be reset before UpdateInfoWave, because it multiplies forward from
        // them.
        wavecurrent.power     = 20f;
        wavecurrent.coefficientpower   = 1f;
        wavecurrent.coefficientmoney = 1f ;
        wavecurrent.Incrementcoefficient        = 1.02f;
        SetPopupSkillPoint();
        wavecurrent.waveindex = NetWorkManager.Instance.wave;
        UpdateInfoWave();
        index_win = PlayerPrefs.GetInt("rate");
    }

    public void UpdateInfoWave()
    {
        // Grows 0.65% per wave, so wave 100 gives about 1.0065^100 ≈ 1.91 times the default gold.
        wavecurrent.coefficientmoney = Mathf.Pow(1.0065f, wavecurrent.waveindex);
        // Runs waveindex - 1 times, so wave 1 or lower keeps the seeds. For wave 3, power goes 20
        // → 21.6 → 23.328.
        for (int i = 1; i < wavecurrent.waveindex; i++)
        {
            if (i < 100)
            {
                wavecurrent.power = wavecurrent.power * 1.08f;
            }
            else
            {
                wavecurrent.power = wavecurrent.power * 1.03f;
            }

            if (i % 50 == 0)
            {
                // Before i = 50 the increment stays at 1.02. At i = 50 it becomes 1 + 5/300 ≈
                // 1.0167, and at i = 100 it becomes about 1.0143.
                wavecurrent.Incrementcoefficient = 1 + 5f / (i + 250f);
            }

            wavecurrent.coefficientpower        = wavecurrent.coefficientpower * wavecurrent.Incrementcoefficient;

        }

        wavecurrent = WaveInfo(wavecurrent);
        numberwave.text ="Wave : "+wavecurrent.waveindex ;
        UpdateEnemy(wavecurrent.waveindex);
    }

    private void UpdateEnemy(int waveIndex)
    {
        // Each stat is recomputed from list_model_enemyDefaut, so repeated calls do not compound.
        // The same index reads both lists, so the defaults list must be at least as long.
        if(waveIndex>1)
        {
            for (int i = 0; i < NetWorkManager.Instance.list_model_enemy.Count; i++)
            {
                NetWorkManager.Instance.list_model_enemy[i].damage = NetWorkManager.Instance.list_model_enemyDefaut[i].damage * (float)wavecurrent.coefficientpower;
                NetWorkManager.Instance.list_model_enemy[i].hp = NetWorkManager.Instance.list_model_enemyDefaut[i].hp * (float)wavecurrent.coefficientpower;
                NetWorkManager.Instance.list_model_enemy[i].exp = NetWorkManager.Instance.list_model_enemyDefaut[i].exp * (float)wavecurrent.coefficientpower;
                NetWorkManager.Instance.list_model_enemy[i].gold = NetWorkManager.Instance.list_model_enemyDefaut[i].gold * (float)wavecurrent.coefficientmoney;
            }
        }
    }

    [Header("Time spawn Replay")] public bool start_auto;
    private void Update()
    {
        // The replay button is usable only from wave 1 upward.
        if ((int)wavecurrent.waveindex <= 0)
        {
            btn_Replay.interactable = false;
        }
        else
        {
            btn_Replay.interactable = true;
        }
        if (GameState.Instance.gamestate == STATE.PLAYING)
        {
            if (TowerMain.Instance.current_hp <= 0)
            {
                if (endgame == false)
                {
                    StopAllCoroutines();
                    StartCoroutine(GameOver());
                    endgame = true;
                }
            }
            else
            {
                // Checked only while HP is above zero, so a loss wins over a win in the same
                // frame.
                if (wavecurrent.sum <= 0)
                {
                    if (endgame == false)
                    {
                        StopAllCoroutines();
                        StartCoroutine(WinGame());
                        endgame = true;
                    }
                }
            }

            // Starts SpawnWaves once; it stays off until isnextwave is set back to false.
            if (isnextwave == false)
            {
                StartCoroutine(SpawnWaves());
                isnextwave = true;
            }
            // Fill is the share of creeps not yet counted by indexCreep. For example, 40 total and
            // 10 counted gives 0.75. A new half-second tween starts every frame.
            DOTween.To(() => wavetime.fillAmount, x => wavetime.fillAmount = x,
                ((float)sumcreepall - (float)indexCreep) / (int)sumcreepall, 0.5f);
        }
        else
        {
            // Outside play, a mouse-button press clears isWaitingTap.
            if (isWaitingTap)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    isWaitingTap = false;
                }
            }
        }
    }

    public Wave WaveInfo(Wave _wave)
    {
        // The branch follows wavecurrent.power, whatever wave is passed in. At power 100 the
        // counts are 40 minions, 12 majors, 12 flyers and 2 minibosses.
        if (wavecurrent.power < 1000)
        {
            _wave.minion = (int)(_wave.power * 0.4f);
            _wave.major = (int)(_wave.power * 0.25f / 2);
            _wave.fly = (int)(_wave.power * 0.25f / 2);
            _wave.miniboss = (int)(_wave.power * 0.1f / 5);
        }
        else
        {
            // From power 1000 upward, counts are random and capped, so minions land between 328
            // and 364.
            _wave.minion = (int)(UnityEngine.Random.Range(820f, 910f) * 0.4f);
            _wave.major = (int)(UnityEngine.Random.Range(820f, 900f) * 0.25f / 2);
            _wave.fly = (int)(UnityEngine.Random.Range(820f, 900f) * 0.25f / 2);
            _wave.miniboss = (int)(UnityEngine.Random.Range(820f, 900f) * 0.1f / 5);
        }

        // One boss on every wave index divisible by 5, wave 0 included.
        _wave.boss = _wave.waveindex % 5 == 0 ? 1 : 0;
        _wave.sum = _wave.minion + _wave.major + _wave.fly + _wave.miniboss + _wave.boss;

        return _wave;
    }

    [Header("Time spawn Normal")] public int indexboss;
    private float addtime;
    private bool isPlay;
    public Text txt_win_reward;
    private bool isWaitingTap, isBack;

    public GameObject popup_GiftGem;
    public ObscuredInt index_replay;
    public GameObject obj_popup_pack;
    [HideInInspector]
     public bool isHyperloop;
    public GameObject obj_rate;
    private int index_win;
    public ObscuredInt kill_enemy;
    public bool iswavecurrent;
}
