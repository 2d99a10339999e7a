/*
 * A popup where the player picks one of four characters. Start shows the loading UI, shrinks the
 * popup to zero scale and hides the close button on the very first showing, then runs a coroutine
 * that spawns the four preview models one frame apart and calls ShowPopup when done. A click maps
 * the button name to slot 0–3 and a role id, copies that role's face data into the role state
 * model, highlights the slot, animates the model and closes the popup after a delay. The index
 * selectIndex addresses selectSprites, buttonSelectImage, parObj and characters in parallel, so
 * all four must share the same slot order.
 */
using UnityEngine;
using System.Collections;
using Game;
using Stores;
using SimpleFramework;
using ZenmeNia;
using System.Collections.Generic;
using UnityEngine.UI;

public class RoleSelectedPopup : TallenorGenericPopupBase 
{
	private GameRoleStateModel roleStateModel;
	
	/// <summary>
	/// Indexed by selectIndex; the chosen slot's entry is shown and the previously chosen one
	/// hidden.
	/// </summary>
	[SerializeField]
	private GameObject[] selectSprites;
	[SerializeField]
	private Image[] buttonSelectImage;
	[SerializeField]
	private Sprite unSelectSprite;
	[SerializeField]
	private Sprite SelectSprite;

	/// <summary>
	/// Indexed by selectIndex; a click activates the chosen slot's object, and nothing here
	/// deactivates it.
	/// </summary>
	[SerializeField]
	private GameObject[] parObj;
	/// <summary>
	/// Set on the first click and never reset, so only one selection is handled; ClosePopup also
	/// reads it to tell whether a choice was made.
	/// </summary>
	private bool isSelect = false;
	public GameObject closeBtn;

	/// <summary>
	/// -1 means nothing is chosen yet, which skips un-highlighting a previous slot on the first
	/// click.
	/// </summary>
	int selectIndex = -1;
	
	[Inject]
	public TallenorRoleControl roleControl
	{ get; set; }
	
	[Inject]
	public GameGlobalData gameGlobalData
	{ get; set; }
	
	[Inject]
	public ShapingRoleData shapingRoleData
	{
		get ;
		set ;
	}
	
	[Inject]
	public GameRecordStateModel recordStateModel
	{
		get;
		set;
	}
	/// <summary>
	/// Filled by initCharacter in the order Ava, Mary, Judi, Cate, matching selectIndex 0–3; it
	/// holds fewer than four entries until that coroutine finishes.
	/// </summary>
	private List<TallenorRoleEntity> characters;

	[SerializeField]
	private Transform m_RoleParent;
	protected override void Start () 
	{
		Init();
		TallenorLoadingControl.ShowLoadingUI();
		m_ScaleParent.transform.localScale = Vector3.zero;
		PopupEntryEvent();
		// The record key is written on the first showing, so the close button is hidden only that
		// once and the player must pick a character.
		if (!recordStateModel.GetBool("notFirstShowSelectolePopup"))
		{
			recordStateModel.SetData("notFirstShowSelectolePopup", true);
			closeBtn.SetActive(false);
		}
		// Fetched here, before initCharacter starts, because both the click handler and
		// SetRoleState write to it.
		roleStateModel = TallenorRoot.GetInstance<GameRoleStateModel>();
		StartCoroutine(initCharacter());
	}

