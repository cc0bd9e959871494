using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AssetBundleデータの初期化、アップデートなどを管理
/// </summary>
public class AssetBundleManager : MonoBehaviour
{
    public delegate void FinishDelegate(UnityEngine.Object mainAsset);
    private class downloadingData
    {
        public downloadingData(string url, FinishDelegate finishDelegate)
        {
            this.url = url;
            this.finishDelegate = finishDelegate;

            MonoBehaviour finishMono = finishDelegate.Target as MonoBehaviour;
            isComponent = (finishMono != null);

            isAborted = false;
        }

		private string url;
        public string Url { get { return url; } }

        private FinishDelegate finishDelegate;
        public FinishDelegate FinishDelegate
        {
            get
            {
                FinishDelegate result = finishDelegate;
                if (result != null)
                {
                    MonoBehaviour mono = finishDelegate.Target as MonoBehaviour;
                    if (isComponent && mono == null)
                    {
                        result = null;
                    }
                }
                return result;
            }
        }

        private bool isComponent;

        private bool isAborted;
        public bool IsAborted { get { return isAborted; } set { isAborted = value; } }
    }

    /// <summary>
    /// AssetBundleのファイルタイプ
    /// </summary>
    public enum FileType
    {
        Scene = 0,
        Audio,
        Animator,
        CharacterTexture,
        ItemTexture,
        WeaponTexture,
        SkillTexture,
        GuideTexture,
        EtcTexture,
        CharacterPrefab,
        WeaponPrefab,
        AccessoryPrefab,
        HairPrefab,
        FarmPrefab,
        EffectPrefab,
        InteriorPrefab
    }

    /// <summary>
    /// ロード後のAssetBundleの破棄方法
    /// </summary>
    public enum UnloadMode
    {
        None = 0,
        Unload,
        UnloadAllLoadedObjects
    }

    /// <summary>
    /// ダウンロード用キュー
    /// </summary>
	private List<downloadingData> downloadingList = new List<downloadingData>();

    /// <summary>
    /// 起動時に収集する最大数。起動時は２個づつロードする
    /// </summary>
    const int collectivelyCount = 2;
	
    /// <summary>
    /// ダウンロードカウント
    /// </summary>
	private int countDownloading = 0;
	
    /// <summary>
    /// ダウンロード最大数
    /// </summary>
    const int limitAssetDownloadCount = 8;

    /// <summary>
    /// ダウンロードタイムアウト時間(秒)
    /// </summary>
    const float timeoutAssetDownload = 180;
	
    /// <summary>
    /// マニフェストファイル
    /// </summary>
    AssetBundle manifestBundle = null;
	
    /// <summary>
    /// マニフェストダウンロード中
    /// </summary>
	private bool downloadingManifest = false;
	
    /// <summary>
    /// アプリケーション終了フラグ
    /// </summary>
	private bool isQuit = false;

    private void Awake()
    {
        initializePreLoadList();
    }
	
	/// <summary>
	/// メンバ変数のリセット
	/// </summary>
	public void Reset()
	{
		foreach (var data in downloadingList) {
            if (data != null)
            {
                data.IsAborted = true;
            }
		}

		//キャッシュをクリアする
        assetCaches = null;
        Caching.CleanCache();

        //マニフェストファイルを破棄する
        if (this.manifestBundle != null)
        {
            this.manifestBundle.Unload(true);
            this.manifestBundle = null;
        }
	}
	
	/// <summary>
	/// プラットフォーム取得
	/// </summary>
	private static RuntimePlatform getPlatform()
	{
#if UNITY_EDITOR
		return Application.platform;
#else
        return Application.platform;
#endif
    }
	
