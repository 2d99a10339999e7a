/*
 * Builds a dialogue character view and owns its render target. Create instantiates the prefab
 * under a parent, offsets it on X by the index, then runs the private Init. Init points the
 * object's Camera at a new RenderTexture. It then takes the role entity from gameGlobalData,
 * parents it here, and sets its animator controller, stand animation, position and facing.
 * CameraRenderTexture exposes what the camera draws, and OnDestroy destroys the texture.
 * InstantiatePhone and InstantiateMessage attach a phone prop chosen by character and give its
 * animation to the role.
 */
using TabTale;
using UnityEngine;
using ZenmeNia;
using Stratus;


namespace Game
{
	public class GameDialogueCharacterManage : GameView 
	{
		private const string DialogueCharacterPath = "GameDialogueCharacterManage";
		[Inject] 
		public GameGlobalData gameGlobalData { get; set; }

		private GameCharacterDialogueData m_CharacterData;
		public GameCharacterControl m_Role;
		private CCCharacterAnimation m_CharacterAni;
		private RenderTexture m_CameraRenderTexture;
		private CCCharacterAnimation m_PhoneAnimator;
		private Camera m_Camera;
		/// <summary>
		/// Init is private, so this is the path that produces an initialised instance.
		/// </summary>
		public static GameDialogueCharacterManage Create(Transform parent, GameCharacterDialogueData characterData,int index)
		{
			GameDialogueCharacterManage dialogueCharacter = TallenorLoad.Instantiate<GameDialogueCharacterManage>(DialogueCharacterPath, parent, TallenorLoad.TransStayOption.Local);

			// Spaces instances 100 units apart on local X; for example, index 2 gives X = 200.
			dialogueCharacter.transform.SetLocal_X(index * 100f);

			dialogueCharacter.Init(characterData);

			return dialogueCharacter;
		}

		protected override void OnDestroy()
		{
			// The texture was created with new in Init, so this view destroys it and clears the
			// reference.
			Destroy(m_CameraRenderTexture);
			m_CameraRenderTexture = null;
			base.OnDestroy ();
		}

		void Init(GameCharacterDialogueData characterData)
		{	
			m_CharacterData = characterData;
			m_Camera = this.GetComponent<Camera>();

			//Create m_CameraRenderTexture 
			m_CameraRenderTexture = new RenderTexture(1200 ,800 ,16,RenderTextureFormat.ARGB1555);
			// A 1200x800 target with a 16-bit depth buffer and ARGB1555 colour, using 2
			// anti-aliasing samples.
			m_CameraRenderTexture.antiAliasing = 2;
			m_Camera.targetTexture = m_CameraRenderTexture;

			m_Role = gameGlobalData.getRoleEntity(m_CharacterData.m_CharacterID, true);

			// Parenting first means the following localPosition and localEulerAngles are relative
			// to this view.
			m_Role.transform.parent = transform;
			m_Role.Animation.SetAnimatorController(characterData.m_AnimatorController);
			m_Role.Animation.SetCrossEnable(true);
			m_Role.Animation.Play(characterData.m_StandAniName);
			m_Role.transform.localPosition = GetRolePosition(characterData.m_CharacterID);

			// Left-side characters get a yaw of 170 degrees, and right-side characters get the
			// mirrored -170.
			if(characterData.m_IsLeft)
			{
				m_Role.transform.localEulerAngles = new Vector3(0,170,0);
			}
			else
			{
				m_Role.transform.localEulerAngles = new Vector3(0,-170,0);
			}
		}
		/// <summary>
		/// Most listed IDs return the default y of -1.05. Sam and Parker sit lower at -1.1, and any
		/// unlisted ID keeps the default.
		/// </summary>
		Vector3 GetRolePosition(CharacterID id)
		{
			var rolePosition = new Vector3 (0,-1.05f,0.7f);
			switch (id)
			{
			case CharacterID.Player:
			case CharacterID.MS_Wilcot:
			case CharacterID.Brittany:
			case CharacterID.Madame_Truffaut:
			case CharacterID.Victoria:
				rolePosition = new Vector3 (0,-1.05f,0.7f);
				break;
			case CharacterID.Sam:
			case CharacterID.Parker:
				rolePosition = new Vector3 (0,-1.1f,0.7f);
				break;
			}

			return rolePosition;
		}