	protected override void OnButtonClickWithButtonName (string buttonName)
	{
		base.OnButtonClickWithButtonName (buttonName);
		// Ignores every click after the first.
		if (isSelect)
		{
			return;
		}
		isSelect = true;
		if (selectIndex != -1)
		{
			selectSprites[selectIndex].SetActive(false);
			buttonSelectImage[selectIndex].sprite = unSelectSprite;
		}
		// The switch sets the slot and role id from the button name, e.g. "character3" gives
		// selectIndex 2 and Judi; Ava is the starting value.
		GameRoleID roleid = GameRoleID.Ava;
		switch (buttonName)
		{
		case "character1":
			selectIndex = 0;
			this.roleStateModel.curRoleId = GameRoleID.Ava.ToString();
			roleid = GameRoleID.Ava;
			break;
		case "character2":
			selectIndex = 1;
			this.roleStateModel.curRoleId = GameRoleID.Mary.ToString();
			roleid = GameRoleID.Mary;
			break;
		case "character3":
			selectIndex = 2;
			this.roleStateModel.curRoleId = GameRoleID.Judi.ToString();
			roleid = GameRoleID.Judi;
			break;
		case "character4":
			selectIndex = 3;
			this.roleStateModel.curRoleId = GameRoleID.Cate.ToString();
			roleid = GameRoleID.Cate;
			break;
		}
		// The face data is copied before the visual updates, so the state model already matches
		// the chosen role.
		SetRoleState(roleid);
		parObj[selectIndex].SetActive(true);
		selectSprites[selectIndex].SetActive(true);
		buttonSelectImage[selectIndex].sprite = SelectSprite;
		// Plays on the model in the same slot, since characters was filled in button order.
		characters[selectIndex].Animation.Play("du_jacket");
		TallenorAudio.PlaySound("voice/player@du_top", false);
		GameShapingRoleButton gsrb = FindObjectOfType<GameShapingRoleButton>();
		if (gsrb != null)
		{
			// Passes the 1-based slot number, e.g. selectIndex 2 gives 3.
			gsrb.ChangeImage(selectIndex + 1);
		}
		StartCoroutine(SelectRole());
	}
	/// <summary>
	/// Copies seven face fields from roleBasicInfos(pRoleID, false) into selectRoleDB, calling
	/// roleBasicInfos once per field.
	/// </summary>
	private void SetRoleState(GameRoleID pRoleID)
	{
		roleStateModel.selectRoleDB.eyeball=gameGlobalData.roleBasicInfos(pRoleID, false).eyeball;
		roleStateModel.selectRoleDB.eyebrow=gameGlobalData.roleBasicInfos(pRoleID, false).eyebrow;
		roleStateModel.selectRoleDB.skincolor=gameGlobalData.roleBasicInfos(pRoleID, false).skincolor;
		roleStateModel.selectRoleDB.facesize=gameGlobalData.roleBasicInfos(pRoleID, false).facesize;
		roleStateModel.selectRoleDB.eyesize=gameGlobalData.roleBasicInfos(pRoleID, false).eyesize;
		roleStateModel.selectRoleDB.nosesie=gameGlobalData.roleBasicInfos(pRoleID, false).nosesie;
		roleStateModel.selectRoleDB.mouthsize=gameGlobalData.roleBasicInfos(pRoleID, false).mouthsize;
	}

