/*
 * On Awake, this looks up a language-specific picture path for the attached Image's sprite, keyed
 * by the sprite's name, through AssetRowModule. Traditional Chinese (zhtw) returns at once. A
 * missing Image or sprite is logged as an error naming the GameObject, and a failed lookup is
 * logged with the sprite name. The sprite is assigned only when a non-null replacement is in hand.
 */
using UnityEngine;

public class LanguageImgTranslate : MonoBehaviour
{
	public LanguageImgTranslate()
    {
    }

	void Awake ()
    {
        Load();
    }

    public void Load()
    {
        // zhtw skips everything, including the error checks below.
        if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
            return;

        var image_com = GetComponent<UnityEngine.UI.Image>();

        if (image_com == null)
        {
            Debug.LogError("LanguageImgTranslate腳本必須掛在需要翻譯圖片的物件上，GameObject：" + gameObject.name);
            return;
        }

        if (image_com.sprite == null)
        {
            Debug.LogError("需要圖片翻譯的物件，原始圖片是Null，GameObject：" + gameObject.name);
            return;
        }

        string orginPicFileName = image_com.sprite.name;

        // Without an AssetRowModule instance, the method ends without any log.
        if (Singleton<AssetRowModule>.isSingletonExist() == true)
        {

            bool isSuccess = false;
            string strLanguagePicRelativePath = string.Empty;
            string logMsg = string.Empty;

            strLanguagePicRelativePath = Singleton<AssetRowModule>.Ins.GetLanguagePicRelativePath(orginPicFileName, out isSuccess);

            if (isSuccess == true)
            {
                Sprite newPicResource = null;

                if (newPicResource != null)
                {
                    image_com.sprite = newPicResource;
                }
            }
            else
            {
                Debug.LogError(orginPicFileName + " 連中文的圖形字key都沒有");
            }
        }
    }
}
