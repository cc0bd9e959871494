/*
 * Saves the world state to a set of section files and restores a quick local save, as one part of
 * the static WorldData class. Each saveProc step writes its section only when that section's dirty
 * flag is set or alreadySavedVersion is false. On success it clears the flag; on failure it
 * returns false and leaves the flag set so a later save retries. Save and saveBlock run an ordered
 * array of these steps, stop at the first failure and let SaveProcFinalyze settle the temporary
 * save from the saveTempBegin/saveTempCheck counters. A lighter "PC" save writes selected animals
 * to one file, which loadPC overlays onto ListAnimals. Lookup helpers at the end share the
 * cacheHuman and cachePlayer caches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class WorldData {

	/// <summary>
	/// Ends one save pass and always returns false. The temp save is finalized only when
	/// saveTempBegin still equals saveTempCheck; Save and saveBlock increment saveTempCheck before
	/// calling here when a step fails, so a failed pass that started with equal counters skips this
	/// branch. The result flag reaches FinalyzeSaveTemp only for server saves; local passes always
	/// pass false. saveTempCheck is incremented afterwards on every call.
	/// </summary>
	public static bool SaveProcFinalyze(bool isServerSave,bool result)
	{
		// ファイル書き込み終了.

		// どの時点のロードを対象にどのセーブを行うか判断し、セーブファイルの更新、あるいは一時ファイルの消去を行う.
		if(saveTempBegin == saveTempCheck)
		{
			if(isServerSave){
				alreadySavedVersion = true;
			}
			GameSystem.Instance.FileManager.FinalyzeSaveTemp(isServerSave ? result : false);
		}

		// Advancing the counter on every call lets the next pass's check compare against a fresh
		// value.
		++saveTempCheck;

		return false;
	}

	//===============================================================================================

	static bool saveProcVersion()
	{
		// 後でインターネットセーブするので、セーブした（または試みた）事だけ保証するようにした.
		if(alreadySavedVersion == false)
		{
			// Runs only until some save has set alreadySavedVersion; after that this step returns
			// true without writing.
			saveVersionId = new SaveVersion(); // バージョンをセットする.

			// バージョン保存
			if( !GameSystem.Instance.FileManager.WriteVersionText(fileNameVersion, saveVersionId.Version) ) {
				return false;
			}
		}

		return true;
	}

	static bool saveProcControl() 
	{
		// Shared step pattern: write when dirty or when no version has been saved yet, so the
		// first save after start writes every section in full.
		if(SaveData.IsChanged == true || alreadySavedVersion == false){

			bool isSave = false;
			if(SaveManager.CreateOpen(fileNameSave))
			{
				SaveData.Save5792();
				SaveManager.CloseSave();
				isSave = true;
			}

			if(isSave)
			{
				SaveData.IsChanged = false;
			}
			else
			{
				// Returning false keeps IsChanged set, so the next save pass writes this section
				// again.
				return false;
			}
		}

		return true;
	}

	static bool saveProcProfile() 
	{
		if(ProfileData.IsChanged == true || alreadySavedVersion == false){

			bool isSave = false;
			if(SaveManager.CreateOpen( fileNameProfile ) )
			{
				// Layout: the int entry count, then for each entry its key followed by the
				// profile's own Save5792 output, in dictionary enumeration order.
				SaveManager.Write(DicProfiles.Count);
                foreach (var c in DicProfiles)
                {
                    SaveManager.Write(c.Key);
                    c.Value.Save5792();
                }
				SaveManager.CloseSave();
				isSave = true;
			}

			if(isSave)
			{
				ProfileData.ChangeCancel();
			}
			else
			{
				return false;
			}
		}

		return true;
	}

	static bool saveProcFamilys() 
	{
		if(FamilyData.IsChanged == true || alreadySavedVersion == false){

			bool isSave = false;
			if(SaveManager.CreateOpen( fileNameFamily ))
			{
				// The family file holds the int count followed by each family's Save5792 record.
				SaveManager.Write(ListFamilys.Count);

				for (int i = 0; i < ListFamilys.Count; i++)
				{
					ListFamilys[i].Save5792();
				}


				SaveManager.CloseSave();

				// Deleted families go to a second file; a null or empty list writes a single 0
				// count. The step's outcome depends only on whether the main family file opened.
				if (SaveManager.CreateOpen( fileNameDelFamily ))
				{
					if (ListDelFamilys != null && ListDelFamilys.Count > 0)
					{
						SaveManager.Write(ListDelFamilys.Count);

						for (int i = 0; i < ListDelFamilys.Count; i++)
						{
							ListDelFamilys[i].Save5792();
						}
					}
					else
					{
						SaveManager.Write(0);
					}


					SaveManager.CloseSave();
				}

				isSave = true;
			}

			if (isSave)
			{
				FamilyData.ChangeCancel();
			}
			else
			{
				return false;
			}
		}

		return true;
	}

	static bool saveProcFreeHouse() 
	{
		if(changeFreeHouse == true || alreadySavedVersion == false){

			bool isSave = false;
			if(SaveManager.CreateOpen( fileNameFreeHouse ))
			{
				// Layout is a ushort count followed by each entry as a ushort. For example,
				// entries [3, 7] are written as 2, 3, 7, and a null or empty list writes a single
				// 0.
				if ( areaFreeHouseNormal != null && areaFreeHouseNormal.Count > 0 )
				{
					SaveManager.Write( (ushort)areaFreeHouseNormal.Count );
					for ( int i = 0 ; i < areaFreeHouseNormal.Count ; i++ ) {
						SaveManager.Write( (ushort)areaFreeHouseNormal[i] );
					}
				}
				else
				{
					SaveManager.Write( (ushort)0 );
				}
				SaveManager.CloseSave();

				isSave = true;
			}

			if(isSave)
			{
				changeFreeHouse = false;
			}
			else
			{
				return false;
			}
		}

		return true;
	}

	static bool saveProcCompany() 
	{
		if(Companys.IsChanged == true || alreadySavedVersion == false){

			bool isSave = false;
			if(SaveManager.CreateOpen( fileNameCompany ))
			{
				Companys.Save5792();
				SaveManager.CloseSave();
				isSave = true;
			}

			if(isSave)
			{
				Companys.ChangeCancel();
			}
			else
			{
				return false;
			}
		}

		return true;
	}

	static bool saveProcAnimals() 
	{
		if(AnimalData.IsChanged == true || alreadySavedVersion == false){
			
			// Animals are split across six files. Stock monsters go with the non-humans. Humans
			// are split into adult non-fighter females, adult non-fighter males, child females,
			// child males and adult fighters of either sex.
			List<AnimalData> list0 = getSaveMonsterList(); // 獣人とモンスター
			List<AnimalData> list1 = ListAnimals.FindAll(a=>(a.IsHuman && a.IsFemale && a.GetHuman.IsAdult && !a.GetHuman.IsFighter)); // 成女でファイター未満
			List<AnimalData> list2 = ListAnimals.FindAll(a=>(a.IsHuman && a.IsMale && a.GetHuman.IsAdult && !a.GetHuman.IsFighter)); // 成男でファイター未満
			List<AnimalData> list3 = ListAnimals.FindAll(a=>(a.IsHuman && a.IsFemale && !a.GetHuman.IsAdult)); // 子女
			List<AnimalData> list4 = ListAnimals.FindAll(a=>(a.IsHuman && a.IsMale && !a.GetHuman.IsAdult)); // 子男
			List<AnimalData> list5 = ListAnimals.FindAll(a=>(a.IsHuman && a.GetHuman.IsAdult && a.GetHuman.IsFighter)); // 成女及び成男でファイター

			// 差分更新の為に数値を最新化する
			updateSumSave(list1);
			// The non-human list is not passed here because updateSumSave acts only on living
			// humans.
			updateSumSave(list2);
			updateSumSave(list3);
			updateSumSave(list4);
			updateSumSave(list5);

			// データ分割保存.
			bool isSav0 = saveAnimals5792(fileNameAnimal0, list0);
			// Each call runs regardless of earlier results, so all six files are attempted before
			// the combined check.
			bool isSav1 = saveAnimals5792(fileNameAnimal1, list1);
			bool isSav2 = saveAnimals5792(fileNameAnimal2, list2);
			bool isSav3 = saveAnimals5792(fileNameAnimal3, list3);
			bool isSav4 = saveAnimals5792(fileNameAnimal4, list4);
			bool isSav5 = saveAnimals5792(fileNameAnimal5, list5);

			if(isSav0 && isSav1 && isSav2 && isSav3 && isSav4 && isSav5)
			{
				// 以前中途データでPCファイルがあった場合の対策 (アップデートで強制セーブファイルを登録して、セーブ時にPCがあれば削除する、以降意味なし)
				GameSystem.Instance.FileManager.DeleteLocalSavePC();

				// Clears the animal dirty state only after all six files succeed; any single
				// failure leaves it set for a retry.
				AnimalData.ChangeCancel(true);
			}
			else
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Writes a ushort count and then each animal; an empty list writes the count alone. It stops
	/// at the first animal whose save fails.
	/// </summary>
	static bool saveAnimals5792(string fname, List<AnimalData> list)
	{
		// Stays false when the file cannot be opened or the count cannot be written.
		bool isSave = false;

		if(SaveManager.CreateOpen(fname))
		{

			if(SaveManager.Write( (ushort)list.Count ))
			{
				isSave = true;
				for(int i = 0; i < list.Count; i++)
				{
					isSave = list[i].Save5792();
					if(isSave == false)
					{
						break;
					}
				}
			
				// CloseSave runs only after a successful count write, while Dispose runs whenever
				// the open succeeded.
				SaveManager.CloseSave();
			}
			SaveManager.Dispose();
		}

		return isSave;
	}

	//=== ローカルPCセーブ用
	/// <summary> ローカルPC用セーブファイル名。分割セーブ対応（saveAnimalsV）の為、とにかく拡張子はdとする </summary>
	public static string localPcSaveFileName
	{
		// One fixed name serves both the writer SaveFilePC and the reader loadPC.
		get { return "pc_autosave_d"; }
	}

	/// <summary>
	/// 簡易セーブ→ロード
	/// </summary>
	static bool loadPC( bool new5792 )
	{
		// new5792 selects the format: the Save5792 record layout, or one compressed serialized
		// List<AnimalData>.
		List<AnimalData> list;
		// 簡易保存ファイルがあればロード実施
		if(new5792)
		{
			list = loadAnimals5792(localPcSaveFileName);
		}
		else
		{
			object workObj = GameSystem.Instance.FileManager.ReadCompressObj(localPcSaveFileName,true);
			if(workObj != null)
			{
				list = (List<AnimalData>)workObj;
			}
			else
			{
				list = null;
			}
		}

		// A missing or empty quick save leaves the world untouched, and the method still returns
		// true.
		if(list != null && list.Count > 0)
		{
			// モンスター
			List<AnimalData> monster = list.FindAll(a=>a.IsStockSave);
			// Entries flagged IsStockSave become the stock monster list and are removed from the
			// overlay. When there are none, StockMonsters is set to null.
			if(monster != null && monster.Count > 0)
			{
				List<MonsterData> workList = new List<MonsterData>();
				foreach(AnimalData ad in monster) {
					workList.Add(ad.GetMonster);
				}
				// クラシック式保管場セーブ対応
				list.RemoveAll(a=>a.IsStockSave);
				SaveData.StockMonsters = workList;
			}
			else
			{
				SaveData.StockMonsters = null;
			}
            // Replaces by AnimalId and drops every stock-save entry. For example, ids 1, 2, 3
            // overlaid with 2, 5 leave 1, 3, 2, 5.
            ListAnimals.RemoveAll(a => a.IsStockSave || list.Exists(b => b.AnimalId == a.AnimalId));
            ListAnimals.AddRange(list);
			// The overlay stands in no full save yet: the next full save writes it (and only then drops the quick save).
			AnimalData.IsChanged = true;
			// 処理したので、開放
			list = null;
			// The caches may point at HumanData objects that were just replaced, so they are
			// cleared and the company human list is cleaned up.
			cachePlayer = null;
			cacheHuman = null;
			Companys.CleanupListHuman();
		}

		return true;
	}

	/// <summary>
	/// Returns false as soon as a living human player fails TestSum. A null or empty list passes.
	/// </summary>
	static bool testLoadSumList(List<AnimalData> list)
	{
		if(list != null && list.Count > 0)
		{
			foreach(AnimalData a in list) {
				if(a.IsHuman && a.IsLiving && !a.GetHuman.TestSum() && a.IsPlayer) {
					return false;
				}
			}
		}
		return true;
	}
	
	/// <summary> うまくセーブ出来なかった時に通常セーブをできなくする </summary>
	static bool isDisableSimpleSavePC = false;
	/// <summary> 簡易セーブが可能かどうか </summary>
	public static bool IsDisableSimpleSavePC
	{
		// Set by SetDisableSimleSavePC and cleared only in OkSimpleCB, which Save calls after
		// success and which is passed as the callback of the asynchronous full save.
		get { return isDisableSimpleSavePC; }
	}

	/// <summary> 通常セーブ成功時にローカルPCファイルを消去し、簡易セーブを再び可能にする </summary>
	public static void OkSimpleCB()
	{
		GameSystem.Instance.FileManager.DeleteLocalSavePC();
		isDisableSimpleSavePC = false;
	}

	/// <summary> 簡易セーブを無効にする </summary>
	public static void SetDisableSimleSavePC()
	{
		isDisableSimpleSavePC = true;
	}

	/// <summary>
	/// 簡易セーブ。うまくいかなかった場合や参照が不正な場合には通常セーブに誘導する
	/// </summary>
	public static bool SavePC(bool block, bool show)
	{
		// Nothing is saved before the game has started; this path returns false there.
		if(SaveData.Today.IsBeforeStart) { return false; }
		
		// 簡易セーブをした後、簡易セーブでは不都合なデータの変更が行われたら簡易セーブを停止する。
		// セーブ無効化をしない場合、保存したタイミングによって不要なセーブをしてしまう
		if(FamilyData.IsChanged || Companys.IsChanged || ProfileData.IsChanged)
		{
			// SaveFilePC writes only animals, so a family, company or profile change sends later
			// quick saves through the full Save until OkSimpleCB runs.
			SetDisableSimleSavePC();
		}

		// 同期セーブ
		if(block)
		{
			// 通常セーブ可能なら移行
			if(IsDisableSimpleSavePC)
			{
				// 一応のセーブ
				return Save();
			}
			// ブロックでセーブ
			return saveBlock( functionsLocalSavePC );
		}
		else
		{
			// The non-blocking branch only starts a save process and falls through to return
			// false, whatever the outcome.
			if(IsDisableSimpleSavePC)
			{
				// 一応のセーブ
				GameSystem.Instance.StartSaveProc(OkSimpleCB, null, false, show);
			}
			else
			{
				GameSystem.Instance.StartLocalSavePcProc(show);
			}
		}

		return false;

	}

	static public bool SaveFilePC() {
		// 更新されていたらセーブ.
		List<AnimalData> listPCSave = null;

		// データの変更がある場合
		if(AnimalData.IsChanged) {
			// With animal changes, every player, Mofu and dungeon-bound animal is written;
			// otherwise only PlayerData is written.
			listPCSave = ListAnimals.FindAll (a => a.IsPlayer || a.IsMofu || a.IsNeedSaveDungeon);
		} else {
			// データの変更が無い場合 プレイヤー情報だけ保存
			listPCSave = new List<AnimalData> ();
			listPCSave.Add (PlayerData);
		}

		updateSumSave(listPCSave);

		// モンスター保管場追加 クラシックはキチンとセーブするが、他スクラッチは一応データ保存の形にしておく　移行時データ保存の為
		if(SaveData.StockMonsters != null) {
			// Stock monsters are appended so that loadPC can rebuild SaveData.StockMonsters from
			// their IsStockSave flag.
			foreach(var m in SaveData.StockMonsters){
				listPCSave.Add( m );
			}
		}

		// ローカルＰＣセーブファイル記録.
		bool isSavPC = saveAnimals5792(localPcSaveFileName, listPCSave);

		if (isSavPC) {
			// A successful quick save also counts as a saved version for the alreadySavedVersion
			// checks of later steps.
			alreadySavedVersion = true ; // バージョン保存成功
		} else {
			return false;
		}

		return true;
	}

	static List<AnimalData> getSaveMonsterList()
	{
		// 獣人、モンスター
		List<AnimalData> list = ListAnimals.FindAll(a=>!a.IsHuman);
		// モンスター保管場
		if(SaveData.StockMonsters != null)
		{
			foreach(var monster in SaveData.StockMonsters)
			{
				list.Add(monster);
			}
		}

		return list;
	}

	/// <summary>
	/// The saveProcAnimals0 to 5 steps split saveProcAnimals into separate calls over the same
	/// partitions.
	/// </summary>
	static bool saveProcAnimals0() 
	{
		if(AnimalData.IsChanged == true || alreadySavedVersion == false){
			
			List<AnimalData> list0 = getSaveMonsterList(); // 獣人とモンスター

			// データ分割保存.
			if(saveAnimals5792(fileNameAnimal0, list0))
			{
			}
			else
			{
				return false;
			}
		}

		return true;
	}

	static bool saveProcAnimals1() 
	{
		if(AnimalData.IsChanged == true || alreadySavedVersion == false){

			// These steps re-test AnimalData.IsChanged, and only saveProcAnimals5 clears it. Step
			// 5 must therefore run after steps 0 to 4, or they would skip writing.
			List<AnimalData> list1 = ListAnimals.FindAll(a=>(a.IsHuman && a.IsFemale && a.GetHuman.IsAdult && !a.GetHuman.IsFighter));

			updateSumSave(list1);

			// 成女でファイター未満
			if(saveAnimals5792(fileNameAnimal1, list1))
			{
			}
			else
			{
				return false;
			}
		}

		return true;
	}

	static bool saveProcAnimals2() 
	{
		if(AnimalData.IsChanged == true || alreadySavedVersion == false){
			
			List<AnimalData> list2 = ListAnimals.FindAll(a=>(a.IsHuman && a.IsMale && a.GetHuman.IsAdult && !a.GetHuman.IsFighter)); // 成男でファイター未満

			updateSumSave(list2);

			// 成男でファイター未満
			if(saveAnimals5792(fileNameAnimal2, list2))
			{
			}
			else
			{
				return false;
			}
		}

		return true;
	}

	static bool saveProcAnimals3() 
	{
		if(AnimalData.IsChanged == true || alreadySavedVersion == false){

			List<AnimalData> list3 = ListAnimals.FindAll(a=>(a.IsHuman && a.IsFemale && !a.GetHuman.IsAdult)); // 子女
			updateSumSave(list3);

			// 子女
			if(saveAnimals5792(fileNameAnimal3, list3))
			{
			}
			else
			{
				return false;
			}
		}

		return true;
	}

	static bool saveProcAnimals4() 
	{
		if(AnimalData.IsChanged == true || alreadySavedVersion == false){

			List<AnimalData> list4 = ListAnimals.FindAll(a=>(a.IsHuman && a.IsMale && !a.GetHuman.IsAdult)); // 子男
			updateSumSave(list4);
			
			// 子男
			if(saveAnimals5792(fileNameAnimal4, list4))
			{
			}
			else
			{
				return false;
			}
		}

		return true;
	}

	static bool saveProcAnimals5() 
	{
		if(AnimalData.IsChanged == true || alreadySavedVersion == false){

			List<AnimalData> list5 = ListAnimals.FindAll(a=>(a.IsHuman && a.GetHuman.IsAdult && a.GetHuman.IsFighter)); // 成女及び成男でファイター

			updateSumSave(list5);
			
			bool isSav5 = saveAnimals5792(fileNameAnimal5, list5);
			
			if(isSav5)
			{
				// Clearing here, in the last split step, marks the whole animal set as saved.
				AnimalData.ChangeCancel (true);
			}
			else
			{
				return false;
			}
		}
		
		return true;
	}

	static void updateSumSave(List<AnimalData> list)
	{
		if(list != null && list.Count > 0) {

			foreach(AnimalData a in list) {
				if(a.IsHuman && a.IsLiving) {
					a.GetHuman.UpdateSum();
				}
			}
		}
	}

	/// <summary>
	/// The local PC file is deleted on every call, before the change check.
	/// </summary>
	static bool saveProcActive() {
		// 第1引数：セーブ済みか第2引数：変更があるか
		// セーブ済み、変更が無いの場合で、セーブしない
		// 変更がある、またはセーブしていない場合
		// セーブ済み、変更があるの場合で、セーブ
		// セーブしていない場合、変更が無いの場合で、セーブ
		// 以上

		// 以前中途データでPCファイルがあった場合の対策 (アップデートで強制セーブファイルを登録して、セーブ時にPCがあれば削除する、以降意味なし)
		GameSystem.Instance.FileManager.DeleteLocalSavePC();

		// A failed list save keeps isChangeActiveList set, so the list is retried on the next
		// pass.
		if (isChangeActiveList || !alreadySavedVersion) {
			if (saveListActiveAnimals ()) {
				// リストの保存が出来た
				isChangeActiveList = false;
			} else {
				// リストの保存が失敗
				return false;
			}
		}
		return true;
	}

	static bool saveProcFarm() 
	{
		// A single file covers the farm step, and it is triggered by either the FarmDatas or the
		// GardenData flag. Both flags are cleared on success.
		if(FarmDatas.IsChanged == true || GardenData.IsChanged == true || alreadySavedVersion == false){

			bool isSave = false;
			if(SaveManager.CreateOpen( fileNameGarden ))
			{
				FarmDatas.Save5792 ();
				SaveManager.CloseSave();
				isSave = true;
			}

			if(isSave)
			{
				GardenData.ChangeCancel();
				FarmDatas.IsChanged = false;
			} else
			{
				return false;
			}
		}
		
		return true;
	}

	/// <summary>
	/// ドロップのセーブ処理。
	/// ドロップ変更のみがあって、通常データに変更が無かった場合にドロップデータを trunk データと symbiosis データのみに保存する仕様になったので、
	/// ここでは IsChanged を変えない
	/// </summary>
	static bool saveProcDrop()
	{
		// DropData.Save manages its own files and dirty flag, so this step only decides whether to
		// call it.
		bool saveAll = !alreadySavedVersion;
		if(DropData.IsChanged || saveAll)
		{
			// saveAll is true when no version has been saved yet.
			if(!DropData.Save(saveAll))
			{
				return false;
			}
		}
		return true ;
	}

	static bool saveProcDungeon() 
	{
		if(DungeonPartys.IsChanged == true || alreadySavedVersion == false){
			
			bool isSave = false;
			if(SaveManager.CreateOpen( fileNameParty ))
			{
				DungeonPartys.Save5792();
				SaveManager.CloseSave();
				isSave = true;
			}
			
			if(isSave)
			{
				DungeonPartys.IsChanged = false;
			}
			else
			{
				return false;
			}
		}

		return true;
	}

	static bool saveProcWedding() 
	{
		if(WeddingSchedules.IsChanged == true || alreadySavedVersion == false){
			
			bool isSave = false;
			if(SaveManager.CreateOpen( fileNameWedding ))
			{
				WeddingSchedules.Save5792();
				SaveManager.CloseSave();
				isSave = true;
			}
			
			if(isSave)
			{
				WeddingSchedules.IsChanged = false;
			}
			else
			{
				return false;
			}
		}
		
		return true;
	}

	static bool saveProcWeather() 
	{
		if(changedWeather || alreadySavedVersion==false) {
			bool isSave = false;
			if(SaveManager.CreateOpen(fileNameWeather)) {
				// Layout: the int count, then each key cast to byte followed by the weather's
				// Save5792 record.
				SaveManager.Write(Weathers.Count);
                foreach (var c in Weathers)
                {
                    SaveManager.Write((byte)c.Key);
                    c.Value.Save5792();
                }
				SaveManager.CloseSave();
				isSave = true;
			}

			if(isSave) {
				changedWeather = false;
			} else {
				return false;
			}
		}
		
		return true;
	}

	static bool saveProcTutorial() 
	{
		if(TutorialInfo.IsChanged == true || alreadySavedVersion == false) {

			bool isSave = false;
			if(SaveManager.CreateOpen(fileNameTutorial)) {
				TutorialInfo.Save5792();
				SaveManager.CloseSave();
				isSave = true;
			}

			if(isSave) {
				TutorialInfo.IsChanged = false;
			} else {
				return false;
			}
		}
		
		return true;
	}

	static bool saveProcTelop() 
	{
		if(TelopMessages.IsChanged == true || alreadySavedVersion == false) {
			
			bool isSave = false;
			if(SaveManager.CreateOpen(fileNameTelop)) {
				TelopMessages.Save5792();
				SaveManager.CloseSave();
				isSave = true;
			}

			if(isSave) {
				TelopMessages.IsChanged = false;
			} else {
				return false;
			}
		}

		return true;
	}

	static bool saveProcBattle() 
	{
		if(BattleData.IsChanged == true || alreadySavedVersion == false) {
			
			bool isSave = false;
			if(SaveManager.CreateOpen(fileNameBattle)) {
				// Every slot writes a presence bool, so null slots keep their index. For example,
				// [a, null, b] writes 3, true + a, false, true + b.
				SaveManager.Write((ushort)ListBattles.Count);
				for(int i=0; i<ListBattles.Count; ++i) {
					if(ListBattles[i] != null) {
						SaveManager.Write(true);
						ListBattles[i].Save5792();
					} else {
						SaveManager.Write(false);
					}
				}

				SaveManager.CloseSave();
				isSave = true;
			}
			
			if(isSave) {
				BattleData.IsChanged = false;
			} else {
				return false;
			}
		}

		return true;
	}

	static bool saveProcAchievement() 
	{
		if(Achievement.IsChanged || alreadySavedVersion == false) {
			
			bool isSave = false;
			if(SaveManager.CreateOpen(fileNameAchievement)) {
				Achievement.Save5792();
				SaveManager.CloseSave();
				isSave = true;
			}
			
			if(isSave) {
				Achievement.IsChanged = false;
			} else {
				return false;
			}
		}


		return true;
	}

	static bool saveProcHistory() 
	{
		if(History.IsChanged || alreadySavedVersion == false) {
			
			bool isSave = false;
			if(SaveManager.CreateOpen(fileNameHistory)) {
				History.Save5792();
				SaveManager.CloseSave();
				isSave = true;
			}
			
			if(isSave) {
				History.IsChanged = false;
			} else {
				return false;
			}
		}

		
		return true;
	}

	public static bool IsNeedSave()
	{
		// ORs every section flag except alreadySavedVersion, so when all flags are clear Save and
		// saveBlock write nothing and report success.
		if( FamilyData.IsChanged ||
		    AnimalData.IsChanged ||
		    GardenData.IsChanged ||
		    ProfileData.IsChanged ||
		    changedWeather ||
		    WeddingSchedules.IsChanged ||
		    DungeonPartys.IsChanged ||
		    TutorialInfo.IsChanged ||
		    TelopMessages.IsChanged ||
		    BattleData.IsChanged||
		    Achievement.IsChanged||
		    History.IsChanged||
		    isChangeActiveList ||
		    DropData.IsChanged ||
		    SaveData.IsChanged ||
		    changeFreeHouse ||
		    Companys.IsChanged ||
		    FarmDatas.IsChanged
		)
		{
			return true;
		}
		
		return false;
	}

	public static string KeySaveDungeonId
	{
		// Constant key string, returned as is.
		get { return "EventDungeonId"; }
	}

	public static bool SaveDungeon()
	{
		if(SaveData.Today.IsBeforeStart) { return false; }
		
		// Once quick saves are disabled, the dungeon and battle saves fall back to a full Save.
		if(IsDisableSimpleSavePC)
		{
			return Save();
		}
		
		return saveBlock( functionsDungeonSaveProc );
	}

	public static bool SaveBattle()
	{
		if(SaveData.Today.IsBeforeStart) { return false; }
		
		// うまくいかなかった場合の対応
		if(IsDisableSimpleSavePC)
		{
			// 一応のセーブ
			return Save();
		}

		return saveBlock( functionsBattleSaveProc );
	}

	static bool saveBlock( funcSaveProc[] listFunc)
	{
		// A save already in progress makes this call return false without touching any state.
		if(GameSystem.Instance.IsNowSaving)
	    {
			return false;
		}
		
	    bool r = true;
		if(IsNeedSave())
		{
			SaveProcInitialyze(false);

			foreach( var p in listFunc)
			{
				if(p != null ) {
					// A null entry in the step array counts as a failed step.
					r = (p());
				} else {
					r = false;
				}
				
				if(r == false)
				{
					// Makes the counters differ so SaveProcFinalyze will not finalize a partial
					// temp save.
					saveTempCheck++;
					break;
				}
			}
			SaveProcFinalyze(false,false);
			// Set only when every step succeeded, which lets later steps skip unchanged sections.
			if(r == true) { alreadySavedVersion = true; } // バージョン保存成功
		}
		return r;
	}

	static public bool Save()
	{
		if(GameSystem.Instance.IsNowSaving)
			return false;

		bool r = true;
		if(IsNeedSave()) {
			SaveProcInitialyze(false);

			foreach(var p in functionsSaveProc) {
				if(p != null) {
					r = (p());
				} else {
					r = false;
				}

				if(r == false) {
					saveTempCheck++;
					break;
				}
			}
			SaveProcFinalyze(false,false);
			if(r == true){ alreadySavedVersion = true; } // バージョン保存成功
		}
		// Runs on any success, including when nothing needed saving. It deletes the local PC file
		// and re-enables quick saves.
		if(r == true) { OkSimpleCB(); }
		return r;
	}

	//======================================= ゲームプロ用.

	/// <summary>対象とするエリア</summary>
    public static List<AnimalData> GetAreaAnimals(AreaName area) {
        // Only living, visible animals whose current area matches are returned.
        return ListAnimals.FindAll(h => (h.NowArea.IsEqual(area) && !h.IsHide && h.IsLiving));
    }

    public static List<AnimalData>GetDungeonWaitFreeAnimals(AreaName area) {
    		
		var animals = GetAreaAnimals(area);

		if(animals != null ) {
			// Excludes animals already in a dungeon and PvP enemies.
			return animals.FindAll(f=> (!f.IsDungeon && !f.IsEnemyPvP));
		}

		return null;
	}

	/// <summary>ダンジョン現地での準備中のパーティを返す</summary>
	public static List<PartyManager.PartyData> GetDungeonWaitParty(AreaName area)
	{
		return DungeonPartys.ReadyList(area);
	}

	/// <summary>お母さんの獣人を対象とするエリア</summary>
	public static List<AnimalData> GetLadaListAll {
		get { return ListAnimals.FindAll(a=>(a.Tribe == AnimalData.TribeCode.Lada)); }
	}

	/// <summary>お母さんの獣人を対象とするエリア</summary>
	public static List<AnimalData> GetLadaListArea(AreaName area) {
		return ListAnimals.FindAll(a=>(a.Tribe == AnimalData.TribeCode.Lada && a.NowArea.IsEqual(area)));
	}

	/// <summary>もふもふ種族を対象とするエリア</summary>
	public static List<AnimalData> GetMofuListArea(AreaName area) {
		return ListAnimals.FindAll(a=>(a.Tribe == AnimalData.TribeCode.Mofu && a.NowArea.IsEqual(area)));
	}

	/// <summary>対象リスト</summary>
	static List<AnimalData> currentAreaAnimals = new List<AnimalData>();
	/// <summary>対象とするエリアを毎日チェックして生存確認するリスト</summary>
	public static List<AnimalData> CurrentAreaAnimals {
		get { return currentAreaAnimals; }
	}

	// listに加えても良いのか
	// 妊娠している場合対象にしない
	static bool testFetus(AnimalData ad)
	{
		// Returns true when an animal should stay off the draw wait list: a human that is a fetus,
		// or a non-human that is hidden. Null returns false.
		if(ad != null)
		{
			// 一応　アニマルを確保しておく
			var aHuman = ad.GetHuman;
			
			// あるかどうかの判定
			if(aHuman != null)
			{
				// じぶん自身の状態を確認する（状態フラグ）
				if(aHuman.IsFetus) { return true; }
			}
			else
			{
				// なにもない場合 非表示フラグの状態を確認する
				if(ad.IsHide) { return true; }
			}
		}

		return false;
	}

	/// <summary>対象とするエリアを毎日チェックして生存確認するリストを修正する</summary>
	public static void AppendCurrentAreaAnimals(AnimalData man)
	{
		// 存在するかどうか
		if(currentAreaAnimals.FindIndex(a => (man.AnimalId == a.AnimalId)) < 0) {
			// ないなら追加
			currentAreaAnimals.Add(man);

			// 確認
			HumanData workHuman = man.GetHuman;
			if(workHuman != null)
			{
				// おどおどを回避
				workHuman.CleanAutoHello();
			}
		}

		// This part runs even when the animal was already listed. Animals not in view are queued
		// for drawing once per AnimalId, if the wait list exists.
		if(!man.IsView)
		{
			if(listWaitDraw != null)
			{
				if(!WorldData.testFetus(man)) { // テスト
					if(listWaitDraw.FindIndex(a => (man.AnimalId == a.AnimalId)) < 0) {
						listWaitDraw.Add(man);
					}
				}
			}
		}

	}

	/// <summary>現在の対象とするエリアを毎日チェックして生存確認するリストからデータを削除する</summary>
	public static void DeleteCurrentAreaAnimals(AnimalData man) {
		try {
			// Removal matches by element equality. CleanAutoHello below runs whether or not
			// anything was removed.
			currentAreaAnimals.Remove(man);
		} catch {
		}

		var human = man.GetHuman;
		if(human != null) { human.CleanAutoHello(); }
	}

	/// <summary>プロフィールを探す</summary>
	public static ProfileData FindProfile(uint manId)
	{
        // Returns null for an unknown id.
        if (DicProfiles.ContainsKey(manId))
        {
            return DicProfiles[manId];
        }
		return null;
	}

    /// <summary>家族情報を探す</summary>
    public static FamilyData FindFamily(uint famId)
	{
		// Linear search; null slots are skipped.
		for (int i = 0; i < ListFamilys.Count; i++)
		{
			FamilyData family = ListFamilys[i];
			if (family != null)
			{
				if (family.FamilyId == famId) return family;
			}
		}
		return null;
	}

	/// <summary>人間のIDから家族情報を逆引きで探す</summary>
    public static FamilyData ScanFamilyByHumanID(uint manId)
    {
		// A parent match wins over a child match.
		var family = ListFamilys.Find(p=>p.IsParentZone(manId));
		if(family != null) { return family; } // 親が見つかつた

		return ListFamilys.Find(c=>c.IsChildZone(manId));
    }

	/// <summary>アニマルデータを探す</summary>
	public static AnimalData FindAnimal(uint animalId) {
		// Id 0 is treated as "no animal".
		if(animalId == 0) { return null; }
		return ListAnimals.Find(a => (a.AnimalId == animalId));
	}

	/// <summary>アニマルデータを探す（ライフ判定付き）</summary>
	public static HumanData FindLifeHuman(uint animalId)
	{
		if(animalId == 0) { return null; }

		// This cache is shared with FindHuman. A hit whose human is dead or hidden returns null
		// but stays cached.
		if(cacheHuman != null && cacheHuman.ManId == animalId)
		{
			return cacheHuman.IsLiving && !cacheHuman.IsHide ? cacheHuman : null ;
		}

		// プロフィールから探す
		ProfileData p = FindProfile(animalId);
		if(p != null && p.IsLiving)
		{
			// The profile's LifeData is stored in the cache even when the liveness checks then
			// fail.
			if((cacheHuman = p.LifeData) != null && cacheHuman.IsLiving && !cacheHuman.IsHide)
			{
				return cacheHuman;
			}
		}

		return null;
	}

	/// <summary>ヒューマンデータを探す</summary>
	public static HumanData FindHuman(uint animalId)
	{
		if(animalId == 0) { return null; }

		if(cacheHuman != null)
		{
			if(cacheHuman.ManId == animalId) { return cacheHuman; }
		}

		// Lookup order is the cache, then the company human list, then ListAnimals. The cache is
		// overwritten with the result, which may be null.
		cacheHuman = Companys.ListHumans.Find(a => (a.ManId == animalId));
		
		if(cacheHuman == null)
		{
			var ad = FindAnimal(animalId);
			if(ad != null && ad.IsHuman)
			{
				cacheHuman = ad.GetHuman; 
			}
		}

		return cacheHuman;
	}

	static HumanData cacheHuman = null;
	static HumanData cachePlayer = null;
	/// <summary>キャッシュ付きヒューマンデータからプレイヤーデータを取得する</summary>
	public static HumanData PlayerData {
		get {
			// The player is looked up again when the cache is empty or HumanData.PlayerId has
			// changed.
			if(cachePlayer == null || cachePlayer.ManId != HumanData.PlayerId)
			{
				cachePlayer = FindHuman(HumanData.PlayerId);
			}
			return cachePlayer;
		}
	}

	/// <summary>指定した名前のファーストネームがすでに使用されているかチェック</summary>
	public static bool IsAlreadyUsedFirstName(string name)
	{
		// Exact, case-sensitive match over every company human, including dead or hidden ones.
		return Companys.ListHumans.FindIndex(a => (a.Name.Equals(name))) < 0 ? false : true;
	}

	/// <summary>指定した名前のファミリーネームがすでに使用されているかチェック</summary>
	public static bool IsAlreadyUsedFamilyName(string name)
	{
		return Companys.ListHumans.FindIndex(a => (a.FamilyName.Equals(name))) < 0 ? false : true;
	}

	/// <summary>全ヒューマンデータ取得</summary>
	public static List<HumanData> GetHumans()
	{
		return Companys.ListHumans.FindAll(a => (a.IsLiving && !a.IsFetus && !a.IsHide && !a.IsEnemyPvP));
	}

	/// <summary>指定名でファーストネームかラストネームに含まれるものを取得</summary>
	public static List<HumanData> GetHumansFromName(string word)
	{
		if(!string.IsNullOrEmpty(word))
		{
			// English matching upper-cases both sides, so the search ignores case. Other languages
			// use a case-sensitive Contains. A null or empty word returns GetHumans().
			if(LanguageSettings.IsEnglish) {
				return Companys.ListHumans.FindAll(a => (a.IsLiving && !a.IsFetus && !a.IsHide && (a.Name.ToUpper().Contains(word.ToUpper()) || a.FamilyName.ToUpper().Contains(word.ToUpper()))));
			} else {
				return Companys.ListHumans.FindAll(a => (a.IsLiving && !a.IsFetus && !a.IsHide && (a.Name.Contains(word) || a.FamilyName.Contains(word))));
			}
		}

		return GetHumans();
	}

	/// <summary>今いる場所の状態に関する検索結果を返す</summary>
	public static List<HumanData> GetHumansFromHomeCategory(AreaData.HomeCategory category)
	{
		return Companys.ListHumans.FindAll(a => (a.IsLiving && !a.IsFetus && !a.IsHide && !a.IsEnemyPvP && AreaData.GetHomeKeyword(a.HomeArea) == category));
	}

	/// <summary>指定の方式でソートをする</summary>
	public static List<HumanData> SortHuman(SortType order, List<HumanData> list)
	{
		try {
			// Sorts the given list in place and returns that same list. An order with no
			// registered comparer throws inside the try, so the list comes back unsorted.
			DelegateSort compare = dicSortDelegate[order];
			list.Sort((x, y) => { return compare(x,y); } );
		} catch(Exception) {
		}
		return list;
	}
}
