/*
 * Runs the nail scene around the base scene lifecycle. It switches multi-touch off while
 * registered and restores the recorded value afterwards. initCharacter sets the role's animator,
 * builds a NailRoleEntity, hides several dress categories and the built-in hand, and passes the
 * collider control to the guide. It also attaches a separate hand model tinted with the role's
 * skin colour, and cleanCharacter undoes these steps before the base cleanup. The TakePhoto button
 * asks NailUIControl to move the camera, then a coroutine plays the effect, waits 0.2 s and opens
 * the photo popup.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using UnityEngine;

using DG.Tweening;
using TabTale;
using Game;

public class NailSceneManager : GameGenericSceneBase
{
    private Camera mainCamera;
    //美甲角色数据处理
    private NailRoleEntity roleEntity;

    [SerializeField] Transform braceletsColliderRoot;

    /// <summary>
    /// One list per hidden category, holding only the items that were active at hide time.
    /// ResumeSomeDress therefore re-enables exactly those items.
    /// </summary>
    private List<List<TallenorDressItemModelSet>> needHideDress;
    private TallenorDressItemModelSet Hand;

    [Inject]
    public GameGlobalData globalData { get; set; }

    [Inject]
    public ShapingRoleData shapingData { get; set; }

    [SerializeField]
    private ParticleSystem takeEffect;

    protected override void OnRegister()
    {
        base.OnRegister();
        // The device setting is saved before being overwritten so that OnUnRegister can put it
        // back.
        recordTap = Input.multiTouchEnabled;
        Input.multiTouchEnabled = false;
    }

    protected override void OnUnRegister()
    {
        base.OnUnRegister();
        Input.multiTouchEnabled = recordTap;
    }

    protected override void initCharacter()
    {
        base.initCharacter();

        m_CurRole.gameObject.SetActive(true);
        m_CurRole.Animation.SetAutoSwithEnable(false);
        m_CurRole.Animation.SetAnimatorController("nail_animator");

        roleEntity = new NailRoleEntity();
        roleEntity.Init(m_CurRole, braceletsColliderRoot);

        // Runs after roleEntity.Init, so the entity captures its dress and glove lists while these
        // categories are still visible.
        HideSomeDress();

        GetComponentInChildren<NailGuideControl>(true).InitGuide(roleEntity.NailControl.ColliderControl);

        AddHand();
    }

    protected override void cleanCharacter()
    {
        // Returns at once if HideSomeDress never ran, so cleanup also works when initCharacter did
        // not finish.
        ResumeSomeDress();

        if (nailHand != null) {
            Destroy(nailHand);
        }

        if (roleEntity != null) {
            roleEntity.Clear();
            roleEntity = null;
        }

        base.cleanCharacter();
    }

    private void HideSomeDress()
    {
        needHideDress = new List<List<TallenorDressItemModelSet>>();
        string[] needHider = new string[] {
            "basic", "jacket", "accessories"
        };

        foreach(string item in needHider)
        {
            List<TallenorDressItemModelSet> tempItem = m_CurRole.Dress.GetDressItemsByCategory(item);
            // A category that returns null contributes no list.
            if(tempItem != null)
            {
                // FindAll keeps only the currently active items, so items that were already hidden
                // stay hidden after the resume.
                needHideDress.Add(tempItem.FindAll(d => d.IsActive));
            }
        }

        foreach(var item in needHideDress)
        {
            foreach(var a in item)
            {
                a.IsActive = false;
            }   
        }



        // The built-in "hand" item stays hidden while the separate model from AddHand is on the
        // role.
        Hand = m_CurRole.Dress.GetDressItem("hand");
        if (Hand != null)
        {
            Hand.IsActive = false;
        }
    }

    private void ResumeSomeDress()
    {
        if (needHideDress == null) {
           return;
        }

        foreach (var item in needHideDress) {
            foreach (var a in item) {
                a.IsActive = true;
            }
        }
        // Nulling the lists and Hand makes a second resume do nothing.
        needHideDress = null;

        if (Hand != null) {
            Hand.IsActive = true;
        }
        Hand = null;
    }

    protected override void initScene()
    {
        base.initScene();

        mainCamera = Camera.main;
        // Fixed local position for the opening camera. NailUIControl later tweens the camera
        // between its own anchors.
        mainCamera.transform.localPosition = new Vector3(-0.005f, 0.75f, 0.33f);
    }

    protected override void initUI()
    {
        base.initUI();

        // Uses roleEntity, so this depends on initCharacter having run first.
        GetComponent<NailUIControl>().Init(m_CurRole, roleEntity.NailControl);
    }

    //----------------------------------

    //增加手的Model
    private GameObject nailHand;

    private void AddHand()
    {
        // The model is parented to the role and rebound to its skeleton so it follows the role's
        // bones. Its SkinnedMeshRenderer then takes the current role's skin colour.
        nailHand = TallenorLoad.Instantiate("nail_hand_001", m_CurRole.transform, TallenorLoad.TransStayOption.Non);
        m_CurRole.Dress.RebindModelBone(nailHand);

        shapingData.SetPartSkinColor(nailHand.GetComponentInChildren<SkinnedMeshRenderer>(), globalData.curRoleInfos.skincolor);
    }
  
    /// <summary>
    /// Spawns the named effect under the UI canvas, converts the scene position to UI world space
    /// so the effect appears over that point, and plays the sound (Nail_01 by default). The spawned
    /// object is not destroyed here.
    /// </summary>
    public static void PlayParticle(Vector3 position, string particleName, TallenorAudioID audio = TallenorAudioID.Nail_01)
    {
        GameObject effectObj = TallenorLoad.Instantiate(particleName, TallenorMainController.Canvas_UI.transform, TallenorLoad.TransStayOption.Non);
        effectObj.transform.position = CCTool.GetSceneToUIWorldPos(position);

        TallenorAudio.PlaySound(audio);
    }

    //-------------------------------------

    [SerializeField]
    private TakePhotoPopup takePhotoPopup;

    private bool recordTap;
    

    protected override void OnButtonClickWithButtonName(TallenorUINormalButton button, string pButtonName)
    {
        if (pButtonName.Equals("TakePhoto"))
        {
            // Input stays off through the camera move and the 0.2 s delay, and TakePhoto switches
            // it back on after the popup appears.
            m_MainController.TouchEnable = false;

            GetComponent<NailUIControl>().MoveToTakePhotoPos(() =>
            {
                StartCoroutine(TakePhoto());
            });
        } else {
            base.OnButtonClickWithButtonName(button, pButtonName);
        }
    }
    
    private IEnumerator TakePhoto()
    {
        TallenorAudio.PlaySound(TallenorAudioID.Button_Click_19);
        takeEffect.Play();
        yield return new WaitForSeconds(0.2f);
        takePhotoPopup.ShowPopup();
        m_MainController.TouchEnable = true;
    }

}
