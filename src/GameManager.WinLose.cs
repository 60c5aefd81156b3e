/*
 * Ends a wave either as a win (WinGame) or a loss (GameOver). Each is a Unity coroutine that marks
 * the game over, silences gameplay audio, clears the remaining enemies and shows a result panel.
 * Each panel holds three bonus groups gated by NetWorkManager's shogun_day, daimyo_day and
 * meika_day. Every active group is first disabled and blanked, then after a pause re-enabled with
 * its gold and experience figures. Outside auto mode the coroutine waits for isWaitingTap to
 * return to false before it hides the panel, pays the bonuses, reports through NetWorkManager,
 * possibly offers a rewarded-video gold reward and calls EndWave.
 */
using Facebook.Unity;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Spine.Unity;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Runs in stages separated by yields: setup and panel reset, a 2 second pause, the bonus
    /// display, another 2 second pause, an optional wait for a tap, then payout and reporting. It
    /// finally waits for NetWorkManager.isAddGold before the video offer and EndWave.
    /// </summary>
    IEnumerator WinGame()
    {
        // GAMEOVER is set and timeScale is restored to 1 first, so the WaitForSeconds pauses
        // below, which scale with timeScale, last their stated length even if timeScale had been
        // changed during the wave.
        GameState.Instance.gamestate = STATE.GAMEOVER;
        Time.timeScale = 1;
        ObjectsPooling.Instance.ResetAllPool();
        SoundManager.Instance.audioSourceMusic.mute = true;
        // For waves with a nonzero boss value, the muted music source is loaded with the first
        // list_music track and started, so that track plays once the mute is lifted after the
        // panel closes.
        if ((int)wavecurrent.boss > 0)
        {
            SoundManager.Instance.audioSourceMusic.clip = SoundManager.Instance.list_music[0];
            SoundManager.Instance.audioSourceMusic.Play();
        }
        // Every sound source except the one named Event is muted and has its clip cleared, so the
        // win sound played next through Event is the only effect heard.
        for (int i = 0; i < SoundManager.Instance.audioSourceSounds.Count; i++)
        {
            if (SoundManager.Instance.audioSourceSounds[i].name != "Event")
            {
                SoundManager.Instance.audioSourceSounds[i].audio.mute = true;
                SoundManager.Instance.audioSourceSounds[i].audio.clip = null;
            }
        }
        SoundManager.Instance.PlaySound("Event", "SoundEvent/win");
        panelwin.SetActive(true);
        // The panel's second child holds the three bonus groups: index 2 is shogun, 1 is daimyo
        // and 0 is meika. In each group, children 0 to 2 are buttons. The Text under child 1 shows
        // experience and the Text under child 2 shows gold. These are disabled and emptied while
        // the panel first appears.
        if ((int)NetWorkManager.Instance.shogun_day > 0)
        {
            Transform child_win_shogun = panelwin.transform.GetChild(1).GetChild(2);
            child_win_shogun.GetChild(0).GetComponent<Button>().interactable = false;
            child_win_shogun.GetChild(1).GetComponent<Button>().interactable = false;
            child_win_shogun.GetChild(2).GetComponent<Button>().interactable = false;
            child_win_shogun.GetChild(1).GetChild(0).GetComponent<Text>().text = string.Empty;
            child_win_shogun.GetChild(2).GetChild(0).GetComponent<Text>().text = string.Empty;
        }
        if((int)NetWorkManager.Instance.daimyo_day > 0)
        {
            Transform child_win_daimyo = panelwin.transform.GetChild(1).GetChild(1);
            child_win_daimyo.GetChild(0).GetComponent<Button>().interactable = false;
            child_win_daimyo.GetChild(1).GetComponent<Button>().interactable = false;
            child_win_daimyo.GetChild(2).GetComponent<Button>().interactable = false;
            child_win_daimyo.GetChild(1).GetChild(0).GetComponent<Text>().text = string.Empty;
            child_win_daimyo.GetChild(2).GetChild(0).GetComponent<Text>().text = string.Empty;
        }
        if((int)NetWorkManager.Instance.meika_day > 0)
        {
            Transform child_win_meika = panelwin.transform.GetChild(1).GetChild(0);
            child_win_meika.GetChild(0).GetComponent<Button>().interactable = false;
            child_win_meika.GetChild(1).GetComponent<Button>().interactable = false;
            child_win_meika.GetChild(2).GetComponent<Button>().interactable = false;
            child_win_meika.GetChild(1).GetChild(0).GetComponent<Text>().text = string.Empty;
            child_win_meika.GetChild(2).GetChild(0).GetComponent<Text>().text = string.Empty;
        }
        // The reward text stays blank until the first pause ends.
        txt_win_reward.text = "";

        // Random.Range with ints excludes the upper bound, so rand is 80 to 99. With rand 90 and
        // waveindex 10, addgold is 900 and check_reward is 913, always 13 more than addgold.
        int rand = UnityEngine.Random.Range(80,100);
        int addgold = rand * (int)wavecurrent.waveindex;
        int check_reward = rand * (int)wavecurrent.waveindex+13;

        // Remaining enemies under parentEnemy are destroyed from the last child down before the
        // pause. Destroy takes effect at the end of the frame.
        for (int i = TowerMain.Instance.parentEnemy.childCount - 1; i >= 0; i--)
        {
            Destroy(TowerMain.Instance.parentEnemy.GetChild(i).gameObject);
        }
        yield return new WaitForSeconds(2f);

        // The score sound plays only when at least one bonus group is active.
        if ((int)NetWorkManager.Instance.shogun_day > 0 || (int)NetWorkManager.Instance.meika_day > 0 || (int)NetWorkManager.Instance.daimyo_day > 0)
        {
            SoundManager.Instance.PlaySound("Event", "SoundEvent/score");
        }
        // The text is set to 0 and then handed to ScoreAnimation with the target addgold and the "
        // #" suffix.
        txt_win_reward.text = 0 + string.Empty;
        TowerMain.Instance.ScoreAnimation(txt_win_reward, (long)addgold, " #");
        // Each active group's gold figure is floor((money_temp + addgold) * percent). With
        // money_temp 1000, addgold 900 and percent_shogun 0.1, that is 190. The payout below
        // recomputes the same expressions from the same fields.
        if ((int)NetWorkManager.Instance.shogun_day > 0)
        {
            Transform child_win_shogun = panelwin.transform.GetChild(1).GetChild(2);
            child_win_shogun.GetChild(0).GetComponent<Button>().interactable = true;
            child_win_shogun.GetChild(1).GetComponent<Button>().interactable = true;
            child_win_shogun.GetChild(2).GetComponent<Button>().interactable = true;
            child_win_shogun.GetChild(2).GetChild(0).GetComponent<Text>().text = 0 + string.Empty;
            TowerMain.Instance.ScoreAnimation(child_win_shogun.GetChild(2).GetChild(0).GetComponent<Text>(), Mathf.FloorToInt((TowerMain.Instance.money_temp + addgold) * NetWorkManager.Instance.percent_shogun),string.Empty);
            // The experience bonus is shown only for levels below 181. At 181 or above the field
            // reads MAX, and the payout below adds no experience either.
            if ((int)NetWorkManager.Instance.level < 181)
            {
                child_win_shogun.GetChild(1).GetChild(0).GetComponent<Text>().text = 0 + string.Empty;
                TowerMain.Instance.ScoreAnimation(child_win_shogun.GetChild(1).GetChild(0).GetComponent<Text>(), Mathf.FloorToInt((TowerMain.Instance.exp_temp) * NetWorkManager.Instance.percent_shogun), string.Empty);
            }    
            else
            {
                child_win_shogun.GetChild(1).GetChild(0).GetComponent<Text>().text = "MAX";
            }    
        }
        if((int)NetWorkManager.Instance.daimyo_day > 0)
        {
            Transform child_win_daimyo = panelwin.transform.GetChild(1).GetChild(1);
            child_win_daimyo.GetChild(0).GetComponent<Button>().interactable = true;
            child_win_daimyo.GetChild(1).GetComponent<Button>().interactable = true;
            child_win_daimyo.GetChild(2).GetComponent<Button>().interactable = true;
            child_win_daimyo.GetChild(2).GetChild(0).GetComponent<Text>().text = 0 + string.Empty;
            TowerMain.Instance.ScoreAnimation(child_win_daimyo.GetChild(2).GetChild(0).GetComponent<Text>(), Mathf.FloorToInt((TowerMain.Instance.money_temp + addgold) * NetWorkManager.Instance.percent_daimyo),string.Empty);
            if ((int)NetWorkManager.Instance.level < 181)
            {
                child_win_daimyo.GetChild(1).GetChild(0).GetComponent<Text>().text = 0 + string.Empty;
                TowerMain.Instance.ScoreAnimation(child_win_daimyo.GetChild(1).GetChild(0).GetComponent<Text>(), Mathf.FloorToInt((TowerMain.Instance.exp_temp) * NetWorkManager.Instance.percent_daimyo), string.Empty);
            }
            else
            {
                child_win_daimyo.GetChild(1).GetChild(0).GetComponent<Text>().text = "MAX";
            }
        }    
        if((int)NetWorkManager.Instance.meika_day > 0)
        {
            Transform child_win_meika = panelwin.transform.GetChild(1).GetChild(0);
            child_win_meika.GetChild(0).GetComponent<Button>().interactable = true;
            child_win_meika.GetChild(1).GetComponent<Button>().interactable = true;
            child_win_meika.GetChild(2).GetComponent<Button>().interactable = true;
            child_win_meika.GetChild(2).GetChild(0).GetComponent<Text>().text = 0 + string.Empty;
            TowerMain.Instance.ScoreAnimation(child_win_meika.GetChild(2).GetChild(0).GetComponent<Text>(), Mathf.FloorToInt((TowerMain.Instance.money_temp + addgold) * NetWorkManager.Instance.percent_meika),string.Empty);
            if ((int)NetWorkManager.Instance.level < 181)
            {
                child_win_meika.GetChild(1).GetChild(0).GetComponent<Text>().text = 0 + string.Empty;
                TowerMain.Instance.ScoreAnimation(child_win_meika.GetChild(1).GetChild(0).GetComponent<Text>(), Mathf.FloorToInt((TowerMain.Instance.exp_temp) * NetWorkManager.Instance.percent_meika), string.Empty);
            }
            else
            {
                child_win_meika.GetChild(1).GetChild(0).GetComponent<Text>().text = "MAX";
            }
        }
        yield return new WaitForSeconds(2f);
        // Outside auto mode, index_win counts wins and is stored under the "rate" PlayerPrefs key.
        // The coroutine then stays suspended until isWaitingTap is set back to false. In auto mode
        // it continues straight on.
        if (!TowerMain.Instance.isAuto)
        {
            index_win++;
            PlayerPrefs.SetInt("rate", index_win);
            isWaitingTap = true;
            yield return new WaitUntil(() => isWaitingTap == false);
        }
        // Music is unmuted here, after the panel wait, which lets the boss-wave track started
        // earlier be heard.
        SoundManager.Instance.audioSourceMusic.mute = false;
        panelwin.SetActive(false);
        long bonusGold = 0;
        // bonusGold is addgold plus the three floored group bonuses. It reads all three percent
        // fields regardless of the *_day checks used for display. With the numbers above and only
        // shogun at 0.1, bonusGold is 900 + 190 = 1090.
        bonusGold = addgold + Mathf.FloorToInt((TowerMain.Instance.money_temp + addgold) * NetWorkManager.Instance.percent_meika) + Mathf.FloorToInt((TowerMain.Instance.money_temp + addgold) * NetWorkManager.Instance.percent_daimyo) + Mathf.FloorToInt((TowerMain.Instance.money_temp + addgold) * NetWorkManager.Instance.percent_shogun);
        long bonusCheckGold = 0;
        // bonusCheckGold uses the same terms but starts from check_reward, so it is always
        // bonusGold plus 13.
        bonusCheckGold = check_reward + Mathf.FloorToInt((TowerMain.Instance.money_temp + addgold) * NetWorkManager.Instance.percent_meika) + Mathf.FloorToInt((TowerMain.Instance.money_temp + addgold) * NetWorkManager.Instance.percent_daimyo) + Mathf.FloorToInt((TowerMain.Instance.money_temp + addgold) * NetWorkManager.Instance.percent_shogun);

        // The money counter text is animated toward money_fake plus bonusGold. money_fake itself
        // is not changed here.
        TowerMain.Instance.ScoreAnimation(TowerMain.Instance.txt_money, TowerMain.Instance.money_fake + bonusGold, string.Empty);

        long bonusExp = 0;
        if ((int)NetWorkManager.Instance.level < 181)
        {
            // The (long) cast truncates: exp_temp 500 with the percents summing to 0.3 gives 150.
            bonusExp += (long)((TowerMain.Instance.exp_temp )* (NetWorkManager.Instance.percent_meika + NetWorkManager.Instance.percent_daimyo + NetWorkManager.Instance.percent_shogun));
        }
        NetWorkManager.Instance.exp += bonusExp;

        // SetExpLevel runs only after exp has received the bonus, so the level it derives includes
        // this win.
        TowerMain.Instance.SetExpLevel();
        // When iswavecurrent is false, the wave counts as progression. Every fifth nonzero
        // waveindex advances index_boss through 0 to 3, with 3 wrapping to 0, and calls
        // EventIndexBoss. The win is pushed with a final argument of 1 and LogWinEvent records it.
        // When iswavecurrent is true, the push uses 0 and neither the boss index nor the log is
        // touched.
        if (!iswavecurrent)
        {
            if ((int)wavecurrent.waveindex % 5 == 0 && wavecurrent.waveindex != 0)
            {
                NetWorkManager.Instance.index_boss++;
                if (NetWorkManager.Instance.index_boss >= 4)
                {
                    NetWorkManager.Instance.index_boss = 0;
                }
                NetWorkManager.Instance.EventIndexBoss();
            }
            if((int)NetWorkManager.Instance.gem < (int) NetWorkManager.Instance.max_gem)
            {
                // EventPushWin receives the gold total after this win (money_temp + bonusGold),
                // the check total and sum_default.
                NetWorkManager.Instance.EventPushWin((TowerMain.Instance.money_temp + bonusGold), TowerMain.Instance.check_gold + bonusCheckGold, sum_default, 1);
            }    
            else
            {
                NetWorkManager.Instance.EventPushWin((TowerMain.Instance.money_temp + bonusGold), TowerMain.Instance.check_gold + bonusCheckGold, sum_default, 1);
            }   
            LogWinEvent((int)NetWorkManager.Instance.wave, 1);
        }
        else
        {
            if ((int)NetWorkManager.Instance.gem < (int)NetWorkManager.Instance.max_gem)
            {
                NetWorkManager.Instance.EventPushWin((TowerMain.Instance.money_temp + bonusGold), TowerMain.Instance.check_gold + bonusCheckGold, sum_default, 0);
            }
            else
            {
                NetWorkManager.Instance.EventPushWin((TowerMain.Instance.money_temp + bonusGold), TowerMain.Instance.check_gold + bonusCheckGold, sum_default, 0);
            }
        }
        // money_temp is raised only after the push, which was already sent the same sum.
        TowerMain.Instance.money_temp += bonusGold;
        // The coroutine waits for NetWorkManager.isAddGold to become true. Until it does, neither
        // the video offer nor EndWave is reached.
        yield return new WaitUntil(() => NetWorkManager.Instance.isAddGold == true);

        // When an ad is ready and wave exceeds 6, a rewarded-video amount of floor(money_temp *
        // 3.5) is prepared; money_temp 2000 gives 7000. If isWatchVideo is false it is offered
        // directly. Otherwise it is offered only on a nonzero even index_play_wave, which also
        // clears isWatchVideo. The offer object is shown only for a positive amount.
        if((Advertisement.IsReady("rewardedVideo") || AdsManager.Instance.isLoaded) )
        {
            if ((int)NetWorkManager.Instance.wave > 6)
            {
                if (!isWatchVideo)
                {
                    gold_reward = Mathf.FloorToInt((TowerMain.Instance.money_temp * 3.5f));
                    txt_reward_video.text = TowerMain.Instance.SubstringGoldVideo(gold_reward) + " $";
                    if (gold_reward > 0)
                    {
                        obj_reward_video.SetActive(true);
                    }
                }
                else
                {
                    if (index_play_wave > 0 && index_play_wave % 2 == 0)
                    {
                        isWatchVideo = false;
                        gold_reward = Mathf.FloorToInt((TowerMain.Instance.money_temp * 3.5f));
                        txt_reward_video.text = TowerMain.Instance.SubstringGoldVideo(gold_reward) + " $";
                        if (gold_reward > 0)
                        {
                            obj_reward_video.SetActive(true);
                        }
                    }
                }    
            }    
        }    
        // EndWave runs only after all rewards and reports above are settled.
        EndWave();
    }


    /// <summary>
    /// Follows the same stages as WinGame with shorter pauses of 1.5 s and then 1 s. The bonuses
    /// are based on money_temp alone with no wave gold, and the tap wait is also skipped when
    /// isBack is set.
    /// </summary>
    IEnumerator GameOver()
    {
        GameState.Instance.gamestate = STATE.GAMEOVER;
        Time.timeScale = 1;
        ObjectsPooling.Instance.ResetAllPool();
        SoundManager.Instance.audioSourceMusic.mute = true;
        if((int)wavecurrent.boss > 0)
        {
            SoundManager.Instance.audioSourceMusic.clip = SoundManager.Instance.list_music[0];
            SoundManager.Instance.audioSourceMusic.Play();
        }    
        
        for(int i = 0; i < SoundManager.Instance.audioSourceSounds.Count; i++)
        {
            if (SoundManager.Instance.audioSourceSounds[i].name != "Event")
            {
                SoundManager.Instance.audioSourceSounds[i].audio.mute = true;
                SoundManager.Instance.audioSourceSounds[i].audio.clip = null;
            }
        }
        // A random hint from arr_hint fills the third child of the game-over panel. Range excludes
        // the length, so any index is in bounds, but an empty array makes arr_hint[0] throw.
        int rand = UnityEngine.Random.Range(0, arr_hint.Length);
        panelgameover.transform.GetChild(2).GetComponent<Text>().text = arr_hint[rand];
        SoundManager.Instance.PlaySound("Event", "SoundEvent/lose");
        panelgameover.SetActive(true);
        // The groups use the same layout as the win panel and stay disabled and blank until the
        // pause ends.
        if ((int)NetWorkManager.Instance.shogun_day > 0)
        {
            Transform child_win_shogun = panelgameover.transform.GetChild(1).GetChild(2);
            child_win_shogun.GetChild(0).GetComponent<Button>().interactable = false;
            child_win_shogun.GetChild(1).GetComponent<Button>().interactable = false;
            child_win_shogun.GetChild(2).GetComponent<Button>().interactable = false;
            child_win_shogun.GetChild(1).GetChild(0).GetComponent<Text>().text = string.Empty;
            child_win_shogun.GetChild(2).GetChild(0).GetComponent<Text>().text = string.Empty;
        }
        if ((int)NetWorkManager.Instance.daimyo_day > 0)
        {
            Transform child_win_daimyo = panelgameover.transform.GetChild(1).GetChild(1);
            child_win_daimyo.GetChild(0).GetComponent<Button>().interactable = false;
            child_win_daimyo.GetChild(1).GetComponent<Button>().interactable = false;
            child_win_daimyo.GetChild(2).GetComponent<Button>().interactable = false;
            child_win_daimyo.GetChild(1).GetChild(0).GetComponent<Text>().text = string.Empty;
            child_win_daimyo.GetChild(2).GetChild(0).GetComponent<Text>().text = string.Empty;
        }
        if ((int)NetWorkManager.Instance.meika_day > 0)
        {
            Transform child_win_meika = panelgameover.transform.GetChild(1).GetChild(0);
            child_win_meika.GetChild(0).GetComponent<Button>().interactable = false;
            child_win_meika.GetChild(1).GetComponent<Button>().interactable = false;
            child_win_meika.GetChild(2).GetComponent<Button>().interactable = false;
            child_win_meika.GetChild(1).GetChild(0).GetComponent<Text>().text = string.Empty;
            child_win_meika.GetChild(2).GetChild(0).GetComponent<Text>().text = string.Empty;
        }
        for (int i = TowerMain.Instance.parentEnemy.childCount - 1; i >= 0; i--)
        {
            Destroy(TowerMain.Instance.parentEnemy.GetChild(i).gameObject);
        }

        yield return new WaitForSeconds(1.5f);
        if ((int)NetWorkManager.Instance.shogun_day > 0 || (int)NetWorkManager.Instance.meika_day > 0 || (int)NetWorkManager.Instance.daimyo_day > 0)
        {
            SoundManager.Instance.PlaySound("Event", "SoundEvent/score");
        }
        // Each active group's gold figure here is floor(money_temp * percent), for example 1000 *
        // 0.1 = 100.
        if ((int)NetWorkManager.Instance.shogun_day > 0)
        {
            Transform child_win_shogun = panelgameover.transform.GetChild(1).GetChild(2);
            child_win_shogun.GetChild(0).GetComponent<Button>().interactable = true;
            child_win_shogun.GetChild(1).GetComponent<Button>().interactable = true;
            child_win_shogun.GetChild(2).GetComponent<Button>().interactable = true;
            child_win_shogun.GetChild(2).GetChild(0).GetComponent<Text>().text = 0 + string.Empty;
            TowerMain.Instance.ScoreAnimation(child_win_shogun.GetChild(2).GetChild(0).GetComponent<Text>(), Mathf.FloorToInt(TowerMain.Instance.money_temp * NetWorkManager.Instance.percent_shogun), string.Empty);
            if ((int)NetWorkManager.Instance.level < 181)
            {
                child_win_shogun.GetChild(1).GetChild(0).GetComponent<Text>().text = 0 + string.Empty;
                TowerMain.Instance.ScoreAnimation(child_win_shogun.GetChild(1).GetChild(0).GetComponent<Text>(), Mathf.FloorToInt((TowerMain.Instance.exp_temp) * NetWorkManager.Instance.percent_shogun), string.Empty);
            }
            else
            {
                child_win_shogun.GetChild(1).GetChild(0).GetComponent<Text>().text = "MAX";
            }    
        }
        if ((int)NetWorkManager.Instance.daimyo_day > 0)
        {
            Transform child_win_daimyo = panelgameover.transform.GetChild(1).GetChild(1);
            child_win_daimyo.GetChild(0).GetComponent<Button>().interactable = true;
            child_win_daimyo.GetChild(1).GetComponent<Button>().interactable = true;
            child_win_daimyo.GetChild(2).GetComponent<Button>().interactable = true;
            child_win_daimyo.GetChild(2).GetChild(0).GetComponent<Text>().text = 0 + string.Empty;
            TowerMain.Instance.ScoreAnimation(child_win_daimyo.GetChild(2).GetChild(0).GetComponent<Text>(), Mathf.FloorToInt(TowerMain.Instance.money_temp * NetWorkManager.Instance.percent_daimyo),string.Empty);
            if ((int)NetWorkManager.Instance.level < 181)
            {
                child_win_daimyo.GetChild(1).GetChild(0).GetComponent<Text>().text = 0 + string.Empty;
                TowerMain.Instance.ScoreAnimation(child_win_daimyo.GetChild(1).GetChild(0).GetComponent<Text>(), Mathf.FloorToInt((TowerMain.Instance.exp_temp) * NetWorkManager.Instance.percent_daimyo), string.Empty);
            }
            else
            {
                child_win_daimyo.GetChild(1).GetChild(0).GetComponent<Text>().text = "MAX";
            }    
        }
        if ((int)NetWorkManager.Instance.meika_day > 0)
        {
            Transform child_win_meika = panelgameover.transform.GetChild(1).GetChild(0);
            child_win_meika.GetChild(0).GetComponent<Button>().interactable = true;
            child_win_meika.GetChild(1).GetComponent<Button>().interactable = true;
            child_win_meika.GetChild(2).GetComponent<Button>().interactable = true;
            child_win_meika.GetChild(2).GetChild(0).GetComponent<Text>().text = 0 + string.Empty;
            TowerMain.Instance.ScoreAnimation(child_win_meika.GetChild(2).GetChild(0).GetComponent<Text>(), Mathf.FloorToInt(TowerMain.Instance.money_temp * NetWorkManager.Instance.percent_meika),string.Empty);
            if ((int)NetWorkManager.Instance.level < 181)
            {
                child_win_meika.GetChild(1).GetChild(0).GetComponent<Text>().text = 0 + string.Empty;
                TowerMain.Instance.ScoreAnimation(child_win_meika.GetChild(1).GetChild(0).GetComponent<Text>(), Mathf.FloorToInt((TowerMain.Instance.exp_temp) * NetWorkManager.Instance.percent_meika), string.Empty);
            }
            else
            {
                child_win_meika.GetChild(1).GetChild(0).GetComponent<Text>().text = "MAX";
            }    
        }
        yield return new WaitForSeconds(1f);
        
        // The tap wait is skipped in auto mode or when isBack is true. No win counter or
        // PlayerPrefs value is stored on a loss.
        if(!TowerMain.Instance.isAuto && !isBack)
        {
            isWaitingTap = true;
            yield return new WaitUntil(() => isWaitingTap == false);
        }    
        SoundManager.Instance.audioSourceMusic.mute = false;
        panelgameover.SetActive(false);
        long totalGold = 0;
        // totalGold is money_temp plus the three floored bonuses, so with money_temp 1000 and only
        // shogun at 0.1 it is 1100. check_gold adds the same bonuses to TowerMain.check_gold.
        totalGold = TowerMain.Instance.money_temp + Mathf.FloorToInt((TowerMain.Instance.money_temp) * NetWorkManager.Instance.percent_meika) + Mathf.FloorToInt((TowerMain.Instance.money_temp ) * NetWorkManager.Instance.percent_daimyo) + Mathf.FloorToInt((TowerMain.Instance.money_temp) * NetWorkManager.Instance.percent_shogun);
        long check_gold = 0;
        check_gold = TowerMain.Instance.check_gold + Mathf.FloorToInt((TowerMain.Instance.money_temp) * NetWorkManager.Instance.percent_meika) + Mathf.FloorToInt((TowerMain.Instance.money_temp ) * NetWorkManager.Instance.percent_daimyo) + Mathf.FloorToInt((TowerMain.Instance.money_temp ) * NetWorkManager.Instance.percent_shogun);

        // Subtracting money_temp means the counter animates to money_fake plus only the bonus
        // part, 100 in that example.
        TowerMain.Instance.ScoreAnimation(TowerMain.Instance.txt_money, TowerMain.Instance.money_fake + totalGold - TowerMain.Instance.money_temp, string.Empty);
        // PUSH_LOSE is sent only when totalGold is positive, together with kill_enemy. A zero
        // total skips the report.
        if (totalGold > 0)
        {
            NetWorkManager.Instance.PUSH_LOSE(totalGold, check_gold, kill_enemy);

        }
        long bonusExp = 0;
        if ((int)NetWorkManager.Instance.level < 181)
        {
            // The same truncating experience bonus as a win, applied only below level 181.
            bonusExp = (long)((TowerMain.Instance.exp_temp) * (NetWorkManager.Instance.percent_meika + NetWorkManager.Instance.percent_daimyo + NetWorkManager.Instance.percent_shogun));
        }    
        NetWorkManager.Instance.exp += bonusExp;
        TowerMain.Instance.SetExpLevel();
        // PostPlayerData is called on every loss, after exp and the level have been updated.
        NetWorkManager.Instance.PostPlayerData();
        SoundManager.Instance.audioSourceMusic.mute = false;
        panelgameover.SetActive(false);
        // On a progression wave the difficulty is eased. power is divided by 1.08 while waveindex
        // + 1 is below 100 and by 1.03 from then on. coefficientpower is divided by the current
        // Incrementcoefficient and coefficientmoney by 1.0065.
        if (!iswavecurrent)
        {
            if ((int)wavecurrent.waveindex + 1 < 100)
            {
                wavecurrent.power /= 1.08f;
            }
            else
            {
                wavecurrent.power /= 1.03f;
            }
            wavecurrent.coefficientpower /= wavecurrent.Incrementcoefficient;
            // When waveindex + 1 is a multiple of 50, Incrementcoefficient is replaced: 1.02 at
            // 50, otherwise 1 + 5 / (waveindex + 250). For example, waveindex 99 gives 1 + 5/349,
            // about 1.0143. The new value is set after coefficientpower was already divided by the
            // old one.
            if (((int)wavecurrent.waveindex + 1) % 50 == 0)
            {
                if ((int)wavecurrent.waveindex + 1 == 50)
                {
                    wavecurrent.Incrementcoefficient = 1.02f;
                }
                else
                {
                    wavecurrent.Incrementcoefficient = 1 + 5f / ((int)wavecurrent.waveindex + 250);
                }
            }
            wavecurrent.coefficientmoney /= 1.0065f;
            // The wave label shows waveindex as it stands, since nothing here changes it.
            numberwave.text = "Wave : "+wavecurrent.waveindex ;
        }
        // money_temp becomes totalGold before the video offer, so the offer is 3.5 times the gold
        // including bonuses.
        TowerMain.Instance.money_temp = totalGold;
        // This uses the same rewarded-video rule as after a win: ad ready, wave above 6, then
        // either a first offer or a repeat on a nonzero even index_play_wave.
        if ((Advertisement.IsReady("rewardedVideo") || AdsManager.Instance.isLoaded))
        {
            if ((int)NetWorkManager.Instance.wave > 6)
            {
                if (!isWatchVideo)
                {
                    gold_reward = Mathf.FloorToInt((TowerMain.Instance.money_temp * 3.5f));
                    txt_reward_video.text = TowerMain.Instance.SubstringGoldVideo(gold_reward) + " $";
                    if (gold_reward > 0)
                    {
                        obj_reward_video.SetActive(true);
                    }
                }
                else
                {
                    if (index_play_wave > 0 && index_play_wave % 2 == 0)
                    {
                        isWatchVideo = false;
                        gold_reward = Mathf.FloorToInt((TowerMain.Instance.money_temp * 3.5f));
                        txt_reward_video.text = TowerMain.Instance.SubstringGoldVideo(gold_reward) + " $";
                        if (gold_reward > 0)
                        {
                            obj_reward_video.SetActive(true);
                        }
                    }
                }    
            }   
        }    
        // A loss turns auto mode off, resets timeScale to 1, stores 1 under x2_speed and sets the
        // auto button's Spine animation to "not auto", looping on track 0.
        if(TowerMain.Instance.isAuto)
        {
            TowerMain.Instance.isAuto = false;
            Time.timeScale = 1;
            PlayerPrefs.SetInt("x2_speed", 1);
            TowerMain.Instance.btn_auto.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "not auto", true);
        }

        EndWave();
        // After EndWave, the sound sources other than Event are unmuted. Their clips were cleared
        // at the start of the coroutine.
        for (int i = 0; i < SoundManager.Instance.audioSourceSounds.Count; i++)
        {
            if (SoundManager.Instance.audioSourceSounds[i].name != "Event")
            {
                SoundManager.Instance.audioSourceSounds[i].audio.mute = false;
            }
        }
        // The loss is logged with NetWorkManager's current wave, which is logged whether or not
        // iswavecurrent is set.
        LogLoseEvent((int)NetWorkManager.Instance.wave, 1);
    }
}
