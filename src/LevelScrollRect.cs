/*
 * Runs a six-page, swipeable level-select screen. Awake gathers page grids and level buttons from
 * Content, builds normalized page stops, picks a start page from saved progress and colours the
 * dots; Start then labels and locks or unlocks each button from PlayerPrefs. A level click sets
 * GameGlobal state, requests an ad, fades a black overlay in and arms a countdown that Update
 * turns into loading GameOn after 0.3 s. Update also turns swipes into targetPagePos and tweens
 * the ScrollRect toward it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class LevelScrollRect : MonoBehaviour {

	public Transform   Content;
	public Transform   dotGroups;

	public GameObject  levelItemPrefab;
	public GameObject  changePageBtns;

	public CanvasGroup       canvasgroup;
	public ScrollRect        scrollRect;
	public Text              completeText;
	public Text              levelListText;

	[HideInInspector]
	public List<Transform>  levelitemList=new List<Transform>();
	[HideInInspector]
	public List<Transform>  gridGroupList=new List<Transform>();

	private   bool      canMoveToNextPage=true;
	private   int       pageNum=6;
	/// <summary>
	/// One normalized scroll stop per page; its length must equal pageNum, since Awake divides by
	/// pageNum-1.
	/// </summary>
	private   float[]   pageArray=new float[6];
	/// <summary>
	/// Seconds the current touch has been held; decides whether a swipe needs 500 or 150 pixels.
	/// </summary>
	private   float     time;

	/// <summary>
	/// Static, so it outlives this object: only the first idle frame while it is false jumps to the
	/// target instead of tweening.
	/// </summary>
	public static   bool  isStarted;
	private   bool   startCountTime;
	private   float  beginPosX;
	private   float  slipingposX;
	private   float  startSlipingposX;
	private   float  endPosX;
	private   bool   isDraged;
	/// <summary>
	/// Current page, kept in 0..pageNum-1; it indexes pageArray and the dot children.
	/// </summary>
	private   int    curPageIndex;
	private   float  targetPagePos;

	private static LevelScrollRect mInstance;


	public static LevelScrollRect instance{
		get{
			return mInstance;
		}
	}
	private   float timeCnt;
	/// <summary>
	/// Set by LevelOnClick; while true, SwitchSceneDark adds frame time to timeCnt until the scene
	/// loads.
	/// </summary>
	private   bool  isSwitchCnt;
	public void  OnBeginDrag(PointerEventData eventData)
	{

	}

	void Awake()
	{


		mInstance=this;
		// Each Content child is one page grid whose children are level buttons, so levelitemList
		// index i is level i, zero-based.
		for(int i=0;i<Content.childCount;i++)
		{
			gridGroupList.Add(Content.GetChild(i));

			for(int j=0;j<Content.GetChild(i).childCount;j++)
			{	
				levelitemList.Add(Content.GetChild(i).GetChild(j));
			}
		}
		 

		levelListText.text=Common.instance.isChineseLanguge()>0 ? "关卡列表" : "LEVEL SELECT";
	   

		for(int i=0;i<pageArray.Length;i++)
		{
			// Evenly spaced stops: with pageNum 6 this gives 0, 0.2, 0.4, 0.6, 0.8 and 1.
			pageArray[i]= i * (1f/(pageNum-1));
		}	
		curPageIndex=LocatePage();
		targetPagePos=pageArray[curPageIndex];
		scrollRect.horizontalNormalizedPosition=targetPagePos;
		SetPageDots();
	}
	int LocatePage()
	{

		int level=0;
		string key=string.Empty;
		// If the save value under level key 119 is below 1, the highest level with a positive
		// value wins; otherwise the first level whose value is exactly 1. No match leaves level 0.
		if(PlayerPrefs.GetInt(GameGlobal.instance.GetLevelKey(119))<1)
		{
			for(int i=0;i<Constants.LEVEL_NUM;i++)
			{
				key=GameGlobal.instance.GetLevelKey(i);
				if(PlayerPrefs.GetInt(key)>0)
				{
					level=i;
				}
			}
		}
		else
		{
			for(int i=0;i<Constants.LEVEL_NUM;i++)
			{
				key=GameGlobal.instance.GetLevelKey(i);
				if (PlayerPrefs.GetInt(key)==1)
				{
					level=i;
					break;
				}
			}
		}
			
		// Twenty levels per page, e.g. level 45 gives page 2; the result indexes pageArray, so
		// level must stay below 120.
		int index=level/20;
		return  index;
	}
	void  SetPageDots()
	{
		// Dot child i stands for page i: the current dot is white, the others teal.
		for(int i=0;i<dotGroups.childCount;i++)
		{
			if(i==curPageIndex)
			{
				dotGroups.GetChild(i).GetComponent<Image>().color=new Color(1,1,1,1);
			}
			else
			{
				dotGroups.GetChild(i).GetComponent<Image>().color=new Color(40f/255f,88f/255f,98f/255f);
			}
		}
	}
	public void  ClickNextPageBtn()
	{
		SoundController.data.PlayButtonClicked();
		if(curPageIndex==pageNum-1)
		{ 
			curPageIndex=pageNum-1;
		}
		else
		{
			
			// Buttons stay disabled until Update sees the scroll within 0.0002 of the new target.
			canvasgroup.interactable=false;
			curPageIndex++;
		
		}

		targetPagePos=pageArray[curPageIndex];
		SetPageDots();
	}
	public void  ClickPreviousPageBtn()
	{
		SoundController.data.PlayButtonClicked();
		if(curPageIndex==0)
		{
			curPageIndex=0;
		}
		else
		{
			canvasgroup.interactable=false;
			curPageIndex--;
		
		}

		targetPagePos=pageArray[curPageIndex];
		SetPageDots();
	}
	public void  OnEndDrag (PointerEventData eventData)
	{
		
	}
	public void OnDrag(PointerEventData eventData)
	{
	
	}

	void Start () 
	{
		isSwitchCnt=false;
		for(int i=0;i<levelitemList.Count;i++)
		{
			// Labels are 1-based, and LevelOnClick parses this text back into the level index.
			levelitemList[i].GetComponentInChildren<Text>().text=(i+1).ToString();

		
			string key=GameGlobal.instance.GetLevelKey(i);
			int  passValue=PlayerPrefs.GetInt(key);
			// Any positive save value unlocks the button; a value of exactly 1 also dims child 0's
			// image to alpha 80/255.
			if(passValue>0)
			{
				levelitemList[i].GetChild(1).gameObject.SetActive(false);
				levelitemList[i].GetComponentInChildren<Text>().color=new Color(40f/255f,88f/255f,98f/255f);
				if(passValue==1)
				{
					levelitemList[i].GetComponentInChildren<Text>().color=new Color(40f/255f,88f/255f,98f/255f);
					levelitemList[i].GetChild(0).GetComponent<Image>().color=new Color(1f,1f,1f,80f/255f);
				}
				else
				{
					levelitemList[i].GetComponentInChildren<Text>().color=new Color(40f/255f,88f/255f,98f/255f);
				
				}
			
				levelitemList[i].GetComponent<Button>().onClick.AddListener(LevelOnClick);
				
			}
			else
			{
				// Locked levels get a disabled button, a teal background, child 1 shown, a hidden
				// icon and no click listener.
				levelitemList[i].GetComponent<Button>().interactable=false;
				levelitemList[i].GetComponent<Image>().color=new Color(40f/255f,88f/255f,98f/255f);
				levelitemList[i].GetChild(0).GetComponent<Image>().color=new Color(1f,1f,1f,80f/255f);
				levelitemList[i].GetChild(1).gameObject.SetActive(true);
				levelitemList[i].GetChild(0).GetChild(0).gameObject.SetActive(false);
			}



		}
		completeText.text=string.Format("{0}/{1}",GameGlobal.instance.GetCompleteLevelsNum(),Constants.LEVEL_NUM);
	}

	private void  LevelOnClick()
	{
		
		
		// Resets the countdown and shows the overlay fully transparent, so the delay counts from
		// this click.
		timeCnt=0;
		isSwitchCnt=true;
		GameStartUIController.instance.GameSwitchScene.SetActive(true);
		GameStartUIController.instance.GameSwitchScene.GetComponent<Image>().color = new Color (0, 0, 0, 0);


		GameTimer.instance.ShowAdInter(AdTimePoint.LEVEL_LIST);

	
		GameGlobal.instance.isRestartGame=false;
		GameGlobal.instance.levelSelectFromGameOn = false;
		GameGlobal.instance.toMainFromGameOn=false;
		GameGlobal.instance.judgeSwitchSceneTimes = 0;
		// Reads the clicked button's label from the EventSystem selection, so a label of "7" gives
		// Level 6.
		GameGlobal.instance.Level = int.Parse (EventSystem.current.currentSelectedGameObject.GetComponentInChildren<Text> ().text)-1;



		// it is new level - reset log count time flag
		if (GameGlobal.instance.LastLevel != GameGlobal.instance.Level) {
			
			GameGlobal.instance.playOneLevelTimes = 0;
			GameGlobal.instance.LastLevel = GameGlobal.instance.Level;
		}




		Debug.Log("----------- Leve is   --"+GameGlobal.instance.Level);
		float alfame = 0;
		// Fades the overlay alpha from 0 to 1 over 0.3 s, matching the delay SwitchSceneDark
		// waits.
		DOTween.To (() => alfame, x => alfame = x, 1, 0.3f).SetEase (Ease.Linear).OnUpdate (() => {
			
			GameStartUIController.instance.GameSwitchScene.GetComponent<Image>().color = new Color (0, 0, 0, alfame);
		});
	}

	void  SwitchSceneDark()
	{
		if (isSwitchCnt) 
		{
		
			timeCnt += Time.deltaTime;
			// Loads GameOn on the first frame past 0.3 s and clears the flag, so it loads only
			// once.
			if (timeCnt > 0.3f) 
			{
				isSwitchCnt = false;
				SceneManager.LoadScene ("GameOn");
			} 
		}
	}
	void  Update () 
	{  
		SwitchSceneDark();
		// Only single-finger input is read; the tweening below still runs with zero or several
		// touches.
		if (Input.touchCount == 1) 
		{
			
			slipingposX = Input.GetTouch(0).position.x;

			// A new touch resets each page grid's scale, starts the hold timer and records the
			// start X.
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				for(int i=0;i<gridGroupList.Count;i++)
				{
					 gridGroupList[i].localScale=Vector3.one;
				}
				startCountTime=true;
				isDraged =true;
				beginPosX = Input.GetTouch(0).position.x;
				startSlipingposX = Input.GetTouch(0).position.x;
			}

			if (Input.GetTouch(0).phase == TouchPhase.Ended) 
			{ 
				startCountTime=false;
				endPosX = Input.GetTouch(0).position.x;
				isDraged =false;
				float distance = Mathf.Abs (beginPosX - endPosX);

				// A leftward swipe advances a page. A hold over 0.2 s needs more than 500 px, a
				// quicker flick more than 150 px; a 0.1 s, 200 px flick on page 2 moves to page 3.
				if (beginPosX > endPosX) 
				{
					
					if (time > 0.2f) 
					{

						if (distance > 500) 
						{
							if (curPageIndex==pageNum-1)
							{
								curPageIndex=pageNum-1;
							}
							else
							{
								if(canMoveToNextPage)
								{
									curPageIndex ++;
								}
						
							}
							SetPageDots();
						}
					} 
					else if (distance > 150) 
					{
						if (curPageIndex==pageNum-1)
						{
							
							curPageIndex=pageNum-1;
						}
						else
						{
						
							if(canMoveToNextPage)
							{
								curPageIndex ++;
							}
								
						}
						SetPageDots();
					}
				} 
				else  
				{
					
					// A rightward swipe steps back under the same thresholds, clamped at page 0;
					// no movement meets no threshold.
					if (time > 0.2f) 
					{

						if (distance > 500) 
						{
							if (curPageIndex==0)
							{
							
								curPageIndex=0;
							}
							else
							{
								if(canMoveToNextPage)
								{
									curPageIndex --;
								}
							}
							SetPageDots();
						}
					} 
					else if (distance > 150) 
					{
			
						if (curPageIndex==0)
						{
					
							curPageIndex=0;
						}
						else
						{
							if(canMoveToNextPage)
							{
								curPageIndex --;
							}
						
						}
						SetPageDots();
					}
				}
				time = 0f;
				targetPagePos=pageArray[curPageIndex];
			}
			// Once the finger is 50 px from its start, level buttons are disabled, so a drag
			// cannot also click a level.
			if(Mathf.Abs(slipingposX-startSlipingposX)>=50.0f) 
			{
				if(canvasgroup.interactable)
				{
					print("button is inactive");
					canvasgroup.interactable=false;
				}

			}



			
		}
		if(startCountTime)
		{
			time += Time.deltaTime;
		}

		// While no touch is held, each frame starts a new 0.3 s linear tween toward targetPagePos.
		if(!isDraged)
		{
			if(!isStarted)
			{
				scrollRect.horizontalNormalizedPosition=targetPagePos;
				isStarted=true;
			}
			else
			{
				DOTween.To(()=>scrollRect.horizontalNormalizedPosition,(x)=>scrollRect.horizontalNormalizedPosition = x,targetPagePos,0.3f).SetEase(Ease.Linear);		

			}
			

		}

		// Input comes back only once the scroll is within 0.0002 of the target.
		if(Mathf.Abs(scrollRect.horizontalNormalizedPosition-targetPagePos)<0.0002f )
		{
			if(!canvasgroup.interactable)
			{
				canvasgroup.interactable=true;
			}
			
		}

		// Child 0 is disabled on the first page and child 1 on the last.
		if(curPageIndex!=0)
		{
			changePageBtns.transform.GetChild(0).GetComponent<Button>().interactable=true;
		}
		else
		{
			changePageBtns.transform.GetChild(0).GetComponent<Button>().interactable=false;
		}

		if(curPageIndex!=pageNum-1)
		{
			changePageBtns.transform.GetChild(1).GetComponent<Button>().interactable=true;
		}
		else
		{
			changePageBtns.transform.GetChild(1).GetComponent<Button>().interactable=false;
		}
	}

}