	IEnumerator SelectRole()
	{
		// CloseBtnClick runs 1.9 seconds after the click, while the animation and voice started
		// there play.
		yield return new WaitForSeconds(1.9f);
		CloseBtnClick();
	}
	/// <summary>
	/// Spawns Ava, Mary, Judi and Cate at x = 0.97, 0.33, -0.3 and -0.93 (y -0.52), yielding to the
	/// end of a frame between models, then hides the loading UI and shows the popup.
	/// </summary>
	private IEnumerator  initCharacter()
	{
		characters = new List<TallenorRoleEntity>();
		string roleName = this.gameGlobalData.GetRoleConfigID(GameRoleID.Ava);
		var tempcharacter = this.roleControl.CreateTempRole(roleName, roleName, m_RoleParent, false);
		tempcharacter.transform.localPosition = new Vector3( 0.97F, -0.52F, 0F);
		this.shapingRoleData.SetRoleData(tempcharacter,this.gameGlobalData.roleBasicInfos(GameRoleID.Ava, false));
		// Ava keeps the default random_count; the other three get Random.Range(1,3), which for
		// integers yields 1 or 2.
		var animationData = new RoleSelectAnimationData();
		tempcharacter.Animation.SetAnimationData(animationData);
		tempcharacter.Animation.SetAnimatorController("RoleSelectAnimator");
		tempcharacter.Animation.Play("du_standby");
		tempcharacter.Animation.SetCrossEnable(false);
		// Each model's shadow is pinned at y 0, scaled to 9×1×9 and tinted black at 0.31 alpha.
		tempcharacter.Shadow.EnableFollowFreezeY(0f);
		tempcharacter.Shadow.transform.localScale = new Vector3(9,1,9);
		tempcharacter.Shadow.GetComponent<MeshRenderer>().material.color = new Color(0,0,0, 0.31f);
		characters.Add(tempcharacter);
		yield return new WaitForEndOfFrame();
		
		roleName = this.gameGlobalData.GetRoleConfigID(GameRoleID.Mary);
		tempcharacter = this.roleControl.CreateTempRole(roleName, roleName, m_RoleParent, false);
		tempcharacter.transform.localPosition = new Vector3( 0.33F, -0.52F, 0F);
		this.shapingRoleData.SetRoleData(tempcharacter,this.gameGlobalData.roleBasicInfos(GameRoleID.Mary, false));
		animationData = new RoleSelectAnimationData();
		animationData.random_count = Random.Range(1,3);
		tempcharacter.Animation.SetAnimationData(animationData);
		tempcharacter.Animation.SetAnimatorController("RoleSelectAnimator");
		tempcharacter.Animation.SetCrossEnable(false);
		tempcharacter.Animation.Play("du_standby");
		tempcharacter.Shadow.EnableFollowFreezeY(0f);
		tempcharacter.Shadow.transform.localScale = new Vector3(9,1,9);
		tempcharacter.Shadow.GetComponent<MeshRenderer>().material.color = new Color(0,0,0,0.31f);
		characters.Add(tempcharacter);
		yield return new WaitForEndOfFrame();
		
		roleName = this.gameGlobalData.GetRoleConfigID(GameRoleID.Judi);
		tempcharacter = this.roleControl.CreateTempRole(roleName, roleName, m_RoleParent, false);
		tempcharacter.transform.localPosition = new Vector3( -0.3F, -0.52F, 0F);
		this.shapingRoleData.SetRoleData(tempcharacter,this.gameGlobalData.roleBasicInfos(GameRoleID.Judi, false));
		animationData = new RoleSelectAnimationData();
		animationData.random_count = Random.Range(1,3);
		tempcharacter.Animation.SetAnimationData(animationData);
		tempcharacter.Animation.SetAnimatorController("RoleSelectAnimator");
		tempcharacter.Animation.Play("du_standby");
		tempcharacter.Animation.SetCrossEnable(false);
		tempcharacter.Shadow.EnableFollowFreezeY(0f);
		tempcharacter.Shadow.transform.localScale = new Vector3(9,1,9);
		tempcharacter.Shadow.GetComponent<MeshRenderer>().material.color = new Color(0,0,0, 0.31f);
		characters.Add(tempcharacter);
		yield return new WaitForEndOfFrame();
		
		roleName = this.gameGlobalData.GetRoleConfigID(GameRoleID.Cate);
		tempcharacter = this.roleControl.CreateTempRole(roleName, roleName, m_RoleParent, false);
		tempcharacter.transform.localPosition = new Vector3( -0.93F, -0.52F, 0F);
		this.shapingRoleData.SetRoleData(tempcharacter,this.gameGlobalData.roleBasicInfos(GameRoleID.Cate, false));
		animationData = new RoleSelectAnimationData();
		animationData.random_count = Random.Range(1,3);
		tempcharacter.Animation.SetAnimationData(animationData);
		tempcharacter.Animation.SetAnimatorController("RoleSelectAnimator");
		tempcharacter.Animation.Play("du_standby");
		tempcharacter.Animation.SetCrossEnable(false);
		tempcharacter.Shadow.EnableFollowFreezeY(0f);
		tempcharacter.Shadow.transform.localScale = new Vector3(9,1,9);
		tempcharacter.Shadow.GetComponent<MeshRenderer>().material.color = new Color(0,0,0, 0.31f);
		// Only Cate's model gets this call.
		shapingRoleData.SetHatRemoveHair(tempcharacter);
		characters.Add(tempcharacter);
		
		// Runs only after all four models exist, so the popup never shows with fewer characters.
		TallenorLoadingControl.HideLoadingUI();
		ShowPopup();
	}

	protected override void ClosePopup()
	{
		// Closing without a choice before the first-time flow finishes still loads Ava's face
		// data, so selectRoleDB is never left unset.
		if (!isSelect && !gameGlobalData.FirstTimeFlowFinished)
		{
			Debug.LogError("setrolestate");
			SetRoleState(GameRoleID.Ava);
		}
		base.ClosePopup();
	}

	[Inject]
	public TallenorGlobalRecordModel GlobalRecordModel
	{
		get;
		set;
	}
	
	/// <summary>
	/// Gathers the global record's game duration and session number into a local dictionary under
	/// those two keys.
	/// </summary>
	private void PopupEntryEvent()
	{
		var roleInfo = new Dictionary<string, object>();
		roleInfo.Add("Game_Duration", GlobalRecordModel.GameDuration);
		roleInfo.Add("Session_Number", GlobalRecordModel.SessionNumber);
	}
}
