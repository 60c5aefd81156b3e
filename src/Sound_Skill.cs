using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Sound_Skill : MonoBehaviour
{
    public int id;
    List<GameObject> list_trans_enemy = new List<GameObject>();
    private void PlaySoundSkill()
    {
        SoundManager.Instance.PlaySound(NetWorkManager.Instance.list_model_item[id].name + "_skill", "SoundHero/" + NetWorkManager.Instance.list_model_item[id].name.ToLower() + "_skill");
    }
    private void Update()
    {
        if (GameState.Instance.gamestate == STATE.GAMEOVER)
                Destroy(gameObject);
    }

    public bool CheckEnemy(List<GameObject> arrsummon, GameObject obj)
    {
        for (int i = 0; i < arrsummon.Count; i++)
        {
            if (obj == arrsummon[i]) return true;
        }
        return false;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (gameObject.tag == "skill_stormwizard" && other.tag == "Enemy" && !other.GetComponent<Enemy>().info.isboss)
        {
            if (CheckEnemy(list_trans_enemy, other.gameObject)) {
                return;
            }
            other.transform.DOMoveX(other.transform.position.x + (NetWorkManager.Instance.list_model_item[17].stat + NetWorkManager.Instance.list_model_item[17].stat_level * (int)NetWorkManager.Instance.list_model_state[17].level_skill_1) / 100f, .25f);
            list_trans_enemy.Add(other.gameObject);
        };
        
    }
}
