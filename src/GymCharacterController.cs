/*
 * Sets up the current role for the gym. Init puts it at local origin with zero rotation, shows it,
 * gives it the GymCharacterController animator with auto-switching off, and caches its
 * CCCharacterAnimation in gymAnimtion.
 */
using ZenmeNia;
using TabTale;
using UnityEngine;

public class GymCharacterController : GameView
{
	[HideInInspector]
	public CCCharacterAnimation gymAnimtion;

	private TallenorRoleEntity role;

	private Vector3 localPosition = new Vector3(0f, 0f, 0f);

	private Vector3 oriEulerAngles = new Vector3(0f, 0f, 0f);

	[Inject]
	public TallenorRoleControl roleControl { get; set; }

	[Inject]
	public Game.GameGlobalData gameGlobalData { get; set; }

	public void Init()
	{
		InitCharacter();
	}

	/// <summary>
	/// gymAnimtion stays null until this runs, so code that reads its animator needs Init called
	/// first.
	/// </summary>
	private void InitCharacter()
	{
		role = roleControl.CurRole;
		role.transform.localPosition = localPosition;
		role.transform.localEulerAngles = oriEulerAngles;
		role.gameObject.SetActive(true);
		role.Animation.SetAnimatorController("GymCharacterController");
		role.Animation.SetAutoSwithEnable(false);
		gymAnimtion = role.GetComponentInChildren<CCCharacterAnimation>();
	}
}
