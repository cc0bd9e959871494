/*
 * Runs a search screen with two tabs, name search and home category. initializePullDown fills the
 * pulldown with the labels of homeCategorys and selects the first. updatePullDownValue maps the
 * selected label back to currentCategory. SearchButtonClick reads the active tab from the toggle
 * controller, fetches the matching humans and opens a result list with a title. Initialize pauses
 * animals in Etc mode, Close resumes them, and a debug-only button shows a population summary in a
 * large alert.
 */
using UnityEngine;
using System.Collections.Generic;



/// <summary>
/// 登録画面.
/// </summary>
[RequireComponent( typeof(ToggleController) )]
public class RegisterPanel : AbstractPanel {
	/// <summary>
	/// This order fixes the pulldown order. Unique comes first, so it is the initial selection, and
	/// SearchButtonClick treats it as all humans.
	/// </summary>
	private static readonly AreaData.HomeCategory[] homeCategorys = {
		AreaData.HomeCategory.Unique, AreaData.HomeCategory.Castle, AreaData.HomeCategory.Fountain,
		AreaData.HomeCategory.Farmer, AreaData.HomeCategory.Striker, AreaData.HomeCategory.Gunner,
		AreaData.HomeCategory.Residence, AreaData.HomeCategory.Tavern, AreaData.HomeCategory.Unknown,
	};

	public UIInput InputField;

	/// <summary>
	/// These are the values of ActiveToggleIndex: 0 is the name tab and 1 the home category tab.
	/// </summary>
	private const int tabNameSearch = 0;
	private const int tabHomeCategory = 1;
	public UIPopupList PullDown;
	private AreaData.HomeCategory currentCategory;
	/// <summary>
	/// Swallows the first pulldown change notification, because initializePullDown sets
	/// currentCategory itself.
	/// </summary>
	private bool isFirstValueChangePullDown = true;

	void Start() {
		playSE("se_winopen");
	}

	public void Initialize() {
		initialize();
		WorldData.PauseAllAnimals(WorldData.PauseMode.Etc);
		initializePullDown();
	}

	public void SearchButtonClick() {
		List<HumanData> list;
		string title;
		switch ( toggleController.ActiveToggleIndex ) {
		case tabNameSearch:
			list = WorldData.GetHumansFromName(InputField.value);
			title = SystemTextExt.GetText(SystemText.RegisterNameResultTitle);
			break;
		case tabHomeCategory:
			if ( currentCategory == AreaData.HomeCategory.Unique ) {
				list = WorldData.GetHumans();
			} else {
				list = WorldData.GetHumansFromHomeCategory( currentCategory );
			}
			title = SystemTextExt.GetText(SystemText.RegisterHomeResultTitle);
			break;
		// Any other tab index does nothing, not even a sound.
		default:
			return;
		}
		playSE("se_ok");
		Root.AddRegisterListPanel( list, title );
	}

	public override void Close() {
		WorldData.ResumeAllAnimals(WorldData.PauseMode.Etc);
		base.Close();
	}

	public void Tab1ButtonClick() {
		playSE("se_tab");
	}
	public void Tab2ButtonClick() {
		playSE("se_tab");
	}

	private void initializePullDown() {
		if ( PullDown != null ) {
			foreach ( AreaData.HomeCategory category in homeCategorys ) {
				string itemName = AreaData.GetHomeCategoryLabel(category);
				PullDown.AddItem( itemName );
			}
			// Selects the first label, Unique, and computes currentCategory directly rather than
			// through the change handler.
			PullDown.value = PullDown.items[0];
			updatePullDownValue();
		}
	}

