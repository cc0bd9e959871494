/*
 * Moves a tank creature in local space with a per-physics-step state machine. addForce picks a
 * random velocity together with a wait length and a move length. FixedUpdate first counts down the
 * wait while coasting on the previous velocity, then applies and damps the new velocity until the
 * move count ends and calls addForce again. Start picks the tuning from a substring of the
 * object's name, and limitRangeValue clamps it before each new velocity. Box limits then bounce or
 * pin the position, and facing and tilt are eased toward targets taken from the velocity.
 */
using UnityEngine;
/// <summary>
/// 水槽の中の生き物がランダムに移動するスクリプト
/// </summary>
public class FishMove : MonoBehaviour
{
	GameObject objFish;//スクリプトを付ける生き物自体のオブジェクト
	Vector3 position;//中に入るベクトルposition
	Vector3 rotation;//中に入るベクトルrotation
	/// <summary>
	/// Remaining FixedUpdate steps of the move phase; it drops by one per step, so its length in
	/// seconds depends on the fixed timestep.
	/// </summary>
	int count;//何秒間移動するか
	/// <summary>
	/// Remaining steps of the wait phase, counted down before the move phase that addForce set up
	/// with it.
	/// </summary>
	int nowWaitingCount;//待機するカウント
	int allWaitingCount;//allWaitingCount変数を定義
	Vector3 move;//移動量
	Vector3 prevMove;//前回フレームの移動量
	Vector3 firstSpeed;//増減するランダムなx,y値
	/// <summary>
	/// Vertical speed as a fraction of FirstSpeedRange.y, roughly -1..1, multiplied into the Z
	/// tilt.
	/// </summary>
	float rotatePer;//移動軸のパーセンテージ
	//----情報の補正を行う変数-----
	bool isLeftDirection = false;//現在の移動方向（左ならTrue）
	bool isGroundMove = false;//底をひたひた這い回る生き物か
	bool isZRotateFixed = false;//Z方向への回転を固定する生き物か
	bool isJellyFish = false;//クラゲか
	float changeTime = 0.1f;//回転の切り替えタイミング
	float jellyGravity = 0.00005f;//クラゲの重力値
	float jellyjump = 0.014f;//クラゲのジャンプスピード
	//----以下情報----
	int WaitingCount = 5;//何秒の間移動待機するか
	int AddRandomWaitingCount = 10;//移動待機にプラスのランダム
	int MoveTime = 80;//何秒の間移動するか
	int AddRandomMoveTime = 40;//時間にプラスのランダム
	/// <summary>
	/// addForce flips direction with a 1 in KeepDirectionPower chance: 2 gives even odds, 100 gives
	/// 1%.
	/// </summary>
	int KeepDirectionPower = 3;//方向を保つ力。大きいと移動方向が反対にくるくるしょっぱなから反転する。頻繁に方向転換する生き物には小さな数字を入れる
	Vector3 FirstSpeedRange = new Vector3(0.03f, 0.01f, 0.02f);//カキマゼランダムに増えていく値
	/// <summary>
	/// LimitLeft is the larger x bound and LimitRight the smaller; likewise Front is the larger z
	/// and Back the smaller, all in the parent's local space.
	/// </summary>
	public float LimitLeft = 5.9f;//動く左側の範囲
	public float LimitRight = -5.9f;//動く右側の範囲
	public float LimitTop = 3.6f;//動く上の範囲
	public float LimitBottom = 1.8f;//動く下の範囲
	public float LimitFront = -6.5f;//動く前の範囲
	public float LimitBack = -9.2f;//動く後ろの範囲
	bool isJellyRotateControll = true;//クラゲだけ曲げる

