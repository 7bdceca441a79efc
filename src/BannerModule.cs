/*
 * Caches the home banner list fetched from the server, plus banner sprites keyed by URL.
 * GetHomeBannerList serves the cached list until a timer, scheduled after each reply, sets
 * needRefresh again; the next call then requests a fresh list. Banners are filtered by type, value
 * and an open window checked against server time. Sprite cache entries can be dropped by file-name
 * prefix.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class BannerModule : DataModuleBase 
{
	public List<com.teldatia.game.protobuf.HomeBannerClass> HomeBannerList;
	private const float WaitRefreshTime = 600f; //re-get data with 600s
	private bool needRefresh = true; //need re-get data from server

	private Hashtable spriteList = new Hashtable();

	public override void OnDataModuleMessage ( params object[] iObjects )
	{
	}

	public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
	{
		if (HomeBannerList != null)
			HomeBannerList.Clear();
	}
	
	/// <summary> 
	/// 取得DragonNest Banner
	/// </summary>
	/// <returns>Nest Info Content</returns>
	public List<com.teldatia.game.protobuf.HomeBannerClass> GetDragonBanner()
	{
		// Returns null, not an empty list, when nothing has been fetched, so callers must check
		// for null.
		if(HomeBannerList == null || HomeBannerList.Count <= 0)
			return null;
		return HomeBannerList.Where(x=> x.bannerType ==2 && x.value == 35 && IsBannerOpenTime(x)).ToList();//35:召龙广告

	}

	private void RefreshList()
	{ // call while banner appear each time
		needRefresh = true;
	}

	/// <summary> 
	/// 主界面获取banner图片信息
	/// </summary>
	/// <param name="callback">call back argument is the HomeBannerList</param>
	public void GetHomeBannerList(Action<List<com.teldatia.game.protobuf.HomeBannerClass>> callback)
	{
		// A fetch happens when the list is missing or empty or the refresh timer has fired;
		// otherwise the cached list goes straight to the callback.
		if(HomeBannerList == null || HomeBannerList.Count == 0 || needRefresh)
		{
			var req = new com.teldatia.game.protobuf.HomepageBannerPacket();
			
			Singleton<NetWorkModule>.Ins.SendPacket(
				req,
				resPackt =>
			{
				HomeBannerList = resPackt.HomepageBannerRes.bannerList;
				if(null != callback)
					callback(HomeBannerList);
				needRefresh=false;
				// Invoke finds RefreshList by its name as a string, so renaming that method stops
				// the refresh; each reply schedules one more call WaitRefreshTime seconds later.
				Invoke("RefreshList", WaitRefreshTime);//re-get with 10mins
			},
				false);
		}
		else
		{
			if(null != callback)
				callback(HomeBannerList);
		}

	}

	/// <summary> 
	/// 判断Banner是否在开启期限中
	/// </summary>
	/// <param name="banner">指定的Banner</param>
	public bool IsBannerOpenTime(com.teldatia.game.protobuf.HomeBannerClass banner)
	{
		DateTime dt = Singleton<TimeModule>.Ins.ServerTime;
		DateTime dt2 = DateTime.Now;
		// An unparsable or empty date leaves that side of the window open. A banner starting after
		// server time or ending before it is closed, and one with neither date parsable is always
		// open.
		if(DateTime.TryParse(banner.bannerStartDate,out dt2) && dt2>dt)
			return false;
		if(DateTime.TryParse(banner.bannerEndDate,out dt2) && dt2<dt)
			return false;
		return true;
	}

	/// <summary> 
	/// 储存運營图片
	/// </summary>
	public void SaveSpriteToTemp(string url,Sprite _sprite)
	{
		if(spriteList==null)
			spriteList = new Hashtable();
		// The Hashtable indexer yields null for a missing key, so this either replaces an existing
		// sprite or adds a new entry.
		if(spriteList[url] != null)
			spriteList[url]=_sprite;
		else spriteList.Add(url,_sprite);
	}

	/// <summary> 
	/// 取得運營图片
	/// </summary>
	public Sprite GetSpriteFromTemp(string url)
	{
		if(spriteList==null)
			spriteList = new Hashtable();
		// A URL that was never saved returns null.
		if(spriteList[url] != null)
			return (Sprite)spriteList[url];
		else return null;
	}

	//Clear Activity_Gift,Activity_Store
	public void ClearCache_ByList()
	{
		List<string> removeList = new List<string>();
		// Matching keys are collected first and removed afterwards, because removing from a
		// Hashtable while enumerating it throws InvalidOperationException.
		foreach (DictionaryEntry de in spriteList)
		{
			// Only the lower-cased last path segment is compared, so a key such as
			// a/b/Activity_Gift_1.png matches whatever its folder or letter case.
			string name = System.IO.Path.GetFileName(de.Key as string).ToLower();
			if (name.StartsWith("activity_gift") || name.StartsWith("activity_store"))
			{
				removeList.Add(de.Key as string);
			}
		}
		foreach (string s in removeList)
		{
			spriteList.Remove(s);
		}
	}

	//Clear Level_activity_mainbanner
	public void ClearCache_ActivityBigPng()
	{
		List<string> removeList = new List<string>();
		foreach (DictionaryEntry de in spriteList)
		{
			// Same collect-then-remove pass as ClearCache_ByList, matching a different file-name
			// prefix.
			string name = System.IO.Path.GetFileName(de.Key as string).ToLower();
			if (name.StartsWith("level_activity_mainbanner"))
			{
				removeList.Add(de.Key as string);
			}
		}
		foreach (string s in removeList)
		{
			spriteList.Remove(s);
		}
	}
}
