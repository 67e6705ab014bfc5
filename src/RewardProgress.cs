using UnityEngine;

/// <summary>
/// Moves a spawned reward from where it starts to targetPosition in duration seconds. Counts
/// unscaled time, as VideoReward's timers do, so the move ends when RewardEnd fires.
/// </summary>
public class RewardProgress : MonoBehaviour
{
    public Vector3 targetPosition;
    public float duration = 1.0f;

    private Vector3 startPosition;
    private float elapsed;

    void Start()
    {
        startPosition = transform.position;
    }

    void Update()
    {
        elapsed += Time.unscaledDeltaTime;
        transform.position = Vector3.Lerp(startPosition, targetPosition, Mathf.Clamp01(elapsed / duration));
    }
}