	void Start()
	{
		// Tuning comes from the first name substring that matches, in this order; a name matching
		// none keeps the field initializers.
		objFish = this.gameObject;
		//----------以下生き物の種類を判別し、数値を入れる。新しい生き物を入れる場合は追加要。ここが最大の関門----------
		if (objFish.name.Contains("SmallFish_"))
		{
			isGroundMove = false;
			WaitingCount = 5;
			AddRandomWaitingCount = 10;
			MoveTime = 50;
			AddRandomMoveTime = 40;
			KeepDirectionPower = 2;
			isZRotateFixed = false;
			FirstSpeedRange.x = 0.045f;
			FirstSpeedRange.y = 0.02f;
			FirstSpeedRange.z = 0.02f;
			LimitLeft = 5.9f;
			LimitRight = -5.9f;
			LimitTop = 3.5f;
			LimitBottom = 1.8f;
			LimitFront = -6.5f;
			LimitBack = -9.2f;
			changeTime = 0.15f;
		}
		else if (objFish.name.Contains("MiddleFish_"))
		{
			isGroundMove = false;
			WaitingCount = 5;
			AddRandomWaitingCount = 10;
			MoveTime = 150;
			AddRandomMoveTime = 40;
			KeepDirectionPower = 4;
			isZRotateFixed = false;
			FirstSpeedRange.x = 0.025f;
			FirstSpeedRange.y = 0.01f;
			FirstSpeedRange.z = 0.02f;
			LimitLeft = 5.9f;
			LimitRight = -5.9f;
			LimitTop = 3.6f;
			LimitBottom = 1.8f;
			LimitFront = -6.5f;
			LimitBack = -9.2f;
			changeTime = 0.1f;
		}
		else if (objFish.name.Contains("BigFish_"))
		{
			isGroundMove = false;
			WaitingCount = 5;
			AddRandomWaitingCount = 10;
			MoveTime = 60;
			AddRandomMoveTime = 60;
			KeepDirectionPower = 100;
			isZRotateFixed = true;
			FirstSpeedRange.x = 0.007f;
			FirstSpeedRange.y = 0.001f;
			FirstSpeedRange.z = 0.001f;
			changeTime = 0.05f;
			LimitLeft = 5.7f;
			LimitRight = -5.7f;
			LimitTop = 3.6f;
			LimitBottom = 1.9f;
			LimitFront = -6.5f;
			LimitBack = -9.2f;
		}
		else if (objFish.name.Contains("Crab_"))
		{
			// LimitTop equals LimitBottom here, so y is pinned to that height, and a
			// FirstSpeedRange.y of 0 gives no vertical speed.
			isGroundMove = true;
			WaitingCount = 300;
			AddRandomWaitingCount = 180;
			MoveTime = 420;
			AddRandomMoveTime = 120;
			KeepDirectionPower = 2;
			isZRotateFixed = true;
			FirstSpeedRange.x = 0.005f;
			FirstSpeedRange.y = 0;
			FirstSpeedRange.z = 0.003f;
			LimitLeft = 6.5f;
			LimitRight = -6.5f;
			LimitTop = 1.5f;
			LimitBottom = 1.5f;
			LimitFront = -6.5f;
			LimitBack = -8.6f;
			changeTime = 0.1f;

		}
		else if (objFish.name.Contains("Shell_"))
		{
			isGroundMove = true;
			WaitingCount = 1;
			AddRandomWaitingCount = 10;
			MoveTime = 1000;
			AddRandomMoveTime = 120;
			KeepDirectionPower = 2;
			isZRotateFixed = true;
			FirstSpeedRange.x = 0.001f;
			FirstSpeedRange.y = 0;
			FirstSpeedRange.z = 0.0005f;
			LimitLeft = 6.5f;
			LimitRight = -6.5f;
			LimitTop = 1.5f;
			LimitBottom = 1.5f;
			LimitFront = -6.5f;
			LimitBack = -8.6f;
			changeTime = 0.025f;
		}
		else if (objFish.name.Contains("JellyFish_"))
		{
			isGroundMove = false;
			WaitingCount = 10;
			AddRandomWaitingCount = 5;
			MoveTime = 400;
			AddRandomMoveTime = 200;
			KeepDirectionPower = 2;
			isZRotateFixed = false;
			// Only this branch sets isJellyFish, which switches addForce and FixedUpdate to the
			// jump-and-sink rules.
			isJellyFish = true;
			FirstSpeedRange.x = 0.015f;
			FirstSpeedRange.y = 0.01f;
			FirstSpeedRange.z = 0.02f;
			LimitLeft = 6.5f;
			LimitRight = -6.5f;
			LimitTop = 3.8f;
			LimitBottom = 2.0f;
			LimitFront = -6.5f;
			LimitBack = -9.2f;
			changeTime = 0.05f;
		}
		else if (objFish.name.Contains("Pleco_"))
		{
			isGroundMove = true;
			WaitingCount = 300;
			AddRandomWaitingCount = 120;
			MoveTime = 300;
			AddRandomMoveTime = 120;
			KeepDirectionPower = 5;
			isZRotateFixed = false;
			FirstSpeedRange.x = 0.02f;
			FirstSpeedRange.y = 0.0015f;
			FirstSpeedRange.z = 0.003f;
			LimitLeft = 6.5f;
			LimitRight = -6.5f;
			LimitTop = 1.731f;
			LimitBottom = 1.722f;
			LimitFront = -6.5f;
			LimitBack = -8.6f;
			changeTime = 0.1f;
		}
		//----------------------------
		position = this.transform.localPosition;
		rotation = this.transform.localEulerAngles;
		//スクリプト読み込み終了時に移動方向を決めるメソッド呼ぶ
		addForce();
	}

