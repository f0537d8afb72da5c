using FrameWork;
using FrameWork.UI;
using UnityEngine;

/// <summary>
/// Settings page of the main menu: music and sound switches kept under the ConstKey keys (1 on,
/// 0 off, on when unset).
/// </summary>
public class SetUI : UIViewBase
{
    public UIBtnBase musicBtn;
    public UIBtnBase soundBtn;
    public UIBtnBase backBtn;
    public GameObject musicOn;
    public GameObject soundOn;

    protected override void OnChildStart()
    {
        base.OnChildStart();
        musicBtn.AddListener(() => Switch(AudioType.Music, musicOn));
        soundBtn.AddListener(() => Switch(AudioType.Effect, soundOn));
        backBtn.AddListener(UIController.Instance.Back);
    }

    public override void OnOpenStart()
    {
        base.OnOpenStart();
        musicOn.SetActive(PlayerPrefs.GetInt(ConstKey.MUSIC_KEY, 1) == 1);
        soundOn.SetActive(PlayerPrefs.GetInt(ConstKey.SOUND_KEY, 1) == 1);
    }

    private void Switch(AudioType type, GameObject on)
    {
        on.SetActive(!on.activeSelf);
        AudioController.Instance.SetVolume(type, on.activeSelf ? 1 : 0);
    }
}
