/*
 * Skill object that destroys itself at game over. When it is tagged skill_stormwizard, it pushes
 * each non-boss enemy it touches along +x, once per enemy, with the distance read from the item
 * and state entries at index 17.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Sound_Skill : MonoBehaviour
{
    public int id;
    List<GameObject> pushedEnemies = new List<GameObject>();
    private void PlaySoundSkill()
    {
        // For an item named "Storm Wizard", the channel is "Storm Wizard_skill" and the clip is
        // "SoundHero/storm wizard_skill".
        SoundManager.Instance.PlaySound(NetWorkManager.Instance.list_model_item[id].name + "_skill", "SoundHero/" + NetWorkManager.Instance.list_model_item[id].name.ToLower() + "_skill");
    }
    private void Update()
    {
        if (GameState.Instance.gamestate == STATE.GAMEOVER)
                Destroy(gameObject);
    }

    public bool CheckEnemy(List<GameObject> enemies, GameObject obj)
    {
        for (int i = 0; i < enemies.Count; i++)
        {
            if (obj == enemies[i]) return true;
        }
        return false;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (gameObject.tag == "skill_stormwizard" && other.tag == "Enemy" && !other.GetComponent<Enemy>().info.isboss)
        {
            if (CheckEnemy(pushedEnemies, other.gameObject)) {
                return;
            }
            // The distance is (stat + stat_level * level_skill_1) / 100 units over 0.25 seconds;
            // with stat 50, stat_level 10 and level 3, that is (50 + 30) / 100 = 0.8.
            other.transform.DOMoveX(other.transform.position.x + (NetWorkManager.Instance.list_model_item[17].stat + NetWorkManager.Instance.list_model_item[17].stat_level * (int)NetWorkManager.Instance.list_model_state[17].level_skill_1) / 100f, .25f);
            pushedEnemies.Add(other.gameObject);
        };
        
    }
}
