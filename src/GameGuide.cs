/*
 * Plays a looping tutorial hand animation until the first mouse-button release, which hides the
 * guide dots, the guide panel and this object.
 */
using UnityEngine;

public class GameGuide : MonoBehaviour
{
	public GameObject hand;

	Vector3 HandStartScale;
	Vector3 HandStartPos;
	float TimeCount;

	// Use this for initialization
	void Start ()
	{
		HandStartPos = hand.transform.position;
		HandStartScale = hand.GetComponent<RectTransform> ().localScale;
		TimeCount = 0;
	}

	void Awake()
	{
		
	}

	// Update is called once per frame
	void Update ()
	{
		// 关闭新手引导
		if (Input.GetMouseButtonUp (0)) {
			GamePlayManager.instance.GameGuideDots.SetActive(false);
			GamePlayManager.instance.GameGuidePanel.SetActive(false);
			this.gameObject.SetActive (false);
			return;
		}

		TimeCount += Time.deltaTime;

		// 手快速收缩，然后移动
		if (TimeCount < 0.5) {
			// Shrinks the hand linearly over the first half second, reaching 60% of its start size
			// (0.5 s gives 1 − 0.4 = 0.6).
			float scale = 1 - TimeCount*0.8f; 
			hand.GetComponent<RectTransform> ().localScale = new Vector3(HandStartScale.x * scale, HandStartScale.y * scale, HandStartScale.z * scale);
		} else if (TimeCount < 2f) {
			// Moves the hand down and to the left each frame, faster as time grows. From 2 s to
			// 3.4 s no branch moves it, so it holds still.
			hand.transform.position = new Vector3(hand.transform.position.x - (TimeCount - 0.5f) * 0.05f, hand.transform.position.y - (TimeCount - 0.5f) * 0.1f, 0);
		} else if (TimeCount > 3f) {
			// Past 3.4 s, the timer, position and scale are reset so the cycle repeats.
			if (TimeCount > 3.4f) {
				TimeCount = 0;
				hand.SetActive (false);
				hand.transform.position = HandStartPos;
                hand.GetComponent<RectTransform>().localScale = HandStartScale;
                hand.SetActive (true);
			}
		}
	}
}
