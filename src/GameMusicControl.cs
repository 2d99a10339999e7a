using TabTale;
using UnityEngine;
using ZenmeNia;

/// <summary>
/// Entry to song picking from the stage design: with Apple Music the default song list popup
/// opens (after the subscription is checked), otherwise the device's own music picker.
/// </summary>
public class GameMusicControl
{
    private static GameMusicControl _this;
    public static GameMusicControl Instance
    {
        get
        {
            if (_this == null)
            {
                _this = new GameMusicControl();
            }
            return _this;
        }
    }

    private MusicManager Manager
    {
        get { return TallenorRoot.GetInstance<MusicManager>(); }
    }

    public bool MusicPluginIsAvailable
    {
        get { return Manager.MusicIsAppleMusicAvailable(); }
    }

    public void OnClickPickMusicButton()
    {
        if (!MusicPluginIsAvailable)
        {
            Manager.MusicShowLocalMusicPicker();
            return;
        }
        Manager.MusicCheckAppleMusicSubscription().Then(subscribed =>
        {
            GameMusicData.Instance.SetStatusFlag(GameMusicStatusFlags.AppleMusicSubscription, subscribed);
            TallenorMainController.ShowPopup("GameMusicPopup", IModalMaskType.Masked);
        });
    }
}
