/*
 * Shows a lock overlay and an unlock-level hint for one game system. Awake hides both optional
 * references; SetLockStatus asks SystemOpenModule whether the system is open, shows both when it
 * is locked and fills the hint with the required player level.
 */
using UnityEngine;
using UnityEngine.UI;


public class LockSprite : MonoBehaviour
{
    /// <summary>打開等級OBJ</summary>
    public GameObject LockSpriteGo;

    /// <summary>封鎖條件說明Text</summary>
    public Text LockInfoText;

    void Awake()
    {
        if (LockSpriteGo != null)
        {
            LockSpriteGo.SetActive(false);
        }
        if (LockInfoText != null)
        {
            LockInfoText.gameObject.SetActive(false);
        }
    }

    public void SetLockStatus(eSystemIDData iSysType)
    {
        bool _lock = !Singleton<SystemOpenModule>.Ins.IsSystemOpen(iSysType,false);
        SystemIDData _data = Singleton<SystemOpenModule>.Ins.GetSystemIDData(iSysType);

        if (LockSpriteGo != null)
        {
            LockSpriteGo.SetActive(_lock);
        }

        if (LockInfoText != null)
        {
            LockInfoText.gameObject.SetActive(_lock);
            // The text is written only when locked and data is found; otherwise the old text
            // stays, hidden when unlocked.
            if (_lock && _data != null)
            {
                LockInfoText.text = string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Experiment.LEVEL_UP_OPEN), _data.systemUnlockPlayerLv.ToString());
            }
        }

    }

}