    /// <summary>
    /// サーバーの環境に合わせたルートURL取得
    /// </summary>
    private static string getEnvironmentURL()
    {
        string result = HttpRequest.AssetBundleUrl;
#if UNITY_EDITOR
        switch( getPlatform() )
        {
        case RuntimePlatform.IPhonePlayer:
            result += "iOS/";
            break;
        case RuntimePlatform.Android:
            result += "Android/";
            break;
        default:
            result += "Web/";
            break;
        }
#else
		switch( getPlatform() )
		{
		case RuntimePlatform.IPhonePlayer:
			result += "iOS/";
			break;
		case RuntimePlatform.Android:
			result += "Android/";
			break;
		default:
			result += "Web/";
			break;
		}
#endif
        return result;
    }
    /// <summary>
    /// AssetBundleファイルのURL
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    private static string getAssetBundleURL(string path)
    {
        return getEnvironmentURL() + path + getAssetExtension;
    }
    /// <summary>
    /// 拡張子
    /// </summary>
    private static string getAssetExtension
    {
        get
        {
#if UNITY_EDITOR
            switch( getPlatform() )
            {
            case RuntimePlatform.IPhonePlayer:
                return ".iphone.unity3d";
            case RuntimePlatform.Android:
                return ".android.unity3d";
            default:
                return ".unity3d";
            }
#else
			switch( getPlatform() )
			{
			case RuntimePlatform.IPhonePlayer:
				return ".iphone.unity3d";
			case RuntimePlatform.Android:
				return ".android.unity3d";
			default:
				return ".unity3d";
			}
#endif
        }
    }
	
    /// <summary>
    /// マニフェストファイルのURL
    /// </summary>
    /// <returns></returns>
    private static string getManifestURL()
    {
        string result = getEnvironmentURL();
#if UNITY_EDITOR
        switch( getPlatform() )
        {
        case RuntimePlatform.IPhonePlayer:
            result += "iOS";
            break;
        case RuntimePlatform.Android:
            result += "Android";
            break;
        default:
            result += "Web";
            break;
        }
#else
		switch( getPlatform() )
		{
		case RuntimePlatform.IPhonePlayer:
			result += "iOS";
			break;
		case RuntimePlatform.Android:
			result += "Android";
			break;
		default:
			result += "Web";
			break;
		}
#endif
        return result;
    }

	/// <summary>
    /// AssetBundleのダウンロード
    /// </summary>
    /// <param name="fileName">ファイル名</param>
    /// <param name="fileType">ファイルタイプ</param>
    /// <param name="limitCount"></param>
    public  void LoadAssetBundle(string fileName, FileType fileType, UnloadMode unload, FinishDelegate finishDelegate, int limitCount = limitAssetDownloadCount)
	{
        if (string.IsNullOrEmpty(fileName))
        {
            return;
        }

        UnityEngine.Object asset = unload == UnloadMode.Unload ? getAssetCache(fileName, fileType) : null;

        if (asset != null)
        {
            finishDelegate(asset);
            return;
        }
        
        string url = getAssetBundleURL(fileName);
        if (downloadingList.FindIndex(f => f.Url.Equals(url)) < 0)
        {
            StartCoroutine(downloadAndCache(fileName, fileType, unload, limitCount));
        }
		
		downloadingList.Add(new downloadingData(url, finishDelegate));
	}
	
