/*
 * Plays a reward sequence: RewardStart notifies the callback, spawns rewardNum prefab copies at
 * the spawn location, each given the target position, then chained timers end the reward and
 * briefly show a particle effect. The array sized in Awake holds the copies, so rewardNum must be
 * set before Awake runs.
 */
using UnityEngine;
using DG.Tweening;

public abstract class RewardCallback : MonoBehaviour
{
    public virtual void RewardBegin()
    {
    }
    public virtual void RewardEnd()
    {
    }

}
public class VideoReward : MonoBehaviour
{
    public Transform rewardSpawnLocation;
    public GameObject rewardPrefabs;
    public Transform rewardTarget;
    public GameObject videoButton;
    public GameObject rewardParticle;
   
    public RewardCallback rewardCallback;
    public int rewardNum;

    GameObject[] rewardObjects;


    void Awake()
    {
        rewardObjects = new GameObject[rewardNum];
    }
    public void RewardStart()
    {
        rewardCallback.RewardBegin();
        for(int i = 0; i < rewardNum; i++)
        {
            if (rewardSpawnLocation != null)
            {
                rewardObjects[i] = Instantiate(rewardPrefabs, rewardSpawnLocation);


            
                Vector3 spawnPos = rewardObjects[i].transform.position;
                rewardObjects[i].transform.position = new Vector3(spawnPos.x,spawnPos.y,0);
                // Local zero puts the copy at the spawn location's own position.
                rewardObjects[i].transform.localPosition = new Vector3(0,0,0);
                



                Vector3 targetPos = rewardTarget.position;
                // Z is flattened to 0 so the target lies on the 2D plane.
                rewardObjects[i].GetComponent<RewardProgress>().targetPosition = new Vector3(
                    targetPos.x,targetPos.y,0);
            }
        }
        

        Timer timer = Timer.createTimer("RewardFinisheddTimer");
        // After one second RewardFinished runs; it hides the video button and starts a half-second
        // timer that switches the particle off again.
        timer.startTiming(1.0f, new CompleteEvent(this.RewardFinished), null, true, false, true);
    }
    void RewardFinished() {
        rewardCallback.RewardEnd();
        videoButton.SetActive(false);

        if (rewardParticle != null)
        {
            rewardParticle.SetActive(true);
        }


        Timer timer = Timer.createTimer("rewardParticleTimer");
        timer.startTiming(0.5f, new CompleteEvent(this.RewardParticleReset), null, true, false, true);


    }

    void RewardParticleReset()
    {
        if (rewardParticle != null)
        {
            rewardParticle.SetActive(false);
        }


    }


}
