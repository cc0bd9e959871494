/*
 * Shows a chain of guide pages, each with an optional background image and a character speaking a
 * message. Each screen tap moves to the current page's NextId and closes the panel when that id
 * gives no record. The texture load and guideView's character load both end in updateNowLoading,
 * which keeps a loading overlay up until both are ready. Animals are paused only if no guide view
 * was active, and Close resumes them only in that case.
 */
using UnityEngine;

public class GuidePanel : AbstractPanel
{
	public UITexture Image;
	[SerializeField]
	private GuideView guideView;
	public UIPanel LoadingImagePanel;
	
	private bool isGuidePauseStart;

	/// <summary>
	/// True when the current page needs no image or its texture has arrived; false while a texture
	/// is still loading.
	/// </summary>
	private bool isLoadedImage
	{
		get
		{
			if (currentGuide != null && !string.IsNullOrEmpty(currentGuide.Image))
			{
				return (Image != null && Image.gameObject.activeSelf && Image.mainTexture != null);
			}

			return true;
		}
	}


    
	// この画面を開いた時点でフェードインを開始
	private void Start()
	{
		this.FadeIn(null, 0.5f);
	}

	public void Initialize(uint guideId, CloseDelegate closeDelegate = null)
	{
		this.closeDelegate = closeDelegate;

		base.initialize();
		
		if(!WorldData.IsGuideView)
		{
			WorldData.PauseAllAnimals(WorldData.PauseMode.Guide);
			// Remembered so Close resumes only a pause this panel started, not one already in
			// place when it opened.
			isGuidePauseStart = true;
		}

		changeGuide(guideId);
	}
	
	// ヘルプの外の部分をタッチさせない
	protected override void addMaskCollider()
	{
		// Taps on the mask call ScreenButtonClick, so tapping anywhere outside the help advances
		// it like a screen tap.
		this.addMaskCollider(UnityUtility.MakeColor(0xff, 0xff, 0xff, 85), this.ScreenButtonClick);
	}

	public override void Close()
	{
		if (isGuidePauseStart)
		{
			WorldData.ResumeAllAnimals(WorldData.PauseMode.Guide);
		}

		GameSystem.Instance.ScheduleManager.PrintDelayPanel();

		base.Close();
	}

	private MasterGuide currentGuide;
	// ガイド設定
	private bool changeGuide(uint guideId)
	{
		MasterGuide guide = (guideId == 0U) ? null : Master.GetGuideRecord(guideId);

		if (guide != null)
		{
			// 背景イメージ設定
			if (Image != null)
			{
				string path = guide.Image;

				if (!string.IsNullOrEmpty(path))
				{
					string currentPath = (currentGuide == null) ? null : currentGuide.Image;
					// Reloads only when the path differs from the previous page's, so pages
					// sharing an image keep their texture. Clearing mainTexture first makes
					// isLoadedImage false until the callback sets it.
					if (currentPath == null || !path.Equals(currentPath))
					{
						Image.mainTexture = null;
						GameSystem.Instance.AssetBundleManager.LoadGuideTexture(path, loadGuideTextureFinished);
					}
					Image.gameObject.SetActive(true);
				}
				else
				{
					Image.gameObject.SetActive(false);
				}
			}

			// Set before updateNowLoading so isLoadedImage checks the new page's image.
			currentGuide = guide;
			
			guideView.ChangeData(guide.Character, guide.Message, updateNowLoading);
			
			updateNowLoading();
			return true;
		}

		return false;
	}

	private void loadGuideTextureFinished(Object mainAsset)
	{
		if (mainAsset != null)
		{
			Texture texture = mainAsset as Texture;
			Image.mainTexture = texture;
		}
		
		updateNowLoading();
	}
	
	private void updateNowLoading()
	{
		if (LoadingImagePanel != null)
		{
			LoadingImagePanel.gameObject.SetActive(!isLoadedImage);
		}
		if(!isLoadedImage || !guideView.isLoadedCurrentCharacter())
		{
			GameObject waitTarget;

			// The overlay sits at whatever is still loading, the character taking precedence over
			// the image.
			if (!guideView.isLoadedCurrentCharacter())
			{
				waitTarget = (guideView == null) ? null:  guideView.GetCharacterObject();
			}
			else
			{
				waitTarget = this.Image.gameObject;
			}
			
			Vector3 targetPos = (waitTarget == null) ? Vector3.zero : waitTarget.transform.localPosition;
			
			addNowLoadingPanel(UnityUtility.MakeColor(0x00,0x00, 0x00, 1), targetPos);
		}
		else
		{
			removeNowLoadingPanel();
		}
	}



	// スクリーンボタン
	public void ScreenButtonClick()
	{
		if (isEnableButtons)
		{
			// A NextId with no record, such as 0, ends the chain and closes the panel; the sound
			// plays in both cases.
			if (!changeGuide(currentGuide.NextId))
			{
				Close();
			}

			playSE("se_ok");
		}
	}

	protected override bool isEnableButtons{ get { return !IsFade && base.isEnableButtons; } }
}
