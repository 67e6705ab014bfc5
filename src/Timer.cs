using UnityEngine;

/// <summary>
/// Calls onComplete after a set time, from a GameObject of its own made by createTimer. With repeat
/// it fires again every period; with destroyOnComplete its GameObject goes once it has fired.
/// </summary>
public class Timer : MonoBehaviour
{
    private float time;
    private float elapsed;
    private CompleteEvent onComplete;
    private UpdateEvent onUpdate;
    private bool ignoreTimeScale;
    private bool repeat;
    private bool destroyOnComplete;
    private bool running;

    public static Timer createTimer(string name)
    {
        GameObject go = new GameObject(name);
        return go.AddComponent<Timer>();
    }

    public void startTiming(float time, CompleteEvent onComplete, UpdateEvent onUpdate,
        bool ignoreTimeScale, bool repeat, bool destroyOnComplete)
    {
        this.time = time;
        this.onComplete = onComplete;
        this.onUpdate = onUpdate;
        this.ignoreTimeScale = ignoreTimeScale;
        this.repeat = repeat;
        this.destroyOnComplete = destroyOnComplete;
        elapsed = 0;
        running = true;
    }

    void Update()
    {
        if (!running)
        {
            return;
        }
        elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        // onUpdate gets the part of the period done so far, 0 to 1.
        if (onUpdate != null)
        {
            onUpdate(Mathf.Clamp01(elapsed / time));
        }
        if (elapsed >= time)
        {
            if (repeat)
            {
                elapsed -= time;
            }
            else
            {
                running = false;
            }
            if (onComplete != null)
            {
                onComplete();
            }
            if (!repeat && destroyOnComplete)
            {
                Destroy(gameObject);
            }
        }
    }
}