	//主要な数値の修正を行う。変更があったらTweakWindow.csも要修正
	void limitRangeValue()
	{
		// Runs on each addForce, so values changed at runtime are forced back into range before
		// use; LimitTop is raised to LimitBottom last so the vertical band cannot be inverted.
		if(MoveTime < 10){
			MoveTime = 10;
		}else if(MoveTime > 1000){
			MoveTime = 1000;
		}
		if(AddRandomMoveTime < 0){
			AddRandomMoveTime = 0;
		}else if(AddRandomMoveTime > 1000){
			AddRandomMoveTime = 1000;
		}
		if(FirstSpeedRange.x < 0){
			FirstSpeedRange.x = 0;
		}else if(FirstSpeedRange.x > 1000){
			FirstSpeedRange.x = 1000;
		}
		if(FirstSpeedRange.y < 0){
			FirstSpeedRange.y = 0;
		}else if(FirstSpeedRange.y > 1000){
			FirstSpeedRange.y = 1000;
		}
		if(FirstSpeedRange.z < 0){
			FirstSpeedRange.z = 0;
		}else if(FirstSpeedRange.z > 1000){
			FirstSpeedRange.z = 1000;
		}
		if(LimitTop < 1.2f){
			LimitTop = 1.2f;
		}else if(LimitTop > 4.2f){
			LimitTop = 4.2f;
		}
		if(LimitBottom < 1.2f){
			LimitBottom = 1.2f;
		}else if(LimitBottom > 4.2f){
			LimitBottom = 4.2f;
		}
		if(LimitTop < LimitBottom){
			LimitTop = LimitBottom;
		}
	}