	public void LoadScene(string fileName, FinishDelegate finishDelegate)
	{
		LoadAssetBundle(fileName, FileType.Scene, UnloadMode.None, finishDelegate, limitAssetDownloadCount);
	}
    public void LoadAudio(string fileName, FinishDelegate finishDelegate)
    {
        LoadAssetBundle(fileName, FileType.Audio, UnloadMode.Unload, finishDelegate, limitAssetDownloadCount);
    }
    /// <summary>
    /// Animatorロード
    /// </summary>
    public void LoadAnimator(string fileName, FinishDelegate finishDelegate)
    {
        LoadAssetBundle(fileName, FileType.Animator, UnloadMode.Unload, finishDelegate, limitAssetDownloadCount);
    }
    public void LoadCharacterTexture(string fileName, FinishDelegate finishDelegate)
    {
        LoadAssetBundle(fileName, FileType.CharacterTexture, UnloadMode.Unload, finishDelegate, limitAssetDownloadCount);
    }
    public void LoadItemTexture(string fileName, FinishDelegate finishDelegate)
    {
        LoadAssetBundle(fileName, FileType.ItemTexture, UnloadMode.Unload, finishDelegate, limitAssetDownloadCount);
    }
    public void LoadWeaponTexture(string fileName, FinishDelegate finishDelegate)
    {
        LoadAssetBundle(fileName, FileType.WeaponTexture, UnloadMode.Unload, finishDelegate, limitAssetDownloadCount);
    }
    public void LoadSkillTexture(string fileName, FinishDelegate finishDelegate)
    {
        LoadAssetBundle(fileName, FileType.SkillTexture, UnloadMode.Unload, finishDelegate, limitAssetDownloadCount);
    }
    public void LoadGuideTexture(string fileName, FinishDelegate finishDelegate)
    {
        LoadAssetBundle(fileName, FileType.GuideTexture, UnloadMode.Unload, finishDelegate, limitAssetDownloadCount);
    }
    public void LoadEtcTexture(string fileName, FinishDelegate finishDelegate)
    {
        LoadAssetBundle(fileName, FileType.EtcTexture, UnloadMode.Unload, finishDelegate, limitAssetDownloadCount);
    }
    /// <summary>
    /// Characterロード
    /// </summary>
    public void LoadCharacterPrefab(string fileName, FinishDelegate finishDelegate)
    {
        LoadAssetBundle(fileName, FileType.CharacterPrefab, UnloadMode.Unload, finishDelegate, limitAssetDownloadCount);
    }
    /// <summary>
    /// Weaponロード
    /// </summary>
    public void LoadWeaponPrefab(string fileName, FinishDelegate finishDelegate)
    {
        LoadAssetBundle(fileName, FileType.WeaponPrefab, UnloadMode.Unload, finishDelegate, limitAssetDownloadCount);
    }
    /// <summary>
    /// Accessoryロード
    /// </summary>
    public void LoadAccessoryPrefab(string fileName, FinishDelegate finishDelegate)
    {
        LoadAssetBundle(fileName, FileType.AccessoryPrefab, UnloadMode.Unload, finishDelegate, limitAssetDownloadCount);
    }
    /// <summary>
    /// Hairロード
    /// </summary>
    public void LoadHairPrefab(string fileName, FinishDelegate finishDelegate)
    {
        LoadAssetBundle(fileName, FileType.HairPrefab, UnloadMode.Unload, finishDelegate, limitAssetDownloadCount);
    }
    public void LoadFarmPrefab(string fileName, FinishDelegate finishDelegate)
    {
        LoadAssetBundle(fileName, FileType.FarmPrefab, UnloadMode.Unload, finishDelegate, limitAssetDownloadCount);
    }
    /// <summary>
    /// エフェクトロード
    /// </summary>
    public void LoadEffectPrefab(string fileName, FinishDelegate finishDelegate)
    {
        LoadAssetBundle(fileName, FileType.EffectPrefab, UnloadMode.Unload, finishDelegate, limitAssetDownloadCount);
    }
    public void LoadInteriorPrefab(string fileName, FinishDelegate finishDelegate)
    {
        LoadAssetBundle(fileName, FileType.InteriorPrefab, UnloadMode.Unload, finishDelegate, limitAssetDownloadCount);
    }

    /// <summary>
    /// マニフェストの取得
    /// </summary>
    /// <returns></returns>
	private AssetBundleManifest getManifest()
	{
        if (this.manifestBundle != null)
        {
            return this.manifestBundle.LoadAsset("AssetBundleManifest") as AssetBundleManifest;
        }
        return null;
	}

    /// <summary>
    /// ダウンロードの時間停止管理
    /// </summary>
    private float updateTimeout(float timeout, FileType fileType, string url)
    {
        switch (fileType)
        {
        case FileType.CharacterPrefab:
        case FileType.Scene:
            bool isWait = false;
            foreach (var f in this.downloadingList.FindAll(f => { return f.Url.Equals(url); } ))
            {
                if (f.FinishDelegate != null)
                {
                    if (f.IsAborted)
                    {
                        return timeout;
                    }
                    isWait = true;
                }
            }
            if (isWait)
            {
                return 0;
            }
            break;
        default:
            break;
        }

        return timeout;
    }

