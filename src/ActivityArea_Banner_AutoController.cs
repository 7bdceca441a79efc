/*
 * Runs the home page's banner carousel. Refresh asks BannerModule for the banner list, keeps the
 * banners it reports as open, and turns each into a page cloned from a template. It then runs the
 * caller's callback. Update shows one page at a time and moves to the next every five seconds.
 * Page images come from BannerModule's sprite cache, or are downloaded and then cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.teldatia.game.protobuf;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 首頁的大圖Banner輪播：依 BannerModule 取得的Banner(開放期間內)建立頁面，每隔一段時間自動換下一頁
/// 頁面的圖片為 HomeBannerData 中同類型、同數值那一筆的 homebannerID(後台圖片)
/// </summary>
public class ActivityArea_Banner_AutoController : MonoBehaviour
{
    private const float const_AutoChangeSeconds = 5f;

    private List<GameObject> m_lzt_Page = new List<GameObject>();
    private int m_nowPage;
    private float m_nextChangeTime;

    /// <summary>
    /// 重新取得Banner並建立頁面，完成後執行 iCallBack
    /// </summary>
    public void Refresh(Action iCallBack)
    {
        Singleton<BannerModule>.Ins.GetHomeBannerList((List<HomeBannerClass> iList) =>
        {
            SetPages(iList);
            if (iCallBack != null)
            {
                iCallBack();
            }
        });
    }

    private void SetPages(List<HomeBannerClass> iList)
    {
        // Each lookup falls back to Transform.Find when Find_Enhance gives null; without a
        // container or template, or with a null list, the old pages are still removed but no new
        // ones are made.
        Transform _content = transform.Find_Enhance("content") ?? transform.Find("content");
        Transform _sample = transform.Find_Enhance("BannerCopy") ?? transform.Find("BannerCopy");
        foreach (GameObject _page in m_lzt_Page)
        {
            Destroy(_page);
        }
        m_lzt_Page.Clear();
        if (_content == null || _sample == null || iList == null)
        {
            return;
        }
        _sample.gameObject.SetActive(false);

        BannerModule _bannerModule = Singleton<BannerModule>.Ins;
        List<HomeBannerData> _settings = Singleton<SettingsModule>.Ins.GetSettingsData<HomeBannerData>();
        foreach (HomeBannerClass _banner in iList.Where(_bannerModule.IsBannerOpenTime))
        {
            // A banner needs a HomeBannerData row with the same type and value to get its image
            // name; banners without one are skipped, so there can be fewer pages than banners.
            HomeBannerData _setting = _settings.FirstOrDefault(_iData => _iData.bannertype == _banner.bannerType && _iData.value == _banner.value);
            if (_setting == null)
            {
                continue;
            }

            GameObject _page = Instantiate(_sample.gameObject);
            Utility.AddChild(_page, _content.gameObject);
            _page.SetActive(false);
            m_lzt_Page.Add(_page);
            SetPageImage(_page, _setting.homebannerID);
        }

        m_nowPage = 0;
        ShowPage(m_nowPage);
    }

    private void SetPageImage(GameObject iPage, string iFileName)
    {
        Image _image = iPage.GetComponent<Image>();
        Sprite _sprite = Singleton<BannerModule>.Ins.GetSpriteFromTemp(iFileName);
        if (_sprite != null)
        {
            _image.sprite = _sprite;
            return;
        }
        Singleton<UIPrefabCreatorModule>.Ins.Download_BackendPng_toSprite(iFileName, (Sprite iSprite) =>
        {
            Singleton<BannerModule>.Ins.SaveSpriteToTemp(iFileName, iSprite);
            // The page may have been destroyed by a later Refresh before the download ends; the
            // sprite is cached anyway, but only a live page gets it.
            if (iPage != null)
            {
                _image.sprite = iSprite;
            }
        });
    }

    private void ShowPage(int iPage)
    {
        for (int i = 0; i < m_lzt_Page.Count; i++)
        {
            m_lzt_Page[i].SetActive(i == iPage);
        }
        m_nextChangeTime = Time.time + const_AutoChangeSeconds;
    }

    void Update()
    {
        if (m_lzt_Page.Count > 1 && Time.time >= m_nextChangeTime)
        {
            // Wraps around: with 3 pages the order is 0, 1, 2, 0, and ShowPage resets the
            // five-second wait; with one page or none the carousel never changes.
            m_nowPage = (m_nowPage + 1) % m_lzt_Page.Count;
            ShowPage(m_nowPage);
        }
    }
}