	//スクリプト開始時、移動値が終了時、もしくは壁にあたったときに新しい移動値を生成するメソッド
	void addForce()
	{
		// Saved before move is replaced so the following wait phase can coast on it.
		prevMove = move;
		//---Tweakチェック用
		limitRangeValue();
		//--生き物により行動のスパンを設ける
		count = Random.Range(MoveTime, MoveTime + AddRandomMoveTime);
		nowWaitingCount = Random.Range(WaitingCount, WaitingCount + AddRandomWaitingCount);
		//最初のx,y,zに追加する値設定
		firstSpeed.x = Random.Range(0, FirstSpeedRange.x) + (isGroundMove ? 0 : 0.01f);
		//方向保持定数で数値が低いと左に進みがち
		if (Random.Range(0, KeepDirectionPower) < 1) {
			isLeftDirection = !isLeftDirection;
		}
		if (isLeftDirection) {
			firstSpeed.x = -firstSpeed.x;
		}
		if (!isJellyFish) {
			firstSpeed.y = Random.Range(-FirstSpeedRange.y, FirstSpeedRange.y);
		} else {
			// Jellyfish always get an upward push of at least jellyjump, so each move starts with
			// a rise.
			firstSpeed.y = Random.Range(0, FirstSpeedRange.y) + jellyjump;//クラゲはジャンプして進むゾーン
		}
		firstSpeed.z = Random.Range(-FirstSpeedRange.z, FirstSpeedRange.z);
		//生き物が実際に動く実数値に代入
		move = firstSpeed;
		if (!isJellyFish) {
			// Guarded because ground movers use a zero vertical range; here the result stays
			// within -1..1.
			rotatePer = FirstSpeedRange.y != 0 ? move.y / FirstSpeedRange.y : 0;//ベクトル値の上下方向を返す回転情報をつぶす
		} else {
			// move was just copied from firstSpeed, so for jellyfish this is 1, full tilt at the
			// start of the jump.
			rotatePer = move.y / firstSpeed.y;//上に進んだ時のみ代進んだときのみ回転情報をつぶす
		}
	}
	/// <summary>
	/// The wait phase is consumed first, then the move phase; after that come jelly gravity, the
	/// box limits, facing and tilt, and the transform is written last.
	/// </summary>
	void FixedUpdate()
	{
		//生き物を静止状態にする
		if (nowWaitingCount <= 0) {
			if (count > 0) {
				count--;
				position += move;
				// Swimmers lose 1% of their speed per step, so about 37% is left after 100 steps;
				// ground movers keep a constant speed.
				move = (isGroundMove ? move : move * 0.99f);
				//静止状態のなか、ランダムなランダムな時間止まり、発進した後、ランダムな時間経過したら次の移動量を決める処理に移る
			} else {
				addForce();
			}
		//止まっておく
		} else {
			nowWaitingCount--;
			if (!isJellyFish) {
				// Jellyfish don't coast, so they hold still while waiting; prevMove still decays
				// 5% per step.
				position += prevMove;
			}
			prevMove *= 0.95f;
		}
		//クラゲの情報修正
		if (isJellyFish) {
			// Subtracted every step, waits included; even without damping, an upward speed of 0.02
			// reaches zero within 400 steps, and the jellyfish then sinks.
			move.y -= jellyGravity;
			if (isJellyRotateControll) {
				rotatePer = (move.y > 0 ? move.y / FirstSpeedRange.y : 0);
			}
		}
		//-----------スクリプト読み込み時に指定して範囲内で移動させる----------------
		if (position.x > LimitLeft)
		{
			//領域を超えないように終端を指定
			position.x = LimitLeft;
			// Both velocities reverse so a wait right after the hit doesn't push back into the
			// wall, and the flag follows so the next addForce keeps heading away unless it flips;
			// jellyfish are only pinned.
			if(!isJellyFish){
				move.x = -move.x;
				prevMove.x = -prevMove.x;
				isLeftDirection = true;
			}
		}
		else if (position.x < LimitRight)
		{
			position.x = LimitRight;
			if(!isJellyFish){
				move.x = -move.x;
				prevMove.x = -prevMove.x;
				isLeftDirection = false;
			}
		}
		
		if (position.y > LimitTop)
		{
			position.y = LimitTop;
			if(!isJellyFish){
				move.y = -move.y;
				prevMove.y = -prevMove.y;
				rotatePer = FirstSpeedRange.y != 0 ? move.y / FirstSpeedRange.y : 0;
			}else{
				// Jellyfish don't reverse at the top; their upward speed drops to a third and
				// gravity brings them down.
				move.y = move.y / 3;
				rotatePer = FirstSpeedRange.y != 0 ? move.y / FirstSpeedRange.y : 0;
			}
		}
		else if (position.y < LimitBottom)
		{
			position.y = LimitBottom;//領域を超えないように終端を指定
			move.y = -move.y;
			prevMove.y = -prevMove.y;
			
			if(!isJellyFish){
				rotatePer = FirstSpeedRange.y != 0 ? move.y / FirstSpeedRange.y : 0;
			}else{
				// For a jellyfish addForce replaces the reversed move with a fresh jump and sets a
				// new wait.
				addForce();
			}
		}
		
		if (position.z > LimitFront)
		{
			position.z = LimitFront;
			move.z = -move.z;
			prevMove.z = -prevMove.z;
		}
		else if (position.z < LimitBack)
		{
			position.z = LimitBack;
			move.z = -move.z;
			prevMove.z = -prevMove.z;
		}
		rotation.x = 0;
		//左右の移動によって生き物の向きを変える
		if (!isJellyFish) {
			rotation.y = move.x > 0 ? 0 : 180;
		} else {
			rotation.y = move.x > 0 ? 180 : 0;
		}
		// For example, a rotatePer of 0.5 gives a 15 degree tilt, or 2.5 degrees when Z rotation
		// is fixed.
		rotation.z = (!isZRotateFixed ? 30 * rotatePer : 5 * rotatePer);
		if(nowWaitingCount > 0){
			rotation.z = (isGroundMove ? 0 : rotation.z);//底うろ系はZ軸を傾けない。
		}
		this.transform.localPosition = position;
		if(!isGroundMove) {
			// Slerp by a fixed fraction per step eases toward the target: a changeTime of 0.1
			// covers 10% of the remaining angle each step; ground movers keep their rotation while
			// waiting.
			this.transform.localRotation = Quaternion.Slerp (this.transform.localRotation, Quaternion.Euler (rotation), changeTime);	
		}else if(nowWaitingCount <= 0){
			this.transform.localRotation = Quaternion.Slerp (this.transform.localRotation, Quaternion.Euler (rotation), changeTime);			
		}
	}
}