		/// <summary>
		/// Each call instantiates a new prop and replaces the m_PhoneAnimator reference.
		/// MS_Wilcot's prop is parented to the animation transform and scaled (1.1, 1.05, 1.1),
		/// while the others go under the role transform. Unlisted IDs get the girls' model with the
		/// DialoguePhotoAnimator_Player controller.
		/// </summary>
		public void InstantiatePhone(CharacterID id)
		{
			switch (id)
			{
			case CharacterID.Player:
			case CharacterID.Madame_Truffaut:
				m_PhoneAnimator = TallenorLoad.Instantiate<CCCharacterAnimation>("Phone/Girls_Phone", m_Role.transform, TallenorLoad.TransStayOption.Non);
				m_PhoneAnimator.SetAnimatorController("AnimatorControl/DialogueAnimator_PlayerPhone");
				break;
			case CharacterID.MS_Wilcot:
				m_PhoneAnimator = TallenorLoad.Instantiate<CCCharacterAnimation>("Phone/Girls_Phone", m_Role.Animation.transform, TallenorLoad.TransStayOption.Non);
				m_PhoneAnimator.transform.localScale = new Vector3(1.1f,1.05f,1.1f);
				m_PhoneAnimator.SetAnimatorController("AnimatorControl/DialogueAnimator_PlayerPhone");
				break;
			case CharacterID.Brittany:
				m_PhoneAnimator = TallenorLoad.Instantiate<CCCharacterAnimation>("Phone/Girls_Phone", m_Role.transform, TallenorLoad.TransStayOption.Non);
				m_PhoneAnimator.SetAnimatorController("AnimatorControl/DialogueAnimator_BrittanyPhone");
				break;
			case CharacterID.Victoria:
				m_PhoneAnimator = TallenorLoad.Instantiate<CCCharacterAnimation>("Phone/Girls_Phone", m_Role.transform, TallenorLoad.TransStayOption.Non);
				m_PhoneAnimator.SetAnimatorController("AnimatorControl/DialogueAnimator_VictoriaPhone");
				break;
			case CharacterID.Sam:
			case CharacterID.Parker:
				m_PhoneAnimator = TallenorLoad.Instantiate<CCCharacterAnimation>("Phone/Boy_Phone", m_Role.transform, TallenorLoad.TransStayOption.Non);
				m_PhoneAnimator.SetAnimatorController("AnimatorControl/DialogueAnimator_BoyPhone");
				break;
			default:
				m_PhoneAnimator = TallenorLoad.Instantiate<CCCharacterAnimation>("Phone/Girls_Phone", m_Role.transform, TallenorLoad.TransStayOption.Non);
				m_PhoneAnimator.SetAnimatorController("AnimatorControl/DialoguePhotoAnimator_Player");
				break;
			}
			// Gives the role the prop's animation so the role can drive it.
			m_Role.m_PhoneAnimation = m_PhoneAnimator;

		}

		/// <summary>
		/// Follows the same pattern as InstantiatePhone but with message controllers. Victoria and
		/// unlisted IDs share the girls' message controller, and MS_Wilcot keeps the same special
		/// parent and scale.
		/// </summary>
		public void InstantiateMessage(CharacterID id)
		{
			switch (id)
			{
			case CharacterID.Player:
			case CharacterID.Madame_Truffaut:
			case CharacterID.Victoria:
				m_PhoneAnimator = TallenorLoad.Instantiate<CCCharacterAnimation>("Phone/Girls_Phone", m_Role.transform, TallenorLoad.TransStayOption.Non);
				m_PhoneAnimator.SetAnimatorController("AnimatorControl/DialogueMessageAnimator_Girls");
				break;
			case CharacterID.MS_Wilcot:
				m_PhoneAnimator = TallenorLoad.Instantiate<CCCharacterAnimation>("Phone/Girls_Phone", m_Role.Animation.transform, TallenorLoad.TransStayOption.Non);
				m_PhoneAnimator.transform.localScale = new Vector3(1.1f,1.05f,1.1f);
				m_PhoneAnimator.SetAnimatorController("AnimatorControl/DialogueMessageAnimator_Girls");
				break;
			case CharacterID.Sam:
			case CharacterID.Parker:
				m_PhoneAnimator = TallenorLoad.Instantiate<CCCharacterAnimation>("Phone/Boy_Phone", m_Role.transform, TallenorLoad.TransStayOption.Non);
				m_PhoneAnimator.SetAnimatorController("AnimatorControl/DialogueMessageAnimator_Boy");
				break;
			default:
				m_PhoneAnimator = TallenorLoad.Instantiate<CCCharacterAnimation>("Phone/Girls_Phone", m_Role.transform, TallenorLoad.TransStayOption.Non);
				m_PhoneAnimator.SetAnimatorController("AnimatorControl/DialogueMessageAnimator_Girls");
				break;
			}
			m_Role.m_PhoneAnimation = m_PhoneAnimator;

		}

		/// <summary>
		/// Reads the camera's current target, which after Init is the texture created there.
		/// </summary>
		public RenderTexture CameraRenderTexture { get { return m_Camera.targetTexture; } }
	}
}