	/// <summary>
	/// アプリケーション終了フラグ
	/// </summary>
    private void OnApplicationQuit()
	{
		isQuit = true;
	}

    /// <summary>
    /// AssetBundleのダウンロードとキャッシュ
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    private IEnumerator downloadAndCache(string fileName, AssetBundleManager.FileType fileType, UnloadMode unload, int limitCount)
    {
        while (!Caching.ready || this.countDownloading >= limitCount)
        {
            if (this.isQuit)
            {
                yield break;
            }
            yield return null;
        }

        ++this.countDownloading;
        bool isFinishManifest = false;
        while (this.downloadingManifest)
        {
            if (this.isQuit)
            {
                yield break;
            }
            yield return null;
        }

        string url = AssetBundleManager.getAssetBundleURL(fileName);

        //マニフェストの取得
        var manifest = getManifest();
        if (this.isQuit)
        {
            yield break;
        }

        if (manifest == null)
        {
            this.downloadingManifest = true;
            string manifestURL = AssetBundleManager.getManifestURL();
            var manifestWWW = new WWW(manifestURL);
            string error = null;
            if (this.isQuit)
            {
                yield break;
            }
            if (manifestWWW != null)
            {
                float timeout = 0;
                while (!manifestWWW.isDone && timeout < timeoutAssetDownload)
                {
                    timeout += Time.deltaTime;
                    timeout = updateTimeout(timeout, fileType, url);
                    yield return null;
                }
                if (this.isQuit)
                {
                    yield break;
                }
                if (!manifestWWW.isDone)
                {
                    error = "timeout";
                }
                else if (manifestWWW.error != null)
                {
                    error = manifestWWW.error;
                }
            }
            else
            {
                error = "abort?";
            }
            if (error == null)
            {
                this.manifestBundle = manifestWWW.assetBundle;
                manifest = this.manifestBundle.LoadAsset("AssetBundleManifest") as AssetBundleManifest;
            }
            else
            {
                isFinishManifest = true;
            }
            if (manifestWWW != null)
            {
                manifestWWW.Dispose();
            }
            manifestWWW = null;
            this.downloadingManifest = false;
        }

        if (this.isQuit)
        {
            yield break;
        }

        if (isFinishManifest)
        {
            foreach (var f in downloadingList.FindAll(f => f.Url.Equals(url)))
            {
                if (f.FinishDelegate != null)
                {
                    f.FinishDelegate(null);
                }
            }
        }
        else
        {
            int tryNum = 0;
            while (!isFinishManifest)
            {
                if (this.isQuit)
                {
                    yield break;
                }
                Hash128 hash = manifest.GetAssetBundleHash(fileName + AssetBundleManager.getAssetExtension);
                var www = WWW.LoadFromCacheOrDownload(url, hash);
                if (this.isQuit)
                {
                    yield break;
                }

                float timeout = 0;
                while (!www.isDone && timeout < timeoutAssetDownload)
                {
                    if (this.isQuit)
                    {
                        yield break;
                    }
                    timeout += Time.deltaTime;
					
                    timeout = updateTimeout(timeout, fileType, url);
                    yield return null;
                }
                AssetBundle bundle = null;
                string error = null;
                if (this.isQuit)
                {
                    yield break;
                }
                if (!www.isDone)
                {
                    error = "timeout";
                }
                else if (www.error != null)
                {
                    error = www.error;
                }
                if (error != null)
                {
                    if (!error.Contains("404") && tryNum++ < 3)
                    {
                        www.Dispose();

                        continue;
                    }
                }
                else
                {
                    bundle = www.assetBundle;
                }
                if (this.isQuit)
                {
                    yield break;
                }

                //ここで取得したアセットを返す
                UnityEngine.Object mainAsset = null;
                if (bundle != null)
                {
                    if (unload == UnloadMode.None)
                    {
                        mainAsset = bundle;
                    }
                    else if (fileType != FileType.Scene)
                    {
                        AssetBundleRequest assetRequest = bundle.LoadAssetAsync(fileName);
                        while (!assetRequest.isDone)
                        {
                            yield return null;
                        }
                        mainAsset = assetRequest.asset;
                    }
                }
                if (this.isQuit)
                {
                    yield break;
                }

                foreach (var data in this.downloadingList.FindAll(f => f.Url.Equals(url)))
                {
                    if (this.isQuit)
                    {
                        yield break;
                    }
                    if (data.FinishDelegate != null)
                    {
                        data.FinishDelegate(mainAsset);
                    }
                }
                if (this.isQuit)
                {
                    yield break;
                }

                if (bundle != null)
                {
                    switch (unload)
                    {
                    case UnloadMode.None:
                        break;
                    case UnloadMode.Unload:
						if (fileType != FileType.Scene && getAssetCache(fileName, fileType) == null) {
							setAssetCache(fileName, fileType, mainAsset);
						}
                        bundle.Unload(false);
                        break;
                    case UnloadMode.UnloadAllLoadedObjects:
                        bundle.Unload(true);
                        break;
                    }
                }

                www.Dispose();
                isFinishManifest = true;
            }
        }

        --this.countDownloading;
        this.downloadingList.RemoveAll(f => { return f.Url.Equals(url); });
    }


