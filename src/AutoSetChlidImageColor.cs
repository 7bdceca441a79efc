/*
 * Every 0.05 seconds of accumulated frame time, copies this object's Image RGB onto every Image
 * beneath it, including inactive ones, and keeps each child's own alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoSetChlidImageColor : MonoBehaviour
{

    float _frameTime = 0f;

    private void Update()
    {
        _frameTime += Time.deltaTime;
        if (_frameTime < .05f) return;
        _frameTime = 0f;

        Image[] Childrens = gameObject.GetComponentsInChildren<Image>(true);

        Image FatherImage = gameObject.GetComponent<Image>();

        foreach (var onceImage in Childrens)
        {
            onceImage.color = new Color(FatherImage.color.r, FatherImage.color.g, FatherImage.color.b, onceImage.color.a);
        }


    }

}
