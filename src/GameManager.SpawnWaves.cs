/*
 * Releases one wave of enemies as a Unity coroutine, driven by the shared wavecurrent record
 * (waveindex, sum and the minion, major, fly, miniboss and boss quotas). SpawnWaves first sets how
 * many leading prefabs of each enemy array may be drawn and picks the boss prefab index from
 * NetWorkManager. It then waits startWait, raises isPlay, and follows one of three schedules
 * chosen by waveindex: a one-at-a-time random mix up to wave 25, seven growing rounds of ten fixed
 * group steps for waves 26 to 50, and fifty-one percentage-sized steps from wave 51 on. Every
 * enemy is taken from ObjectsPooling at the right screen edge, activated, and counted in
 * indexCreep, while the class-level counters minion, major, fly and miniboss track how much of
 * each quota has gone out. The serializable classes above are plain records of ints and object
 * references whose only logic is their constructors.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using GameSparks.Api.Messages;
using GameSparks.Core;
using Facebook.Unity;

#region Class

/// <summary>
/// Plain record of integer fields; [System.Serializable] lets Unity's serializer and JsonUtility
/// read and write its public fields by name, so renaming a field changes the name under which its
/// value is stored and read back.
/// </summary>
[System.Serializable]
public class SavePlay
{
    public int wave;
    public int coin;
    public int expanse;
    public int reward;
    public int damageenemy;
    public int sumUnitguards;
    /// <summary>
    /// unit1 to unit8 are eight separate fields rather than an array, so any code that fills or
    /// reads them has to name each one and cannot loop over them.
    /// </summary>
    public int unit1;
    public int unit2;
    public int unit3;
    public int unit4;
    public int unit5;
    public int unit6;
    public int unit7;
    public int unit8;
    /// <summary>
    /// mapindex and bunit_index are plain ints with no range checks here; whatever reads them has
    /// to guard its own indexing.
    /// </summary>
    public int mapindex;
    public int bunit_index;
}

/// <summary>
/// Pairs a unit index with a level; being serializable, it can sit in Unity-serialized lists and
/// fields or be written out with JsonUtility.
/// </summary>
[System.Serializable]
public class SaveUnit
{
    public int unit_index;
    public int unit_level;
}

/// <summary>
/// Holds an int life value and a Transform reference named waypoint for one creep; both are public
/// and can be changed after construction.
/// </summary>
[System.Serializable]
public class CreepAI
{
    public int life;
    public Transform waypoint;
    /// <summary>
    /// Copies both arguments as given, with no checks, so a null waypoint is stored as null and a
    /// zero or negative life is kept unchanged.
    /// </summary>
    public CreepAI(int _life, Transform _waypoint)
    {
        life = _life;
        waypoint = _waypoint;
    }
}

/// <summary>
/// Bundles a CreepAI record with the creep's GameObject, its Transform, a waypoint, a Creep
/// component and a move speed, so code can reach all of them through one reference.
/// </summary>
[System.Serializable]
public class CreepMgr
{
    public CreepAI data;
    public GameObject creep;
    /// <summary>
    /// moveSpeed is a plain float set once by the constructor; nothing here keeps it in step with
    /// any other speed value.
    /// </summary>
    public float moveSpeed;
    // Info of this creep
    public GameObject theGO;
    public Transform myTransform;
    public Transform waypoint;
    public Creep cr;
    /// <summary>
    /// The constructor stores the same GameObject reference in both creep and theGO, so either
    /// field reaches the same object; the waypoint stored here is separate from data.waypoint and
    /// the two are not kept in sync.
    /// </summary>
    public CreepMgr(CreepAI _data, GameObject _creep, Transform _creepTransform, Transform _waypoint, Creep _cr, float _moveSpeed)
    {
        data = _data;
        creep = _creep;
        theGO = _creep;
        myTransform = _creepTransform;
        waypoint = _waypoint;
        cr = _cr;
        moveSpeed = _moveSpeed;
    }

}

/// <summary>
/// Wraps a single int target; the constructor is the only place shown that sets it.
/// </summary>
[System.Serializable]
public class UnitAI
{
    public int target;
    public UnitAI(int _target)
    {
        target = _target;
    }
}

/// <summary>
/// Groups the damage figures for one unit index with a weapon GameObject; every value arrives
/// through the constructor.
/// </summary>
[System.Serializable]
public class UnitDamage
{
    public int unit_index;
    public int damage_default;
    public int _atkSpeed;
    public int dps;
    public int damage_default_upgrade;
    public GameObject weapon;

    /// <summary>
    /// Arguments map by position, with at going to _atkSpeed and w going to weapon; because five of
    /// the parameters are ints, swapping two of them at a call site still compiles and silently
    /// stores the wrong figures.
    /// </summary>
    public UnitDamage(int _unit_index, int _damage, int at, int dps_, int damage_default_upgrade_, GameObject w)
    {
        unit_index = _unit_index;
        damage_default = _damage;
        _atkSpeed = at;
        dps = dps_;
        damage_default_upgrade = damage_default_upgrade_;
        weapon = w;
    }

}

/// <summary>
/// Binds one UnitAI record to a unit's GameObject, its Transform, and its Unit and Turret
/// components, so a single object carries everything the unit logic needs.
/// </summary>
[System.Serializable]
public class UnitMgr
{
    public UnitAI dataai;
    public GameObject theGO;
    public Transform myTransform;
    public Unit theUnit;
    public Turret theTurret;
    /// <summary>
    /// Stores all five references without null checks, so a unit built without a Turret simply
    /// keeps theTurret as null.
    /// </summary>
    public UnitMgr(UnitAI _dataai, GameObject _unit, Transform _unitTransform, Unit _theUnit, Turret _theTurret)
    {
        dataai = _dataai;
        theGO = _unit;
        myTransform = _unitTransform;
        theUnit = _theUnit;
        theTurret = _theTurret;
    }

}
#endregion


public partial class GameManager : MonoBehaviour
{

    // Creep.

    public IEnumerator SpawnWaves()
    {
        // One slot for each fixed group of the wave 26 to 50 schedule: slots 0, 5 and 9 size major
        // groups; slots 1, 2, 3, 6, 7, 11 and 12 size minion groups; slots 4, 8 and 10 size flying
        // groups; and slot 13 sizes the miniboss group. A fresh array is built on every call, so
        // the growth applied after each round never carries over into the next wave.
        int[] groupSizes = new int[14];
        // start wave=1
        if (wavecurrent.waveindex <= 1)
        {
            // Wave 1, and any waveindex of 0 or below, ignores the stored mix and always releases
            // exactly ten minions; wavecurrent.boss is not cleared here, so a boss count can still
            // switch the music below even though the wave-1 path never spawns a boss.
            wavecurrent.minion = 10;
            wavecurrent.major = wavecurrent.fly = wavecurrent.miniboss = 0;
            wavecurrent.sum = 10;
        }
        // Read after the wave-1 override, so wave 1 sees 10; in waves 2 to 25 this bounds the
        // one-by-one loop, whose indices past the four minor quotas become bosses.
        int sumcreep = wavecurrent.sum;
        // Any positive boss quota swaps the music source to list_music[1] and restarts playback
        // before the start delay, so the track changes as soon as the coroutine is started, not
        // when the boss appears.
        if (wavecurrent.boss > 0)
        {
            SoundManager.Instance.audioSourceMusic.clip = SoundManager.Instance.list_music[1];
            SoundManager.Instance.audioSourceMusic.Play();
        }
        // The tier checks below set how many leading prefabs of each array may be drawn, since
        // Random.Range with int bounds excludes its maximum. Wave 30 gives four minion, three
        // major and two flying prefabs; wave 45 gives indexminion 5, indexfly 3, indexmajor 5 and
        // indexminiboss 2. Below wave 15 none of these checks fire, and the fields keep whatever
        // values they already held.
        if (wavecurrent.waveindex >= 20 && wavecurrent.waveindex < 40)
        {
            indexminion = 4;
            indexmajor = 3;
        }
        // Flying range is two prefabs for waves 15 to 39; from wave 40 the next check sets three.
        // The ranges meet at 40 without overlapping, so the order of these checks does not matter.
        if (wavecurrent.waveindex >= 15 && wavecurrent.waveindex < 40)
        {
            indexfly = 2;
        }
        // From wave 40 on, the minion and flying ranges stay at five and three; there is no higher
        // tier for either of them.
        if (wavecurrent.waveindex >= 40)
        {
            indexminion = 5;
            indexfly = 3;
        }
        // Major range is five prefabs for waves 40 to 59 and six from wave 60; waves 20 to 39 take
        // three from the first check.
        if (wavecurrent.waveindex >= 40 && wavecurrent.waveindex < 60)
        {
            indexmajor = 5;
        }
        if (wavecurrent.waveindex >= 60)
        {
            indexmajor = 6;
        }
        // Miniboss range is two prefabs for waves 40 to 69 and three from wave 70; before wave 40
        // it is not set here, so any miniboss drawn earlier uses the value the field already held.
        if (wavecurrent.waveindex >= 40 && wavecurrent.waveindex < 70)
        {
            indexminiboss = 2;
        }
        if (wavecurrent.waveindex >= 70)
        {
            indexminiboss = 3;
        }

        // With iswavecurrent set, the boss index is one below NetWorkManager's index_boss and
        // wraps to 3 when that would go negative: index_boss 0 gives 3 and index_boss 2 gives 1.
        // Otherwise index_boss is used as it stands. indexboss is read only where a boss spawns,
        // as bosss[indexboss].
        if (iswavecurrent)
        {
            indexboss = NetWorkManager.Instance.index_boss - 1;
            if (indexboss < 0)
            {
                indexboss = 3;
            }
        }
        else
        {
            indexboss = NetWorkManager.Instance.index_boss;
        }
        // Holds the size of the step just released in the wave 26 to 50 schedule; it decides
        // whether spawnWait2 follows that step.
        int stepSize = 0;


        // Total of the four non-boss quotas. In waves 2 to 25, spawn indices below it draw from
        // these types and every index above it is a boss; in waves 26 to 50, reaching it stops new
        // groups.
        int sizeminicreep = wavecurrent.minion + wavecurrent.major + wavecurrent.fly + wavecurrent.miniboss;
        // Starting group sizes for round one. Each round offers 11 majors (3 + 4 + 4), 35 minions
        // (5 + 5 + 5 + 5 + 4 + 5 + 6), 12 flying (4 + 3 + 5) and 1 miniboss, each group cut to
        // what is left of its quota.
        groupSizes[0] = groupSizes[8] = 3;
        groupSizes[1] = groupSizes[2] = groupSizes[3] = groupSizes[6] = groupSizes[10] = groupSizes[11] = 5;
        groupSizes[4] = groupSizes[5] = groupSizes[7] = groupSizes[9] = 4;
        groupSizes[12] = 6; groupSizes[13] = 1;
        // The release counters are cleared so this call measures only its own releases against
        // wavecurrent's quotas; the class-level boss counter is cleared along with them.
        minion = major = fly = miniboss = boss = 0;
        // addtime is the short, growing gap between enemies inside a group; it restarts at zero
        // each wave and then runs on across every group of the wave.
        addtime = 0;

        // indexCreep counts every enemy released this wave, bosses included; sumcreepall and
        // sum_default are both set to the planned total taken from wavecurrent.sum.
        indexCreep = 0;
        sumcreepall = wavecurrent.sum;
        sum_default = wavecurrent.sum;
        // Nothing spawns, and isPlay keeps its earlier value, until startWait seconds have passed
        // after the coroutine begins.
        yield return new WaitForSeconds(startWait);

        // isPlay is raised only after the start delay, just before the first enemy of any
        // schedule.
        isPlay = true;

        if (wavecurrent.waveindex <= 1)
        {//wave 1
            // Wave 1 path: sizeminicreep is 10 after the override, so ten copies of minions[0]
            // enter one at a time, spawnWait apart. The tier ranges are not used, and no boss is
            // released on this path.
            for (int n = 0; n < sizeminicreep; n++)
            {

                // Viewport x = 1 is the right screen edge; y is drawn between 0.22 and 0.4 of
                // screen height, the band every ground enemy in this method uses. The two-argument
                // Vector3 leaves viewport z at 0.
                Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                // z is overwritten with y so an enemy's depth follows its vertical placement;
                // every spawn in this method repeats this step.
                spawnPosition.z = spawnPosition.y;

                // The pool returns an instance already placed at spawnPosition; it is switched on
                // by the next line.
                GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[0], spawnPosition);
                hazard.SetActive(true);
                // Counted once per spawn, so indexCreep is 10 when this loop ends.
                indexCreep++;


                // A fixed spawnWait separates the wave-1 enemies, unlike the cycling addtime gaps
                // used by waves 26 and above.
                yield return new WaitForSeconds(spawnWait);

            }
        }
        else if (wavecurrent.waveindex > 1 && wavecurrent.waveindex <= 25)
        {// wave 2 -> 25
            // Waves 2 to 25 release one enemy per iteration, spawnWait apart. For example, minion
            // 8, major 4, fly 3, miniboss 0 and sum 16 give sizeminicreep 15, so n = 0 to 14 draw
            // from the mix and n = 15 releases one boss.
            for (int n = 0; n < sumcreep; n++)
            {

                // Below the minor total, a random roll chooses which type is tried first, and each
                // roll falls back through the other three types in turn. Each iteration raises
                // exactly one counter, so while n stays below sizeminicreep some quota is always
                // left and a type is found.
                if (n < sizeminicreep)
                {
                    Vector3 spawnPosition = Vector3.zero;

                    // Random.Range with int bounds returns 0, 1, 2 or 3 and sets the first choice:
                    // 0 minion, 1 major, 2 flying, 3 miniboss.
                    int rand = UnityEngine.Random.Range(0, 4);
                    GameObject hazard = null;
                    // Roll 0 tries minion, then major, flying and miniboss, taking the first whose
                    // counter is still below its quota.
                    if (rand == 0)
                    {
                        if (minion < wavecurrent.minion)
                        {
                            spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                            spawnPosition.z = spawnPosition.y;

                            // On this path the prefab is drawn again for each enemy from the first
                            // indexminion entries, so consecutive minions can differ in type.
                            hazard = ObjectsPooling.Instance.GetObjectForType(minions[UnityEngine.Random.Range(0, indexminion)], spawnPosition);
                            minion++;

                        }
                        else if (major < wavecurrent.major)
                        {
                            spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                            spawnPosition.z = spawnPosition.y;

                            // Roll 0 falls back to a major only once every minion in the quota has
                            // been released.
                            hazard = ObjectsPooling.Instance.GetObjectForType(majors[UnityEngine.Random.Range(0, indexmajor)], spawnPosition);
                            major++;

                        }
                        else if (fly < wavecurrent.fly)
                        {
                            // Flying enemies use a higher band, 0.5 to 0.65 of screen height, to
                            // sit above the ground band of 0.22 to 0.4.
                            spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.5f, 0.65f)));
                            spawnPosition.z = spawnPosition.y;

                            hazard = ObjectsPooling.Instance.GetObjectForType(flys[UnityEngine.Random.Range(0, indexfly)], spawnPosition);
                            fly++;

                        }

                        else if (miniboss < wavecurrent.miniboss)
                        {
                            spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                            spawnPosition.z = spawnPosition.y;
                            // The last fallback for roll 0: a miniboss drawn from the first
                            // indexminiboss prefabs.
                            hazard = ObjectsPooling.Instance.GetObjectForType(minibosss[UnityEngine.Random.Range(0, indexminiboss)], spawnPosition);
                            miniboss++;

                        }
                        // Counted for every roll-0 iteration, whichever type the chain picked.
                        indexCreep++;
                    }
                    // Roll 1 tries major, then flying, miniboss and minion. The four rolls are
                    // separate ifs, but rand holds one value, so only one of them runs per
                    // iteration.
                    if (rand == 1)
                    {
                        if (major < wavecurrent.major)
                        {
                            spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                            spawnPosition.z = spawnPosition.y;

                            // Each major on this path gets its own random prefab from the first
                            // indexmajor entries.
                            hazard = ObjectsPooling.Instance.GetObjectForType(majors[UnityEngine.Random.Range(0, indexmajor)], spawnPosition);
                            major++;

                        }
                        else if (fly < wavecurrent.fly)
                        {
                            spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.5f, 0.65f)));
                            spawnPosition.z = spawnPosition.y;

                            hazard = ObjectsPooling.Instance.GetObjectForType(flys[UnityEngine.Random.Range(0, indexfly)], spawnPosition);
                            // Flying enemies are the second choice for roll 1 and are counted in
                            // fly as soon as one is taken.
                            fly++;

                        }

                        else if (miniboss < wavecurrent.miniboss)
                        {
                            spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                            spawnPosition.z = spawnPosition.y;

                            hazard = ObjectsPooling.Instance.GetObjectForType(minibosss[UnityEngine.Random.Range(0, indexminiboss)], spawnPosition);
                            miniboss++;

                        }
                        else if (minion < wavecurrent.minion)
                        {
                            spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                            spawnPosition.z = spawnPosition.y;

                            // Minion is roll 1's last fallback, reached only when the major,
                            // flying and miniboss quotas are all spent.
                            hazard = ObjectsPooling.Instance.GetObjectForType(minions[UnityEngine.Random.Range(0, indexminion)], spawnPosition);
                            minion++;
                        }
                        indexCreep++;
                    }
                    // Roll 2 tries flying, then miniboss, minion and major, so a wave with many
                    // flying enemies releases them early when this roll comes up.
                    if (rand == 2)
                    {
                        if (fly < wavecurrent.fly)
                        {
                            spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.5f, 0.65f)));
                            spawnPosition.z = spawnPosition.y;

                            hazard = ObjectsPooling.Instance.GetObjectForType(flys[UnityEngine.Random.Range(0, indexfly)], spawnPosition);
                            fly++;

                        }

                        else if (miniboss < wavecurrent.miniboss)
                        {
                            spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                            spawnPosition.z = spawnPosition.y;

                            // With a miniboss quota of zero this branch is skipped and the chain
                            // moves straight on to minions.
                            hazard = ObjectsPooling.Instance.GetObjectForType(minibosss[UnityEngine.Random.Range(0, indexminiboss)], spawnPosition);
                            miniboss++;

                        }
                        else if (minion < wavecurrent.minion)
                        {
                            spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                            spawnPosition.z = spawnPosition.y;

                            hazard = ObjectsPooling.Instance.GetObjectForType(minions[UnityEngine.Random.Range(0, indexminion)], spawnPosition);
                            minion++;
                        }
                        else if (major < wavecurrent.major)
                        {
                            spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                            spawnPosition.z = spawnPosition.y;
                            // Major is roll 2's last fallback.
                            hazard = ObjectsPooling.Instance.GetObjectForType(majors[UnityEngine.Random.Range(0, indexmajor)], spawnPosition);
                            major++;

                        }
                        indexCreep++;
                    }
                    // Roll 3 tries miniboss, then minion, major and flying; when the miniboss
                    // quota is zero, this roll acts like a minion-first roll.
                    if (rand == 3)
                    {

                        if (miniboss < wavecurrent.miniboss)
                        {
                            spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                            spawnPosition.z = spawnPosition.y;

                            // Minibosses on this path share the ground band and draw from the
                            // first indexminiboss prefabs.
                            hazard = ObjectsPooling.Instance.GetObjectForType(minibosss[UnityEngine.Random.Range(0, indexminiboss)], spawnPosition);
                            miniboss++;

                        }
                        else if (minion < wavecurrent.minion)
                        {
                            spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                            spawnPosition.z = spawnPosition.y;

                            hazard = ObjectsPooling.Instance.GetObjectForType(minions[UnityEngine.Random.Range(0, indexminion)], spawnPosition);
                            minion++;
                        }

                        else if (major < wavecurrent.major)
                        {
                            spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                            spawnPosition.z = spawnPosition.y;
                            hazard = ObjectsPooling.Instance.GetObjectForType(majors[UnityEngine.Random.Range(0, indexmajor)], spawnPosition);
                            major++;

                        }
                        else if (fly < wavecurrent.fly)
                        {
                            spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.5f, 0.65f)));
                            spawnPosition.z = spawnPosition.y;

                            hazard = ObjectsPooling.Instance.GetObjectForType(flys[UnityEngine.Random.Range(0, indexfly)], spawnPosition);
                            // Flying is roll 3's last fallback, so under this roll flying enemies
                            // come out only when the other three quotas are spent.
                            fly++;

                        }


                        indexCreep++;
                    }
                    spawnPosition.z = spawnPosition.y;

                    // Activation is skipped if the chosen chain left hazard null.
                    if (hazard != null)
                    {
                        hazard.SetActive(true);
                    }


                }
                else
                {
                    // Indices from sizeminicreep up to sum - 1 each release one bosss[indexboss]
                    // at ground height, so the boss count on this path is sum minus the four minor
                    // quotas; with sum equal to that total, no boss appears.
                    Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                    spawnPosition.z = spawnPosition.y;
                    // Every boss on this path uses the same prefab index chosen before the start
                    // delay.
                    GameObject hazard = ObjectsPooling.Instance.GetObjectForType(bosss[indexboss], spawnPosition);
                    hazard.SetActive(true);
                    indexCreep++;
                }

                // Every iteration, boss or not, waits spawnWait before the next index, so this
                // path lasts about sum × spawnWait after the start delay.
                yield return new WaitForSeconds(spawnWait);

            }

        }
        else if (wavecurrent.waveindex > 25 && wavecurrent.waveindex <= 50)
        {// wave 26 -> 50

            // Waves 26 to 50 run seven rounds. Each round walks ten fixed group steps and then
            // enlarges all fourteen group sizes by one, and one boss follows the last round.
            // Across the seven rounds the groups offer at most 140 majors, 392 minions, 147 flying
            // and 28 minibosses; quota beyond those totals is not released on this path.
            for (int round = 0; round < 7; round++)
            {

                // Once the four counters reach sizeminicreep, the round skips every group but
                // still enlarges the sizes, so the remaining rounds pass with no waits.
                if (minion + major + fly + miniboss < sizeminicreep)
                {


                    // Steps i = 0 to 9 run in order; each if below matches one step and releases
                    // that step's groups back to back.
                    for (int i = 0; i < 10; i++)
                    {

                        if (i == 0)
                        {
                            // Step 0 releases a major group of groupSizes[0], cut to the quota
                            // left. For example, with major 20, round one releases 3, 4 and 4;
                            // round two releases 4 and 5, and its step-7 group is cut to 0.
                            int sizemajor = groupSizes[0];
                            if (wavecurrent.major - major < sizemajor)
                            {
                                sizemajor = wavecurrent.major - major;
                            }
                            // The counter is raised by the whole group before any of it spawns, so
                            // every later quota check already sees the group as released.
                            major += sizemajor;
                            // One prefab index is drawn per group, so every enemy in this group
                            // shares the same major type.
                            int index = UnityEngine.Random.Range(0, indexmajor);
                            for (int r = 0; r < sizemajor; r++)
                            {

                                Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                                spawnPosition.z = spawnPosition.y;
                                GameObject hazard = ObjectsPooling.Instance.GetObjectForType(majors[index], spawnPosition);
                                hazard.SetActive(true);
                                indexCreep++;
                                // The gap before each enemy is the current addtime, which grows by
                                // 0.025 seconds per enemy and returns to 0 once it rises above
                                // 0.1, giving roughly 0, 0.025, 0.05, 0.075 seconds and so on, so
                                // a group comes out as a quick burst.
                                yield return new WaitForSeconds(addtime);
                                addtime += 0.025f;
                                // addtime is shared by all groups and steps, so the cycle carries
                                // on from where the previous group left it rather than restarting
                                // for each group.
                                if (addtime > 0.1f)
                                {
                                    addtime = 0;
                                }

                            }

                            // Only this step's count is kept, so the spawnWait2 check below
                            // reflects this step alone.
                            stepSize = sizemajor;
                        }

                        if (i == 1)
                        {
                            // Step 1 releases minions from slot 1, starting at 5 and cut to what
                            // is left of the minion quota in the same way.
                            int sizeminion = groupSizes[1];
                            if (wavecurrent.minion - minion < sizeminion)
                            {
                                sizeminion = wavecurrent.minion - minion;
                            }
                            minion += sizeminion;
                            // All minions in this group share one randomly chosen prefab from the
                            // first indexminion entries.
                            int index = UnityEngine.Random.Range(0, indexminion);
                            for (int r = 0; r < sizeminion; r++)
                            {
                                Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                                spawnPosition.z = spawnPosition.y;
                                GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                                hazard.SetActive(true);
                                indexCreep++;
                                yield return new WaitForSeconds(addtime);
                                addtime += 0.025f;
                                if (addtime > 0.1f)
                                {
                                    addtime = 0;
                                }

                            }

                            stepSize = sizeminion;
                        }

                        if (i == 2)
                        {
                            // Step 2 releases a second minion group from slot 2, which also starts
                            // at 5.
                            int sizeminion = groupSizes[2];
                            if (wavecurrent.minion - minion < sizeminion)
                            {
                                sizeminion = wavecurrent.minion - minion;
                            }
                            minion += sizeminion;
                            int index = UnityEngine.Random.Range(0, indexminion);
                            for (int r = 0; r < sizeminion; r++)
                            {
                                Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                                spawnPosition.z = spawnPosition.y;
                                GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                                hazard.SetActive(true);
                                indexCreep++;
                                yield return new WaitForSeconds(addtime);
                                addtime += 0.025f;
                                if (addtime > 0.1f)
                                {
                                    addtime = 0;
                                }

                            }

                            stepSize = sizeminion;
                        }

                        if (i == 3)
                        {
                            // Step 3 releases two groups in sequence: minions from slot 3, then
                            // flying enemies from slot 4, with no spawnWait2 between the two.
                            int sizeminion = groupSizes[3];
                            if (wavecurrent.minion - minion < sizeminion)
                            {
                                sizeminion = wavecurrent.minion - minion;
                            }
                            minion += sizeminion;
                            int index = UnityEngine.Random.Range(0, indexminion);

                            for (int r = 0; r < sizeminion; r++)
                            {
                                Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));

                                spawnPosition.z = spawnPosition.y;

                                GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                                hazard.SetActive(true);
                                indexCreep++;
                                yield return new WaitForSeconds(addtime);
                                addtime += 0.025f;
                                if (addtime > 0.1f)
                                {
                                    addtime = 0;
                                }
                            }
                            // The flying group comes from slot 4, starting at 4. For example, fly
                            // 6 in round one gives 4 here, step 6's group of 3 is cut to 2, and
                            // step 7's group of 5 is cut to 0.
                            int sizefly = groupSizes[4];
                            if (wavecurrent.fly - fly < sizefly)
                            {
                                sizefly = wavecurrent.fly - fly;
                            }
                            fly += sizefly;
                            // A separate random index serves the flying group, drawn from the
                            // first indexfly prefabs.
                            int flyIndex = UnityEngine.Random.Range(0, indexfly);
                            for (int r = 0; r < sizefly; r++)
                            {
                                // Flying enemies in this schedule also use the 0.5 to 0.65 height
                                // band.
                                Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.5f, 0.65f)));
                                spawnPosition.z = spawnPosition.y;

                                GameObject hazard = ObjectsPooling.Instance.GetObjectForType(flys[flyIndex], spawnPosition);
                                hazard.SetActive(true);
                                indexCreep++;
                                yield return new WaitForSeconds(addtime);
                                addtime += 0.025f;
                                if (addtime > 0.1f)
                                {
                                    addtime = 0;
                                }
                            }
                            // Both group sizes are added, so spawnWait2 follows if either group
                            // released anything.
                            stepSize = sizeminion + sizefly;
                        }

                        if (i == 4)
                        {
                            // Step 4 releases the second major group, from slot 5, starting at 4.
                            int sizemajor = groupSizes[5];
                            if (wavecurrent.major - major < sizemajor)
                            {
                                sizemajor = wavecurrent.major - major;
                            }
                            major += sizemajor;
                            int index = UnityEngine.Random.Range(0, indexmajor);
                            for (int r = 0; r < sizemajor; r++)
                            {

                                Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                                spawnPosition.z = spawnPosition.y;

                                GameObject hazard = ObjectsPooling.Instance.GetObjectForType(majors[index], spawnPosition);
                                hazard.SetActive(true);
                                indexCreep++;
                                yield return new WaitForSeconds(addtime);
                                addtime += 0.025f;
                                if (addtime > 0.1f)
                                {
                                    addtime = 0;
                                }

                            }

                            stepSize = sizemajor;
                        }
                        if (i == 5)
                        {
                            // Step 5 releases minions from slot 6, starting at 5.
                            int sizeminion = groupSizes[6];
                            if (wavecurrent.minion - minion < sizeminion)
                            {
                                sizeminion = wavecurrent.minion - minion;
                            }
                            minion += sizeminion;
                            int index = UnityEngine.Random.Range(0, indexminion);
                            for (int r = 0; r < sizeminion; r++)
                            {
                                Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                                spawnPosition.z = spawnPosition.y;
                                GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                                hazard.SetActive(true);
                                indexCreep++;
                                yield return new WaitForSeconds(addtime);
                                addtime += 0.025f;
                                if (addtime > 0.1f)
                                {
                                    addtime = 0;
                                }
                            }

                            stepSize = sizeminion;
                        }

                        if (i == 6)
                        {
                            // Step 6 releases minions from slot 7 (starting at 4), then flying
                            // enemies from slot 8 (starting at 3).
                            int sizeminion = groupSizes[7];
                            if (wavecurrent.minion - minion < sizeminion)
                            {
                                sizeminion = wavecurrent.minion - minion;
                            }
                            minion += sizeminion;
                            int index = UnityEngine.Random.Range(0, indexminion);
                            for (int r = 0; r < sizeminion; r++)
                            {

                                Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                                spawnPosition.z = spawnPosition.y;
                                GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                                hazard.SetActive(true);
                                indexCreep++;
                                yield return new WaitForSeconds(addtime);
                                addtime += 0.025f;
                                if (addtime > 0.1f)
                                {
                                    addtime = 0;
                                }

                            }

                            // The slot-8 flying group is cut to what remains after step 3's flying
                            // group this round.
                            int sizefly = groupSizes[8];
                            if (wavecurrent.fly - fly < sizefly)
                            {
                                sizefly = wavecurrent.fly - fly;
                            }
                            fly += sizefly;
                            int flyIndex = UnityEngine.Random.Range(0, indexfly);
                            for (int r = 0; r < sizefly; r++)
                            {
                                Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.5f, 0.65f)));
                                spawnPosition.z = spawnPosition.y;
                                GameObject hazard = ObjectsPooling.Instance.GetObjectForType(flys[flyIndex], spawnPosition);
                                hazard.SetActive(true);
                                indexCreep++;
                                yield return new WaitForSeconds(addtime);
                                addtime += 0.025f;
                                if (addtime > 0.1f)
                                {
                                    addtime = 0;
                                }
                            }
                            stepSize = sizeminion + sizefly;
                        }

                        if (i == 7)
                        {
                            // Step 7 releases majors from slot 9 (starting at 4), then flying
                            // enemies from slot 10 (starting at 5), the largest flying group of
                            // the round.
                            int sizemajor = groupSizes[9];
                            if (wavecurrent.major - major < sizemajor)
                            {
                                sizemajor = wavecurrent.major - major;
                            }

                            major += sizemajor;
                            int index = UnityEngine.Random.Range(0, indexmajor);
                            for (int r = 0; r < sizemajor; r++)
                            {
                                Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                                spawnPosition.z = spawnPosition.y;
                                GameObject hazard = ObjectsPooling.Instance.GetObjectForType(majors[index], spawnPosition);
                                hazard.SetActive(true);
                                indexCreep++;
                                yield return new WaitForSeconds(addtime);
                                addtime += 0.025f;
                                if (addtime > 0.1f)
                                {
                                    addtime = 0;
                                }

                            }
                            // The slot-10 flying group is cut to the quota left after steps 3 and
                            // 6.
                            int sizefly = groupSizes[10];
                            if (wavecurrent.fly - fly < sizefly)
                            {
                                sizefly = wavecurrent.fly - fly;
                            }
                            fly += sizefly;
                            int flyIndex = UnityEngine.Random.Range(0, indexfly);
                            for (int r = 0; r < sizefly; r++)
                            {
                                Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.5f, 0.65f)));
                                spawnPosition.z = spawnPosition.y;
                                GameObject hazard = ObjectsPooling.Instance.GetObjectForType(flys[flyIndex], spawnPosition);
                                hazard.SetActive(true);
                                indexCreep++;
                                yield return new WaitForSeconds(addtime);
                                addtime += 0.025f;
                                if (addtime > 0.1f)
                                {
                                    addtime = 0;
                                }
                            }
                            // Major and flying counts are added here, so spawnWait2 follows if
                            // either group released anything.
                            stepSize = sizemajor + sizefly;
                        }

                        if (i == 8)
                        {
                            // Step 8 releases minions from slot 11, starting at 5.
                            int sizeminion = groupSizes[11];
                            if (wavecurrent.minion - minion < sizeminion)
                            {
                                sizeminion = wavecurrent.minion - minion;
                            }
                            minion += sizeminion;
                            int index = UnityEngine.Random.Range(0, indexminion);
                            for (int r = 0; r < sizeminion; r++)
                            {

                                Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                                spawnPosition.z = spawnPosition.y;
                                GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                                hazard.SetActive(true);
                                indexCreep++;
                                yield return new WaitForSeconds(addtime);
                                addtime += 0.025f;
                                if (addtime > 0.1f)
                                {
                                    addtime = 0;
                                }

                            }


                            stepSize = sizeminion;
                        }

                        if (i == 9)
                        {
                            // Step 9 releases the largest minion group, from slot 12 starting at
                            // 6, then the miniboss group from slot 13 starting at 1, so round k
                            // (counting from 0) offers up to k + 1 minibosses.
                            int sizeminion = groupSizes[12];
                            if (wavecurrent.minion - minion < sizeminion)
                            {
                                sizeminion = wavecurrent.minion - minion;
                            }
                            minion += sizeminion;
                            int index = UnityEngine.Random.Range(0, indexminion);
                            for (int r = 0; r < sizeminion; r++)
                            {
                                Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                                spawnPosition.z = spawnPosition.y;
                                GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                                hazard.SetActive(true);
                                indexCreep++;
                                yield return new WaitForSeconds(addtime);
                                addtime += 0.025f;
                                if (addtime > 0.1f)
                                {
                                    addtime = 0;
                                }

                            }
                            // Miniboss example: with miniboss 3, round one releases 1 and round
                            // two releases 2, after which this group is cut to 0 for the remaining
                            // rounds.
                            int sizeminiboss = groupSizes[13];
                            if (wavecurrent.miniboss - miniboss < sizeminiboss)
                            {
                                sizeminiboss = wavecurrent.miniboss - miniboss;
                            }
                            miniboss += sizeminiboss;
                            // The miniboss group draws one prefab from the first indexminiboss
                            // entries; before wave 40 that range comes from the field's earlier
                            // value.
                            int minibossIndex = UnityEngine.Random.Range(0, indexminiboss);
                            for (int r = 0; r < sizeminiboss; r++)
                            {
                                Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                                spawnPosition.z = spawnPosition.y;
                                GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minibosss[minibossIndex], spawnPosition);
                                hazard.SetActive(true);
                                indexCreep++;
                                yield return new WaitForSeconds(addtime);
                                addtime += 0.025f;
                                if (addtime > 0.1f)
                                {
                                    addtime = 0;
                                }
                            }
                            stepSize = sizeminion + sizeminiboss;
                        }

                        // A step that released nothing adds no delay; otherwise spawnWait2
                        // separates it from the next step.
                        if (stepSize > 0)
                        {
                            yield return new WaitForSeconds(spawnWait2);
                        }
                    }
                }
                // All fourteen sizes grow by one after each round, even rounds that released
                // nothing, so the seventh round starts the first major group at 9, the first
                // minion group at 11 and the miniboss group at 7.
                for (int j = 0; j < groupSizes.Length; j++)
                {
                    groupSizes[j]++;
                }
            }
            // After all seven rounds, a single boss is released at ground height whenever
            // wavecurrent.boss is positive, however large that count is.
            if (wavecurrent.boss > 0)
            {
                Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                spawnPosition.z = spawnPosition.y;
                // The boss prefab is bosss[indexboss], fixed before the start delay for this call.
                GameObject hazard = ObjectsPooling.Instance.GetObjectForType(bosss[indexboss], spawnPosition);
                hazard.SetActive(true);
                indexCreep++;
            }


        }
        else
        {
            // wave 51 and above
            for (int step = 1; step <= 51; step++)
            {
                // Fifty-one steps, each followed by waveWait even when empty, so this path takes
                // at least 51 × waveWait. Each step releases a truncated share of a quota: majors
                // get 14 shares at 5% and 2 at 10%, minions 13 at 5% and 10 at 3%, flying enemies
                // 6 at 5% and 6 at 10%, and minibosses 9 at 10%; steps 47, 50 and 51 release
                // whatever each quota still holds.
                if (step == 1)
                {
                    // Step 1 releases 5% of the majors, with the int cast truncating toward zero:
                    // major 30 gives 1 and major 19 gives 0.
                    int sizemajor = (int)(wavecurrent.major * 0.05f);
                    major += sizemajor;
                    // As in the 26 to 50 schedule, one prefab index serves the whole group.
                    int index = UnityEngine.Random.Range(0, indexmajor);
                    for (int r = 0; r < sizemajor; r++)
                    {

                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(majors[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        // The same addtime cycle as the 26 to 50 schedule spaces enemies inside
                        // every group here too.
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                }

                // Step 2 releases 5% of the minions; minion 100 gives 5.
                if (step == 2)
                {
                    int sizeminion = (int)(wavecurrent.minion * 0.05f);
                    minion += sizeminion;
                    int index = UnityEngine.Random.Range(0, indexminion);
                    for (int r = 0; r < sizeminion; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                }

                // Step 3 releases 3% of the minions; minion 100 gives 3, and minion 30 gives 0
                // because 0.9 truncates to 0.
                if (step == 3)
                {
                    int sizeminion = (int)(wavecurrent.minion * 0.03f);
                    minion += sizeminion;
                    int index = UnityEngine.Random.Range(0, indexminion);
                    for (int r = 0; r < sizeminion; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                }

                // Step 4 releases another 5% minion share.
                if (step == 4)
                {
                    int sizeminion = (int)(wavecurrent.minion * 0.05f);
                    minion += sizeminion;
                    int index = UnityEngine.Random.Range(0, indexminion);
                    for (int r = 0; r < sizeminion; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }
                    }
                }

                // Step 5 releases the first flying share, at 5%, in the 0.5 to 0.65 band; fly 40
                // gives 2.
                if (step == 5)
                {
                    int sizefly = (int)(wavecurrent.fly * 0.05f);
                    fly += sizefly;
                    int index = UnityEngine.Random.Range(0, indexfly);
                    for (int r = 0; r < sizefly; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.5f, 0.65f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(flys[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }
                    }
                }

                // Step 6 releases the second 5% major share.
                if (step == 6)
                {
                    int sizemajor = (int)(wavecurrent.major * 0.05f);
                    major += sizemajor;
                    int index = UnityEngine.Random.Range(0, indexmajor);
                    for (int r = 0; r < sizemajor; r++)
                    {

                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(majors[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                }

                // Step 7 releases 3% of the minions, then the first 10% miniboss share. Miniboss 5
                // truncates to 0 at every such step, so a small miniboss quota all arrives at step
                // 47.
                if (step == 7)
                {
                    int sizeminion = (int)(wavecurrent.minion * 0.03f);
                    minion += sizeminion;
                    int index = UnityEngine.Random.Range(0, indexminion);
                    for (int r = 0; r < sizeminion; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                    // The miniboss share is taken from wavecurrent.miniboss, not from what is
                    // left, so each of the nine shares is the same size.
                    int sizeminiboss = (int)(wavecurrent.miniboss * 0.1f);
                    miniboss += sizeminiboss;
                    int minibossIndex = UnityEngine.Random.Range(0, indexminiboss);
                    for (int r = 0; r < sizeminiboss; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minibosss[minibossIndex], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                }
                // Step 8 releases 5% of the flying quota.
                if (step == 8)
                {
                    int sizefly = (int)(wavecurrent.fly * 0.05f);
                    fly += sizefly;
                    int index = UnityEngine.Random.Range(0, indexfly);
                    for (int r = 0; r < sizefly; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.5f, 0.65f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(flys[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }
                    }
                }

                // Step 9 releases 5% of the minions.
                if (step == 9)
                {
                    int sizeminion = (int)(wavecurrent.minion * 0.05f);
                    minion += sizeminion;
                    int index = UnityEngine.Random.Range(0, indexminion);
                    for (int r = 0; r < sizeminion; r++)
                    {

                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }

                }

                // Step 10 releases 5% of the majors.
                if (step == 10)
                {
                    int sizemajor = (int)(wavecurrent.major * 0.05f);
                    major += sizemajor;
                    int index = UnityEngine.Random.Range(0, indexmajor);
                    for (int r = 0; r < sizemajor; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(majors[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }
                    }
                }

                // Step 11 releases 5% of the minions, then 10% of the minibosses; miniboss 12
                // gives 1 here.
                if (step == 11)
                {
                    int sizeminion = (int)(wavecurrent.minion * 0.05f);
                    minion += sizeminion;
                    int index = UnityEngine.Random.Range(0, indexminion);
                    for (int r = 0; r < sizeminion; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }
                    }
                    int sizeminiboss = (int)(wavecurrent.miniboss * 0.1f);
                    miniboss += sizeminiboss;
                    int minibossIndex = UnityEngine.Random.Range(0, indexminiboss);
                    for (int r = 0; r < sizeminiboss; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minibosss[minibossIndex], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                }

                // Step 12 releases 5% of the majors.
                if (step == 12)
                {
                    int sizemajor = (int)(wavecurrent.major * 0.05f);
                    major += sizemajor;
                    int index = UnityEngine.Random.Range(0, indexmajor);
                    for (int r = 0; r < sizemajor; r++)
                    {

                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));

                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(majors[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                }
                // Step 13 releases 3% of the minions.
                if (step == 13)
                {
                    int sizeminion = (int)(wavecurrent.minion * 0.03f);
                    minion += sizeminion;
                    int index = UnityEngine.Random.Range(0, indexminion);
                    for (int r = 0; r < sizeminion; r++)
                    {

                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                }

                // Step 14 releases 5% of the minions.
                if (step == 14)
                {
                    int sizeminion = (int)(wavecurrent.minion * 0.05f);
                    minion += sizeminion;
                    int index = UnityEngine.Random.Range(0, indexminion);
                    for (int r = 0; r < sizeminion; r++)
                    {

                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                }

                // Step 15 releases 5% of the majors.
                if (step == 15)
                {
                    int sizemajor = (int)(wavecurrent.major * 0.05f);
                    major += sizemajor;
                    int index = UnityEngine.Random.Range(0, indexmajor);
                    for (int r = 0; r < sizemajor; r++)
                    {

                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(majors[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                }

                // Step 16 releases 3% of the minions.
                if (step == 16)
                {
                    int sizeminion = (int)(wavecurrent.minion * 0.03f);
                    minion += sizeminion;
                    int index = UnityEngine.Random.Range(0, indexminion);
                    for (int r = 0; r < sizeminion; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                }

                // Step 17 releases 5% of the majors, then a 10% miniboss share.
                if (step == 17)
                {
                    int sizemajor = (int)(wavecurrent.major * 0.05f);
                    major += sizemajor;
                    int index = UnityEngine.Random.Range(0, indexmajor);
                    for (int r = 0; r < sizemajor; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(majors[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }
                    }
                    int sizeminiboss = (int)(wavecurrent.miniboss * 0.1f);
                    miniboss += sizeminiboss;
                    int minibossIndex = UnityEngine.Random.Range(0, indexminiboss);
                    for (int r = 0; r < sizeminiboss; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minibosss[minibossIndex], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                }

                // Step 18 releases 5% of the flying quota.
                if (step == 18)
                {
                    int sizefly = (int)(wavecurrent.fly * 0.05f);
                    fly += sizefly;
                    int index = UnityEngine.Random.Range(0, indexfly);
                    for (int r = 0; r < sizefly; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.5f, 0.65f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(flys[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }
                    }
                }

                // Step 19 releases 5% of the majors.
                if (step == 19)
                {
                    int sizemajor = (int)(wavecurrent.major * 0.05f);
                    major += sizemajor;
                    int index = UnityEngine.Random.Range(0, indexmajor);
                    for (int r = 0; r < sizemajor; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(majors[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                }

                // Step 20 releases 5% minion and 5% flying shares, each group with its own random
                // prefab index.
                if (step == 20)
                {
                    int sizeminion = (int)(wavecurrent.minion * 0.05f);
                    minion += sizeminion;
                    int index = UnityEngine.Random.Range(0, indexminion);
                    for (int r = 0; r < sizeminion; r++)
                    {

                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }
                    }

                    int sizefly = (int)(wavecurrent.fly * 0.05f);
                    fly += sizefly;
                    int flyIndex = UnityEngine.Random.Range(0, indexfly);
                    for (int r = 0; r < sizefly; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.5f, 0.65f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(flys[flyIndex], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }
                    }
                }

                // Step 21 releases 5% of the majors, then a 10% miniboss share.
                if (step == 21)
                {
                    int sizemajor = (int)(wavecurrent.major * 0.05f);
                    major += sizemajor;
                    int index = UnityEngine.Random.Range(0, indexmajor);
                    for (int r = 0; r < sizemajor; r++)
                    {

                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(majors[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                    int sizeminiboss = (int)(wavecurrent.miniboss * 0.1f);
                    miniboss += sizeminiboss;
                    int minibossIndex = UnityEngine.Random.Range(0, indexminiboss);
                    for (int r = 0; r < sizeminiboss; r++)
                    {

                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minibosss[minibossIndex], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                }

                // Step 22 releases 3% of the minions.
                if (step == 22)
                {
                    int sizeminion = (int)(wavecurrent.minion * 0.03f);
                    minion += sizeminion;
                    int index = UnityEngine.Random.Range(0, indexminion);
                    for (int r = 0; r < sizeminion; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                }

                // Step 23 releases 5% of the minions.
                if (step == 23)
                {
                    int sizeminion = (int)(wavecurrent.minion * 0.05f);
                    minion += sizeminion;
                    int index = UnityEngine.Random.Range(0, indexminion);
                    for (int r = 0; r < sizeminion; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }
                    }
                }

                // Step 24 releases 5% of the majors.
                if (step == 24)
                {
                    int sizemajor = (int)(wavecurrent.major * 0.05f);
                    major += sizemajor;
                    int index = UnityEngine.Random.Range(0, indexmajor);
                    for (int r = 0; r < sizemajor; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(majors[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }
                    }
                }

                // Step 25 releases 3% of the minions, then 5% of the flying quota.
                if (step == 25)
                {
                    int sizeminion = (int)(wavecurrent.minion * 0.03f);
                    minion += sizeminion;
                    int index = UnityEngine.Random.Range(0, indexminion);
                    for (int r = 0; r < sizeminion; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }
                    }
                    int sizefly = (int)(wavecurrent.fly * 0.05f);
                    fly += sizefly;
                    int flyIndex = UnityEngine.Random.Range(0, indexfly);
                    for (int r = 0; r < sizefly; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.5f, 0.65f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(flys[flyIndex], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }
                    }
                }

                // Step 26 releases 5% of the majors.
                if (step == 26)
                {
                    int sizemajor = (int)(wavecurrent.major * 0.05f);
                    major += sizemajor;
                    int index = UnityEngine.Random.Range(0, indexmajor);
                    for (int r = 0; r < sizemajor; r++)
                    {

                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(majors[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }

                }
                // Step 27 releases the last of the six 5% flying shares; from step 30 the flying
                // shares double to 10%.
                if (step == 27)
                {
                    int sizefly = (int)(wavecurrent.fly * 0.05f);
                    fly += sizefly;
                    int index = UnityEngine.Random.Range(0, indexfly);
                    for (int r = 0; r < sizefly; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.5f, 0.65f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(flys[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }
                    }
                }

                // Step 28 releases 3% of the minions, then a 10% miniboss share.
                if (step == 28)
                {
                    int sizeminion = (int)(wavecurrent.minion * 0.03f);
                    minion += sizeminion;
                    int index = UnityEngine.Random.Range(0, indexminion);
                    for (int r = 0; r < sizeminion; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                    int sizeminiboss = (int)(wavecurrent.miniboss * 0.1f);
                    miniboss += sizeminiboss;
                    int minibossIndex = UnityEngine.Random.Range(0, indexminiboss);
                    for (int r = 0; r < sizeminiboss; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minibosss[minibossIndex], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }
                    }
                }

                // Step 29 releases 5% of the minions.
                if (step == 29)
                {
                    int sizeminion = (int)(wavecurrent.minion * 0.05f);
                    minion += sizeminion;
                    int index = UnityEngine.Random.Range(0, indexminion);
                    for (int r = 0; r < sizeminion; r++)
                    {

                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));

                        spawnPosition.z = spawnPosition.y;

                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                }

                // Step 30 raises the flying share to 10%; fly 40 gives 4 here against 2 at the
                // earlier 5% steps.
                if (step == 30)
                {
                    int sizefly = (int)(wavecurrent.fly * 0.1f);
                    fly += sizefly;
                    int index = UnityEngine.Random.Range(0, indexfly);
                    for (int r = 0; r < sizefly; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.5f, 0.65f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(flys[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }
                    }

                }
                // Step 31 releases 3% of the minions.
                if (step == 31)
                {
                    int sizeminion = (int)(wavecurrent.minion * 0.03f);
                    minion += sizeminion;
                    int index = UnityEngine.Random.Range(0, indexminion);
                    for (int r = 0; r < sizeminion; r++)
                    {

                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                }

                // Step 32 releases 5% of the minions, then a 10% miniboss share.
                if (step == 32)
                {
                    int sizeminion = (int)(wavecurrent.minion * 0.05f);
                    minion += sizeminion;
                    int index = UnityEngine.Random.Range(0, indexminion);
                    for (int r = 0; r < sizeminion; r++)
                    {

                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                    int sizeminiboss = (int)(wavecurrent.miniboss * 0.1f);
                    miniboss += sizeminiboss;
                    int minibossIndex = UnityEngine.Random.Range(0, indexminiboss);
                    for (int r = 0; r < sizeminiboss; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minibosss[minibossIndex], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }

                }

                // Step 33 releases 5% of the majors.
                if (step == 33)
                {
                    int sizemajor = (int)(wavecurrent.major * 0.05f);
                    major += sizemajor;
                    int index = UnityEngine.Random.Range(0, indexmajor);
                    for (int r = 0; r < sizemajor; r++)
                    {

                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(majors[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                }

                // Step 34 releases 10% of the flying quota, then 10% of the minibosses.
                if (step == 34)
                {
                    int sizefly = (int)(wavecurrent.fly * 0.1f);
                    fly += sizefly;
                    int index = UnityEngine.Random.Range(0, indexfly);
                    for (int r = 0; r < sizefly; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.5f, 0.65f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(flys[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }
                    }
                    int sizeminiboss = (int)(wavecurrent.miniboss * 0.1f);
                    miniboss += sizeminiboss;
                    int minibossIndex = UnityEngine.Random.Range(0, indexminiboss);
                    for (int r = 0; r < sizeminiboss; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minibosss[minibossIndex], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }
                    }
                }

                // Step 35 releases 3% of the minions.
                if (step == 35)
                {
                    int sizeminion = (int)(wavecurrent.minion * 0.03f);
                    minion += sizeminion;
                    int index = UnityEngine.Random.Range(0, indexminion);
                    for (int r = 0; r < sizeminion; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }
                    }
                }

                // Step 36 releases 5% of the minions.
                if (step == 36)
                {
                    int sizeminion = (int)(wavecurrent.minion * 0.05f);
                    minion += sizeminion;
                    int index = UnityEngine.Random.Range(0, indexminion);
                    for (int r = 0; r < sizeminion; r++)
                    {

                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                }

                // Step 37 releases 5% of the majors.
                if (step == 37)
                {
                    int sizemajor = (int)(wavecurrent.major * 0.05f);
                    major += sizemajor;
                    int index = UnityEngine.Random.Range(0, indexmajor);
                    for (int r = 0; r < sizemajor; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(majors[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                }

                // Step 38 releases 10% of the flying quota.
                if (step == 38)
                {
                    int sizefly = (int)(wavecurrent.fly * 0.1f);
                    fly += sizefly;
                    int index = UnityEngine.Random.Range(0, indexfly);
                    for (int r = 0; r < sizefly; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.5f, 0.65f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(flys[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }
                    }
                }
                // Step 39 releases the last 3% minion share, then the eighth 10% miniboss share.
                if (step == 39)
                {
                    int sizeminion = (int)(wavecurrent.minion * 0.03f);
                    minion += sizeminion;
                    int index = UnityEngine.Random.Range(0, indexminion);
                    for (int r = 0; r < sizeminion; r++)
                    {

                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                    int sizeminiboss = (int)(wavecurrent.miniboss * 0.1f);
                    miniboss += sizeminiboss;
                    int minibossIndex = UnityEngine.Random.Range(0, indexminiboss);
                    for (int r = 0; r < sizeminiboss; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minibosss[minibossIndex], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                }

                // Step 40 releases 5% of the minions.
                if (step == 40)
                {
                    int sizeminion = (int)(wavecurrent.minion * 0.05f);
                    minion += sizeminion;
                    int index = UnityEngine.Random.Range(0, indexminion);
                    for (int r = 0; r < sizeminion; r++)
                    {

                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }
                    }
                }

                // Step 41 releases 5% of the majors and the ninth 10% miniboss share, which brings
                // the proportional miniboss total to 90% before truncation.
                if (step == 41)
                {
                    int sizemajor = (int)(wavecurrent.major * 0.05f);
                    major += sizemajor;
                    int index = UnityEngine.Random.Range(0, indexmajor);
                    for (int r = 0; r < sizemajor; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(majors[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                    int sizeminiboss = (int)(wavecurrent.miniboss * 0.1f);
                    miniboss += sizeminiboss;
                    int minibossIndex = UnityEngine.Random.Range(0, indexminiboss);
                    for (int r = 0; r < sizeminiboss; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minibosss[minibossIndex], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                }

                // Step 42 releases 5% of the minions, then 10% of the flying quota; here flyIndex
                // picks the minion prefab and index the flying one, the reverse of their use in
                // the other two-group steps.
                if (step == 42)
                {
                    int sizeminion = (int)(wavecurrent.minion * 0.05f);
                    minion += sizeminion;
                    int flyIndex = UnityEngine.Random.Range(0, indexminion);
                    for (int r = 0; r < sizeminion; r++)
                    {

                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[flyIndex], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                    int sizefly = (int)(wavecurrent.fly * 0.1f);
                    fly += sizefly;
                    int index = UnityEngine.Random.Range(0, indexfly);
                    for (int r = 0; r < sizefly; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.5f, 0.65f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(flys[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }
                    }
                }
                // Step 43 releases the last 5% major share.
                if (step == 43)
                {
                    int sizemajor = (int)(wavecurrent.major * 0.05f);
                    major += sizemajor;

                    int index = UnityEngine.Random.Range(0, indexmajor);
                    for (int r = 0; r < sizemajor; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(majors[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }

                }

                // Step 44 releases majors at 10%, the first of the two larger major shares.
                if (step == 44)
                {
                    int sizemajor = (int)(wavecurrent.major * 0.1f);
                    major += sizemajor;
                    int index = UnityEngine.Random.Range(0, indexmajor);
                    for (int r = 0; r < sizemajor; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(majors[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }

                }


                // Step 45 releases the last 5% minion share, leaving the rest of the minion quota
                // for step 47.
                if (step == 45)
                {
                    int sizeminion = (int)(wavecurrent.minion * 0.05f);
                    minion += sizeminion;
                    int index = UnityEngine.Random.Range(0, indexminion);
                    for (int r = 0; r < sizeminion; r++)
                    {

                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }
                    }
                }

                // Step 46 releases 10% of the flying quota.
                if (step == 46)
                {
                    int sizefly = (int)(wavecurrent.fly * 0.1f);
                    fly += sizefly;
                    int index = UnityEngine.Random.Range(0, indexfly);
                    for (int r = 0; r < sizefly; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.5f, 0.65f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(flys[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                }

                // Step 47 releases whatever is left of the minion quota. Minion 100 gives 65 + 30
                // = 95 from the shares, so 5 come here; minion 30 gives 13 × 1 from the 5% shares
                // and 0 from the 3% shares, so 17 come here.
                if (step == 47)
                {
                    int sizeminion = wavecurrent.minion - minion;
                    int index = UnityEngine.Random.Range(0, indexminion);
                    for (int r = 0; r < sizeminion; r++)
                    {

                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minions[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }
                    // Step 47 also releases the leftover minibosses; miniboss 5 has every share
                    // truncated to 0, so all 5 arrive here, and miniboss 12 leaves 12 - 9 = 3.
                    int sizeminiboss = wavecurrent.miniboss - miniboss;
                    int minibossIndex = UnityEngine.Random.Range(0, indexminiboss);
                    for (int r = 0; r < sizeminiboss; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(minibosss[minibossIndex], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }

                }

                // Step 48 releases the second 10% major share.
                if (step == 48)
                {
                    int sizemajor = (int)(wavecurrent.major * 0.1f);
                    major += sizemajor;
                    int index = UnityEngine.Random.Range(0, indexmajor);
                    for (int r = 0; r < sizemajor; r++)
                    {

                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(majors[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }

                }

                // Step 49 releases the last 10% flying share.
                if (step == 49)
                {
                    int sizefly = (int)(wavecurrent.fly * 0.1f);
                    fly += sizefly;
                    int index = UnityEngine.Random.Range(0, indexfly);
                    for (int r = 0; r < sizefly; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.5f, 0.65f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(flys[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }

                }

                // Step 50 releases the leftover flying enemies: fly 40 gives 6 × 2 + 6 × 4 = 36
                // from the shares, so 4 come here.
                if (step == 50)
                {
                    int sizefly = wavecurrent.fly - fly;
                    int index = UnityEngine.Random.Range(0, indexfly);
                    for (int r = 0; r < sizefly; r++)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.5f, 0.65f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(flys[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }

                }

                if (step == 51)
                {

                    // Step 51 releases the leftover majors: major 30 gives 14 × 1 + 2 × 3 = 20
                    // from the shares, so 10 come here.
                    int sizemajor = wavecurrent.major - major;
                    int index = UnityEngine.Random.Range(0, indexmajor);

                    for (int r = 0; r < sizemajor; r++)
                    {

                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(majors[index], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                        yield return new WaitForSeconds(addtime);
                        addtime += 0.025f;
                        if (addtime > 0.1f)
                        {
                            addtime = 0;
                        }

                    }

                    // One boss follows the final majors within the last step, before the closing
                    // waveWait, only when wavecurrent.boss is positive.
                    if (wavecurrent.boss > 0)
                    {
                        Vector3 spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1, UnityEngine.Random.Range(0.22f, 0.4f)));
                        spawnPosition.z = spawnPosition.y;
                        GameObject hazard = ObjectsPooling.Instance.GetObjectForType(bosss[indexboss], spawnPosition);
                        hazard.SetActive(true);
                        indexCreep++;
                    }

                }

                // waveWait follows every step, including steps whose shares truncated to zero,
                // so the length of this path does not shrink for small quotas.
                yield return new WaitForSeconds(waveWait);

            }
        }



    }







}