    #region 事前読み込み
    /// <summary>
    /// 事前読み込みファイルリストのひな形
    /// </summary>
    public class PreLoadData
    {
        private FileType type;
        public FileType Type { get { return type; } }

        private string file;
        public string File { get { return file; } }
        
        public PreLoadData(FileType type, string file)
        {
            this.type = type;
            this.file = file;
        }
    }

    /// <summary>
    /// 事前読み込みリスト
    /// </summary>
    List<PreLoadData> preLoadList = null;
    /// <summary>
    /// 事前読み込み完了数
    /// </summary>
    int preLoadedCount = 0;
    /// <summary>
    /// 事前読み込み初期化
    /// </summary>
    void initializePreLoadList()
    {
        if (preLoadList == null)
        {
            var json = ResourceLoad.Json("AssetBundlePreLoad");
            if (json != null)
            {
                preLoadList = new List<PreLoadData>();
                foreach (FileType type in Enum.GetValues(typeof(FileType)))
                {
                    string key = type.ToString();
                    if (json.ContainsKey(key))
                    {
                        var fileTypeData = (Dictionary<string, object>)json[key];
                        if (fileTypeData != null)
                        {
                            key = "files";
                            string filesText = fileTypeData.ContainsKey(key) ? (string)fileTypeData[key] : null;
                            if (!string.IsNullOrEmpty(filesText))
                            {
                                string[] filesList = filesText.Split(',');
                                if (filesList != null)
                                {
                                    foreach (string file in filesList)
                                    {
                                        preLoadList.Add(new PreLoadData(type, file));
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 事前読み込みリストの必要数
    /// </summary>
    public int PreLoadTotal { get { return preLoadList == null ? 0 : preLoadList.Count; } }
    /// <summary>
    /// 事前読み込みリスト完了数
    /// </summary>
    public int PreLoadedCount { get { return preLoadedCount; } }
    /// <summary>
    /// 事前読み込みリストの完了判定
    /// </summary>
    public bool IsPreloadFinished { get { return preLoadedCount >= PreLoadTotal; } }
    /// <summary>
    /// 現在事前読み込み中のデータ
    /// </summary>
    PreLoadData currentPreloadData { get { return preLoadList != null && preLoadedCount >= 0 && preLoadedCount < preLoadList.Count ? preLoadList[preLoadedCount] : null; } }

    /// <summary>
    /// 事前読み込み開始
    /// </summary>
    public void StartPreLoad()
    {
        preLoadedCount = 0;
        if (preLoadList != null)
        {
            for (int i = 0; i < preLoadList.Count; i++)
            {
                var preLoadData = preLoadList[i];
                if (preLoadData != null)
                {
                    LoadAssetBundle(preLoadData.File, preLoadData.Type, UnloadMode.Unload
                        , new FinishDelegate(preloadFileFinished)
                        , collectivelyCount);
                }
            }
        }
    }
    /// <summary>
    /// 事前読み込みで１ファイル完了した際のコールバック
    /// </summary>
    /// <param name="mainAsset"></param>
    void preloadFileFinished(UnityEngine.Object mainAsset)
    {
        ++preLoadedCount;
    }
    #endregion


    #region キャッシュ
    /// <summary>
    /// FileTypeに保存可能な最大数
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
	private static int getFileTypeCacheLimit(FileType type)
	{
		switch (type) {
        case FileType.Scene:
			return 0;
        case FileType.Animator:
			return 6;
        case FileType.Audio:
            return 0;
        case FileType.CharacterTexture:
			return 100;
        case FileType.ItemTexture:
			return 500;
        case FileType.WeaponTexture:
			return 100;
        case FileType.SkillTexture:
			return 100;
        case FileType.GuideTexture:
            return 0;
        case FileType.EtcTexture:
            return 0;
        case FileType.CharacterPrefab:
			return 100;
        case FileType.WeaponPrefab:
			return 80;
        case FileType.AccessoryPrefab:
			return 50;
        case FileType.HairPrefab:
			return 100;
        case FileType.FarmPrefab:
			return 100;
        case FileType.EffectPrefab:
			return 100;
        case FileType.InteriorPrefab:
			return 100;
		default:
			return 0;
		}
	}

    /// <summary>
    /// キャッシュしたデータ
    /// </summary>
    private struct assetCacheData
    {
        public assetCacheData(string name, UnityEngine.Object mainAsset)
        {
            this.name = name;
            this.mainAsset = mainAsset;
        }

        private string name;
        public string Name { get { return name; } }

        private UnityEngine.Object mainAsset;
        public UnityEngine.Object MainAsset { get { return mainAsset; } }

        public bool IsExist { get { return name != null && mainAsset != null; } }
    }

    /// <summary>
    /// キャッシュデータ
    /// </summary>
    Dictionary<FileType, List<assetCacheData>> assetCaches = null;
    /// <summary>
    /// キャッシュがあれば取得する
    /// </summary>
    /// <param name="name"></param>
    /// <param name="type"></param>
    /// <returns></returns>
	private UnityEngine.Object getAssetCache(string name, FileType type)
	{
		int cacheLimit = getFileTypeCacheLimit(type);
		if (cacheLimit > 0 && assetCaches != null) {
            List<assetCacheData> listCache = assetCaches.ContainsKey(type) ? assetCaches[type] : null;
            if (listCache != null)
            {
                var data = listCache.Find(f => f.IsExist && f.Name.Equals(name));
                if (data.IsExist)
                {
                    return data.MainAsset;
                }
            }
		}
		
		return null;
	}
    /// <summary>
    /// キャッシュに保存する
    /// </summary>
    /// <param name="name"></param>
    /// <param name="type"></param>
    /// <param name="mainAsset"></param>
	private void setAssetCache(string name, FileType type, UnityEngine.Object mainAsset)
	{
		int cacheLimit = getFileTypeCacheLimit(type);
		if (cacheLimit > 0) {
			if (assetCaches == null) {
                assetCaches = new Dictionary<FileType, List<assetCacheData>>();
			}

            if (getAssetCache(name, type) == null)
            {
                List<assetCacheData> listCache = assetCaches.ContainsKey(type) ? assetCaches[type] : null;
                if (listCache != null)
                {
                    if (listCache.Count >= cacheLimit)
                    {
                        listCache.RemoveAt(0);
                    }
                }
                else
                {
                    listCache = new List<assetCacheData>();
                    assetCaches[type] = listCache;
                }
                listCache.Add(new assetCacheData(name, mainAsset));
			}
		}
	}
    #endregion
}
