/*
 * Uploads level scores and fetches one page of a level's friend ranking, parking either request
 * until login when BLDataShare needs one. Ranking replies are stored with BLCache under the URL
 * plus the level and page fields, and are served from there until CACHE_EXPIRED_SECONDS pass.
 * Score uploads are never cached. Results go to the two delegates with null as the first argument.
 */
using System;
using System.Collections;
using UnityEngine;

public class BLTransformRanking : BLTransform
{
	private string cacheKey;
	private BLSendLevelScore scoreData;
	private BLSendLevelRanking rankingData;
	
	public uploadScoreDidFinish uploadScoreDelegate = null;
	public getLevelRankingDidFinish getLevelRankingDelegate = null;
	
	void OnDestroy()
	{
		BLDataShare.Instance.unRegisterLoginEvent(this.loginDidFinishCallback);
	}
	
	/// <summary>
	/// A ranking request sent after login goes to the network without checking the cache.
	/// </summary>
	private void loginDidFinishCallback(BLInterface net, BLRcvLogin result)
	{
		if (result.status == BLStatus.statusSuccess) {
			if (scoreData != null) {
				scoreData.fillData();
				StartCoroutine(_uploadScore(scoreData));
			}
			if (rankingData != null) {
				rankingData.fillData();
				StartCoroutine(_getLevelRanking(rankingData));
			}
		} else {
			if (scoreData != null && uploadScoreDelegate != null) {
				uploadScoreDelegate(null, new BLRcv());
			}
			if (rankingData != null && getLevelRankingDelegate != null) {
				getLevelRankingDelegate(null, new BLRcvLevelRanking());
			}
		}
		
		scoreData = null;
		rankingData = null;
	}
	
	private string cacheForRanking(BLSendLevelRanking data)
	{	
		// The lookup uses the cacheKey field set by getLevelRanking, not data, and returns null
		// once the entry has expired.
		if (!BLCache.isFileExpired(cacheKey, BLConstants.CACHE_EXPIRED_SECONDS)) {
			return BLCache.textsForKey(cacheKey);
		} else {
			return null;
		}
	}
	
	public void uploadScore(BLSendLevelScore data)
	{
		if (BLDataShare.Instance.isNeedLogin()) {
			scoreData = data;
			BLDataShare.Instance.registerLoginEvent(this.loginDidFinishCallback);
		} else {
			scoreData = null;
			StartCoroutine(_uploadScore(data));
		}
	}
	
	public void getLevelRanking(BLSendLevelRanking data)
	{
		// For level 3, page 0 the key is the URL followed by "lv=3&page=0"; the shared fields are
		// not part of it.
		string url = "https://api.game-server.example/ranking/level/friend/v1.0";
		string fields = String.Format("lv={0:d}&page={1:d}", data.levelID, data.pageIndex);
		
		// The key is set before the login check; the cache is looked up under it.
		cacheKey = url + fields;
		
		if (BLDataShare.Instance.isNeedLogin()) {
			rankingData = data;
			BLDataShare.Instance.registerLoginEvent(this.loginDidFinishCallback);
		} else {
			rankingData = null;
			string cachedJson = cacheForRanking(data);
			// A null or empty cache entry falls through to a network request.
			if (String.IsNullOrEmpty(cachedJson)) {
				StartCoroutine(_getLevelRanking(data));
			} else {
				if (getLevelRankingDelegate != null) {
					BLRcvLevelRanking result = null;
					BLJsonParser.parseLevelRanking(cachedJson, out result);
					getLevelRankingDelegate(null, result);
				}
			}
		}
	}
	
	private IEnumerator _uploadScore(BLSendLevelScore data)
	{
		string url = "https://api.game-server.example/ranking/upload/levelscore/v1.0";
		
		string fields = String.Format("lv={0:d}&score={1:d}", data.levelID, data.score);
		fields += "&" + BLURL.commonPostFields(data);
		byte[] postData = System.Text.Encoding.UTF8.GetBytes(fields);
		WWW request = new WWW(url, postData);
		yield return request;
		
		if (uploadScoreDelegate != null) {
			BLRcv result = new BLRcv();
			BLJsonParser.parseResult(request.text, result);
			uploadScoreDelegate(null, result);
		}
	}
	
	private IEnumerator _getLevelRanking(BLSendLevelRanking data)
	{
		string url = "https://api.game-server.example/ranking/level/friend/v1.0";
		
		string fields = String.Format("lv={0:d}&page={1:d}", data.levelID, data.pageIndex);
		// The key is built before the shared fields are appended, so it matches the cacheKey that
		// getLevelRanking builds for the same level and page.
		string key = url + fields;
		fields += "&" + BLURL.commonPostFields(data);
		byte[] postData = System.Text.Encoding.UTF8.GetBytes(fields);
		WWW request = new WWW(url, postData);
		yield return request;
		
		// Caching happens inside this check, so a reply is stored only when a delegate is set.
		if (getLevelRankingDelegate != null) {
			BLRcvLevelRanking result = null;
			BLJsonParser.parseLevelRanking(request.text, out result);
			getLevelRankingDelegate(null, result);
			// Only successful replies are cached, under the key of their own request.
			if (result.status == BLStatus.statusSuccess) {
				BLCache.cacheTexts(request.text, key);
			}
		}
	}
}
