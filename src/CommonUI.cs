/*
 * Base MonoBehaviour for screens with a loading overlay: it shows or hides Loading, maps a fill
 * image to a 0 to 100 Value, and loads scenes asynchronously behind the overlay.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class CommonUI : MonoBehaviour {

    public Image loadImage;
    public GameObject Loading;
    /// <summary>
    /// Truncates on read, so a fill of 0.456 gives 45; with no loadImage, reads give 0 and writes
    /// do nothing.
    /// </summary>
    public int Value
    {
        get
        {
            if (loadImage != null)
            {
                return (int)(loadImage.fillAmount * 100);
            }
            return 0;
        }
        set
        {
            if (loadImage != null)
            {
                loadImage.fillAmount = value / 100f;
            }
        }
    }

    /// <summary>
    /// With activation off the load holds at progress 0.9, so the loop waits for that point, yields
    /// one more frame, then lets the scene switch.
    /// </summary>
    IEnumerator LoadNextLevelAsync(string sceneName) {
        AsyncOperation op = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
        op.allowSceneActivation = false;

        while (op.progress < 0.9f)    // we can't let programe stop at 0.9f
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();

        op.allowSceneActivation = true;
    }

    public void LoadNextScene(string sceneName) {
        Loading.SetActive(true);
        StartCoroutine(LoadNextLevelAsync(sceneName));
    }

    protected void Start () {
        Button[] btns = FindObjectsOfType(typeof(Button)) as Button[];

        foreach (var btn in btns)
        {
            Debug.LogFormat("{0}", btn.gameObject.name);

        }
    }

    public void LoadingActive()
    {
        Loading.SetActive(true);
    }
    public void LoadingInactive()
    {
        Loading.SetActive(false);
    }
}