	private void updatePullDownValue() {
		// Falls back to Unique when no label matches; if two categories shared a label, the
		// earlier one would win.
		currentCategory = AreaData.HomeCategory.Unique;
		if ( ( PullDown != null ) && ( PullDown.value != null ) ) {
			string selectedLabel = PullDown.value;
			foreach ( AreaData.HomeCategory category in homeCategorys ) {
				string itemName = AreaData.GetHomeCategoryLabel(category);
				if ( selectedLabel.Equals(itemName) ) {
					currentCategory = category;
					break;
				}
			}
		}
	}
	public void OnValueChangePullDown() {
		// After the first call, each change recomputes the category and plays the input sound.
		if ( isFirstValueChangePullDown ) {
			isFirstValueChangePullDown = false;
		} else {
			updatePullDownValue();
			playSE("se_input");
		}
	}

	public void PullDownButtonClick() {
		playSE("se_node");
	}

	public void DebugInfoButtonClick() {
		// Outside debug mode the button does nothing.
		if ( GameSystem.Instance.IsDebugMode ) {
			string title = string.Format( "{0}(国レベル={1:D})",
				WorldData.SaveData.Today.YearDayString, WorldData.SaveData.CurrentCountryLevel
			);
			string msg = string.Empty;

			msg += string.Format( "動物数={0},総人口={1},死者={2}\n",
				WorldData.ListAnimals.Count,
				WorldData.Companys.AllCount,
				WorldData.ListAnimals.FindAll((d) => d.IsHuman && ( ! d.IsLiving ) ).Count
			);
			msg += string.Format( "男={0}(独={1}),女={2}(独={3})\n",
				WorldData.Companys.ListHumans.FindAll((a) => a.IsLiving && a.IsMale ).Count,
				WorldData.Companys.ListHumans.FindAll((a) => a.IsLiving && a.IsAdult && a.IsSingle && a.IsMale ).Count,
				WorldData.Companys.ListHumans.FindAll((a) => a.IsLiving && a.IsFemale ).Count,
				WorldData.Companys.ListHumans.FindAll((a) => a.IsLiving && a.IsAdult && a.IsSingle && a.IsFemale ).Count
			);
			msg += string.Format( "大人={0},子供={1},生徒={2},赤子={3}\n",
				WorldData.Companys.ListHumans.FindAll((a) => a.IsLiving && a.IsAdult ).Count,
				WorldData.Companys.ChildCount,
				WorldData.Companys.ListHumans.FindAll((c) => c.IsStudent ).Count,
				WorldData.Companys.ListHumans.FindAll((b) => b.IsBaby ).Count
			);
			msg += string.Format( "青年={0},壮年={1},老年={2}\n",
				WorldData.Companys.ListHumans.FindAll((a) => a.IsLiving && a.IsYoung ).Count,
				WorldData.Companys.ListHumans.FindAll((a) => a.IsLiving && a.IsPrime ).Count,
				WorldData.Companys.ListHumans.FindAll((a) => a.IsLiving && a.IsOld ).Count
			);
			msg += string.Format( "一般={0},仕事={1},神職={2}\n",
				WorldData.Companys.CountPeople(HumanData.Group.People),
				WorldData.Companys.CountPeople(HumanData.Group.Farmer),
				WorldData.Companys.ListHumans.FindAll((f) => f.IsTemple ).Count
			);
			msg += string.Format( "騎士={0},山岳={1},魔銃={2}\n",
				WorldData.Companys.CountPeople( HumanData.Group.Knight ),
				WorldData.Companys.CountPeople( HumanData.Group.Striker ),
				WorldData.Companys.CountPeople( HumanData.Group.Gunner )
			);
			msg += string.Format( "旅人={0}/{1},初代={2}\n",
				WorldData.Companys.ListHumans.FindAll((t) => t.IsLiving && t.IsTraveler ).Count,
				WorldData.Companys.Traveler.DebugCountMeibo,
				WorldData.Companys.ListHumans.FindAll((a) => a.IsLiving && a.IsFirstGeneration ).Count
			);
			msg += string.Format( "既婚={0},新婚={1}\n",
				WorldData.Companys.ListHumans.FindAll((a) => a.IsLiving && a.IsAdult && a.IsMarriaged ).Count,
				WorldData.Companys.ListHumans.FindAll((a) => a.IsLiving && a.IsAdult && a.IsNewMarriage ).Count
			);
			msg += string.Format( "一般空き家={0}\n",
				WorldData.CountFreeHouseNormal
			);
			msg += string.Format( "眼鏡=大人{0}/子供{1}\n",
				WorldData.Companys.ListHumans.FindAll((a) => a.IsLiving && a.IsAdult && a.IsEquipGlass ).Count,
				WorldData.Companys.ListHumans.FindAll((a) => a.IsLiving && a.IsChild && a.IsEquipGlass ).Count
			);
			msg += string.Format( "恋人募集中の国民 男={0}/女={1}\n",
				WorldData.Companys.ListHumans.FindAll((a) => a.IsLiving && a.IsAdult && a.IsCanLover && ( ! a.IsTraveler ) && a.IsMale ).Count,
				WorldData.Companys.ListHumans.FindAll((a) => a.IsLiving && a.IsAdult && a.IsCanLover && ( ! a.IsTraveler ) && a.IsFemale ).Count
			);
			msg += "\n";
			msg += string.Format( "胎児=男{0}/女{1}, ",
				WorldData.ListAnimals.FindAll((f) => f.IsHuman && f.IsMale && f.GetHuman.IsFetus ).Count,
				WorldData.ListAnimals.FindAll((f) => f.IsHuman && f.IsFemale && f.GetHuman.IsFetus ).Count
			);
			// Covers ages 0 to 30, counted over ListHumans without an IsLiving filter. A newline
			// follows every even age, so age 0 sits alone, then ages 1 and 2, 3 and 4, and so on
			// share a line.
			for ( int age =0;age<=30;age++ ) {
				msg += string.Format(
					"{0, 2}歳=男{1}/女{2}", age,
					WorldData.Companys.ListHumans.FindAll((f) => f.IsMale && ( f.Age == age ) ).Count,
					WorldData.Companys.ListHumans.FindAll((f) => f.IsFemale && ( f.Age == age ) ).Count
				);
				msg += (( age % 2 ) == 0 ) ? "\n" : ", ";
			}
			var techoCountDictionary = new Dictionary<int,int>();
			// Builds a histogram of families by CountChildren, skipping null entries; three
			// families with 0, 2 and 2 children give {0:1, 2:2}.
			foreach ( FamilyData family in WorldData.ListFamilys ) {
				if ( family != null ) {
					if ( techoCountDictionary.ContainsKey(family.CountChildren) ) {
						techoCountDictionary[family.CountChildren] = techoCountDictionary[family.CountChildren] +1;
					} else {
						techoCountDictionary[family.CountChildren] = 1;
					}
				}
			}
			// Buckets missing from the dictionary print as 0. Only counts 0 to 6 are printed, so
			// families with more children appear in the total but in no bucket.
			msg += string.Format( "戸籍数={0},子無し={1},一子={2},二子={3}\n",
				WorldData.ListFamilys.Count,
				techoCountDictionary.ContainsKey(0) ? techoCountDictionary[0] : 0,
				techoCountDictionary.ContainsKey(1) ? techoCountDictionary[1] : 0,
				techoCountDictionary.ContainsKey(2) ? techoCountDictionary[2] : 0
			);
			msg += string.Format( "三子={0},四子={1},五子={2},六子={3}",
				techoCountDictionary.ContainsKey(3) ? techoCountDictionary[3] : 0,
				techoCountDictionary.ContainsKey(4) ? techoCountDictionary[4] : 0,
				techoCountDictionary.ContainsKey(5) ? techoCountDictionary[5] : 0,
				techoCountDictionary.ContainsKey(6) ? techoCountDictionary[6] : 0
			);
			// Shown in the largest alert type with a single OK button and the
			// day-and-country-level title.
			Root.AddAlertPanel( AbstractRoot.AlertType.Bigest, msg,
				new AlertPanel.ButtonParam( SystemTextExt.GetText(SystemText.OK) ), title, false
			);
		}
	}
}
